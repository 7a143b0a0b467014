// Tests of the library parts (jobs L1-L5): messages, hex grid, scene save, static data and
// formulas, utilities.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using ExitGames.Client.Photon;
using MMO.Client.Unity.World;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using MMO.Common.Mathv;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.Utils;
using MMO.Common.World;
using MMO.Common.World.Hex;
using StaticData.Bonuses;
using StaticData.Upgrades;
using UnityEngine;
using Utils;
using Xunit;
using Property = MMO.Common.World.SceneObjectTypes.Property<int>;

namespace Tests
{
    /// <summary>
    /// Base type for the factory tests; it is abstract, so only registered subclasses of it can be
    /// produced.
    /// </summary>
    public abstract class FactoryBase { }

    /// <summary>
    /// Registered under FactoryBase, so ObjectsFactory&lt;FactoryBase&gt; finds and produces it by
    /// its class name.
    /// </summary>
    [RegInFactory(typeof(FactoryBase))]
    public class FactoryMade : FactoryBase { }

    /// <summary>
    /// Derives from FactoryBase but is registered under Scene, so
    /// ObjectsFactory&lt;FactoryBase&gt;.Produce gives null for it in L5_ObjectsFactory.
    /// </summary>
    [RegInFactory(typeof(Scene))]
    public class FactoryOther : FactoryBase { }

    /// <summary>
    /// Library tests grouped by job; each L2 test loads its own grid into a fresh temp directory,
    /// and tests that touch the engine reset EngineHost first.
    /// </summary>
    public class LibraryTests
    {
        // L1: messages

        private sealed class EventDb : IEventDataDb
        {
            /// <summary>
            /// The single handler this db can hand out; while it is null, the db answers null for
            /// every type.
            /// </summary>
            public IEventHandler m_handler;

            public IEventHandler Instance(EDataType type)
            {
                // Hands out the handler only when its data type equals the asked type; with no
                // handler the lifted comparison against null is false, so null comes back.
                return type == m_handler?.Data.Type ? m_handler : null;
            }
        }

        // Sends the parameters through the Photon replacement's codec and back.
        private static Dictionary<byte, object> Wire(Dictionary<byte, object> parameters)
        {
            // The frame is written and read in one memory stream, so the test sees exactly what
            // the codec turns each value into.
            MemoryStream stream = new MemoryStream();
            new PhotonFrame { Kind = PhotonFrame.FrameKind.Event, Code = 1, Parameters = parameters }.Write(stream);
            // Write leaves the position at the end of the frame; without rewinding, Read would
            // start past it.
            stream.Position = 0;
            return PhotonFrame.Read(stream).Parameters;
        }

        [Fact]
        public void L1_DataRoundTripThroughCodecFillsHandlerAndExecs()
        {
            // One int, one float and one string, so each value type has to survive the codec
            // unchanged.
            Hashtable props = new Hashtable { { "hp", 5 }, { "speed", 1.5f }, { "name", "Bob" } };
            // The assertions below expect 3 as item type, "it1" as item id and 7 as revision id.
            Dictionary<byte, object> wire = Wire(new ItemProperties(3, "it1", 7, props).To());

            ItemProperties seen = null;
            // The callback stores the filled data in seen, so the assertions pass only if Exec
            // really ran it.
            EventDb db = new EventDb { m_handler = new MMO.Common.NetData.EventHandler<ItemProperties>(d => seen = d) };
            // ReadData picks the handler from db by the data type carried in the parameters and
            // fills that handler's data from them.
            IEventHandler handler = Data.ReadData(db, wire);
            Assert.True(handler.Exec());

            Assert.Equal(("it1", (byte)3, 7), (seen.m_itemId, seen.m_itemType, seen.m_revisionId));
            // The "as int?" cast gives null if the codec returned some other numeric type, so the
            // check fails instead of passing on a converted value.
            Assert.Equal(5, seen.m_properties["hp"] as int?);
            Assert.Equal(1.5f, seen.m_properties["speed"] as float?);
            Assert.Equal("Bob", seen.m_properties["name"]);
        }

