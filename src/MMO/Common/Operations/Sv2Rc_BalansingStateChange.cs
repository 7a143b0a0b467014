/*
 * Operation bound to EType.Sv2Rc_BalansingStateChange, sending a byte state and a game token with
 * an empty response.
 */
namespace MMO.Common.Operations {
	public class Sv2Rc_BalansingStateChange : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Sv2Rc_BalansingStateChange;
			}
		}

		public class Request : OperationData
		{
			public byte m_newState;
			public string m_gameToken;
		}
	
		public class Response : OperationData
		{
		}
	}
}
