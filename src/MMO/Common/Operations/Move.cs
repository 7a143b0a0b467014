/*
 * Operation bound to EType.Move; the request pairs a target point with two control-axis floats and
 * a move flag, and the response holds a success flag.
 */
namespace MMO.Common.Operations {
	public class Move : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Move;
			}
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_itemType;
			
			public float m_fTargetPosX;
			public float m_fTargetPosY;
			public float m_fTargetPosZ;

			public float m_fControllAxisX;
			public float m_fControllAxisY;
			public bool m_bMove;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
		}
	}
}