        [Fact]
        public void L1_ReadDataWithoutTypeKeyGivesNull()
        {
            Dictionary<byte, object> wire = Wire(new ItemDestroyed("x", 1).To());
            // Parameter 254 is the type key removed here, so ReadData has no type to look up.
            wire.Remove(254);
            Assert.Null(Data.ReadData(new EventDb(), wire));
        }

        [Fact]
        public void L1_OperationDataRoundTripThroughCodec()
        {
            // Covers string, byte, negative float, fractional float and bool fields in one
            // request.
            Move.Request sent = new Move.Request { m_itemId = "me", m_itemType = 2, m_fTargetPosZ = -3f, m_fControllAxisY = 0.25f, m_bMove = true };
            Move.Request got = new Move.Request();
            // From returns whether it could read the parameters; it has to be true before the
            // fields are compared.
            Assert.True(got.From(Wire(sent.To())));
            Assert.Equal(("me", (byte)2, -3f, 0.25f, true), (got.m_itemId, got.m_itemType, got.m_fTargetPosZ, got.m_fControllAxisY, got.m_bMove));
        }

        // L2: hex grid

        // A 4x3 grid of size 1; cell (1,2) (flat index 2*4+1) has type 2 and height 0.5.
        private static Grid LoadGrid(out string dir)
        {
            // Each call gets its own temp directory, so files saved by different tests never
            // collide.
            dir = Directory.CreateTempSubdirectory("grid").FullName;
            StringBuilder xml = new StringBuilder("<GridSerializeWrapper width=\"4\" height=\"3\" radius=\"1\"><cells>");
            for (int i = 0; i < 12; i++)
            {
                // Index 9 is the cell at x 1, z 2 in row-major order (2*4+1).
                xml.Append(i == 9 ? "<CellSerializeWrapper t=\"2\" h=\"0.5\"/>" : "<CellSerializeWrapper t=\"0\" h=\"0\"/>");
            }
            File.WriteAllText(Path.Combine(dir, "in.xml"), xml.Append("</cells></GridSerializeWrapper>").ToString());
            Grid grid = new Grid();
            // The helper fails the test at once if the XML cannot be loaded.
            Assert.True(grid.Load(Path.Combine(dir, "in.xml")));
            return grid;
        }

        private static (int, int) At(ICell cell)
        {
            // A missed lookup becomes (-1, -1), so assertions compare plain tuples and a miss
            // shows up in the failure message.
            return cell is null ? (-1, -1) : (cell.Index.X, cell.Index.Z);
        }

        [Fact]
        public void L2_GridLoadSaveLoad()
        {
            Grid grid = LoadGrid(out string dir);
            string saved = Path.Combine(dir, "out.xml");
            Assert.True(grid.Save(saved));
            Grid back = new Grid();
            back.Load(saved);
            // Cells are indexed as [x, y, z], with y fixed at 0 in this grid.
            Cell cell = (Cell)back.Cells[1, 0, 2];
            // Width, height and cell size have to survive the save and reload along with the
            // cells.
            Assert.Equal((4, 3, 1f), (back.Width, back.Height, back.CellSize));
            Assert.Equal((ECellType)2, cell.Type);
            // Odd column: x = 1.5, z = 2 rows + half a row (cos 30 each), y = height.
            Assert.Equal(1.5f, cell.Center.x, 4);
            Assert.Equal(0.5f, cell.Center.y, 4);
            // Two rows of 2 × 0.866 plus the half row of 0.866 make five times cos 30, about
            // 4.330; the trailing 4 is the number of decimal places compared.
            Assert.Equal(5 * 0.8660254f, cell.Center.z, 4);
        }

