/*
 * Operation bound to EType.TryPickUp; the request names an item, its type and a scene object id.
 */
namespace MMO.Common.Operations {
	public class TryPickUp : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.TryPickUp;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_itemType;
			public int m_iSceneObjectId;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
		}
	}
}
