/*
 * A scene object marking a spawn spot, with a synchronized team id.
 */
using UnityEngine;

using MMO.Common.World;

namespace MMO.Client.Unity.World.Objects
{
	public class PlayerSpawnPoint : SceneObjectWrapper
	{
		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public int teamId;
	}
}
