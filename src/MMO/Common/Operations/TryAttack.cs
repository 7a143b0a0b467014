/*
 * Operation bound to EType.TryAttack: the request names an item and its byte type, with a spawn
 * position, direction and weapon id; the response holds a success flag.
 */
namespace MMO.Common.Operations {
	public class TryAttack : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.TryAttack;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_itemType;

			public float m_fSpawnPosX;
			public float m_fSpawnPosY;
			public float m_fSpawnPosZ;

			public float m_fSpawnDirX;
			public float m_fSpawnDirY;
			public float m_fSpawnDirZ;

			public int m_iWeaponId;	//id пушек в таблице вооружения
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
		}
	}
}
