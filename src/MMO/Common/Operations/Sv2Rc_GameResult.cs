/*
 * Operation bound to EType.Sv2Rc_GameResult; golds and XP to add travel as untyped Hashtables next
 * to the game token, with an empty response.
 */
using System.Collections;

namespace MMO.Common.Operations {
	public class Sv2Rc_GameResult : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Sv2Rc_GameResult;
			}
		}

		public class Request : OperationData
		{
            public Hashtable m_arAddGolds;
            public Hashtable m_arAddXp;
			public string m_gameToken;
		}

		public class Response : OperationData
		{
		}
	}
}
