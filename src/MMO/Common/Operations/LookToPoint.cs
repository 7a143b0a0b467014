/*
 * Operation bound to EType.LookToPoint: an item id, its byte type and a target point go in, and a
 * success flag comes back.
 */
namespace MMO.Common.Operations {
	public class LookToPoint : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.LookToPoint;
			}
		}

		public class Request : OperationData
		{ 
			public string m_itemId;
			public byte m_itemType;
			
			public float m_fTargetPosX;
			public float m_fTargetPosY;
			public float m_fTargetPosZ;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
		}
	}
}
