/*
 * Reuses Unity game objects instead of creating and destroying them. ObjectsPool keeps a list of
 * instances per prefab name and hands out an unused one, or clones the prefab when none is free;
 * it also counts how many are in use. ObjectInPool is the component on each instance. Its Used
 * flag activates or deactivates the object and reports the change back to its pool through its
 * WPtr. Released instances stay in their list for reuse, and Cleanup destroys them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class ObjectInPool : MonoBehaviour
    {
        /// <summary>
        /// Seconds after being taken from the pool before the object releases itself; zero or less
        /// turns this off.
        /// </summary>
        public float m_fAvtoDeleteTime;

        protected bool m_bUsed = false;
        protected bool m_bParentPosOnly = true;
        protected Transform m_transformParent;
        protected WPtr<ObjectsPool> m_parentPool;
        protected float m_fCreationTime;

        public Action<bool> onAwake;
        public bool Used
        {
            get { return m_bUsed; }
            set
            {
                // Only a real change acts, so setting the same value twice neither re-activates
                // the object nor skews the pool's in-use count.
                bool bWasUsed = m_bUsed;
                m_bUsed = value;

                if (bWasUsed != m_bUsed)
                {
                    if (m_bUsed)
                    {
                        // Creation time restarts on each reuse, and the auto-release timer in
                        // LateUpdate measures from it.
                        m_fCreationTime = Time.time;
                        gameObject.SetActive(true);
                        m_parentPool.Obj.OnUsed(this);
                        OnAwakeFromPool();
                    }
                    else
                    {
                        m_transformParent = null;
                        gameObject.SetActive(false);
                        m_parentPool.Obj.OnNotUsed(this);
                    }
                }
            }
        }

        public WPtr<ObjectsPool> Pool
        {
            get { return m_parentPool; }
            set { m_parentPool = value; }
        }

        public void SetTransformParent(Transform obj, bool bPosOnly = false)
        {
            m_transformParent = obj;
            m_bParentPosOnly = bPosOnly;
        }

        protected virtual void OnAwakeFromPool()
        {
            // Any follow target left from the previous use is cleared, so callers must set one
            // after Instantiate returns.
            m_bParentPosOnly = false;
            m_transformParent = null;

            if (onAwake != null)
            {
                onAwake(true);
            }
        }

        public void SetNoUse(float fTimeDelay = 0.0f)
        {
            // Delays of 0.01 seconds or less release at once; longer ones go through Invoke by
            // method name.
            if (fTimeDelay > 0.01f)
            {
                Invoke("SetNotUseDelayImpl", fTimeDelay);
            }
            else
            {
                Used = false;
                m_transformParent = null;
                // onAwake receives false on release and true on reuse.
                if (onAwake != null)
                {
                    onAwake(false);
                }
            }
        }
        void SetNotUseDelayImpl()
        {
            SetNoUse(0.0f);
        }

        // Unity Methods
        void LateUpdate()
        {
            // For example, with m_fAvtoDeleteTime 2 and a creation time of 10, the object releases
            // itself on the first LateUpdate after time 12.
            if (m_fAvtoDeleteTime > 0.0f && (Time.time - m_fCreationTime) > m_fAvtoDeleteTime)
            {
                SetNoUse(0.0f);
            }

            // Follows the target's position every frame, and its rotation too unless position-only
            // was requested.
            if (m_transformParent != null)
            {
                transform.position = m_transformParent.position;
                if (!m_bParentPosOnly)
                {
                    transform.rotation = m_transformParent.rotation;
                }
            }

            OnLateUpdate();
        }

        protected virtual void OnLateUpdate()
        {

        }

        void OnDestroy()
        {
        }
    }

    public class ObjectsPool
    {
        protected Transform m_parentForAll;
        protected Dictionary<string, ObjectInPool> m_arPrefabs;
        protected Dictionary<string, List<ObjectInPool>> m_arPool;
        protected int m_iObjectsUsed;

        public int ObjectsUsed { get { return m_iObjectsUsed; } }
        public Dictionary<string, List<ObjectInPool>> Pool { get { return m_arPool; } }

        public ObjectsPool(Transform parentForAll)
        {
            m_parentForAll = parentForAll;
            m_arPrefabs = new Dictionary<string, ObjectInPool>();
            m_arPool = new Dictionary<string, List<ObjectInPool>>();
            m_iObjectsUsed = 0;
        }

        /// <summary>
        /// Every pooled instance, used or not, is destroyed, and both maps are set to null.
        /// </summary>
        public void Cleanup()
        {
            if (m_arPool != null)
            {
                foreach (var val in m_arPool)
                {
                    foreach (ObjectInPool objInPool in val.Value)
                    {
                        if (objInPool != null && objInPool.gameObject != null)
                        {
                            UnityEngine.Object.Destroy(objInPool.gameObject);
                        }
                    }
                }
                m_arPool.Clear();
            }
            m_arPool = null;
            m_arPrefabs = null;
        }

        public ObjectInPool Instantiate(ObjectInPool prefab, Vector3 vPos, Quaternion qRol)
        {
            if (prefab == null)
            {
                Debug.LogError("Instantiate: prefab = null");
                return null;
            }

            // Pools are keyed by prefab name, so different prefabs with the same name share one
            // list.
            if (!m_arPool.ContainsKey(prefab.name))
            {
                CreatePool(prefab);
            }

            List<ObjectInPool> pool = m_arPool[prefab.name];
            // FindFree takes the first unused instance in list order; when all are in use, the
            // pool grows by one clone.
            ObjectInPool objRet = FindFree(pool);
            if (objRet == null)
            {
                objRet = IncreasePool(prefab, pool);
            }

            // Position and rotation are set before Used turns true, so activation and onAwake see
            // the final placement.
            objRet.transform.position = vPos;
            objRet.transform.rotation = qRol;

            objRet.Used = true;

            return objRet;
        }

        public ObjectInPool Instantiate(ObjectInPool prefab, Transform where)
        {
            return Instantiate(prefab, where.position, where.rotation);
        }

        public ObjectInPool Instantiate(string strPrefabName, Transform where)
        {
            // Name lookups go through FindPrefab, which loads from Resources on first use and
            // caches the result.
            ObjectInPool prefab = FindPrefab(strPrefabName);
            if (prefab == null)
            {
                Debug.LogError("Cant find prefab:" + strPrefabName);
                return null;
            }
            return Instantiate(prefab, where);
        }

        public ObjectInPool Instantiate(string strPrefabName, Vector3 vPos, Quaternion qRol)
        {
            ObjectInPool prefab = FindPrefab(strPrefabName);
            if (prefab == null)
            {
                Debug.LogError("Cant find prefab:" + strPrefabName);
                return null;
            }
            return Instantiate(prefab, vPos, qRol);
        }

        internal void OnNotUsed(ObjectInPool obj)
        {
            // The count follows Used transitions only, not the list size.
            m_iObjectsUsed--;
        }

        internal void OnUsed(ObjectInPool obj)
        {
            m_iObjectsUsed++;
        }

        void CreatePool(ObjectInPool prefab)
        {
            List<ObjectInPool> val = new List<ObjectInPool>();
            // A new pool starts with one inactive instance, which Instantiate then reuses
            // immediately.
            IncreasePool(prefab, val);
            m_arPool.Add(prefab.name, val);
        }

        ObjectInPool IncreasePool(ObjectInPool prefab, List<ObjectInPool> pool)
        {
            ObjectInPool val = null;
            val = UnityEngine.Object.Instantiate(prefab) as ObjectInPool;
            // The pool reference must be set before Used, because the Used setter reports changes
            // to the pool.
            val.Pool = new WPtr<ObjectsPool>(this);
            val.transform.parent = m_parentForAll;
            val.Used = false;
            val.gameObject.SetActive(false);

            pool.Add(val);

            return val;
        }

        ObjectInPool FindFree(List<ObjectInPool> pool)
        {
            ObjectInPool objRet = null;
            foreach (ObjectInPool val in pool)
            {
                if (!val.Used)
                {
                    objRet = val;
                    break;
                }
            }
            return objRet;
        }

        ObjectInPool FindPrefab(string strPrefabName)
        {
            if (m_arPrefabs.ContainsKey(strPrefabName))
            {
                return m_arPrefabs[strPrefabName];
            }

            // A failed load is not cached, so later calls try Resources.Load again.
            ObjectInPool objRetPrefab = Resources.Load<ObjectInPool>(strPrefabName);
            if (objRetPrefab == null)
            {
                Debug.Log("Cant find prefab '" + strPrefabName + "'");
                return null;
            }
            m_arPrefabs.Add(strPrefabName, objRetPrefab);
            return objRetPrefab;
        }

    }

}
