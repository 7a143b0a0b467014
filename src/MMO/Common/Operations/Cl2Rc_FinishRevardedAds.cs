/*
 * Operation bound to EType.Cl2Rc_FinishRevardedAds: the request carries a token, and the response
 * a success flag and gold count.
 */
namespace MMO.Common.Operations {
	public class Cl2Rc_FinishRevardedAds : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_FinishRevardedAds;
			}
		}

		public class Request : OperationData
		{
			public string m_token;
		}

		public class Response : OperationData
		{
			public bool m_bSuccess;
			public int m_iGolds;
		}
	}
}
