/*
 * Operation bound to EType.Cl2Rc_TryStartUpgrade; the request can ask for status only through
 * m_checkStatusOnly.
 */
namespace MMO.Common.Operations {
	public class Cl2Rc_TryStartUpgrade : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_TryStartUpgrade;
			}
		}

		#region CLIENT
		public class Request : OperationData
		{
			public int m_vehicleId;
			public byte m_upgrateType;
			public bool m_checkStatusOnly;
		}

		/// <summary>
		/// Returns time in seconds, level, item, upgrade type and golds alongside a byte error
		/// code.
		/// </summary>
		public class Response : OperationData
		{
			public byte m_iErrorCode;
			public int m_upgradeTimeSec;
			public int m_upgradeLevel;
			public int m_itemId;
			public byte m_upgradeType;
			public int m_golds;
		}
		#endregion
	}
}