        [Fact]
        public void L2_GetCell()
        {
            Grid grid = LoadGrid(out _);
            // (1.5, 4.33) is the center of cell (1,2) worked out in L2_GridLoadSaveLoad, so the
            // direct lookup hits it.
            Assert.Equal((1, 2), At(grid.GetCell(new Vec3(1.5f, 0f, 4.33f))));
            // Guessed as (0,0), found among its neighbours.
            Assert.Equal((1, 0), At(grid.GetCell(new Vec3(1.4f, 0f, 0.9f))));
            // On the diamond's edge of cell (0,0).
            Assert.Equal((0, 0), At(grid.GetCell(new Vec3(0f, 0f, 1f))));
            // Points past the last column or before the first one give null rather than a clamped
            // cell.
            Assert.Null(grid.GetCell(new Vec3(100f, 0f, 0f)));
            Assert.Null(grid.GetCell(new Vec3(-5f, 0f, 0f)));
        }

        [Fact]
        public void L2_Neighbours()
        {
            (int, int)[] Of(int x, int y)
            {
                // The neighbours are sorted so the comparison does not depend on the order the
                // grid yields them; 4 and 3 are the grid's width and height.
                return Grid.GetNeighboringCellsIndex(x, y, 4, 3).Select(v => (v.X, v.Z)).OrderBy(p => p).ToArray();
            }
            // Column 2 is even, so its side neighbours sit in rows 0 and 1; below and above it are
            // (2,0) and (2,2).
            Assert.Equal(new[] { (1, 0), (1, 1), (2, 0), (2, 2), (3, 0), (3, 1) }, Of(2, 1));
            // Column 1 is odd and shifted half a row up, so its side neighbours sit in rows 1 and
            // 2.
            Assert.Equal(new[] { (0, 1), (0, 2), (1, 0), (1, 2), (2, 1), (2, 2) }, Of(1, 1));
            // At the corner (0,0), the four neighbours with a negative index are dropped, which
            // leaves two.
            Assert.Equal(new[] { (0, 1), (1, 0) }, Of(0, 0));
        }

        [Fact]
        public void L2_NearestDirectedAndIsNeighboring()
        {
            Grid grid = LoadGrid(out _);
            // The point lies beside cell (3,0), whose odd-column center is (4.5, 0.866).
            Vec3 point = new Vec3(4.4f, 0f, 0.9f);
            // Among the neighbours of (2,1), cell (3,0) is about 0.1 away and wins.
            Assert.Equal((3, 0), At(grid.GetNearNeighboringCell(point, 2, 1)));
            // With column 3 filtered out, (2,0) centred at (3, 0) is the closest one left at about
            // 1.66; (1,0) is about 2.9 away.
            Assert.Equal((2, 0), At(grid.GetNearNeighboringCell(point, 2, 1, c => c.Index.X != 3)));
            // When the filter rejects every neighbour, the result is null.
            Assert.Null(grid.GetNearNeighboringCell(point, 2, 1, c => false));
            Cell source = (Cell)grid.Cells[2, 0, 1];
            // Going +z from (2,1) in an even column leads to the cell straight above it, (2,2).
            Assert.Equal((2, 2), At(grid.GetDirectedNeighboringCell(source, new Vec3(0f, 0f, 1f))));
            Assert.True(grid.IsNeighboring(source, grid.Cells[3, 0, 1]));
            // Column 0 is two columns away from column 2, so these cells are not neighbours even
            // though they share row 1.
            Assert.False(grid.IsNeighboring(source, grid.Cells[0, 0, 1]));
        }

        // L3: scene save

        private static T Add<T>(Transform parent, string name, int uniqueId) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            // A uniqueId of 0 leaves the object without a UniqueId, which is how the child rocket
            // in L3 is built.
            if (uniqueId > 0)
            {
                go.AddComponent<UniqueId>().id = uniqueId;
            }
            // Returns the component of type T rather than the GameObject; callers reach the object
            // through it.
            return go.AddComponent<T>();
        }

