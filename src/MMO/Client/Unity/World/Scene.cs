/*
 * Binds a loaded Unity level to the network game. On Start it indexes the SceneObjectWrapper
 * components below its transform by Id and hands itself to NetGame. Replication, object events and
 * interactor messages are then routed to the indexed objects or to avatar items. ToSerialize and
 * Save walk the whole hierarchy, rebuild ids and write the scene, with its rules object id, to
 * XML.
 */
using ExitGames.Client.Photon;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System;
using MMO.Client.Unity.World.Rules;

namespace MMO.Client.Unity.World
{
	public class Scene : MonoBehaviour, IScene
	{
		public string Name {
			// The scene name is whatever level Unity currently has loaded.
			get { return Application.loadedLevelName; }
		}

		public ISceneObject[] Objects {
			get { return null; }
		}

		/// <summary>
		/// Rules and RulesImpl both return m_rules, one through the interface and one as the
		/// concrete type.
		/// </summary>
		public ISceneRules Rules {
			get { return m_rules; }
		}

		public SceneRules RulesImpl {
			get { return m_rules; }
		}

		public SceneRules m_rules;
		private Dictionary<int, Objects.SceneObjectWrapper> m_arObjects = new Dictionary<int, Objects.SceneObjectWrapper>();
		private Dictionary<int, Item> m_arInteractor2Item = new Dictionary<int, Item>();
		private float m_fSceneStartTime;

		public void Start()
		{
			// This is the start of the five-second window in ReplicateObject during which changes
			// are applied without effects.
			m_fSceneStartTime = Time.time;
			// Only descendants are indexed; wrappers on the scene's own transform are not, unlike
			// in FillObjects.
			RegChildsReqursive(transform);
			NetGame.Instance.SetActiveScene(this);
		}
		
		// Update is called once per frame
		public void Update()
		{
		}

		public void OnReplicationEvent(SceneObjectReplication data)
		{
			// An id of -1 marks a batch in which m_compaund maps each object id to a Hashtable of
			// its properties; otherwise m_properties belongs to the single object m_id.
			if (data.m_id == -1) {
				foreach (int id in data.m_compaund.Keys) {
					ReplicateObject(id, data.m_compaund[id] as Hashtable);
				}
			} else {
				ReplicateObject(data.m_id, data.m_properties);
			}
		}

		private void ReplicateObject(int iId, Hashtable props)
		{
			Objects.SceneObjectWrapper obj = null;
			// Unknown ids are dropped and logged only in the editor.
			if (m_arObjects.TryGetValue(iId, out obj) == false) {
				if (Application.isEditor)
					Debug.LogError("Cant find object with id=" + iId);
				return;
			}

			// Within five seconds of Start, for example at 3 s, InReplication is set so objects
			// such as Destroyable skip their effects; at 6 s the same change spawns them.
			if (Time.time - m_fSceneStartTime < 5) {		// отключаю оповещение на подключение!
				obj.InReplication = true;
			}

			foreach (string name in props.Keys) {
				obj.SetProperty(name, props[name]);
			}
	
			// The flag is cleared afterwards, so later changes show effects again.
			obj.InReplication = false;
		}

		public void OnSceneObjectEvent(SceneObjectEvent data)
		{
			Objects.SceneObjectWrapper obj = null;
			if (m_arObjects.TryGetValue(data.m_id, out obj) == false) {
				if (Application.isEditor)
					Debug.LogError("Cant find object with id=" + data.m_id);
				return;
			}

			// The event id and parameters pass through unchanged; the object decides what to do,
			// and Destroyable, for example, reacts only to ON_DEATH.
			obj.HandleEvent(data.m_eventId, data.m_params);
		}

		public void OnCreateInteractor(CreateInteractor data)
		{
			// Ids that do not resolve to a known avatar item are skipped.
			foreach (string id in data.m_objects.Keys) {
				Item item;
				if (NetGame.Instance.TryGetItem(MMO.Common.EItemType.Avatar, id, out item)) {
					// Every matching player gets the interactor; the instance id maps to the last one.
					m_arInteractor2Item[data.m_instanceId] = item;
					// The AddInteractor delegate may be unset, in which case only the mapping is
					// recorded.
					if (item.AddInteractor != null) {
						item.AddInteractor(item, data.m_interactorId, data.m_instanceId);
					}
				}
			}
		}

