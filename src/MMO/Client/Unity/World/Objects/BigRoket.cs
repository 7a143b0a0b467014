/*
 * Rocket scene object. When it is enabled it flies from its start position to `targetObject` over
 * 10 seconds. When it is disabled it spawns the explosion effect, hides itself and goes back to
 * its start position.
 */
using MMO.Common.World.SceneObjectTypes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MMO.Client.Unity.World.Objects
{
    public class BigRoket : SceneObjectWrapper
    {
        [SynchProperty] public SceneObjectWrapper targetObject;
        public Transform explosionEffect;
        
        private Vector3 m_vStartPosition;

        private float m_fLaunchTime;
        public override void OnStart()
        {
            m_vStartPosition = transform.position;
        }

        public void Update()
        {
            float percent = (Time.time - m_fLaunchTime) / 10.0f;

            // The target height falls from six times the start height to the start height as
            // `percent` goes from 0 to 1. For example, with a start y of 10 and `percent` 0.5, the
            // target y is 35 and the lerped y is 22.5.
            Vector3 target = new Vector3(targetObject.transform.position.x, m_vStartPosition.y + m_vStartPosition.y*(1.0f - percent)*5.0f, targetObject.transform.position.z);
            transform.position = Vector3.Lerp(m_vStartPosition, target, percent);            
        }


        protected override void OnEnabledChanged()
        {
            if (!Enabled)
            {
                var component = Instantiate(explosionEffect, transform.position, Quaternion.identity) as Transform;
                // The spawned effect is destroyed after 10 seconds.
                Destroy(component.gameObject, 10.0f);

                gameObject.SetActive(false);
                transform.position = m_vStartPosition;
            }
            else
            {
                gameObject.SetActive(true);

                // Restarts the flight clock that `Update` measures `percent` from.
                m_fLaunchTime = Time.time;
            }
        }
    }
}