        [Fact]
        public void L3_SceneSaveRenumbersAndWritesReferencesAsIds()
        {
            // Resetting, then loading "Map1" and ticking once, makes that the loaded level; the
            // save writes that level's name as the scene name.
            EngineHost.Reset();
            Application.LoadLevel("Map1");
            EngineHost.Tick(0f);
            GameObject root = new GameObject("scene");
            // The root stays inactive while objects are added and wired, and it is activated only
            // once every field is set.
            root.SetActive(false);
            Scene scene = root.AddComponent<Scene>();
            CTF ctf = Add<CTF>(root.transform, "rules", 50);
            ctf.spawnDelay = 7.5f;
            scene.m_rules = ctf;
            // Unique ids 50 and 60 are set here, but the save renumbers the objects, as the id
            // assertions show.
            PlayerSpawnPoint spawn = Add<PlayerSpawnPoint>(root.transform, "spawn", 60);
            spawn.teamId = 1;
            spawn.transform.position = new Vector3(1f, 2f, 3f);
            // A second component on the spawn's own GameObject; the save lists the spawn and this
            // component as brothers of each other.
            BigRoket brother = spawn.gameObject.AddComponent<BigRoket>();
            brother.targetObject = ctf;
            // A child of the spawn with no UniqueId and with its target left unset.
            Add<BigRoket>(spawn.transform, "rocket", 0);
            root.SetActive(true);

            string file = Path.Combine(Directory.CreateTempSubdirectory("scene").FullName, "scene.xml");
            Assert.True(scene.Save(file));
            // SceneObjectId is passed as an extra type because property values hold it as a plain
            // object.
            XmlSerializer xs = new XmlSerializer(typeof(SceneSerializeWrapper), new[] { typeof(SceneObjectId) });
            SceneSerializeWrapper saved;
            using (FileStream fs = File.OpenRead(file))
            {
                saved = (SceneSerializeWrapper)xs.Deserialize(fs);
            }

            List<SceneObjectSerializeWrapper> o = saved.objects;
            // The save's first id is not fixed, so b is taken from the first object and every id
            // is checked relative to it; with a first id of 1, b is 0 and the ids run from 1 to 4.
            int b = o[0].id - 1;
            Assert.Equal("Map1", saved.name);
            // Objects come out in hierarchy order: the rules, the spawn, the spawn's brother, then
            // the spawn's child.
            Assert.Equal(new[] { "CTF", "PlayerSpawnPoint", "BigRoket", "BigRoket" }, o.Select(w => w.type));
            Assert.Equal(new[] { b + 1, b + 2, b + 3, b + 4 }, o.Select(w => w.id));
            Assert.Equal(b + 1, saved.rulesObjectId);
            // Objects directly under the scene root, and the brother, get -1; only the child
            // rocket names the spawn (b + 2) as its parent.
            Assert.Equal(new[] { -1, -1, -1, b + 2 }, o.Select(w => w.parentId));
            Assert.Equal(7.5f, o[0].properties.Single().value);
            Assert.Equal(1, o[1].properties.Single().value);
            Assert.Equal((1f, 2f, 3f, true), (o[1].pos.x, o[1].pos.y, o[1].pos.z, o[1].enabled));
            Assert.Equal(new[] { b + 3 }, o[1].brothers);
            Assert.Equal(new[] { b + 2 }, o[2].brothers);
            // The brother's targetObject reference is written as the CTF's id, b + 1.
            Assert.Equal(b + 1, ((SceneObjectId)o[2].properties.Single().value).id);
            // The child rocket's unset reference is written as id -1.
            Assert.Equal(-1, ((SceneObjectId)o[3].properties.Single().value).id);
        }

        // L4: static data and formulas

        [Fact]
        public void L4_StaticTablesLoadedOnceAndBonusLists()
        {
            // StaticDb.Instance returns the same object on each read.
            Assert.Same(StaticDb.Instance, StaticDb.Instance);
            Assert.Equal("Sherman", StaticDb.Instance.vehicle[2].name.Value);
            Assert.Equal(new[] { 2, 3, 4, 6, 7, 8, 9, 11, 12 }, BonusDb.m_bonuses.Select(x => x.m_recordWeapon.id.Value));
            // None of the regular bonuses is used automatically; the one auto-use bonus is the
            // fixed one checked below.
            Assert.DoesNotContain(BonusDb.m_bonuses, x => x.m_bAutoUse);
            Bonus fixedBonus = BonusDb.m_fixedBonuses.Single();
            // The fixed bonus holds the very weapon-13 record from StaticDb, not an equal copy.
            Assert.Same(StaticDb.Instance.weapon[13], fixedBonus.m_recordWeapon);
            Assert.True(fixedBonus.m_bAutoUse);
        }

