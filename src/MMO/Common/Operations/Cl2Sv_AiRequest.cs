/*
 * Operation bound to EType.Cl2Sv_AiRequest; the request carries an item id, a byte type and two
 * points, and the response is empty.
 */
namespace MMO.Common.Operations {
	public class Cl2Sv_AiRequest : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Sv_AiRequest;
			}
		}

		/// <summary>
		/// Byte values run from 0 to 3 in declared order.
		/// </summary>
		public enum EAiReqType : byte
		{
			eATTACK = 0,
			eMOVE,
			eALT_ATTACK,
			eEXPLOSION
		}

		public class Request : OperationData
		{
			public string m_itemId;
			public byte m_type;
			public float m_x;
			public float m_y;
			public float m_z;
			public float m_fromX;
			public float m_fromY;
			public float m_fromZ;
		}

		public class Response : OperationData
		{
		}
	}
}
