/*
 * A scene object with synchronized health, team, death flag and damage bounds that turns property
 * changes and server events into visuals. Damage and destroy effects are skipped while
 * InReplication is set. Scene sets that flag for the first five seconds after load, so restored
 * state replays no effects.
 */
using UnityEngine;
using System.Collections;
using MMO.Common.World;

namespace MMO.Client.Unity.World.Objects
{
	public enum EDamageAnimMode
	{
		NONE,
		UNDERGROUND,
		FRAMES
	}

	public class Destroyable : SceneObjectWrapper
	{
		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public int hp;

		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public int hpMax;

		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public int teamId;

		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public bool isDead;

		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public MMO.Common.Mathv.Vec3 bound;	// описаине boundbox для damage

		public EDamageAnimMode m_eDamageAnimMode = EDamageAnimMode.NONE;
		public Transform m_damageEffect;
		public Transform m_destroyEffect;
		public Transform[] m_hpFrames;
		public Transform m_replaceObject;
		private Transform m_replaceObjInstance;				// creating instance of m_replaceObject

		public override void HandleEvent(int iEventId, Hashtable param)
		{
			// Only the death event is handled; other event ids are ignored.
			if (iEventId == (int)MMO.Common.World.SceneObjectTypes.Destroyable.Events.ON_DEATH) {				// destroy event !
				OnDeath();
			}
		}

		protected override void OnPropertyChanged(string strName)
		{
			// Without a damage effect nothing here runs, not even the underground or frame
			// animation.
			if (m_damageEffect != null && strName == "hp") {
				if (m_eDamageAnimMode == EDamageAnimMode.UNDERGROUND) {
					// Each hp change sinks the object another 1.3 units, so three changes lower it
					// by 3.9.
					transform.position = transform.position - new Vector3(0, 1.3f, 0);
				}
				// Shows only the frame indexed by hp; for example, hp 2 with four frames activates
				// m_hpFrames[2]. An hp outside 0 to Length-1 leaves the frames unchanged.
				if (m_eDamageAnimMode == EDamageAnimMode.FRAMES && m_hpFrames.Length > hp && hp >= 0) {
					foreach (Transform t in m_hpFrames) t.gameObject.SetActive(false);
					if (m_hpFrames[hp] != null) m_hpFrames[hp].gameObject.SetActive(true);
				}
				if (!InReplication)
				{
					NetGame.Instance.PoolObjectsFactory.SpawnEffect(m_damageEffect, transform.position, transform.rotation, 4);
				}
			}
		}

		protected override void OnEnabledChanged()
		{
			// The previous replacement is destroyed on every toggle, so at most one exists and
			// re-enabling removes it.
			if (m_replaceObjInstance != null)
				Destroy(m_replaceObjInstance.gameObject);
			if (Enabled == false) 
			{
				if (m_replaceObject != null) 
				{
					m_replaceObjInstance = Instantiate(m_replaceObject, transform.position, transform.rotation) as Transform;
					m_replaceObjInstance.gameObject.isStatic = true;
				}
			}
		}

		private void OnDeath()
		{
			Enabled = false;
			if (!InReplication && m_destroyEffect != null) {
				NetGame.Instance.PoolObjectsFactory.SpawnEffect(m_destroyEffect, transform.position, transform.rotation, 4);
			}
		}
	}

}