		public void OnDestroyInteractor(DestroyInteractor data)
		{
			Item item;
			// Unknown instance ids are ignored.
			if (m_arInteractor2Item.TryGetValue(data.m_instanceId, out item)) {
				if (item.RemoveInteractor != null) {
					item.RemoveInteractor(item, data.m_instanceId);
				}
			}
		}

		public SceneSerializeWrapper ToSerialize()
		{
			if (Rules == null) {
				if (Application.isEditor)
					Debug.LogError("Cant find rules object!");
				return null;
			}

			List<ISceneObject> objects = new List<ISceneObject>();
			// Wrappers are collected depth-first: each transform's own components first, then its
			// children, starting with the scene root itself.
			FillObjects(transform, objects);

			// Every id is rebuilt before any object is serialized, so the rules object id read
			// below is the rebuilt one.
			for (int i =0; i < objects.Count; i ++) {
				(objects[i] as Client.Unity.World.Objects.SceneObjectWrapper).RebuildId();
			}

			SceneSerializeWrapper ret = new SceneSerializeWrapper();
			ret.name = Name;
			ret.objects = new List<SceneObjectSerializeWrapper>();
			ret.rulesObjectId = (Rules as Rules.SceneRules).Id;
			for (int i = 0; i < objects.Count; i++) {
				ret.objects.Add(objects [i].ToSerialize());
			}
			return ret;
		}

		/// <summary>
		/// Overwrites the file; with no rules set, ToSerialize returns null and the file is left
		/// untouched.
		/// </summary>
		public bool Save(string strFileName)
		{
			SceneSerializeWrapper data = ToSerialize();
			if (data == null)
				return false;
			// FileMode.Create replaces any existing file or creates a new one.
			using (System.IO.FileStream fs = System.IO.File.Open(strFileName, FileMode.Create)) {
				if (fs != null) {
					// SceneObjectId is passed as an extra known type so the serializer can write
					// it where a more general type is declared.
					Type[] types = new Type[] { typeof(SceneObjectId) };
					XmlSerializer serializer = new XmlSerializer(typeof(SceneSerializeWrapper), types);
					serializer.Serialize(fs, data);
					fs.Close();
					return true;
				}
			}
			return false;
		}

		//////////////////
		void RegChildsReqursive(Transform obj)
		{
			// The recursion enters every child, whether or not it holds a wrapper, so wrappers
			// nested under plain transforms are found. GetComponent takes only the first wrapper
			// on each transform.
			for (int i = 0; i < obj.childCount; i++)
			{
				Transform trn = obj.GetChild(i);
				Objects.SceneObjectWrapper so = trn.GetComponent<Objects.SceneObjectWrapper>();
				if (so)
				{
					AddObject(so);
				}
				RegChildsReqursive(trn);
			}
		}

		void AddObject(Objects.SceneObjectWrapper obj)
		{
			// An Id of -1 is never indexed; the same value marks a batch in OnReplicationEvent.
			if (obj.Id == -1) return;
			// A duplicate Id replaces the earlier wrapper, so the last one found in traversal
			// wins.
			if (m_arObjects.ContainsKey(obj.Id)) {
				m_arObjects[obj.Id] = obj;
			} else {
				m_arObjects.Add(obj.Id, obj);
			}
		}

		void FillObjects(Transform root, List<ISceneObject> objects)
		{
			// Unlike the registration pass, this takes every wrapper component on a transform, not
			// just the first.
			Objects.SceneObjectWrapper [] comp = root.GetComponents<Objects.SceneObjectWrapper>();
			if (comp != null) {
				foreach (Objects.SceneObjectWrapper w in comp)
					objects.Add(w);
			}

			for (int i = 0; i < root.childCount; i ++) {
				FillObjects(root.GetChild(i), objects);
			}
		}
	}
}
