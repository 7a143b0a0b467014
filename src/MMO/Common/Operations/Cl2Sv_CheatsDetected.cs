/*
 * Operation bound to EType.Cl2Sv_CheatsDetected, sending an item id, a byte cheat type and a
 * position; the response holds one correctness flag.
 */
namespace MMO.Common.Operations {
	public class Cl2Sv_CheatsDetected : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Sv_CheatsDetected;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_cheatType;
			public float m_fPosX;
			public float m_fPosY;
			public float m_fPosZ;
		}

		public class Response : OperationData
		{
			public bool m_bIsCorrect;
		}
	}
}
