/*
 * Operation bound to EType.Cl2Rc_StartRevardedAds; request and response both carry a token string,
 * and the request also an options string.
 */
namespace MMO.Common.Operations {
	public class Cl2Rc_StartRevardedAds : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_StartRevardedAds;
			}
		}

		public class Request : OperationData
		{
			public string m_options;
			public string m_token;
		}
		
		public class Response : OperationData
		{
			public bool m_bSuccess;
			public string m_token;
		}
	}
}
