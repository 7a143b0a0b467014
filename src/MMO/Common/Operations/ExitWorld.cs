/*
 * Operation bound to EType.ExitWorld; request and response carry no fields.
 */
namespace MMO.Common.Operations {
	public class ExitWorld : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.ExitWorld;
			}
		}

		public class Request : OperationData
		{
		}

		public class Response : OperationData
		{
		}
	}
}
