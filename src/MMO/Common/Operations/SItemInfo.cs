/*
 * A serializable vehicle record holding five signed-byte upgrade values, each in the range -128 to
 * 127.
 */
using System;

namespace MMO.Common.Operations {
	[Serializable]
	public class SItemInfo
	{
		public int m_vehicleId;
		public sbyte m_upgradeArmor;
		public sbyte m_upgradeTower;
		public sbyte m_upgradeGun;
		public sbyte m_upgradeTrack;
		public sbyte m_upgradeEngine;
	}
}
