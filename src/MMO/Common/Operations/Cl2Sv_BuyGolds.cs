/*
 * Operation bound to EType.Cl2Sv_BuyGolds: order, transaction and token strings plus a gold amount
 * go out; the response returns success and balances.
 */
namespace MMO.Common.Operations {
	public class Cl2Sv_BuyGolds : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Sv_BuyGolds;
			}
		}

		public class Request : OperationData
		{
			public string m_strOrder;
			public string m_strTransaction;
			public string m_strToken;
			public int m_iGolds;
		}
		
		public class Response : OperationData
		{
			public bool m_bSuccess;		
			public int m_iGolds;
			public int m_iMoney;
			public int m_iItemId;
			public int m_iVehicleId;
		}
	}
}