        [Fact]
        public void L4_UpgradePricesAndTimes()
        {
            // Vehicle 3: price 980, price mult 0.3, time mult 4; level 2 (squared: 4).
            Assert.Equal(117, UpgradesInfo.CalcStartPrice(2, 3));
            Assert.Equal(3136, UpgradesInfo.CalcTimeSeconds(2, 3));
            Assert.Equal(52, UpgradesInfo.CalcEndPrice(2, 3));
            // Level 0 still gives an end price of 1, not 0.
            Assert.Equal(1, UpgradesInfo.CalcEndPrice(0, 3));
        }

        [Fact]
        public void L4_ApplyUpgrades()
        {
            // The test sets every field the upgrades touch, so the results depend only on the
            // upgrades below.
            StaticData.vehicle v = StaticDb.InstantiateVehicleRecord;
            v.damage.Value = 200;
            v.attackspeed.Value = 100;
            v.hardness.Value = 100;
            v.speed.Value = 100;
            UpgradesInfo.ApplyUpgradeTower(v, 2);  // +24% of 200
            UpgradesInfo.ApplyUpgradeGun(v, 5);    // +25%
            UpgradesInfo.ApplyUpgradeArmor(v, 5);  // hardness +40%, speed -50%
            UpgradesInfo.ApplyUpgradeTrack(v, 5);  // hardness +20%, speed +20%
            UpgradesInfo.ApplyUpgradeEngine(v, 1); // speed +8%, cut down
            // Each upgrade scales the current value, not the base: hardness goes 100 → 140 → 168
            // (it would be 160 from the base); speed goes 100 → 50 → 60 → 64.8, truncated to 64;
            // damage goes 200 → 248; attack speed goes 100 → 125.
            Assert.Equal((248, 125, 168, 64), (v.damage.Value, v.attackspeed.Value, v.hardness.Value, v.speed.Value));
        }

        [Fact]
        public void L4_Xp2LevelName()
        {
            EngineHost.Reset();
            Core.Game game = Core.Game.Instance;
            // Negative XP and 149 both give level 1; 150 is the first value of level 2; 1200 gives
            // level 5; 99999 gives 11.
            Assert.Equal(new[] { "1", "1", "2", "5", "11" }, new[] { -5, 149, 150, 1200, 99999 }.Select(game.Xp2LevelName));
        }

        // L5: utilities

        [Fact]
        public void L5_Vec3()
        {
            Vec3 a = new Vec3(1f, 2f, 3f);
            Vec3 b = new Vec3(4f, 6f, 3f);
            // a and b differ by (3, 4, 0), so the distance is 5.
            Assert.Equal(5f, Vec3.Distance(a, b));
            // Lerp with t = 2 extrapolates instead of clamping: a + (b − a)·2 = (7, 10, 3), and
            // adding a·2 = (2, 4, 6) gives (9, 14, 9).
            Vec3 c = Vec3.Lerp(a, b, 2f) + a * 2f;
            Assert.Equal((9f, 14f, 9f), (c.x, c.y, c.z));
            Vec3 d = b - a;
            // Normalize returns the old length, 5, and scales d in place to (3, 4, 0) / 5.
            Assert.Equal(5f, d.Normalize());
            Assert.Equal((0.6f, 0.8f, 0f), (d.x, d.y, d.z));
        }

        [Fact]
        public void L5_ObjectsFactory()
        {
            // Find maps the class name to the registered type, and Produce creates an instance of
            // that type.
            Assert.Equal(typeof(FactoryMade), ObjectsFactory<FactoryBase>.Find("FactoryMade"));
            Assert.IsType<FactoryMade>(ObjectsFactory<FactoryBase>.Produce("FactoryMade"));
            Assert.Null(ObjectsFactory<FactoryBase>.Produce("FactoryOther"));
        }

