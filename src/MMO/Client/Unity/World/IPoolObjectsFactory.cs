/*
 * Spawns a pooled effect instance from a prefab at a given pose.
 */
using Utils;

namespace MMO.Client.Unity.World
{
	public interface IPoolObjectsFactory
	{
		ObjectInPool SpawnEffect(UnityEngine.Transform prefab, UnityEngine.Vector3 vPos, UnityEngine.Quaternion qRol, float fNotUseTime);
	}
}
