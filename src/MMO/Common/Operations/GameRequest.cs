/*
 * Operation bound to EType.GameRequest; the request sends only a vehicle id, and the response
 * nothing.
 */
namespace MMO.Common.Operations {
	public class GameRequest : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.GameRequest;
			}
		}

		public class Request : OperationData
		{
			public int m_iVehicleId;
		}

		public class Response : OperationData
		{
		}
	}
}
