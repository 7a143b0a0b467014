/*
 * Ids come from one static counter shared by all instances; the first RebuildId yields 1.
 */
using UnityEngine;
using MMO.Client.Unity;
using MMO.Common.World;

namespace MMO.Client.Unity.World.Objects
{
	public class UniqueId : MonoBehaviour
	{
		public int id;
		private static int s_oldId;

		public void RebuildId()
		{
			s_oldId ++;
			id = s_oldId;
		}
	}
}
