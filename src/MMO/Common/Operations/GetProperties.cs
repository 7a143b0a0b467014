/*
 * Operation bound to EType.GetProperties; the request names an item, its byte type and an int
 * revision, and the response a success flag.
 */
namespace MMO.Common.Operations {
	public class GetProperties : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.GetProperties;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_itemType;
			public int m_revision;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
		}
	}
}
