/*
 * Defines network messages as classes whose public fields are packed by reflection into a
 * byte-keyed dictionary and unpacked the same way on the other side. To writes the fields under
 * keys 0, 1, 2... in GetFields order and adds the message kind under a reserved key. ReadData
 * reads that kind, asks an event database for a matching handler and fills the handler's own Data
 * instance with From. The handler's Exec then passes the filled data to its callback. Sender and
 * receiver must see the same public fields in the same order, so adding, removing or reordering a
 * field shifts every later key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MMO.Common.NetData
{
	public abstract class Data
	{
		/// <summary>
		/// Reserved key for the message kind. Field keys count up from 0, so a subclass with more
		/// than 254 public fields would give a field this key, and To would then throw when it adds
		/// the kind.
		/// </summary>
		private const byte DataTypeKey = 254;

		/// <summary>
		/// Each subclass returns one fixed value; To writes it under DataTypeKey and ReadData uses
		/// it to choose the handler.
		/// </summary>
		public abstract EDataType Type { get; }

		/// <summary>
		/// The Type enum value narrowed to a byte.
		/// </summary>
		public byte EventDataId
		{
			get
			{
				return (byte)Type;
			}
		}

		/// <summary>
		/// Returns null when the dictionary has no kind key. Otherwise it returns the handler made
		/// by eventDb for that kind, with its Data already filled from the same dictionary and
		/// ready for Exec.
		/// </summary>
		public static IEventHandler ReadData(IEventDataDb eventDb, Dictionary<byte, object> arData)
		{
			if(!arData.ContainsKey(DataTypeKey))
				return null;

			EDataType type = (EDataType)arData[DataTypeKey];
			IEventHandler ev = eventDb.Instance(type);
			
			// Fills the handler's existing Data object in place instead of creating a new one, so
			// the handler's callback sees these values.
			ev.Data.From(arData);

			return ev;
		}

		#region public methods
		/// <summary>
		/// Example: a CreateInteractor(5, 9, t) becomes {0: 5, 1: 9, 2: t, 254: CreateInteractor},
		/// with keys following field declaration order.
		/// </summary>
		public Dictionary<byte, object> To()
		{
			Dictionary<byte, object> dict = new Dictionary<byte, object>();

			FieldInfo[] fields = GetType().GetFields();

			byte id = 0;
			foreach (FieldInfo field in fields)
			{
				dict.Add(id, field.GetValue(this));
				id++;
			}

			// The kind is added after the fields, so it is not part of the numbered field sequence
			// that From reads back.
			dict.Add(DataTypeKey, Type);
			return dict;
		}

		/// <summary>
		/// Walks the same field list as To and assigns netData[0], netData[1] and so on in turn.
		/// Extra keys, including the kind key, are ignored.
		/// </summary>
		public bool From(Dictionary<byte, object> netData)
		{
			FieldInfo[] fields = GetType().GetFields();

			byte id = 0;
			foreach (FieldInfo field in fields)
			{
				// A missing key throws KeyNotFoundException, and a value whose type does not fit
				// the field makes SetValue throw.
				field.SetValue(this, netData[id]);
				id++;
			}

			// Always returns true; any failure surfaces as an exception instead.
			return true;
		}
		#endregion public methods
	}



	public class CreateInteractor : Data
	{
		public int m_interactorId;
		public int m_instanceId;
		public Hashtable m_objects;

		public override EDataType Type
		{
			get
			{
				return EDataType.CreateInteractor;
			}
		}

		/// <summary>
		/// The default gives m_objects an empty table, so it is not null unless a caller passes
		/// null.
		/// </summary>
		public CreateInteractor() : this(0, 0, new Hashtable()) { }

		public CreateInteractor(int interactorId, int instanceId, Hashtable objects)
		{
			m_interactorId = interactorId;
			m_instanceId = instanceId;
			m_objects = objects;
		}
	}

	/// <summary>
	/// Pairs one preallocated message object with a callback. ReadData fills Data, and Exec then
	/// hands that same object to the callback.
	/// </summary>
	public class EventHandler<T> : IEventHandler where T:Data
	{
		#region private data
		public T m_data;
		public Action<T> m_handler;
		#endregion private data

		#region IEventHandler
		public Data Data
		{
			get
			{
				return m_data;
			}
		}
		#endregion IEventHandler

		public EventHandler(Action<T> handler)
		{
			m_handler = handler;
			// Needs T to have a public parameterless constructor. Every Data subclass declared
			// alongside has one; a T without one makes CreateInstance throw here.
			m_data = (T)Activator.CreateInstance( typeof(T) );
		}

		/// <summary>
		/// Passes the already-filled m_data to the callback and always returns true.
		/// </summary>
		public bool Exec()
		{
			m_handler(m_data);
			return true; 
		}
	}

	public class DestroyInteractor : Data
	{
		public int m_instanceId;

		public override EDataType Type
		{
			get
			{
				return EDataType.DestroyInteractor;
			}
		}

		public DestroyInteractor() : this(0) { }

		public DestroyInteractor(int instanceId)
		{
			m_instanceId = instanceId;
		}
	}

	public class GameEnd : Data
	{
		public int m_iWinnerTeamId;
		public Hashtable m_arAddGolds;

		// by userId
		public Hashtable m_arKills;
		public Hashtable m_arDeath;
		public Hashtable m_arXp;

		public override EDataType Type
		{
			get
			{
				return EDataType.GameEnd;
			}
		}

		/// <summary>
		/// The default leaves all four tables null, so To sends null values for them until they are
		/// assigned.
		/// </summary>
		public GameEnd() : this(0, null, null, null, null) { }

		public GameEnd(int iWinnerTeam, Hashtable golds, Hashtable kills,Hashtable death, Hashtable xp )
		{
			m_iWinnerTeamId = iWinnerTeam;
			m_arAddGolds = golds;

			m_arKills = kills;
			m_arDeath = death;
			m_arXp = xp;
		}
	}

	public class ItemChangeState : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public int m_iNewState;
		public int m_iOldState;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemChangeState;
			}
		}

		/// <summary>
		/// Leaves m_itemId null and both states 0.
		/// </summary>
		public ItemChangeState() { }

		public ItemChangeState(string itemId, byte itemType, int iNewState, int iOldState)
		{
			m_itemId = itemId;
			m_itemType = itemType;

			m_iNewState = iNewState;
			m_iOldState = iOldState;
		}
	}

	public class ItemDestroyed : Data
	{
		public string m_itemId;
		public byte m_itemType;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemDestroyed;
			}
		}

		public ItemDestroyed() : this("", 0) { }

		public ItemDestroyed(string strId, byte type)
		{
			m_itemId = strId;
			m_itemType = type;
		}
	}

	public class ItemLookToPoint : Data
	{
		public string m_itemId;
		public byte m_itemType;

		public float m_fTargetX;
		public float m_fTargetY;
		public float m_fTargetZ;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemLookToPoint;
			}
		}

		public ItemLookToPoint() : this(0, "", 0, 0, 0) { }

		/// <summary>
		/// The parameters list itemType before itemId, but the keys follow field order: m_itemId is
		/// key 0 and m_itemType is key 1.
		/// </summary>
		public ItemLookToPoint(byte itemType, string itemId, float x, float y, float z)
		{
			m_itemId = itemId;
			m_itemType = itemType;

			m_fTargetX = x;
			m_fTargetY = y;
			m_fTargetZ = z;
		}
	}

	public class ItemMoved : Data
	{
		public string m_itemId;
		public byte m_itemType;

		public float m_fSvPosX;
		public float m_fSvPosY;
		public float m_fSvVelX;
		public float m_fSvVelY;
		public bool m_bMove;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemMoved;
			}
		}

		public ItemMoved() : this(0, "", 0, 0, 0, 0, false) { }

		/// <summary>
		/// Carries only x and y for position and velocity. Keys run from m_itemId at 0 through
		/// m_bMove at 6.
		/// </summary>
		public ItemMoved(byte itemType, string itemId, float x, float y, float vx, float vy, bool move)
		{
			m_itemId = itemId;
			m_itemType = itemType;

			m_fSvPosX = x;
			m_fSvPosY = y;
			m_fSvVelX = vx;
			m_fSvVelY = vy;
			m_bMove = move;
		}
	}

	public class ItemProperties : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public int m_revisionId;
		public Hashtable m_properties;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemProperties;
			}
		}

		public ItemProperties() : this(0, "", 0, new Hashtable()) { }

		/// <summary>
		/// m_revisionId travels with the property table under key 2, with the table at key 3.
		/// </summary>
		public ItemProperties(byte itemType, string itemId, int iRevisionId, Hashtable prop)
		{
			m_itemId = itemId;
			m_itemType = itemType;
			m_revisionId = iRevisionId;
			m_properties = prop;
		}
	}
	public class ItemPropertiesChanged : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public int m_revisionId;
		public Hashtable m_newValues;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemPropertiesChanged;
			}
		}

		/// <summary>
		/// The default starts with an empty change table instead of null.
		/// </summary>
		public ItemPropertiesChanged() : this(0, "", 0, new Hashtable()) { }

		public ItemPropertiesChanged(byte itemType, string itemId, int iRevisionId, Hashtable prop)
		{
			m_itemId = itemId;
			m_itemType = itemType;
			m_revisionId = iRevisionId;
			m_newValues = prop;
		}
	}

	public class ItemSubscribed : Data
	{
		/// <summary>
		/// m_interestAreaId is declared first, so it takes key 0 even though the constructor lists
		/// itemId first.
		/// </summary>
		public int m_interestAreaId;
		public string m_itemId;
		public byte m_itemType;

		public float m_positionX;
		public float m_positionY;
		public float m_positionZ;
		public float m_rotation;

		public int m_propertiesRevision;

		public string m_avatarsItemId;

		public Hashtable m_replication;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemSubscribed;
			}
		}

		/// <summary>
		/// Leaves string and table fields null and numbers 0; From or the value constructor fills
		/// them.
		/// </summary>
		public ItemSubscribed() { }

		public ItemSubscribed(	string itemId, 
								int interestAreaId,
								byte itemType,
								float[] pos,
								float rot,
								int propRev,
								string avatarsItemId,
								Hashtable replication)
		{
			m_itemId = itemId;
			m_interestAreaId = interestAreaId;
			m_itemType = itemType;

			// pos must hold at least three elements or this throws IndexOutOfRangeException; any
			// elements after the third are ignored.
			m_positionX = pos[0];
			m_positionY = pos[1];
			m_positionZ = pos[2];
			m_rotation = rot;
    		m_propertiesRevision = propRev;
			m_avatarsItemId = avatarsItemId;

			m_replication = replication;
		}
	}

	public class ItemTeleport : Data
	{
		public string m_itemId;
		public byte m_itemType;

		public float m_fTargetX;
		public float m_fTargetY;
		public float m_fTargetZ;
		public float m_fRotation;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemTeleport;
			}
		}

		public ItemTeleport() : this(0, "", 0, 0, 0, 0) { }

		/// <summary>
		/// Keys run m_itemId 0, m_itemType 1, target x, y, z at 2 to 4 and rotation at 5.
		/// </summary>
		public ItemTeleport(byte itemType, string itemId, float x, float y, float z, float fRotate)
		{
			m_itemId = itemId;
			m_itemType = itemType;

			m_fTargetX = x;
			m_fTargetY = y;
			m_fTargetZ = z;
			m_fRotation = fRotate;
		}
	}

	public class ItemUnsubscribed : Data
	{
		public int m_interestAreaId;
		public string m_itemId;
		public byte m_itemType;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemUnsubscribed;
			}
		}

		public ItemUnsubscribed() { }

		/// <summary>
		/// Keys run interest area 0, item id 1 and item type 2.
		/// </summary>
		public ItemUnsubscribed(int interestAreaId, string itemId, byte itemType)
		{
			m_interestAreaId = interestAreaId;
			m_itemId = itemId;
			m_itemType = itemType;
		}
	}

	public class NewObjectInVisibleArea : Data
	{
		public int m_iGuid;
		public int m_iDbId;
		public float m_fPositionX;
		public float m_fPositionY;
		public float m_fPositionZ;
		public float m_fRotation;

		public override EDataType Type
		{
			get
			{
				return EDataType.NewObjectInVisibleArea;
			}
		}
		/// <summary>
		/// Has no value constructor; its six fields are filled directly or by From, keys 0 to 5.
		/// </summary>
		public NewObjectInVisibleArea() { }
	}

	public class Rc2Cl_AddFriendRequest : Data
	{
		public int m_senderAccId;
		public string m_senderName;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_AddFriendRequest;
			}
		}

		/// <summary>
		/// Keys are sender account id 0 and sender name 1.
		/// </summary>
		public Rc2Cl_AddFriendRequest() : this(0 , "") {}

		public
		Rc2Cl_AddFriendRequest(int accId, string name)
		{
			m_senderAccId = accId;
			m_senderName = name;
		}
	}

	public class Rc2Cl_ChangeFriendState : Data
	{
		public int m_friendId;
		public bool m_online;
		public bool m_friend;
		public string m_name;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_ChangeFriendState;
			}
		}

		/// <summary>
		/// Keys run friend id 0, online 1, friend flag 2 and name 3.
		/// </summary>
		public Rc2Cl_ChangeFriendState() : this(0, false, false, "") {}
		public Rc2Cl_ChangeFriendState(	int friendId,
            											bool bOnline,
            											bool bFriend,
            											string strName)
		{
			m_friendId = friendId;
			m_online = bOnline;
			m_friend = bFriend;
			m_name = strName;
		}
	}

	public class Rc2Cl_ChangeGroupState : Data
	{
		public int m_accId;

		/// <summary>
		/// Holds the EGroupStateCommand value cast to a byte, so the receiver must cast it back to
		/// the enum.
		/// </summary>
		public byte m_state;
		public string m_name;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_ChangeGroupState;
			}
		}

		/// <summary>
		/// The default command is DISBAND.
		/// </summary>
		public Rc2Cl_ChangeGroupState() : this(0, EGroupStateCommand.DISBAND, "") {}
		public Rc2Cl_ChangeGroupState(	int accId,
            												EGroupStateCommand eState,
            												string strName)
		{
			m_accId = accId;
			m_state = (byte)eState;
			m_name = strName;
		}
	}

	public class Rc2Cl_ChangeItemUpgrade : Data
	{
		public int m_vehicleId;

		public byte m_upgradeTower;
		public byte m_upgradeGun;
		public byte m_upgradeArmor;
		public byte m_upgradeEngine;
		public byte m_upgradeTrack;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_ChangeItemUpgrade;
			}
		}

		public Rc2Cl_ChangeItemUpgrade() : this(0, 0, 0, 0, 0, 0) {}
		/// <summary>
		/// Each upgrade level is a byte, so 0 to 255. Keys run vehicle id 0, then tower, gun,
		/// armor, engine and track at 1 to 5.
		/// </summary>
		public Rc2Cl_ChangeItemUpgrade(	int vehicleId,
			                        		byte tower,
			                        		byte gun,
			                        		byte armor,
			                        		byte engine,
			                        		byte track)
		{
			m_vehicleId = vehicleId;
			m_upgradeTower = tower;
			m_upgradeGun = gun;
			m_upgradeArmor = armor;
			m_upgradeEngine = engine;
			m_upgradeTrack = track;
		}
	}

	public class Rc2Cl_ChatMessage : Data
	{
		public byte m_messageType;
		public int m_channelId;
		public string m_name;
		public string m_message;
		public int m_messageId;
		public int m_time;
		public int m_accountType;
		public int m_messagerAccId;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_ChatMessage;
			}
		}

		/// <summary>
		/// Eight fields give keys 0 to 7, from message type through sender account id.
		/// </summary>
		public Rc2Cl_ChatMessage() : this ( 0, 0, "", "",0, 0,0, 0) {}
		public
		Rc2Cl_ChatMessage	(byte type, int channel, string name, string message, int iMessageId,int time, int accType, int messagerAccId)
		{
			m_messageType = type;
			m_channelId = channel;
			m_name = name;
			m_message = message;
			m_messageId = iMessageId;
			m_time = time;
			m_accountType = accType;
			m_messagerAccId = messagerAccId;
		}
	}

	public class Rc2Cl_GroupRequest : Data
	{
		public int m_accId;
		public string m_name;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_GroupRequest;
			}
		}

		public Rc2Cl_GroupRequest() : this(0, "") {}
		public Rc2Cl_GroupRequest(int accId, string strName)
		{
			m_accId = accId;
			m_name = strName;
		}
	}

	public class Rc2Cl_JoinGame : Data
	{
		public string m_host;
		public string m_token;
		public string m_levelName;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_JoinGame;
			}
		}

		/// <summary>
		/// Keys are host 0, token 1 and level name 2.
		/// </summary>
		public Rc2Cl_JoinGame() : this ("", "", "") {}
		public
		Rc2Cl_JoinGame(string host, string token, string levelname)
		{
			m_host = host;
			m_token = token;
			m_levelName = levelname;
		}
	}

	public class Rc2Cmd_Message : Data
	{
		public string m_message;
		public byte m_type; // 0 -> chat, 1->toastr

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cmd_Message;
			}
		}

		public Rc2Cmd_Message() : this("", 0) {}
		public
		Rc2Cmd_Message(string strMessage, byte type)
		{
			m_message = strMessage;
			m_type = type;
		}
	}

	public class Rc2Sv_CreateWorld : Data
	{
		public string m_levelName;
		public string m_token;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Sv_CreateWorld;
			}
		}

		/// <summary>
		/// Keys are level name 0 and token 1.
		/// </summary>
		public Rc2Sv_CreateWorld() : this("", "") {}
		public
		Rc2Sv_CreateWorld(string strLevelName, string strToken)
		{
			m_levelName = strLevelName;
			m_token = strToken;
		}
	}


	public class Rc2Sv_AddPlayer : Data
	{
		public int m_accountId;
		public string m_token;
		public int m_vehicleId;
		public string m_name;
		public string m_gameToken;
		public int m_xp;
		public int m_teamId;

		public int	m_vehicleHardness;
		public int	m_vehicleAttackSpeed;
		public int	m_vehicleSpeed;
		public int	m_vehicleDamage;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Sv_AddPlayer;
			}
		}

		/// <summary>
		/// Eleven fields give keys 0 to 10, with the four vehicle stats at 7 to 10.
		/// </summary>
		public Rc2Sv_AddPlayer() : this(0, "", 0, "", "", 0, 0, 0, 0, 0, 0) { }

		public Rc2Sv_AddPlayer(	int accountId,
								string token,
								int vehicleId,
								string name,
								string gameToken,
								int xp,
								int teamId,

								int	hardness,
								int	attackspeed,
								int	speed,
								int	damage
								)
		{
			m_accountId = accountId;
			m_token = token;
			m_vehicleId = vehicleId;
			m_name = name;
			m_gameToken =gameToken;
			m_xp = xp;
			m_teamId = teamId;
			m_vehicleHardness = hardness;
			m_vehicleAttackSpeed = attackspeed;
			// Damage is assigned before speed here, but keys follow declaration order:
			// m_vehicleSpeed is key 9 and m_vehicleDamage is key 10.
			m_vehicleDamage = damage;
			m_vehicleSpeed = speed;
		}
	}

	public class SceneObjectEvent : Data
	{
		public int m_id;
		public int m_eventId;
		public Hashtable m_params;

		public override EDataType Type
		{
			get
			{
				return EDataType.SceneObjectEvent;
			}
		}

		/// <summary>
		/// Keys are object id 0, event id 1 and parameter table 2; the default table is empty, not
		/// null.
		/// </summary>
		public SceneObjectEvent() : this(0, 0, new Hashtable()) { }

		public SceneObjectEvent(int id, int eventId, Hashtable prop)
		{
			m_id = id;
			m_eventId = eventId;
			m_params = prop;
		}
	}

	public class SceneObjectReplication : Data
	{
		public int m_id;
		public Hashtable m_properties;
		public Hashtable m_compaund;

		public override EDataType Type
		{
			get
			{
				return EDataType.SceneObjectReplication;
			}
		}

		/// <summary>
		/// Both tables default to empty. Keys are id 0, properties 1 and m_compaund 2.
		/// </summary>
		public SceneObjectReplication() : this(0,new Hashtable(),new Hashtable()) { }

		public SceneObjectReplication(int id, Hashtable prop,Hashtable comp)
		{
			m_id = id;
			m_properties = prop;
			m_compaund = comp;
		}
	}

	public class Rc2Cl_StartSale : Data
	{
		public string m_saleToken;
		public int m_vehicleId;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_StartSale;
			}
		}

		/// <summary>
		/// Keys are sale token 0 and vehicle id 1.
		/// </summary>
		public Rc2Cl_StartSale() : this("", 0) {}
		public
		Rc2Cl_StartSale(string token, int vehicleId)
		{
			m_saleToken = token;
			m_vehicleId = vehicleId;
		}
	}

	public class WorldExited : Data
	{
		public string m_strWorldName;

		public override EDataType Type
		{
			get
			{
				return EDataType.WorldExited;
			}
		}

		public WorldExited() : this("") {}
		/// <summary>
		/// The world name is the only field, so it travels as key 0.
		/// </summary>
		public WorldExited(string strWorldName)
		{
			m_strWorldName = strWorldName;
		}
	}
} // namespace MMO.Common.NetData 
