/*
 * Operation bound to EType.CreateExplosion; the request names the item, its byte type, a bullet
 * item id and a position, and the response echoes an item id.
 */
namespace MMO.Common.Operations {
	public class CreateExplosion : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.CreateExplosion;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_itemType;

			public string m_bulletItemId;

			public float m_fPosX;
			public float m_fPosY;
			public float m_fPosZ;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
			public string m_itemId;
		}
	}
}
