using UnityEngine;
using MMO.Client.Unity.World;
using Utils;

namespace LevelObjects
{
    /// <summary>
    /// Creates the scene objects of the game. Item views, bullets and effects come from a pool of
    /// prefabs loaded by name from Resources; garage tank views are plain instances.
    /// </summary>
    public class Factory : IPoolObjectsFactory
    {
        private static Factory s_instance;

        /// <summary>
        /// Pooled objects are scene roots, so a level load destroys them with the scene.
        /// </summary>
        private ObjectsPool m_pool = new ObjectsPool(null);

        public static Factory Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new Factory();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// A pooled instance of the prefab named strName; null when there is no such prefab.
        /// </summary>
        public Transform InstanceObject(string strName, Vector3 vPos)
        {
            ObjectInPool obj = m_pool.Instantiate(strName, vPos, Quaternion.identity);
            return obj != null ? obj.transform : null;
        }

        /// <summary>
        /// Bullet prefabs are named "Bullet_" and the bullet's id, e.g. "Bullet_1".
        /// </summary>
        public Transform InstanceBullet(int iBulletId, Vector3 vPos)
        {
            return InstanceObject("Bullet_" + iBulletId, vPos);
        }

        /// <summary>
        /// A new instance of the prefab "TankView_" and the vehicle id (e.g. "TankView_2") under
        /// the pivot; the caller destroys it.
        /// </summary>
        public TankView InstanceTankView(int iVehicleId, Transform pivot)
        {
            TankView prefab = Resources.Load<TankView>("TankView_" + iVehicleId);
            TankView view = Object.Instantiate(prefab);
            view.transform.SetParent(pivot, false);
            return view;
        }

        /// <summary>
        /// The prefab must carry an ObjectInPool; the effect goes back to the pool after
        /// fNotUseTime seconds.
        /// </summary>
        public ObjectInPool SpawnEffect(Transform prefab, Vector3 vPos, Quaternion qRol, float fNotUseTime)
        {
            ObjectInPool obj = m_pool.Instantiate(prefab.GetComponent<ObjectInPool>(), vPos, qRol);
            if (obj != null)
            {
                obj.SetNoUse(fNotUseTime);
            }
            return obj;
        }

        /// <summary>
        /// Logs the pool: objects in use, and per prefab the instances and how many are used.
        /// </summary>
        public void DumpPoolInfo()
        {
            Debug.Log("Pool: " + m_pool.ObjectsUsed + " objects used");
            foreach (var entry in m_pool.Pool)
            {
                int iUsed = 0;
                foreach (ObjectInPool obj in entry.Value)
                {
                    if (obj != null && obj.Used)
                    {
                        iUsed++;
                    }
                }
                Debug.Log("Pool '" + entry.Key + "': " + entry.Value.Count + " objects, " + iUsed + " used");
            }
        }

        /// <summary>
        /// Destroys every pooled object and starts an empty pool (a cleaned ObjectsPool cannot be
        /// used again).
        /// </summary>
        public void Cleanup()
        {
            m_pool.Cleanup();
            m_pool = new ObjectsPool(null);
        }
    }
}
