/*
 * Abstract base component for networked scene objects. It exposes the id from the `UniqueId`
 * component, the transform, the parent wrapper and the active state through `ISceneObject`.
 * Properties are read and written by reflection on public field names. `ToSerialize` builds a
 * snapshot in which `SynchProperty` fields that reference other wrappers are replaced by their
 * ids. Subclasses hook in through `OnStart`, `OnPropertyChanged` and `OnEnabledChanged`.
 */
using System;
using System.Collections;
using MMO.Common.Mathv;
using MMO.Common.World;
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;
using System.Collections.Generic;
using System.Reflection;

namespace MMO.Client.Unity.World.Objects
{
    public abstract class SceneObjectWrapper : MonoBehaviour, ISceneObject
    {
        /// <summary>
        /// Special property name that `SetProperty` routes to `Enabled` instead of to a field.
        /// </summary>
        private const string Prop_Enabled = "$enabled";
        [HideInInspector]
        private int m_id = -1;


        public string Type
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Read from `UniqueId` on first use and then cached, with -1 meaning not read yet. If the
        /// component itself holds -1, it is read again on every access.
        /// </summary>
        public int Id
        {
            get
            {                
                if (m_id == -1)
                {
                    UniqueId uid = GetComponent<UniqueId>();
                    m_id = uid.id;
                }

                return m_id;                
            }
        }

        public Vec3 Pos
        {
            get { return new Vec3(transform.position.x, transform.position.y, transform.position.z); }
        }

        public Vec3 RotEuler
        {
            get { return new Vec3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z); }
        }

        public ISceneObject Parent
        {
            get
            {
                if (transform.parent == null)
                    return null;

                return transform.parent.GetComponent<SceneObjectWrapper>();
            }           
        }

        public bool Updatable
        {
            // Static GameObjects report as not updatable.
            get { return !gameObject.isStatic; }
        }

        public bool Enabled
        {
            get { return gameObject.activeInHierarchy; }
            set
            {
                // A destroyed wrapper compares equal to null; its gameObject can't be read.
                if (this == null)
                    return;

                // SetActive and OnEnabledChanged run only on a real change of the object's own
                // flag, so an object under an inactive parent can still be switched off.
                if (gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                    OnEnabledChanged();
                }
            }
        }

        public bool InReplication { get; set; }



        /// <summary>
        /// `OnStart` runs before the object is reported to the game listener, so subclass setup is
        /// finished when the listener sees it.
        /// </summary>
        public void Start()
        {
            InReplication = false;
            OnStart();

            NetGame.Instance.GameListener.OnSceneObjectAdded(this);
        }

        public void OnEnable()
        {
            OnObjEnable();
        }

        public void OnDisable()
        {
            OnObjDisable();
        }

        public void OnUpdate()
        {
        }

        public virtual void OnObjEnable()
        {
        }

        public virtual void OnObjDisable()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void Init(Hashtable properties)
        {

        }

        public virtual void HandleEvent(int iEventId, Hashtable param)
        {
        }

        /// <summary>
        /// `GetField` with only a name finds public fields only, so private fields never count as
        /// properties.
        /// </summary>
        public bool IsHaveProperty(string strName)
        {
            return this.GetType().GetField(strName) == null ? false : true;
        }

        /// <summary>
        /// The special name needs a bool value. For any other name the value is assigned to the
        /// public field without conversion, so it must match the field's type, and
        /// `OnPropertyChanged` runs only after a successful assignment.
        /// </summary>
        public bool SetProperty(string strName, object val)
        {
            if (strName == Prop_Enabled)
            {
                this.Enabled = (val as bool?).Value;
                return true;
            }

            FieldInfo field = this.GetType().GetField(strName);
            if (field == null)
            {
                return false;
            }

            field.SetValue(this, val);
            OnPropertyChanged(strName);
            return true;
        }

        protected virtual void OnPropertyChanged(string strName)
        {
        }

        /// <summary>
        /// Returns null both for an unknown name and for a field whose value is null.
        /// </summary>
        public object GetProperty(string strName)
        {
            FieldInfo field = this.GetType().GetField(strName);
            if (field == null)
            {
                return null;
            }

            return field.GetValue(this);
        }

        /// <summary>
        /// Removes every `UniqueId`, adds a new one and regenerates it. The cache is reset to -1
        /// first so that `Id` reads the new component instead of returning the old value.
        /// </summary>
        public void RebuildId()
        {
            if (null != gameObject.GetComponent<UniqueId>())
            {
                var uis = gameObject.GetComponents<UniqueId>();
                foreach(UniqueId ui in uis)
                {
                    DestroyImmediate(ui);
                }
            }
            
            var uid = gameObject.AddComponent<UniqueId>();
            uid.RebuildId();

            m_id = -1;
            m_id = Id;
        }

        public SceneObjectSerializeWrapper ToSerialize()
        {
            SceneObjectSerializeWrapper result = new SceneObjectSerializeWrapper();
            result.id = Id;
            result.enabled = Enabled;
            // An object with no wrapper on its parent is written with a parent id of -1.
            result.parentId = Parent == null ? -1 : Parent.Id;

            result.pos = Pos;
            result.rot = RotEuler;
            
            result.type = Type;
            
            result.updatable = Updatable;

            result.brothers = new List<int>();

            // Other wrapper components on the same GameObject are recorded by id, excluding this
            // one.
            SceneObjectWrapper[] brothers = this.GetComponents<SceneObjectWrapper>();
            foreach(SceneObjectWrapper brother in brothers)
            {
                if (brother != this)
                    result.brothers.Add(brother.Id);
            }


            var properties = new List<SOPropertyWrapper>();
            foreach (var field in this.GetType().GetFields())
            {
                if (field.MemberType == MemberTypes.Field && Attribute.IsDefined(field, typeof(SynchPropertyAttribute)))
                {
                    var prop = new SOPropertyWrapper();
                    prop.name = field.Name;
                    prop.value = field.GetValue(this);

                    // A null field is written as `SceneObjectId` -1, and a field holding another
                    // wrapper is written as that wrapper's id, so the snapshot carries ids instead
                    // of component references.
                    if (prop.value == null)
                        prop.value = new SceneObjectId {id = -1};

                    //ref resolving
                    if (prop.value != null)
                    {

                        SceneObjectWrapper sow = prop.value as SceneObjectWrapper;
                        if (sow != null)
                        {
                            prop.value = new SceneObjectId {id = sow.Id};
                        }
                    }

                    properties.Add(prop);
                }
            }
            result.properties = properties;

            return result;
        }

        public void FromSerialize(SceneObjectSerializeWrapper wrapper)
        {
            throw new NotImplementedException();
        }

        protected virtual void OnEnabledChanged()
        {
        }
    }
}
