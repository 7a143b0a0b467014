/*
 * Scene object whose activation rule, box size and list of object ids are synced properties. In
 * the editor it draws a translucent green box of size `bound` at its position.
 */
using MMO.Common.Mathv;
using MMO.Common.World.SceneObjectTypes;
using System.Collections.Generic;
using MMO.Common.Scripting;
using UnityEngine;

namespace MMO.Client.Unity.World.Objects
{
	public class ActivationTrigger : SceneObjectWrapper
	{
		[SynchProperty]
		public EActivationRule activationRule;

		[SynchProperty]
		public Vec3 bound;
		
		[SynchProperty]
		public List<int> objects;

		public void OnDrawGizmos()
		{
			Gizmos.color = new Color(0.4f, 1.0f, 0.3f, 0.7f);
			Gizmos.DrawCube(transform.position, new Vector3(bound.x, bound.y, bound.z));
		}
	}
}
