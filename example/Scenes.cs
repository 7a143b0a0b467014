// The scenes and prefabs that the host builds: blank placeholders carrying the project's
// components, their inspector fields wired as a scene would hold them. A reference field gets
// the scene's component of that type when there is one, else a new placeholder child; a field
// named as a prefab (…Pref, …Perf, …Prefab) gets a registered, silent prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Each scene is a list of components that Wire searches when it fills a field. The listed
    /// types and SceneObject results join that list and can be handed to later fields of their
    /// type; placeholders and wired children do not join it.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Maps a level name to the types created, one child GameObject each, in array order.
        /// BuildLevel relies on Camera being at index 0 and World.Scene at index 1 of the level
        /// entry.
        /// </summary>
        private static readonly Dictionary<string, Type[]> s_scenes = new Dictionary<string, Type[]>
        {
            { "SelectCharacter", new[] { typeof(UI.SelectCharacterScreen), typeof(UI.Garage.GarageView), typeof(UI.StarterPackBanner),
                typeof(UI.Group.GroupDlg), typeof(UI.Social.Chat.ActiveIfNotReadMsg), typeof(UI.Buttons.Support), typeof(CameraQualityCheck) } },
            { "Lobby", new[] { typeof(UI.Lobby) } },
            { StandIn.Reception.LevelName, new[] { typeof(Camera), typeof(MMO.Client.Unity.World.Scene), typeof(Rules.GameRules),
                typeof(UI.Battle.BattleUi), typeof(LevelObjects.EnterToWorldListener) } },
        };

        public static void RegisterPrefabs()
        {
            // Empties the factory's pool before the prefabs are registered again, so pooled
            // instances from an earlier start are destroyed rather than reused.
            LevelObjects.Factory.Instance.Cleanup();
            RegisterPrefab("ForeignPlayer", typeof(Utils.ObjectInPool), typeof(LevelObjects.ItemView));
            RegisterPrefab("Player_Module", typeof(Utils.ObjectInPool), typeof(LevelObjects.ItemView));
            foreach (long iBulletId in StaticDb.Instance.bullet.Keys)
            {
                // Named as Factory.InstanceBullet looks them up: bullet id 1 gives "Bullet_1".
                RegisterPrefab("Bullet_" + iBulletId, typeof(Utils.ObjectInPool), typeof(LevelObjects.Bullet));
            }
            foreach (long iVehicleId in StaticDb.Instance.vehicle.Keys)
            {
                // Matches the name Factory.InstanceTankView loads: vehicle id 2 gives
                // "TankView_2".
                RegisterPrefab("TankView_" + iVehicleId, typeof(LevelObjects.TankView));
            }
        }

        /// <summary>
        /// Builds the scene named, under an inactive root so every field is set before Awake.
        /// </summary>
        public static void Build(string strName)
        {
            Type[] components;
            if (!s_scenes.TryGetValue(strName, out components))
            {
                // An unknown name only logs; nothing is created.
                Debug.Log("No scene named " + strName);
                return;
            }

            GameObject root = new GameObject(strName);
            // Components added under an inactive parent do not run Awake until the hierarchy is
            // activated.
            root.SetActive(false);
            List<Component> scene = new List<Component>();
            foreach (Type type in components)
            {
                GameObject obj = new GameObject(type.Name);
                obj.transform.SetParent(root.transform, false);
                // The scene list starts with the listed components in the order of the table.
                scene.Add(obj.AddComponent(type));
            }
            if (strName == StandIn.Reception.LevelName)
            {
                // Runs before wiring so that the CTF rules, generators, wall and rocket are
                // already in the list, and fields of those types receive them instead of new
                // placeholders.
                BuildLevel(root, scene);
            }
            foreach (Component component in scene.ToArray())
            {
                Wire(component, scene, 0);
            }
            if (strName == StandIn.Reception.LevelName)
            {
                // Runs after wiring because it reads BattleUi.m_teamListDlg and
                // GameRules.m_miniMap, which Wire has just filled.
                BuildHud(scene);
            }
            if (strName == "SelectCharacter")
            {
                // Also after wiring: the garage list goes under GarageView.m_content, which Wire
                // sets.
                BuildGarageList(scene);
                BuildGroupSlots(scene);
            }
            // Activating the root runs Awake on every child, now with its fields set.
            root.SetActive(true);
        }

        /// <summary>
        /// The level's camera, and the scene objects of the server stand-in's world under the
        /// scene: 1 the CTF rules, 2 and 3 bonus generators, 4 a wall, 5 a rocket aimed at it.
        /// </summary>
        private static void BuildLevel(GameObject root, List<Component> scene)
        {
            // Tagging makes this camera the one Camera.main returns.
            scene[0].gameObject.tag = "MainCamera";
            MMO.Client.Unity.World.Scene level = (MMO.Client.Unity.World.Scene)scene[1];
            level.m_rules = SceneObject<MMO.Client.Unity.World.Rules.CTF>(level, 1, scene);
            // The generator type is looked up by its full name in the assembly that holds
            // Destroyable, and its m_types field is set by reflection.
            Type bonus = typeof(MMO.Client.Unity.World.Objects.Destroyable).Assembly.GetType("MMO.Server.World.Objects.BonusGenerator");
            for (int iId = 2; iId <= 3; iId++)
            {
                // A generator shows one view for each bonus it may hold.
                Component generator = SceneObject<Component>(level, iId, scene, bonus);
                // One view per entry in BonusDb.m_bonuses: with 3 bonuses each generator gets
                // Bonus_0 to Bonus_2.
                Transform[] views = new Transform[StaticData.Bonuses.BonusDb.m_bonuses.Count];
                for (int i = 0; i < views.Length; i++)
                {
                    views[i] = Placeholder<Transform>("Bonus_" + i, generator.transform, scene);
                }
                bonus.GetField("m_types").SetValue(generator, views);
            }
            MMO.Client.Unity.World.Objects.Destroyable wall = SceneObject<MMO.Client.Unity.World.Objects.Destroyable>(level, 4, scene);
            MMO.Client.Unity.World.Objects.BigRoket rocket = SceneObject<MMO.Client.Unity.World.Objects.BigRoket>(level, 5, scene);
            rocket.targetObject = wall;

            GameObject effect = new GameObject("Effect");
            EngineHost.Register("Effect", effect);
            // The effect carries ObjectInPool because Factory.SpawnEffect takes that component
            // from the prefab it is given. One registered object serves as the wall's destroy and
            // damage effect and the rocket's explosion.
            wall.m_destroyEffect = effect.AddComponent<Utils.ObjectInPool>().transform;
            wall.m_damageEffect = wall.m_destroyEffect;
            rocket.explosionEffect = wall.m_destroyEffect;
        }

        /// <summary>
        /// Creates a child of the level named by type and id (CTF and 1 give "CTF1"). It adds a
        /// UniqueId holding the id before the component itself, then appends the component to the
        /// scene list. A type argument replaces T when T is only a base such as Component. That
        /// type must derive from T, or the cast fails.
        /// </summary>
        private static T SceneObject<T>(MMO.Client.Unity.World.Scene level, int iId, List<Component> scene, Type type = null) where T : Component
        {
            type = type ?? typeof(T);
            GameObject obj = new GameObject(type.Name + iId);
            obj.transform.SetParent(level.transform, false);
            obj.AddComponent<MMO.Client.Unity.World.Objects.UniqueId>().id = iId;
            T component = (T)obj.AddComponent(type);
            scene.Add(component);
            return component;
        }

        /// <summary>
        /// The HUD's lists: the team list's two states and one text for each team, the minimap's
        /// map (the world's 10 x 10 tiles of 10), a marker for each tile type and one layer.
        /// </summary>
        private static void BuildHud(List<Component> scene)
        {
            UI.Battle.BattleUi ui = (UI.Battle.BattleUi)scene.Find(c => c is UI.Battle.BattleUi);
            ui.m_teamListStates = new[] { Placeholder<Transform>("Open", ui.transform, scene), Placeholder<Transform>("Closed", ui.transform, scene) };
            ui.m_teamListDlg.m_arTeamLists = new[] { Placeholder<UnityEngine.UI.Text>("Team0", ui.m_teamListDlg.transform, scene),
                Placeholder<UnityEngine.UI.Text>("Team1", ui.m_teamListDlg.transform, scene) };

            Rules.GameRules rules = (Rules.GameRules)scene.Find(c => c is Rules.GameRules);
            // Ten cells of 10 units each way: the map covers 100 x 100 world units.
            rules.m_map = new GameData.Map { cellSize = 10, width = 10, height = 10 };
            List<RectTransform> markers = new List<RectTransform>();
            // One marker per ETileType constant, registered under the constant's name and kept
            // outside the scene root. Enum.GetNames returns the names in the order of their
            // values.
            foreach (string strType in Enum.GetNames(typeof(UI.MiniMap.ETileType)))
            {
                GameObject marker = new GameObject(strType);
                EngineHost.Register(strType, marker);
                markers.Add(marker.AddComponent<RectTransform>());
            }
            rules.m_miniMap.m_arPrefabs = markers.ToArray();
            rules.m_miniMap.m_layers = new[] { Placeholder<RectTransform>("Layer", rules.m_miniMap.transform, scene) };
        }

        /// <summary>
        /// One garage list item for each vehicle shown in the game, under the list's content.
        /// </summary>
        private static void BuildGarageList(List<Component> scene)
        {
            UI.Garage.GarageView garage = (UI.Garage.GarageView)scene.Find(c => c is UI.Garage.GarageView);
            List<UI.Garage.VehileListItem> items = new List<UI.Garage.VehileListItem>();
            foreach (StaticData.vehicle vehicle in StaticDb.Instance.vehicle.Values)
            {
                // Only vehicles whose show_in_game is 1 get an item.
                if (vehicle.show_in_game.Value == 1)
                {
                    UI.Garage.VehileListItem item = Placeholder<UI.Garage.VehileListItem>("Vehicle_" + vehicle.id.Value, garage.m_content, scene);
                    // A vehicle with id 2 becomes "Vehicle_2" with m_iDbVhicleId 2. The list keeps
                    // the order of the vehicle table's values.
                    item.m_iDbVhicleId = vehicle.id.Value;
                    items.Add(item);
                }
            }
            garage.m_arList = items.ToArray();
        }

        /// <summary>
        /// One squad slot for each member a group holds.
        /// </summary>
        private static void BuildGroupSlots(List<Component> scene)
        {
            UI.Group.GroupDlg group = (UI.Group.GroupDlg)scene.Find(c => c is UI.Group.GroupDlg);
            // Five slots, Slot_0 to Slot_4, directly under the dialog.
            group.m_arSlots = new UI.Group.GroupSlot[5];
            for (int i = 0; i < group.m_arSlots.Length; i++)
            {
                group.m_arSlots[i] = Placeholder<UI.Group.GroupSlot>("Slot_" + i, group.transform, scene);
            }
        }

        private static T Placeholder<T>(string strName, Transform parent, List<Component> scene) where T : Component
        {
            GameObject obj = new GameObject(strName);
            obj.transform.SetParent(parent, false);
            // Every GameObject already has a Transform, so AddComponent cannot add one. The
            // object's own transform is used instead. The result is wired at depth 1 but not added
            // to the scene list.
            T component = typeof(T) == typeof(Transform) ? (T)(Component)obj.transform : obj.AddComponent<T>();
            Wire(component, scene, 1);
            return component;
        }

        private static void RegisterPrefab(string strName, params Type[] components)
        {
            GameObject prefab = new GameObject(strName);
            EngineHost.Register(strName, prefab);
            foreach (Type type in components)
            {
                // Each component is wired against an empty list. No prefab field then points into
                // a scene: every reference gets a new child or a registered prefab.
                Wire(prefab.AddComponent(type), new List<Component>(), 1);
            }
        }

        /// <summary>
        /// Fills the component's empty inspector fields that reference objects.
        /// </summary>
        private static void Wire(Component component, List<Component> scene, int iDepth)
        {
            // Only public instance fields are filled.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                // Skips fields that cannot hold a UnityEngine.Object and fields already set;
                // Unity's equality treats a destroyed object as unset. The depth cap stops the
                // recursion: Build starts at 0 and each child adds 1, so fields are filled down to
                // depth 3. Without the cap, a component with a field of its own type would get
                // children without end.
                if (!typeof(Object).IsAssignableFrom(type) || field.GetValue(component) as Object != null || iDepth > 3)
                {
                    continue;
                }
                bool bPrefab = field.Name.EndsWith("Pref") || field.Name.EndsWith("Perf") || field.Name.EndsWith("Prefab");
                // Prefab fields never take a scene component. Any other field takes the first
                // listed component assignable to its type, other than the component itself.
                Component existing = bPrefab ? null : scene.Find(c => type.IsInstanceOfType(c) && c != component);
                if (existing != null)
                {
                    field.SetValue(component, existing);
                    continue;
                }
                // Fields of other Object kinds, such as assets, stay null.
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject obj = new GameObject(field.Name);
                    if (bPrefab)
                    {
                        // A prefab is registered under the field's name and left unparented,
                        // outside the scene root.
                        EngineHost.Register(field.Name, obj);
                    }
                    else
                    {
                        obj.transform.SetParent(component.transform, false);
                    }
                    if (type == typeof(GameObject))
                    {
                        field.SetValue(component, obj);
                        continue;
                    }
                    // Transform fields, except RectTransform, take the new object's own transform.
                    // A RectTransform is added with AddComponent, which replaces the plain
                    // Transform.
                    Component child = typeof(Transform).IsAssignableFrom(type) && type != typeof(RectTransform) ? obj.transform : obj.AddComponent(type);
                    field.SetValue(component, child);
                    // The child is wired one level deeper against the same scene list.
                    Wire(child, scene, iDepth + 1);
                }
            }
        }
    }
}
