/*
 * Operation bound to EType.TryBuyVehicle; the request sends a vehicle id with order, transaction
 * and sale token strings, and the response success and balances.
 */
namespace MMO.Common.Operations {
	public class TryBuyVehicle : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.TryBuyVehicle;
			}
		}

		public class Request : OperationData
		{
			public int m_iVehicleId;
			public string m_strOrder;
			public string m_strTransaction;
			public string m_strSaleToken;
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