        [Fact]
        public void L5_PropValueAndProperty()
        {
            List<int> seen = new List<int>();
            PropValue<int> value = new PropValue<int> { Value = 3 };
            Action<int> listener = seen.Add;
            // Passing true makes AddListener call the listener at once with the current value, 3.
            value.AddListener(listener, true);
            // Setting the same value again still notifies, which gives the second 3.
            value.Value = 3;
            value.RemoveListener(listener);
            // After removal, the change to 4 reaches no listener.
            value.Value = 4;
            Assert.Equal(new[] { 3, 3 }, seen);

            List<string> named = new List<string>();
            Property prop = new Property("hp", 1);
            // The listener receives the property's name together with its new value.
            prop.AddListener((n, v) => named.Add(n + "=" + v));
            prop.SetValue(7);
            Assert.Equal(new[] { "hp=7" }, named);
            // SetValue takes an object, so a string on an int property throws
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => prop.SetValue("x"));
        }

        [Fact]
        public void L5_StringHash()
        {
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MMO.Common.Utils.String.Hash(""));
            // The input here is a single non-ASCII character, so its expected digest also fixes
            // how the text is turned into bytes before hashing.
            Assert.Equal("7a0c7e1e2e33d5f5de807a622971992e", MMO.Common.Utils.String.Hash("ё"));
        }

        [Fact]
        public void L5_ObjectsPool()
        {
            EngineHost.Reset();
            GameObject prefab = new GameObject("fx");
            // The prefab is registered under "fx"; the ObjectInPool added right after goes on the
            // same object, so instances made from that name carry it.
            EngineHost.Register("fx", prefab);
            prefab.AddComponent<ObjectInPool>();
            ObjectsPool pool = new ObjectsPool(new GameObject("pool").transform);

            ObjectInPool a = pool.Instantiate("fx", new Vector3(1f, 2f, 3f), Quaternion.identity);
            ObjectInPool b = pool.Instantiate("fx", Vector3.zero, Quaternion.identity);
            Assert.NotSame(a, b);
            // Both live objects are counted, and the first keeps the position it was given (y =
            // 2).
            Assert.Equal((2, true, 2f), (pool.ObjectsUsed, a.gameObject.activeSelf, a.transform.position.y));

            // SetNoUse deactivates the object and returns it to the pool, which lowers the count.
            a.SetNoUse();
            Assert.Equal((1, false), (pool.ObjectsUsed, a.gameObject.activeSelf));
            // The next request for "fx" reuses the returned object instead of creating a third
            // one.
            Assert.Same(a, pool.Instantiate("fx", Vector3.zero, Quaternion.identity));
            Assert.Equal(2, pool.ObjectsUsed);

            // With a 1 s delay the object stays in use until that time has passed: it is still
            // used after 0.5 s and released after 1.1 s in total.
            b.SetNoUse(1f);
            EngineHost.Tick(0.5f);
            Assert.True(b.Used);
            EngineHost.Tick(0.6f);
            Assert.Equal((1, false), (pool.ObjectsUsed, b.Used));
            // A name that was never registered gives null.
            Assert.Null(pool.Instantiate("missing", Vector3.zero, Quaternion.identity));
        }

        /// <summary>
        /// NoInlining keeps the list's only strong reference inside this method's frame, so once it
        /// returns, nothing in the test holds the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WPtr<object> Dangling()
        {
            return new WPtr<object>(new List<int>());
        }

        [Fact]
        public void L5_WPtr()
        {
            List<int> target = new List<int>();
            WPtr<object> ptr = new WPtr<object>(target);
            Assert.Same(target, ptr.Cast<List<int>>().Obj);
            // Cast checks the target's type and throws, because the target is not a string.
            Assert.Throws<InvalidCastException>(() => ptr.Cast<string>());
            WPtr<object> dangling = Dangling();
            // A full collection followed by waiting for finalizers lets the unreferenced list be
            // reclaimed, after which Obj reads null.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Null(dangling.Obj);
            // KeepAlive holds target reachable up to this point, so the first pointer's target
            // cannot be collected while it is being checked.
            GC.KeepAlive(target);
        }
    }
}
