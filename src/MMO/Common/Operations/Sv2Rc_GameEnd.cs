/*
 * Operation bound to EType.Sv2Rc_GameEnd; the request carries only a game token, and the response
 * nothing.
 */
namespace MMO.Common.Operations {
	public class Sv2Rc_GameEnd : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Sv2Rc_GameEnd;
			}
		}

		public class Request : OperationData
		{
			public string m_gameToken;
		}

		public class Response : OperationData
		{
		}
	}
}
