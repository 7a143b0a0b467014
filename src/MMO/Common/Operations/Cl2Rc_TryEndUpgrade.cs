/*
 * Operation bound to EType.Cl2Rc_TryEndUpgrade: item, byte upgrade type and pay-with-money flag go
 * in; a byte code and money come back.
 */
namespace MMO.Common.Operations {
	public class Cl2Rc_TryEndUpgrade : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_TryEndUpgrade;
			}
		}

		#region CLIENT
		public class Request : OperationData
		{
			public int m_itemId;
			public byte m_upgrateType;
			public bool m_useMoney;
		}

		public class Response : OperationData
		{
			public byte m_retCode;
			public int m_money;
		}
		#endregion

	}
}
