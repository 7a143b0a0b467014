/*
 * Builds an in-memory set of lookup tables, one Dictionary per table keyed by row id, and Init
 * fills ten of them with fixed rows. Rows point at one another through integer id columns: a
 * weapon names a bullet and a weapon type, a bullet names a bullet type and an interactor, and a
 * server names a server type. A caller creates a Data, calls Init once, then reads the public
 * dictionaries. Before Init every table is empty, and a second Init on the same instance throws at
 * the first duplicate key. Five of the fifteen tables get no rows here and stay empty.
 */
using System.Collections.Generic;
using System;
using Sql2Cs;

namespace StaticData {
	/// <summary>
	/// Every table is a public mutable field, so any code holding the instance can read, add or
	/// remove rows. Dictionary is not safe for concurrent writes, so changes after Init must not
	/// overlap reads on other threads. Keys are long while each row's id is an int wrapped in
	/// Variant&lt;int&gt;. Int literals and int ids widen implicitly, so indexing with an int finds
	/// the same row. In every row Init adds, the dictionary key equals the row's own id value; new
	/// rows should keep that match.
	/// </summary>
	public class Data {
		/// <summary>
		/// Init adds nothing to this table, so it stays empty after Init. Indexing it with any key
		/// throws KeyNotFoundException, and TryGetValue returns false.
		/// </summary>
		public Dictionary<long, account> account = new Dictionary<long, account>();
		/// <summary>
		/// Like account, this table is left empty by Init.
		/// </summary>
		public Dictionary<long, bans> bans = new Dictionary<long, bans>();
		/// <summary>
		/// Filled with ids 1 to 11, with no gaps. Weapons point here through bullet_id, and every
		/// id from 1 to 11 is named by at least one weapon. Bullets 3 and 6 are each named by two
		/// weapons, so editing either changes both weapons.
		/// </summary>
		public Dictionary<long, bullet> bullet = new Dictionary<long, bullet>();
		/// <summary>
		/// Holds ids 1 and 2. Bullets refer to them through bullet_type_id, and the value 2 appears
		/// only on bullet 8.
		/// </summary>
		public Dictionary<long, bullet_type> bullet_type = new Dictionary<long, bullet_type>();
		/// <summary>
		/// Left empty by Init, like account and bans.
		/// </summary>
		public Dictionary<long, friends> friends = new Dictionary<long, friends>();
		/// <summary>
		/// Holds ids 1 to 6, and each is named by at least one bullet's interactor_id. Removing a
		/// row here leaves a bullet pointing at a missing key.
		/// </summary>
		public Dictionary<long, interactor> interactor = new Dictionary<long, interactor>();
		/// <summary>
		/// Left empty by Init; nothing in this class reads or fills it.
		/// </summary>
		public Dictionary<long, item> item = new Dictionary<long, item>();
		/// <summary>
		/// Holds ids 1 to 11, whose xp values rise strictly with the id.
		/// </summary>
		public Dictionary<long, levelup> levelup = new Dictionary<long, levelup>();
		/// <summary>
		/// Holds two rows, ids 1 and 2, each naming a server_type by id.
		/// </summary>
		public Dictionary<long, server> server = new Dictionary<long, server>();
		/// <summary>
		/// Holds ids 1 and 2. Each is named by exactly one server row.
		/// </summary>
		public Dictionary<long, server_type> server_type = new Dictionary<long, server_type>();
		/// <summary>
		/// Left empty by Init, like account, bans, friends and item.
		/// </summary>
		public Dictionary<long, storage> storage = new Dictionary<long, storage>();
		/// <summary>
		/// Holds ids 1 to 37 and 39 to 138; no row is added for 38. Rows are found by numeric id,
		/// so finding a row by its key string means scanning Values.
		/// </summary>
		public Dictionary<long, text> text = new Dictionary<long, text>();
		/// <summary>
		/// Holds ids 2 to 8; there is no row under key 1.
		/// </summary>
		public Dictionary<long, vehicle> vehicle = new Dictionary<long, vehicle>();
		/// <summary>
		/// Holds ids 1 to 13, with no gaps. Every row sets weapon_type_id 1 and a bullet_id between
		/// 1 and 11.
		/// </summary>
		public Dictionary<long, weapon> weapon = new Dictionary<long, weapon>();
		/// <summary>
		/// Holds a single row, id 1, which every weapon names.
		/// </summary>
		public Dictionary<long, weapon_type> weapon_type = new Dictionary<long, weapon_type>();

		/// <summary>
		/// Adds every fixed row with Dictionary.Add, which throws ArgumentException when the key is
		/// already present. Calling Init twice on one instance therefore fails at the first row,
		/// bullet 1. The tables are filled one after another, but no row checks that the ids it
		/// names exist. A broken reference only shows when a consumer looks it up. Each row sits in
		/// its own brace block. The blocks declare no locals, so they only group statements and
		/// change nothing at run time.
		/// </summary>
		public void Init() {
			{
				// Bullet 1 is the one weapon 1 fires. Its speed times life_time is 40 × 1.3 = 52.
				// The same product is 70 for bullet 2, 24 for bullet 3, 140 for bullet 4 and 90
				// for bullet 10, which gives one number to compare when tuning either column. Its
				// bullet_type_id 1 and interactor_id 1 match keys added further down, which works
				// because Add does not look at references.
				this.bullet.Add(1, new bullet(){id = new Variant<int>(1), name = new Variant<string>("base"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(40f), explosion_radius = new Variant<float>(5f), power = new Variant<int>(1), life_time = new Variant<float>(1.3f), interactor_id = new Variant<int>(1)});
			}
			{
				// Bullet 2 goes with weapon 2. Compared with bullet 1, speed rises from 40 to 70
				// while life_time drops from 1.3 to 1. Power, explosion_radius, type and
				// interactor are unchanged.
				this.bullet.Add(2, new bullet(){id = new Variant<int>(2), name = new Variant<string>("speed_gun"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(70f), explosion_radius = new Variant<float>(5f), power = new Variant<int>(1), life_time = new Variant<float>(1f), interactor_id = new Variant<int>(1)});
			}
			{
				// Bullet 3 is shared by weapons 3 and 5, so changing its speed, life_time or power
				// changes both. Weapon 5 fires 8 of these per attack, against 4 for weapon 3.
				this.bullet.Add(3, new bullet(){id = new Variant<int>(3), name = new Variant<string>("shootgun"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(40f), explosion_radius = new Variant<float>(5f), power = new Variant<int>(1), life_time = new Variant<float>(0.6f), interactor_id = new Variant<int>(1)});
			}
			{
				// Bullet 4, fired by weapon 4, has the highest speed of all bullets, 140. Its
				// power of 6 ties bullet 8 for the highest power among the bullets using
				// interactor 1. Its explosion_radius of 6 is one above the 5 on bullets 1, 2, 3
				// and 10.
				this.bullet.Add(4, new bullet(){id = new Variant<int>(4), name = new Variant<string>("sniper"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(140f), explosion_radius = new Variant<float>(6f), power = new Variant<int>(6), life_time = new Variant<float>(1f), interactor_id = new Variant<int>(1)});
			}
			{
				// Bullets 5, 6, 7, 9 and 11 share one shape: speed 0, life_time 0 and
				// explosion_radius -1, each with an interactor other than 1. What sets them apart
				// is power and interactor_id. Here power is 5 and interactor_id is 3, and weapon 6
				// fires this bullet. The value -1 occurs only in these five rows, so code reading
				// explosion_radius has to allow a negative value.
				this.bullet.Add(5, new bullet(){id = new Variant<int>(5), name = new Variant<string>("alt_add_speed"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(-1f), power = new Variant<int>(5), life_time = new Variant<float>(0f), interactor_id = new Variant<int>(3)});
			}
			{
				// Power 150 with interactor 4, the highest power of any bullet. Weapons 7 and 13
				// both fire this bullet, so its values apply to both. Those two weapons differ in
				// cooldown, bullets_count and is_alt.
				this.bullet.Add(6, new bullet(){id = new Variant<int>(6), name = new Variant<string>("alt_add_hp"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(-1f), power = new Variant<int>(150), life_time = new Variant<float>(0f), interactor_id = new Variant<int>(4)});
			}
			{
				// The only bullet with power 0. It uses interactor 2, the only interactor whose
				// max_time is 10, and weapon 8 fires it.
				this.bullet.Add(7, new bullet(){id = new Variant<int>(7), name = new Variant<string>("alt_shield"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(-1f), power = new Variant<int>(0), life_time = new Variant<float>(0f), interactor_id = new Variant<int>(2)});
			}
			{
				// The only bullet of bullet_type 2, and the one with the longest life_time: 150,
				// against at most 5 elsewhere. With speed 0 and explosion_radius 15, the largest
				// radius in the table, it still uses interactor 1 like the moving bullets. Weapon
				// 9 fires it.
				this.bullet.Add(8, new bullet(){id = new Variant<int>(8), name = new Variant<string>("alt_mine"), bullet_type_id = new Variant<int>(2), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(15f), power = new Variant<int>(6), life_time = new Variant<float>(150f), interactor_id = new Variant<int>(1)});
			}
			{
				// Power 50 with interactor 5, and the only bullet naming that interactor. Weapon
				// 10 fires it.
				this.bullet.Add(9, new bullet(){id = new Variant<int>(9), name = new Variant<string>("alt_revive_objects"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(-1f), power = new Variant<int>(50), life_time = new Variant<float>(0f), interactor_id = new Variant<int>(5)});
			}
			{
				// The slowest moving bullet at speed 18, paired with the longest life_time among
				// moving bullets, 5. Its product of 18 × 5 = 90 exceeds bullet 2's 70, although
				// its speed is about a quarter of bullet 2's. Weapon 11 fires it.
				this.bullet.Add(10, new bullet(){id = new Variant<int>(10), name = new Variant<string>("slow_speed_gun"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(18f), explosion_radius = new Variant<float>(5f), power = new Variant<int>(1), life_time = new Variant<float>(5f), interactor_id = new Variant<int>(1)});
			}
			{
				// Power 100 with interactor 6, whose max_time is 15; weapon 12 fires it. Bullet
				// ids run 1 to 11 without gaps, so the next unused id is 12.
				this.bullet.Add(11, new bullet(){id = new Variant<int>(11), name = new Variant<string>("alt_add_damage_mult"), bullet_type_id = new Variant<int>(1), speed = new Variant<float>(0f), explosion_radius = new Variant<float>(-1f), power = new Variant<int>(100), life_time = new Variant<float>(0f), interactor_id = new Variant<int>(6)});
			}
			{
				// Key 2 is added before key 1. Lookups by key are unaffected, but Dictionary does
				// not promise any enumeration order, so code iterating this table must not rely on
				// the order of these Add calls.
				this.bullet_type.Add(2, new bullet_type(){id = new Variant<int>(2), name = new Variant<string>("mine")});
			}
			{
				// Named by every bullet except bullet 8.
				this.bullet_type.Add(1, new bullet_type(){id = new Variant<int>(1), name = new Variant<string>("simple")});
			}
			{
				// Named by bullets 1, 2, 3, 4, 8 and 10, more than any other interactor. Its
				// max_time is 0, like interactors 4 and 5. Interactors 2, 3 and 6 carry positive
				// values of 10, 15 and 15.
				this.interactor.Add(1, new interactor(){id = new Variant<int>(1), name = new Variant<string>("apply_damage"), max_time = new Variant<float>(0f)});
			}
			{
				// max_time 10, the only interactor with that value. It is used only by bullet 7.
				this.interactor.Add(2, new interactor(){id = new Variant<int>(2), name = new Variant<string>("shield"), max_time = new Variant<float>(10f)});
			}
			{
				// max_time 15, the same as interactor 6. It is used only by bullet 5, which weapon
				// 6 fires.
				this.interactor.Add(3, new interactor(){id = new Variant<int>(3), name = new Variant<string>("speed"), max_time = new Variant<float>(15f)});
			}
			{
				// max_time 0. It is used by bullet 6, and through that bullet by weapons 7 and 13.
				this.interactor.Add(4, new interactor(){id = new Variant<int>(4), name = new Variant<string>("add_hp"), max_time = new Variant<float>(0f)});
			}
			{
				// max_time 0. It is used only by bullet 9, which weapon 10 fires.
				this.interactor.Add(5, new interactor(){id = new Variant<int>(5), name = new Variant<string>("revive_objects"), max_time = new Variant<float>(0f)});
			}
			{
				// max_time 15. It is used only by bullet 11, which weapon 12 fires.
				this.interactor.Add(6, new interactor(){id = new Variant<int>(6), name = new Variant<string>("damage_mult"), max_time = new Variant<float>(15f)});
			}
			{
				// Id 1 has the lowest xp, 0. The column then rises strictly with id through 150,
				// 320, 550, 1000, 1700, 4000, 7300, 11750, 25000 and 45000. Each name is the id
				// written as a decimal string, so adding or renumbering a level means changing id,
				// key and name together.
				this.levelup.Add(1, new levelup(){id = new Variant<int>(1), name = new Variant<string>("1"), xp = new Variant<int>(0)});
			}
			{
				// The step from id 1 to id 2 is 150 and from id 2 to id 3 is 170. The steps keep
				// growing after that: 230, 450, 700, 2300, 3300, 4450, 13250 and 20000.
				this.levelup.Add(2, new levelup(){id = new Variant<int>(2), name = new Variant<string>("2"), xp = new Variant<int>(150)});
			}
			{
				this.levelup.Add(3, new levelup(){id = new Variant<int>(3), name = new Variant<string>("3"), xp = new Variant<int>(320)});
			}
			{
				this.levelup.Add(4, new levelup(){id = new Variant<int>(4), name = new Variant<string>("4"), xp = new Variant<int>(550)});
			}
			{
				this.levelup.Add(5, new levelup(){id = new Variant<int>(5), name = new Variant<string>("5"), xp = new Variant<int>(1000)});
			}
			{
				this.levelup.Add(6, new levelup(){id = new Variant<int>(6), name = new Variant<string>("6"), xp = new Variant<int>(1700)});
			}
			{
				// The step into id 7, from 1700 to 4000, is 2300, more than three times the 700
				// step before it.
				this.levelup.Add(7, new levelup(){id = new Variant<int>(7), name = new Variant<string>("7"), xp = new Variant<int>(4000)});
			}
			{
				this.levelup.Add(8, new levelup(){id = new Variant<int>(8), name = new Variant<string>("8"), xp = new Variant<int>(7300)});
			}
			{
				this.levelup.Add(9, new levelup(){id = new Variant<int>(9), name = new Variant<string>("9"), xp = new Variant<int>(11750)});
			}
			{
				// The step from 11750 to 25000 more than doubles the running total. Any changed
				// value must stay between its neighbours to keep xp strictly increasing with id.
				this.levelup.Add(10, new levelup(){id = new Variant<int>(10), name = new Variant<string>("10"), xp = new Variant<int>(25000)});
			}
			{
				// Id 11 holds the largest xp, 45000, and no higher id exists.
				this.levelup.Add(11, new levelup(){id = new Variant<int>(11), name = new Variant<string>("11"), xp = new Variant<int>(45000)});
			}
			{
				// server_type_id 1 matches the server_type row added further down under key 1. The
				// order inside Init does not matter here, because Add checks only the key. Both
				// servers share ip and region and differ in port, server_type_id and
				// max_connections: 100000 here against 10 for server 2.
				this.server.Add(1, new server(){id = new Variant<int>(1), server_type_id = new Variant<int>(1), ip = new Variant<string>("203.0.113.10"), port = new Variant<int>(4531), region = new Variant<string>("ru"), max_connections = new Variant<int>(100000)});
			}
			{
				// server_type_id 2. With ip and region equal to server 1, the port is the only
				// connection field that differs between the two rows.
				this.server.Add(2, new server(){id = new Variant<int>(2), server_type_id = new Variant<int>(2), ip = new Variant<string>("203.0.113.10"), port = new Variant<int>(5040), region = new Variant<string>("ru"), max_connections = new Variant<int>(10)});
			}
			{
				// As with bullet_type, key 2 is added before key 1, which affects nothing but an
				// enumeration order that Dictionary does not promise anyway.
				this.server_type.Add(2, new server_type(){id = new Variant<int>(2), name = new Variant<string>("game")});
			}
			{
				// Named by server 1 only. The name is stored as written, so code comparing against
				// this string must use the same spelling.
				this.server_type.Add(1, new server_type(){id = new Variant<int>(1), name = new Variant<string>("reseption")});
			}
			{
				// Each text row holds a key string and one string per language field: ru, en and
				// pl. A caller picks the language by which field it reads, not through a
				// parameter. Most keys use dot-separated parts and must be matched exactly as
				// spelled, including case, since they are plain strings.
				this.text.Add(1, new text(){id = new Variant<int>(1), key = new Variant<string>("START_SCREEN.BTN.ENTER_WITH_PASSWORD"), ru = new Variant<string>("Войти с паролем"), en = new Variant<string>("Login with password"), pl = new Variant<string>("Logowanie przy użyciu hasła ")});
			}
			{
				this.text.Add(2, new text(){id = new Variant<int>(2), key = new Variant<string>("START_SCREEN.LABLE.SOCIAL_ENTER"), ru = new Variant<string>("Войти через социальные сети"), en = new Variant<string>("Login via Social Network"), pl = new Variant<string>("Zaloguj się przez sieci społecznej ")});
			}
			{
				// The key OR has no dotted prefix, like EMAIL, PASSWORD, SAVE_PASSWORD,
				// PASSWORD_COPY, OPTIONS, ADJUST, ENABLE, DISABLE, WIP and HINT01. Keys are flat
				// strings, and this class never splits them, so a prefix is only part of the name.
				this.text.Add(3, new text(){id = new Variant<int>(3), key = new Variant<string>("OR"), ru = new Variant<string>("Или"), en = new Variant<string>("Or"), pl = new Variant<string>("Lub ")});
			}
			{
				this.text.Add(4, new text(){id = new Variant<int>(4), key = new Variant<string>("START_SCREEN.LABLE.SOCIAL_LIST"), ru = new Variant<string>("Уголок соцсетей:"), en = new Variant<string>("Our Social Network:"), pl = new Variant<string>("Nasz portal społecznościowy: ")});
			}
			{
				this.text.Add(5, new text(){id = new Variant<int>(5), key = new Variant<string>("START_SCREEN.ERROR.GOOGLE_PLAY"), ru = new Variant<string>("Невозможно выполнить вход в Google Play"), en = new Variant<string>("Unable to login Google Play"), pl = new Variant<string>("Nie można się zalogować z Google Play ")});
			}
			{
				this.text.Add(6, new text(){id = new Variant<int>(6), key = new Variant<string>("BUTTON.SUPPORT"), ru = new Variant<string>("Техподдержка"), en = new Variant<string>("Support"), pl = new Variant<string>("Pomoc techniczna ")});
			}
			{
				this.text.Add(7, new text(){id = new Variant<int>(7), key = new Variant<string>("START_SCREEN.ERROR.GAME_CENTER"), ru = new Variant<string>("Невозможно выполнить вход в Apple Game Center"), en = new Variant<string>("Unable to login Apple Game Center"), pl = new Variant<string>("Nie można się zalogować z Apple Game Center ")});
			}
			{
				this.text.Add(8, new text(){id = new Variant<int>(8), key = new Variant<string>("START_SCREEN.ERROR.VERSION"), ru = new Variant<string>("Вы используете устаревший клиент. Пожалуйста, обновитесь."), en = new Variant<string>("You are using old client version. Please, update your client."), pl = new Variant<string>("Używasz starej wersji klienta. Proszę zaktualizować klienta. ")});
			}
			{
				this.text.Add(9, new text(){id = new Variant<int>(9), key = new Variant<string>("BUTTON.UPDATE"), ru = new Variant<string>("Обновить"), en = new Variant<string>("Update"), pl = new Variant<string>("Aktualizacja ")});
			}
			{
				this.text.Add(10, new text(){id = new Variant<int>(10), key = new Variant<string>("EMAIL"), ru = new Variant<string>("Электронная почта"), en = new Variant<string>("E-mail"), pl = new Variant<string>("E-mail ")});
			}
			{
				this.text.Add(11, new text(){id = new Variant<int>(11), key = new Variant<string>("PASSWORD"), ru = new Variant<string>("Пароль"), en = new Variant<string>("Password"), pl = new Variant<string>("Hasło ")});
			}
			{
				this.text.Add(12, new text(){id = new Variant<int>(12), key = new Variant<string>("SAVE_PASSWORD"), ru = new Variant<string>("Запомнить пароль"), en = new Variant<string>("Save password"), pl = new Variant<string>("Zapisz hasło ")});
			}
			{
				this.text.Add(13, new text(){id = new Variant<int>(13), key = new Variant<string>("BUTTON.LOGIN"), ru = new Variant<string>("Войти"), en = new Variant<string>("Login"), pl = new Variant<string>("Zaloguj ")});
			}
			{
				this.text.Add(14, new text(){id = new Variant<int>(14), key = new Variant<string>("BUTTON.REGISTRATION"), ru = new Variant<string>("Регистрация"), en = new Variant<string>("Create account"), pl = new Variant<string>("Załóż konto ")});
			}
			{
				this.text.Add(15, new text(){id = new Variant<int>(15), key = new Variant<string>("BUTTON.I_CANT_LOGIN"), ru = new Variant<string>("Не могу войти"), en = new Variant<string>("I can't log in"), pl = new Variant<string>("Nie mogę się zalogować ")});
			}
			{
				// Keys beginning with ERROR hold message text, but nothing in this class ties a
				// key to a condition. Which row is shown for which case is decided wherever these
				// rows are read.
				this.text.Add(16, new text(){id = new Variant<int>(16), key = new Variant<string>("ERROR.INVALID_LOGIN"), ru = new Variant<string>("Неправильный логин/пароль"), en = new Variant<string>("Invalid login or password"), pl = new Variant<string>("Niepoprawny login lub hasło ")});
			}
			{
				this.text.Add(17, new text(){id = new Variant<int>(17), key = new Variant<string>("PASSWORD_COPY"), ru = new Variant<string>("Повторите пароль"), en = new Variant<string>("Repeat password"), pl = new Variant<string>("Powtórz hasło ")});
			}
			{
				this.text.Add(18, new text(){id = new Variant<int>(18), key = new Variant<string>("ERROR.INVALID_EMAIL"), ru = new Variant<string>("Адрес электронной почты занят"), en = new Variant<string>("The e-mail address is already used"), pl = new Variant<string>("Adres e-mail jest już używany ")});
			}
			{
				this.text.Add(19, new text(){id = new Variant<int>(19), key = new Variant<string>("ERROR.INVALID_PASSWORD_COPY"), ru = new Variant<string>("Пароли не совпадают"), en = new Variant<string>("This password does not match that entered in the password field, please try again"), pl = new Variant<string>("To hasło nie pasuje, która weszła w polu hasła, spróbuj ponownie ")});
			}
			{
				this.text.Add(20, new text(){id = new Variant<int>(20), key = new Variant<string>("LABLE.CONNECT_TO_SERVER"), ru = new Variant<string>("Подключение к серверу..."), en = new Variant<string>("Connecting to the server..."), pl = new Variant<string>("Łączenie z serwerem ... ")});
			}
			{
				this.text.Add(21, new text(){id = new Variant<int>(21), key = new Variant<string>("LABLE.CONNECT_TO_GAME_CENTER"), ru = new Variant<string>("Подключение к Game Center..."), en = new Variant<string>("Connecting to Game Center..."), pl = new Variant<string>("Podłączanie do Game Center ... ")});
			}
			{
				this.text.Add(22, new text(){id = new Variant<int>(22), key = new Variant<string>("LABLE.CONNECT_TO_GOOGLE_PLAY"), ru = new Variant<string>("Подключение к Google Play..."), en = new Variant<string>("Connecting to Google Play..."), pl = new Variant<string>("Podłączanie do Google Play ... ")});
			}
			{
				this.text.Add(23, new text(){id = new Variant<int>(23), key = new Variant<string>("BUTTON.CANCEL"), ru = new Variant<string>("Отмена"), en = new Variant<string>("Cancel"), pl = new Variant<string>("Anuluj ")});
			}
			{
				this.text.Add(24, new text(){id = new Variant<int>(24), key = new Variant<string>("OPTIONS"), ru = new Variant<string>("Настройки"), en = new Variant<string>("Options"), pl = new Variant<string>("Opcje ")});
			}
			{
				this.text.Add(25, new text(){id = new Variant<int>(25), key = new Variant<string>("OPTIONS.CONTROLS"), ru = new Variant<string>("Управление"), en = new Variant<string>("Controls"), pl = new Variant<string>("Sterownica ")});
			}
			{
				this.text.Add(26, new text(){id = new Variant<int>(26), key = new Variant<string>("ADJUST"), ru = new Variant<string>("Настроить..."), en = new Variant<string>("Adjust..."), pl = new Variant<string>("Regulować... ")});
			}
			{
				this.text.Add(27, new text(){id = new Variant<int>(27), key = new Variant<string>("OPTIONS.SOUND"), ru = new Variant<string>("Звук"), en = new Variant<string>("Sound"), pl = new Variant<string>("Dźwięk ")});
			}
			{
				this.text.Add(28, new text(){id = new Variant<int>(28), key = new Variant<string>("OPTIONS.RENDER_QUALITY"), ru = new Variant<string>("Качество графики"), en = new Variant<string>("Render quality"), pl = new Variant<string>("Renderowanie ")});
			}
			{
				this.text.Add(29, new text(){id = new Variant<int>(29), key = new Variant<string>("OPTIONS.REGION"), ru = new Variant<string>("Регион"), en = new Variant<string>("Region"), pl = new Variant<string>("Region ")});
			}
			{
				this.text.Add(30, new text(){id = new Variant<int>(30), key = new Variant<string>("BUTTON.APPLY"), ru = new Variant<string>("Применить"), en = new Variant<string>("Apply"), pl = new Variant<string>("Zastosować ")});
			}
			{
				this.text.Add(31, new text(){id = new Variant<int>(31), key = new Variant<string>("BUTTON.START_GAME"), ru = new Variant<string>("В бой!"), en = new Variant<string>("Battle!"), pl = new Variant<string>("Bitwa! ")});
			}
			{
				this.text.Add(32, new text(){id = new Variant<int>(32), key = new Variant<string>("LABLE.ONLY_BUY"), ru = new Variant<string>("Нельзя выиграть"), en = new Variant<string>("Unavailable for Shell Game"), pl = new Variant<string>("Nie wygrać w Thimblerig ")});
			}
			{
				this.text.Add(33, new text(){id = new Variant<int>(33), key = new Variant<string>("GETMONEY.BUTTON.BUY_COINS"), ru = new Variant<string>("Купить монеты"), en = new Variant<string>("Buy coins"), pl = new Variant<string>("Kupować monety ")});
			}
			{
				this.text.Add(34, new text(){id = new Variant<int>(34), key = new Variant<string>("GETMONEY.BUTTON.BUY_CUBES"), ru = new Variant<string>("Купить кубы"), en = new Variant<string>("Buy cubes"), pl = new Variant<string>("Kup kostki ")});
			}
			{
				this.text.Add(35, new text(){id = new Variant<int>(35), key = new Variant<string>("LABLE.SALE"), ru = new Variant<string>("Скидка"), en = new Variant<string>("SALE"), pl = new Variant<string>("WYPRZEDAŻ ")});
			}
			{
				this.text.Add(36, new text(){id = new Variant<int>(36), key = new Variant<string>("SALEROOM.ONLY_NOW"), ru = new Variant<string>("ТОЛЬКО СЕЙЧАС!"), en = new Variant<string>("HURRY!"), pl = new Variant<string>("POŚPIECH! ")});
			}
			{
				this.text.Add(37, new text(){id = new Variant<int>(37), key = new Variant<string>("SALEROOM.1000FREE"), ru = new Variant<string>("Купи танк - получи 1000"), en = new Variant<string>("Buy a tank - get 1000"), pl = new Variant<string>("Sprzedam zbiornik - dostajesz 1000 ")});
			}
			{
				// Ids jump from 37 to 39 here; no row is added for 38. So text[38] throws
				// KeyNotFoundException, and a loop over ids 1 to 138 has to use TryGetValue or
				// ContainsKey.
				this.text.Add(39, new text(){id = new Variant<int>(39), key = new Variant<string>("INGAME.VICTORY"), ru = new Variant<string>("Победа!"), en = new Variant<string>("Victory!"), pl = new Variant<string>("Wiktoria! ")});
			}
			{
				this.text.Add(40, new text(){id = new Variant<int>(40), key = new Variant<string>("INGAME.DEFEAT"), ru = new Variant<string>("Поражение"), en = new Variant<string>("Defeat"), pl = new Variant<string>("Pokonać! ")});
			}
			{
				this.text.Add(41, new text(){id = new Variant<int>(41), key = new Variant<string>("BUTTON.CONTINUE"), ru = new Variant<string>("Продолжить"), en = new Variant<string>("Continue"), pl = new Variant<string>("Dalej ")});
			}
			{
				this.text.Add(42, new text(){id = new Variant<int>(42), key = new Variant<string>("LABLE.NAME"), ru = new Variant<string>("Имя"), en = new Variant<string>("Name"), pl = new Variant<string>("Nazwa ")});
			}
			{
				this.text.Add(43, new text(){id = new Variant<int>(43), key = new Variant<string>("LABLE.KILLS"), ru = new Variant<string>("Убил"), en = new Variant<string>("Kills"), pl = new Variant<string>("Zabić ")});
			}
			{
				this.text.Add(44, new text(){id = new Variant<int>(44), key = new Variant<string>("LABLE.DEAD"), ru = new Variant<string>("Погиб"), en = new Variant<string>("Death"), pl = new Variant<string>("Zmarły ")});
			}
			{
				this.text.Add(45, new text(){id = new Variant<int>(45), key = new Variant<string>("LABLE.REWARD"), ru = new Variant<string>("Получил"), en = new Variant<string>("Reward"), pl = new Variant<string>("Nagroda ")});
			}
			{
				// Rows 46 and 80 hold the same three strings under different keys, as do rows 84
				// and 94 and rows 13 and 117. Each row is a separate object, so editing one does
				// not change its twin.
				this.text.Add(46, new text(){id = new Variant<int>(46), key = new Variant<string>("INGAME.FRIEND"), ru = new Variant<string>("Союзник"), en = new Variant<string>("Ally"), pl = new Variant<string>("Sojusznik ")});
			}
			{
				this.text.Add(47, new text(){id = new Variant<int>(47), key = new Variant<string>("CHANGE_NAME.HEADER"), ru = new Variant<string>("Изменить имя"), en = new Variant<string>("Change your name"), pl = new Variant<string>("Zmiana nazwy ")});
			}
			{
				// Within this class the limit of 12 here, and the minimum of 3 in row 127, exist
				// only inside display strings. No field of the row carries them as numbers.
				this.text.Add(48, new text(){id = new Variant<int>(48), key = new Variant<string>("CHANGE_NAME.RULES"), ru = new Variant<string>("Имя должно содержать до 12 букв и/или цифр."), en = new Variant<string>("Your name must be less than 12 characters and/or symbols."), pl = new Variant<string>("Imię i nazwisko musi być mniejsza niż 12 znaków i / lub symbole. ")});
			}
			{
				this.text.Add(49, new text(){id = new Variant<int>(49), key = new Variant<string>("CHANGE_NAME.PLACEHOLDER"), ru = new Variant<string>("Введите имя..."), en = new Variant<string>("Type a name..."), pl = new Variant<string>("Wpisz nazwę ... ")});
			}
			{
				this.text.Add(50, new text(){id = new Variant<int>(50), key = new Variant<string>("LABLE.WAIT"), ru = new Variant<string>("Мы думаем..."), en = new Variant<string>("Please wait..."), pl = new Variant<string>("Proszę czekać... ")});
			}
			{
				this.text.Add(51, new text(){id = new Variant<int>(51), key = new Variant<string>("INGAME.NONAME"), ru = new Variant<string>("Новичок"), en = new Variant<string>("No name"), pl = new Variant<string>("Bez nazwy ")});
			}
			{
				this.text.Add(52, new text(){id = new Variant<int>(52), key = new Variant<string>("BUTTON.OPTIONS"), ru = new Variant<string>("Настройки..."), en = new Variant<string>("Options..."), pl = new Variant<string>("Opcje ... ")});
			}
			{
				this.text.Add(53, new text(){id = new Variant<int>(53), key = new Variant<string>("INGAME.EXIT_BATTLE"), ru = new Variant<string>("Покинуть бой"), en = new Variant<string>("Exit"), pl = new Variant<string>("Wyjście ")});
			}
			{
				this.text.Add(54, new text(){id = new Variant<int>(54), key = new Variant<string>("BUTTON.OPEN"), ru = new Variant<string>("Открыть"), en = new Variant<string>("Open"), pl = new Variant<string>("Otwarte ")});
			}
			{
				this.text.Add(55, new text(){id = new Variant<int>(55), key = new Variant<string>("BUTTON.BACK"), ru = new Variant<string>("Назад"), en = new Variant<string>("Back"), pl = new Variant<string>("Temu ")});
			}
			{
				this.text.Add(56, new text(){id = new Variant<int>(56), key = new Variant<string>("INGAME.RESPAWN"), ru = new Variant<string>("Возрождение через"), en = new Variant<string>("Time to respawn"), pl = new Variant<string>("Czas na respawnu ")});
			}
			{
				this.text.Add(57, new text(){id = new Variant<int>(57), key = new Variant<string>("OPTIONS.CONTROL_OPTIONS"), ru = new Variant<string>("Настройки управления"), en = new Variant<string>("Control settings"), pl = new Variant<string>("Ustawienia kontroli ")});
			}
			{
				this.text.Add(58, new text(){id = new Variant<int>(58), key = new Variant<string>("OPTIONS.CONTROL_TYPE"), ru = new Variant<string>("Выберите тип управления:"), en = new Variant<string>("Choose your control settings type:"), pl = new Variant<string>("Wybierz typ ustawienia kontroli: ")});
			}
			{
				this.text.Add(59, new text(){id = new Variant<int>(59), key = new Variant<string>("ENABLE"), ru = new Variant<string>("Вкл"), en = new Variant<string>("Enable"), pl = new Variant<string>("Włączyć ")});
			}
			{
				this.text.Add(60, new text(){id = new Variant<int>(60), key = new Variant<string>("DISABLE"), ru = new Variant<string>("Выкл"), en = new Variant<string>("Disable"), pl = new Variant<string>("Wyłączyć ")});
			}
			{
				this.text.Add(61, new text(){id = new Variant<int>(61), key = new Variant<string>("RENDER.BEST"), ru = new Variant<string>("Высокое"), en = new Variant<string>("Best"), pl = new Variant<string>("Najlepiej ")});
			}
			{
				this.text.Add(62, new text(){id = new Variant<int>(62), key = new Variant<string>("RENDER.GOOD"), ru = new Variant<string>("Хорошее"), en = new Variant<string>("Good"), pl = new Variant<string>("Fajnie ")});
			}
			{
				this.text.Add(63, new text(){id = new Variant<int>(63), key = new Variant<string>("RENDER.BAD"), ru = new Variant<string>("Низкое"), en = new Variant<string>("Fastest"), pl = new Variant<string>("Najszybsze ")});
			}
			{
				// Region keys 64 to 66 end in RU, EU and MOON. The server rows also carry a region
				// string, and only the lowercase value ru occurs there.
				this.text.Add(64, new text(){id = new Variant<int>(64), key = new Variant<string>("REGION.RU"), ru = new Variant<string>("Россия"), en = new Variant<string>("Russian"), pl = new Variant<string>("Rosyjski ")});
			}
			{
				this.text.Add(65, new text(){id = new Variant<int>(65), key = new Variant<string>("REGION.EU"), ru = new Variant<string>("Европпа"), en = new Variant<string>("EU"), pl = new Variant<string>("UE ")});
			}
			{
				this.text.Add(66, new text(){id = new Variant<int>(66), key = new Variant<string>("REGION.MOON"), ru = new Variant<string>("Внутренний"), en = new Variant<string>("Moon"), pl = new Variant<string>("Moon ")});
			}
			{
				this.text.Add(67, new text(){id = new Variant<int>(67), key = new Variant<string>("ROLE_PARAM.HARDNESS"), ru = new Variant<string>("Прочность:"), en = new Variant<string>("Hardness:"), pl = new Variant<string>("Trwałość: ")});
			}
			{
				this.text.Add(68, new text(){id = new Variant<int>(68), key = new Variant<string>("ROLE_PARAM.DAMAGE"), ru = new Variant<string>("Урон:"), en = new Variant<string>("Damage:"), pl = new Variant<string>("Uszkodzić: ")});
			}
			{
				this.text.Add(69, new text(){id = new Variant<int>(69), key = new Variant<string>("ROLE_PARAM.SPEED"), ru = new Variant<string>("Скорость:"), en = new Variant<string>("Speed:"), pl = new Variant<string>("Prędkość: ")});
			}
			{
				this.text.Add(70, new text(){id = new Variant<int>(70), key = new Variant<string>("ROLE_PARAM.ATTACK_SPEED"), ru = new Variant<string>("Скорострельность:"), en = new Variant<string>("Attack speed:"), pl = new Variant<string>("Szybkość ataku: ")});
			}
			{
				// Tutorial keys follow SLIDE, a two-digit slide number, an underscore and a
				// two-digit item number. Slides 01 and 02 have items 01 to 04, slide 03 has items
				// 01 to 17, and rows 96 to 98 add three HEADER keys. A key built from numbers has
				// to pad them to two digits to match.
				this.text.Add(71, new text(){id = new Variant<int>(71), key = new Variant<string>("TUTORIAL.SLIDE01_01"), ru = new Variant<string>("Целясь, рассчитывай скорость и траекторию движения цели"), en = new Variant<string>("Be in view of target's path of motion and speed while firing"), pl = new Variant<string>("Ukierunkowanymi obliczyć trajektorię i prędkość ruchu docelowego ")});
			}
			{
				this.text.Add(72, new text(){id = new Variant<int>(72), key = new Variant<string>("TUTORIAL.SLIDE01_02"), ru = new Variant<string>("Снимай свое видео и делись с друзьями"), en = new Variant<string>("Make your own gameplay movies and share it with friends"), pl = new Variant<string>("Zdjąć swoje filmy i dzielić się z przyjaciółmi ")});
			}
			{
				this.text.Add(73, new text(){id = new Variant<int>(73), key = new Variant<string>("TUTORIAL.SLIDE01_03"), ru = new Variant<string>("Бонусное оружие и запас патронов к нему"), en = new Variant<string>("Bonus guns and ammo (pick up from the battlefield)"), pl = new Variant<string>("Bonus broni i amunicji do niej ")});
			}
			{
				this.text.Add(74, new text(){id = new Variant<int>(74), key = new Variant<string>("TUTORIAL.SLIDE01_04"), ru = new Variant<string>("Собирай и применяй бонусы"), en = new Variant<string>("Pick up and use bonuses"), pl = new Variant<string>("Zbieraj bonusy i wymiany ")});
			}
			{
				// Unlike the other rows, the en string here ends with a space, as does the pl
				// string.
				this.text.Add(75, new text(){id = new Variant<int>(75), key = new Variant<string>("TUTORIAL.SLIDE02_01"), ru = new Variant<string>("Текущий запас прочности баз"), en = new Variant<string>("Current base durability "), pl = new Variant<string>("Obecna siła Podstawa rezerwy ")});
			}
			{
				this.text.Add(76, new text(){id = new Variant<int>(76), key = new Variant<string>("TUTORIAL.SLIDE02_02"), ru = new Variant<string>("Настройки графики и управления"), en = new Variant<string>("Graphics and control settings"), pl = new Variant<string>("Ustawienia grafiki i kontroli ")});
			}
			{
				this.text.Add(77, new text(){id = new Variant<int>(77), key = new Variant<string>("TUTORIAL.SLIDE02_03"), ru = new Variant<string>("Отслеживай врагов на мини-карте"), en = new Variant<string>("Track the enemy on the mini map"), pl = new Variant<string>("Śledź wrogów na minimapie ")});
			}
			{
				this.text.Add(78, new text(){id = new Variant<int>(78), key = new Variant<string>("TUTORIAL.SLIDE02_04"), ru = new Variant<string>("Уничтожь вражескую базу и победи!"), en = new Variant<string>("Destroy the enemy base and win!"), pl = new Variant<string>("Zniszczyć bazę wroga i wygraj! ")});
			}
			{
				this.text.Add(79, new text(){id = new Variant<int>(79), key = new Variant<string>("TUTORIAL.SLIDE03_01"), ru = new Variant<string>("Ты"), en = new Variant<string>("You"), pl = new Variant<string>("Ty ")});
			}
			{
				this.text.Add(80, new text(){id = new Variant<int>(80), key = new Variant<string>("TUTORIAL.SLIDE03_02"), ru = new Variant<string>("Союзник"), en = new Variant<string>("Ally"), pl = new Variant<string>("Sojusznik ")});
			}
			{
				this.text.Add(81, new text(){id = new Variant<int>(81), key = new Variant<string>("TUTORIAL.SLIDE03_03"), ru = new Variant<string>("Враг"), en = new Variant<string>("Enemy"), pl = new Variant<string>("Wróg ")});
			}
			{
				this.text.Add(82, new text(){id = new Variant<int>(82), key = new Variant<string>("TUTORIAL.SLIDE03_04"), ru = new Variant<string>("База врага"), en = new Variant<string>("Enemy base"), pl = new Variant<string>("Podstawa wroga ")});
			}
			{
				this.text.Add(83, new text(){id = new Variant<int>(83), key = new Variant<string>("TUTORIAL.SLIDE03_05"), ru = new Variant<string>("Ваша база"), en = new Variant<string>("Your base"), pl = new Variant<string>("Stacja bazowa ")});
			}
			{
				this.text.Add(84, new text(){id = new Variant<int>(84), key = new Variant<string>("TUTORIAL.SLIDE03_06"), ru = new Variant<string>("Лечение"), en = new Variant<string>("Healing"), pl = new Variant<string>("Leczenie ")});
			}
			{
				this.text.Add(85, new text(){id = new Variant<int>(85), key = new Variant<string>("TUTORIAL.SLIDE03_07"), ru = new Variant<string>("Оружие"), en = new Variant<string>("Arms"), pl = new Variant<string>("Broń ")});
			}
			{
				this.text.Add(86, new text(){id = new Variant<int>(86), key = new Variant<string>("TUTORIAL.SLIDE03_08"), ru = new Variant<string>("Бонус"), en = new Variant<string>("Bonus"), pl = new Variant<string>("Bonus ")});
			}
			{
				this.text.Add(87, new text(){id = new Variant<int>(87), key = new Variant<string>("TUTORIAL.SLIDE03_09"), ru = new Variant<string>("Ружье"), en = new Variant<string>("Sniper rifle"), pl = new Variant<string>("Armata ")});
			}
			{
				this.text.Add(88, new text(){id = new Variant<int>(88), key = new Variant<string>("TUTORIAL.SLIDE03_10"), ru = new Variant<string>("Пулемет"), en = new Variant<string>("Machine gun"), pl = new Variant<string>("Gun ")});
			}
			{
				this.text.Add(89, new text(){id = new Variant<int>(89), key = new Variant<string>("TUTORIAL.SLIDE03_11"), ru = new Variant<string>("Дробовик"), en = new Variant<string>("Shotgun"), pl = new Variant<string>("Flinta ")});
			}
			{
				this.text.Add(90, new text(){id = new Variant<int>(90), key = new Variant<string>("TUTORIAL.SLIDE03_12"), ru = new Variant<string>("Ракеты"), en = new Variant<string>("Rockets"), pl = new Variant<string>("Rakiety ")});
			}
			{
				this.text.Add(91, new text(){id = new Variant<int>(91), key = new Variant<string>("TUTORIAL.SLIDE03_13"), ru = new Variant<string>("Щит"), en = new Variant<string>("Shield"), pl = new Variant<string>("Osłona ")});
			}
			{
				this.text.Add(92, new text(){id = new Variant<int>(92), key = new Variant<string>("TUTORIAL.SLIDE03_14"), ru = new Variant<string>("Двойной урон"), en = new Variant<string>("Double damage"), pl = new Variant<string>("Podwójne obrażenia ")});
			}
			{
				this.text.Add(93, new text(){id = new Variant<int>(93), key = new Variant<string>("TUTORIAL.SLIDE03_15"), ru = new Variant<string>("Ускорение"), en = new Variant<string>("Haste"), pl = new Variant<string>("Przyśpieszenie ")});
			}
			{
				this.text.Add(94, new text(){id = new Variant<int>(94), key = new Variant<string>("TUTORIAL.SLIDE03_16"), ru = new Variant<string>("Лечение"), en = new Variant<string>("Healing"), pl = new Variant<string>("Leczenie ")});
			}
			{
				this.text.Add(95, new text(){id = new Variant<int>(95), key = new Variant<string>("TUTORIAL.SLIDE03_17"), ru = new Variant<string>("Мины"), en = new Variant<string>("Mines"), pl = new Variant<string>("Miny ")});
			}
			{
				this.text.Add(96, new text(){id = new Variant<int>(96), key = new Variant<string>("TUTORIAL.SLIDE03.HEADER1"), ru = new Variant<string>("Мини-карта"), en = new Variant<string>("Mini map"), pl = new Variant<string>("Minimapa ")});
			}
			{
				this.text.Add(97, new text(){id = new Variant<int>(97), key = new Variant<string>("TUTORIAL.SLIDE03.HEADER2"), ru = new Variant<string>("Оружие"), en = new Variant<string>("Gun types"), pl = new Variant<string>("Rodzaj broni ")});
			}
			{
				this.text.Add(98, new text(){id = new Variant<int>(98), key = new Variant<string>("TUTORIAL.SLIDE03.HEADER3"), ru = new Variant<string>("Бонусы"), en = new Variant<string>("Bonus types"), pl = new Variant<string>("Bonusy ")});
			}
			{
				this.text.Add(99, new text(){id = new Variant<int>(99), key = new Variant<string>("SOCIAL.HEADER"), ru = new Variant<string>("Общение"), en = new Variant<string>("Chat"), pl = new Variant<string>("Czat ")});
			}
			{
				this.text.Add(100, new text(){id = new Variant<int>(100), key = new Variant<string>("SOCIAL.SELECT_CHANNEL"), ru = new Variant<string>("Выберете канал чата"), en = new Variant<string>("Select the chat channel"), pl = new Variant<string>("Wybierz kanał czat ")});
			}
			{
				this.text.Add(101, new text(){id = new Variant<int>(101), key = new Variant<string>("SOCIAL.FIND_FRIEND"), ru = new Variant<string>("Поиск друзей..."), en = new Variant<string>("Find a friend..."), pl = new Variant<string>("Szukaj znajomych ... ")});
			}
			{
				this.text.Add(102, new text(){id = new Variant<int>(102), key = new Variant<string>("SOCIAL.CHAT_INPUT_MSG"), ru = new Variant<string>("Введите текст сообщения"), en = new Variant<string>("Type your message here"), pl = new Variant<string>("Wpisz swój post ")});
			}
			{
				this.text.Add(103, new text(){id = new Variant<int>(103), key = new Variant<string>("SOCIAL.CHAT_FRIEND_LIST_HEADER"), ru = new Variant<string>("Друзья"), en = new Variant<string>("Friendlist"), pl = new Variant<string>("Znajomi ")});
			}
			{
				this.text.Add(104, new text(){id = new Variant<int>(104), key = new Variant<string>("SOCIAL.CHAT_CHANNELS"), ru = new Variant<string>("Каналы"), en = new Variant<string>("Channels"), pl = new Variant<string>("Kanały ")});
			}
			{
				// Chat channel keys 105 to 108 end in RU, EN, GE and FR. These suffixes are
				// separate from the region keys at 64 to 66.
				this.text.Add(105, new text(){id = new Variant<int>(105), key = new Variant<string>("SOCIAL.CHAT_CHANNEL_RU"), ru = new Variant<string>("Русский"), en = new Variant<string>("Russian"), pl = new Variant<string>("Rosyjski ")});
			}
			{
				this.text.Add(106, new text(){id = new Variant<int>(106), key = new Variant<string>("SOCIAL.CHAT_CHANNEL_EN"), ru = new Variant<string>("Английский"), en = new Variant<string>("English"), pl = new Variant<string>("Język angielski ")});
			}
			{
				this.text.Add(107, new text(){id = new Variant<int>(107), key = new Variant<string>("SOCIAL.CHAT_CHANNEL_GE"), ru = new Variant<string>("Немецкий"), en = new Variant<string>("German"), pl = new Variant<string>("Niemiecki ")});
			}
			{
				this.text.Add(108, new text(){id = new Variant<int>(108), key = new Variant<string>("SOCIAL.CHAT_CHANNEL_FR"), ru = new Variant<string>("Французский"), en = new Variant<string>("French"), pl = new Variant<string>("Francuski ")});
			}
			{
				this.text.Add(109, new text(){id = new Variant<int>(109), key = new Variant<string>("WIP"), ru = new Variant<string>("В разработке"), en = new Variant<string>("Under development"), pl = new Variant<string>("W budowie ")});
			}
			{
				// Rows 111 and 112 carry BEGIN and END in their keys. In ru and en neither string
				// starts or ends with a space, so any text placed between them needs its own
				// spacing.
				this.text.Add(110, new text(){id = new Variant<int>(110), key = new Variant<string>("SOCIAL.CHAT_BANNED"), ru = new Variant<string>("Чат заблокирован до:"), en = new Variant<string>("Chat banned until"), pl = new Variant<string>("Czat zakazane dopóki ")});
			}
			{
				this.text.Add(111, new text(){id = new Variant<int>(111), key = new Variant<string>("SOCIAL.CHAT_BANNED_BEGIN"), ru = new Variant<string>("Пользователь"), en = new Variant<string>("User"), pl = new Variant<string>("Uzytkownik ")});
			}
			{
				this.text.Add(112, new text(){id = new Variant<int>(112), key = new Variant<string>("SOCIAL.CHAT_BANNED_END"), ru = new Variant<string>("заблокирован. Он больше не может пользоваться чатом."), en = new Variant<string>("is banned from chat."), pl = new Variant<string>("zostaje wyrzucony z czatu. ")});
			}
			{
				this.text.Add(113, new text(){id = new Variant<int>(113), key = new Variant<string>("LOBBY.FIND_GAME"), ru = new Variant<string>("Поиск игры..."), en = new Variant<string>("Search game..."), pl = new Variant<string>("POSZUKIWANIA GRA ... ")});
			}
			{
				this.text.Add(114, new text(){id = new Variant<int>(114), key = new Variant<string>("START_SCREEN.ERROR.WIFI"), ru = new Variant<string>("Для игры требуется подключение к интернет. Проверьте наличие подключения."), en = new Variant<string>("You need to be online to play. Please, check your Internet connection."), pl = new Variant<string>("Trzeba być online, aby grać. Proszę sprawdzić swoje połączenie z Internetem. ")});
			}
			{
				this.text.Add(115, new text(){id = new Variant<int>(115), key = new Variant<string>("BUTTON.REFRASH"), ru = new Variant<string>("Повторить"), en = new Variant<string>("Refresh"), pl = new Variant<string>("Odnawiać ")});
			}
			{
				this.text.Add(116, new text(){id = new Variant<int>(116), key = new Variant<string>("HINT01"), ru = new Variant<string>("Не удобно играть? Вы можете изменить тип управления в настройках."), en = new Variant<string>("Uncomfortable to play? You can change the control setup in the game settings."), pl = new Variant<string>("Niewygodne do gry? Można zmienić typ kontroli w ustawieniach. ")});
			}
			{
				this.text.Add(117, new text(){id = new Variant<int>(117), key = new Variant<string>("START_SCREEN.START_GAME"), ru = new Variant<string>("Войти"), en = new Variant<string>("Login"), pl = new Variant<string>("Zaloguj ")});
			}
			{
				// From this row on, the pl strings have no trailing space, while most earlier rows
				// end their pl string with one. Code that trims, measures or compares pl strings
				// sees that difference.
				this.text.Add(118, new text(){id = new Variant<int>(118), key = new Variant<string>("BUTTON.READY"), ru = new Variant<string>("Готов"), en = new Variant<string>("READY"), pl = new Variant<string>("Gotowy")});
			}
			{
				this.text.Add(119, new text(){id = new Variant<int>(119), key = new Variant<string>("BUTTON.NOT_READY"), ru = new Variant<string>("Не готов"), en = new Variant<string>("NOT READY"), pl = new Variant<string>("Niegotowy")});
			}
			{
				this.text.Add(120, new text(){id = new Variant<int>(120), key = new Variant<string>("MSG.ADD_TO_GROUP"), ru = new Variant<string>("Приглашает Вас во взвод"), en = new Variant<string>("invites you to the squad"), pl = new Variant<string>("zaprasza do drużyny")});
			}
			{
				this.text.Add(121, new text(){id = new Variant<int>(121), key = new Variant<string>("MSG.ADD_FRIEND"), ru = new Variant<string>("Хочет добавить Вас в друзья"), en = new Variant<string>("wants to add you as a friend"), pl = new Variant<string>("chce dodać Cię jako przyjaciela")});
			}
			{
				this.text.Add(122, new text(){id = new Variant<int>(122), key = new Variant<string>("LABLE.GROUP"), ru = new Variant<string>("Взвод"), en = new Variant<string>("Squad"), pl = new Variant<string>("Drużyna")});
			}
			{
				this.text.Add(123, new text(){id = new Variant<int>(123), key = new Variant<string>("BUTTON.CLOASE"), ru = new Variant<string>("Закрыть"), en = new Variant<string>("Close"), pl = new Variant<string>("Blisko")});
			}
			{
				this.text.Add(124, new text(){id = new Variant<int>(124), key = new Variant<string>("BUTTON.ADD_TO_FRIEND"), ru = new Variant<string>("Добавить в друзья"), en = new Variant<string>("Add as Friend"), pl = new Variant<string>("Dodaj jako przyjaciela")});
			}
			{
				this.text.Add(125, new text(){id = new Variant<int>(125), key = new Variant<string>("LABLE.LEVEL"), ru = new Variant<string>("Уровень:"), en = new Variant<string>("LEVEL:"), pl = new Variant<string>("Poziom:")});
			}
			{
				this.text.Add(126, new text(){id = new Variant<int>(126), key = new Variant<string>("LABLE.ONLINE"), ru = new Variant<string>("В игре"), en = new Variant<string>("ONLINE"), pl = new Variant<string>("w Internecie")});
			}
			{
				this.text.Add(127, new text(){id = new Variant<int>(127), key = new Variant<string>("LABLE.FIND_FRIEND_ERR"), ru = new Variant<string>("Введите минимум 3 символа для поиска друга"), en = new Variant<string>("Type at least 3 symbols for searching a friend"), pl = new Variant<string>("Wpisz co najmniej 3 symbole szukają przyjaciela")});
			}
			{
				this.text.Add(128, new text(){id = new Variant<int>(128), key = new Variant<string>("BUTTON.ADD_TO_GROUP"), ru = new Variant<string>("Пригласить во взвод"), en = new Variant<string>("Invite to the squad"), pl = new Variant<string>("Zaproś do drużyny")});
			}
			{
				// For rows 129 to 133 the pl field holds the same string as key, while ru and en
				// hold words. A pl display therefore shows the key text itself.
				this.text.Add(129, new text(){id = new Variant<int>(129), key = new Variant<string>("UPGRADE_NAME_eTOWER"), ru = new Variant<string>("Башня"), en = new Variant<string>("Tower"), pl = new Variant<string>("UPGRADE_NAME_eTOWER")});
			}
			{
				this.text.Add(130, new text(){id = new Variant<int>(130), key = new Variant<string>("UPGRADE_NAME_eCANNON"), ru = new Variant<string>("Орудие"), en = new Variant<string>("Cannon"), pl = new Variant<string>("UPGRADE_NAME_eCANNON")});
			}
			{
				this.text.Add(131, new text(){id = new Variant<int>(131), key = new Variant<string>("UPGRADE_NAME_eARMOR"), ru = new Variant<string>("Броня"), en = new Variant<string>("Armor"), pl = new Variant<string>("UPGRADE_NAME_eARMOR")});
			}
			{
				this.text.Add(132, new text(){id = new Variant<int>(132), key = new Variant<string>("UPGRADE_NAME_eTRACK"), ru = new Variant<string>("Гусеницы"), en = new Variant<string>("Track"), pl = new Variant<string>("UPGRADE_NAME_eTRACK")});
			}
			{
				this.text.Add(133, new text(){id = new Variant<int>(133), key = new Variant<string>("UPGRADE_NAME_eENGINE"), ru = new Variant<string>("Двигатель"), en = new Variant<string>("Engine"), pl = new Variant<string>("UPGRADE_NAME_eENGINE")});
			}
			{
				// Rows 134 to 138 hold a single space in all three language fields, not an empty
				// string. So string.IsNullOrEmpty returns false for them, while
				// string.IsNullOrWhiteSpace returns true.
				this.text.Add(134, new text(){id = new Variant<int>(134), key = new Variant<string>("UPGRADE_INFO_eTOWER"), ru = new Variant<string>(" "), en = new Variant<string>(" "), pl = new Variant<string>(" ")});
			}
			{
				this.text.Add(135, new text(){id = new Variant<int>(135), key = new Variant<string>("UPGRADE_INFO_eCANNON"), ru = new Variant<string>(" "), en = new Variant<string>(" "), pl = new Variant<string>(" ")});
			}
			{
				this.text.Add(136, new text(){id = new Variant<int>(136), key = new Variant<string>("UPGRADE_INFO_eARMOR"), ru = new Variant<string>(" "), en = new Variant<string>(" "), pl = new Variant<string>(" ")});
			}
			{
				this.text.Add(137, new text(){id = new Variant<int>(137), key = new Variant<string>("UPGRADE_INFO_eTRACK"), ru = new Variant<string>(" "), en = new Variant<string>(" "), pl = new Variant<string>(" ")});
			}
			{
				// Row 138 is the highest text id. The UPGRADE_NAME rows (129 to 133) and the
				// UPGRADE_INFO rows (134 to 138) cover the same five suffixes in the same order:
				// eTOWER, eCANNON, eARMOR, eTRACK and eENGINE. So the name and info rows for one
				// suffix sit exactly five ids apart.
				this.text.Add(138, new text(){id = new Variant<int>(138), key = new Variant<string>("UPGRADE_INFO_eENGINE"), ru = new Variant<string>(" "), en = new Variant<string>(" "), pl = new Variant<string>(" ")});
			}
			{
				// Vehicle keys start at 2; with no row under key 1, vehicle[1] throws
				// KeyNotFoundException. Sorted by price, the rows run 2 (200), 6 (350), 8 (650), 3
				// (980), 7 (1650), 4 (4500) and 5 (12000). Along that order gold_mult never falls:
				// 1, 2, 3, 3, 3, 4, 5.
				this.vehicle.Add(2, new vehicle(){id = new Variant<int>(2), name = new Variant<string>("Sherman"), price = new Variant<int>(200), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(30), hardness = new Variant<int>(340), attackspeed = new Variant<int>(75), damage = new Variant<int>(25), upgrade_price_mult = new Variant<float>(0.1f), upgrade_time_mult = new Variant<float>(3f), gold_mult = new Variant<float>(1f)});
			}
			{
				// In the same price order, upgrade_price_mult reads 0.1, 0.2, 0.2, 0.3, 0.5, 0.5,
				// 0.5. upgrade_time_mult does not follow price: it reads 3, 4, 5, 4, 5, 5, 6.
				this.vehicle.Add(3, new vehicle(){id = new Variant<int>(3), name = new Variant<string>("Merkava"), price = new Variant<int>(980), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(41), hardness = new Variant<int>(482), attackspeed = new Variant<int>(58), damage = new Variant<int>(68), upgrade_price_mult = new Variant<float>(0.3f), upgrade_time_mult = new Variant<float>(4f), gold_mult = new Variant<float>(3f)});
			}
			{
				// attackspeed spans from 49 on this row to 75 on vehicle 2. It does not follow
				// price: the pricier vehicle 5 has 55.
				this.vehicle.Add(4, new vehicle(){id = new Variant<int>(4), name = new Variant<string>("Abrams"), price = new Variant<int>(4500), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(45), hardness = new Variant<int>(635), attackspeed = new Variant<int>(49), damage = new Variant<int>(89), upgrade_price_mult = new Variant<float>(0.5f), upgrade_time_mult = new Variant<float>(5f), gold_mult = new Variant<float>(4f)});
			}
			{
				// This row has the highest price, speed, hardness and damage of all vehicles:
				// 12000, 60, 750 and 103.
				this.vehicle.Add(5, new vehicle(){id = new Variant<int>(5), name = new Variant<string>("Armata"), price = new Variant<int>(12000), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(60), hardness = new Variant<int>(750), attackspeed = new Variant<int>(55), damage = new Variant<int>(103), upgrade_price_mult = new Variant<float>(0.5f), upgrade_time_mult = new Variant<float>(6f), gold_mult = new Variant<float>(5f)});
			}
			{
				// Keys are not in price order: key 6 costs 350, between keys 2 and 8. Code that
				// wants vehicles by price has to sort on price rather than walk ids.
				this.vehicle.Add(6, new vehicle(){id = new Variant<int>(6), name = new Variant<string>("Leopard2a5"), price = new Variant<int>(350), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(35), hardness = new Variant<int>(400), attackspeed = new Variant<int>(60), damage = new Variant<int>(56), upgrade_price_mult = new Variant<float>(0.2f), upgrade_time_mult = new Variant<float>(4f), gold_mult = new Variant<float>(2f)});
			}
			{
				this.vehicle.Add(7, new vehicle(){id = new Variant<int>(7), name = new Variant<string>("Leclerc"), price = new Variant<int>(1650), is_hard_price = new Variant<int>(0), show_in_game = new Variant<int>(1), speed = new Variant<int>(31), hardness = new Variant<int>(510), attackspeed = new Variant<int>(60), damage = new Variant<int>(72), upgrade_price_mult = new Variant<float>(0.5f), upgrade_time_mult = new Variant<float>(5f), gold_mult = new Variant<float>(3f)});
			}
			{
				// The only row with is_hard_price 1; every other vehicle has 0. It also has the
				// lowest speed, 20. show_in_game is 1 on all seven vehicles.
				this.vehicle.Add(8, new vehicle(){id = new Variant<int>(8), name = new Variant<string>("Tiger"), price = new Variant<int>(650), is_hard_price = new Variant<int>(1), show_in_game = new Variant<int>(1), speed = new Variant<int>(20), hardness = new Variant<int>(430), attackspeed = new Variant<int>(55), damage = new Variant<int>(32), upgrade_price_mult = new Variant<float>(0.2f), upgrade_time_mult = new Variant<float>(5f), gold_mult = new Variant<float>(3f)});
			}
			{
				// The only weapon with bullets_count 0; all the others hold a positive count. It
				// fires bullet 1, one per attack, with scatter 0 and cooldown 0.7.
				this.weapon.Add(1, new weapon(){id = new Variant<int>(1), name = new Variant<string>("base"), cooldown = new Variant<float>(0.7f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(0), bullet_id = new Variant<int>(1), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(false)});
			}
			{
				// Same bullets_per_attack and scatter as weapon 1, but cooldown 0.2 instead of
				// 0.7, and it fires bullet 2. Weapons 2 and 11 share cooldown 0.2 and differ in
				// bullet (2 against 10) and bullets_count (30 against 60).
				this.weapon.Add(2, new weapon(){id = new Variant<int>(2), name = new Variant<string>("speed_gun"), cooldown = new Variant<float>(0.2f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(30), bullet_id = new Variant<int>(2), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(false)});
			}
			{
				// One of two weapons with more than one bullet per attack and a nonzero scatter;
				// the other is weapon 5. Both fire bullet 3. This one fires 4 per attack, with
				// scatter 30 and cooldown 1.
				this.weapon.Add(3, new weapon(){id = new Variant<int>(3), name = new Variant<string>("shootgun"), cooldown = new Variant<float>(1f), bullets_per_attack = new Variant<int>(4), bullets_count = new Variant<int>(80), bullet_id = new Variant<int>(3), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(30f), is_alt = new Variant<bool>(false)});
			}
			{
				// Fires bullet 4, the fastest bullet, with the longest cooldown among weapons
				// whose is_alt is false (2) and the smallest positive bullets_count among them
				// (6).
				this.weapon.Add(4, new weapon(){id = new Variant<int>(4), name = new Variant<string>("sniper"), cooldown = new Variant<float>(2f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(6), bullet_id = new Variant<int>(4), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(false)});
			}
			{
				// Fires 8 of bullet 3 per attack, with scatter 45 and cooldown 5: twice weapon 3's
				// bullets per attack from the same bullet. is_alt is true here and on weapons 6 to
				// 10 and 12, and false on weapons 1 to 4, 11 and 13.
				this.weapon.Add(5, new weapon(){id = new Variant<int>(5), name = new Variant<string>("alt_shootgun"), cooldown = new Variant<float>(5f), bullets_per_attack = new Variant<int>(8), bullets_count = new Variant<int>(80), bullet_id = new Variant<int>(3), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(45f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 5 with cooldown 20. Weapon 8 shares that cooldown, the highest of
				// any weapon.
				this.weapon.Add(6, new weapon(){id = new Variant<int>(6), name = new Variant<string>("alt_add_speed"), cooldown = new Variant<float>(20f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(3), bullet_id = new Variant<int>(5), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 6, as weapon 13 does. This one has is_alt true, cooldown 10 and
				// bullets_count 3.
				this.weapon.Add(7, new weapon(){id = new Variant<int>(7), name = new Variant<string>("alt_add_hp"), cooldown = new Variant<float>(10f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(3), bullet_id = new Variant<int>(6), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 7 with cooldown 20 and bullets_count 1.
				this.weapon.Add(8, new weapon(){id = new Variant<int>(8), name = new Variant<string>("alt_shield"), cooldown = new Variant<float>(20f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(1), bullet_id = new Variant<int>(7), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 8, the one bullet of type 2, with cooldown 3 and bullets_count 3.
				this.weapon.Add(9, new weapon(){id = new Variant<int>(9), name = new Variant<string>("alt_mine"), cooldown = new Variant<float>(3f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(3), bullet_id = new Variant<int>(8), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 9, the only path to interactor 5, with cooldown 1 and bullets_count
				// 1.
				this.weapon.Add(10, new weapon(){id = new Variant<int>(10), name = new Variant<string>("alt_revive_objects"), cooldown = new Variant<float>(1f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(1), bullet_id = new Variant<int>(9), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// Fires bullet 10 with cooldown 0.2. Its bullets_count of 60 is second only to the
				// 80 on weapons 3 and 5.
				this.weapon.Add(11, new weapon(){id = new Variant<int>(11), name = new Variant<string>("slow_speed_gun"), cooldown = new Variant<float>(0.2f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(60), bullet_id = new Variant<int>(10), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(false)});
			}
			{
				// Fires bullet 11, which leads to interactor 6, with cooldown 15 and bullets_count
				// 1.
				this.weapon.Add(12, new weapon(){id = new Variant<int>(12), name = new Variant<string>("alt_add_damage_mult"), cooldown = new Variant<float>(15f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(1), bullet_id = new Variant<int>(11), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(true)});
			}
			{
				// The only weapon with cooldown 0. It shares bullet 6 with weapon 7, but has
				// is_alt false and bullets_count 1. The two rows differ only in those fields,
				// cooldown and name.
				this.weapon.Add(13, new weapon(){id = new Variant<int>(13), name = new Variant<string>("au_add_hp"), cooldown = new Variant<float>(0f), bullets_per_attack = new Variant<int>(1), bullets_count = new Variant<int>(1), bullet_id = new Variant<int>(6), weapon_type_id = new Variant<int>(1), scatter = new Variant<float>(0f), is_alt = new Variant<bool>(false)});
			}
			{
				// The only weapon_type row, and all 13 weapons set weapon_type_id 1. Removing or
				// renumbering it leaves every weapon pointing at a missing key.
				this.weapon_type.Add(1, new weapon_type(){id = new Variant<int>(1), name = new Variant<string>("simple")});
			}
		}
	}
}
