/*
 * Lays out request/response operations: each operation type names its kind and nests Request and
 * Response classes. Those classes are packed into byte-keyed dictionaries by public field order,
 * with no kind key. A handler runs Start, which first reads the incoming dictionary and then calls
 * OnStart, followed by Update and End, each of which forwards to an overridable hook. The client
 * handler is given both objects and fills its response from incoming data. The server handler
 * creates its response up front and builds a fresh request from incoming data on each Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MMO.Common.Operations
{
	/// <summary>
	/// OpType and CreateHandler throw NotImplementedException unless a subclass overrides them. The
	/// Cl2Rc operations below override only OpType.
	/// </summary>
	public class BaseOperation : IOperation, IDisposable
	{
		private IOperationsManager	m_operationManager;
		public	IOperationsManager	OpManager
		{
			get
			{ return m_operationManager;}
			set
			{ m_operationManager = value;}
		}

		public virtual EType OpType
		{
			get{ throw new NotImplementedException(); }
		}

		public virtual IOperationHandler CreateHandler()
		{
			throw new NotImplementedException();
		}

		public virtual void Dispose()
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Uses the same reflection scheme as Data.To and From, but To adds no kind key, so keys are
	/// only the field positions 0, 1, 2 and so on.
	/// </summary>
	public class OperationData
	{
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

			return dict;
		}

		/// <summary>
		/// A key missing for any field throws KeyNotFoundException, and keys past the field count
		/// are ignored. Returns true whenever it completes.
		/// </summary>
		public bool From(Dictionary<byte, object> netData)
		{
			FieldInfo[] fields = GetType().GetFields();

			byte id = 0;
			foreach (FieldInfo field in fields)
			{
				field.SetValue(this, netData[id]);
				id++;
			}

			return true;
		}
	}

	/// <summary>
	/// Holds one request and one response object. The derived class decides which one incoming peer
	/// data fills, through ReadPeerData, and the On* hooks default to success or no-op so
	/// subclasses override only what they need.
	/// </summary>
	public abstract class BaseOperationHandler<T_REQUEST, T_RESPONSE> : IOperationHandler, IDisposable
		where T_REQUEST : OperationData
		where T_RESPONSE : OperationData
	{
		/// <summary>
		/// Both objects start null; a derived constructor or ReadPeerData must set them before the
		/// getters or From calls use them.
		/// </summary>
		protected T_REQUEST m_request = null;
		protected T_RESPONSE m_response = null;
		
		public T_REQUEST Request
		{
			get { return m_request; }
		}

		public T_RESPONSE Response
		{
			get { return m_response; }
		}

		#region IOperationHandler implementation (droid and profile)
        public virtual EOpRet OnStart()
		{
			return EOpRet.SUCCESS;
		}

        public virtual EOpRet OnUpdate()
		{
			return EOpRet.SUCCESS;
		}

		public virtual void OnEnd()
		{
		}

		/// <summary>
		/// Receives the failing ReturnCode; the default ignores it.
		/// </summary>
		public virtual void OnFauled(ReturnCode code)
		{
		}

        public virtual void OnWaitResponse()
        {
        }

        public virtual OperationData GetResponse()
		{
			return m_response;
		}

		public virtual OperationData GetRequest()
		{
			return m_request;
		}
		#endregion IOperationHandler implementation (droid and profile)

		protected abstract void ReadPeerData(Dictionary<byte, object> arData);

		#region IOperationHandler
		/// <summary>
		/// Peer data is read before OnStart, so an override of OnStart sees the filled request or
		/// response.
		/// </summary>
		public EOpRet Start(Dictionary<byte, object> arData)
		{
			ReadPeerData(arData);
			return OnStart();
		}

		public EOpRet Update()
		{
			return OnUpdate();
		}

		public void End()
		{
			OnEnd();
		}
		#endregion IOperationHandler

		#region IDisposable
		public void Dispose()
		{ }
		#endregion IDisposable
		
	}

	public class ClBaseOperationHandler<T_REQUEST, T_RESPONSE> : BaseOperationHandler<T_REQUEST, T_RESPONSE>
		where T_RESPONSE : OperationData
		where T_REQUEST : OperationData
	{
		/// <summary>
		/// The caller owns and supplies both objects. resp must be non-null, because ReadPeerData
		/// fills it in place.
		/// </summary>
		public ClBaseOperationHandler(T_REQUEST req, T_RESPONSE resp)
		{
			m_request = req;
			m_response = resp;
		}

		/// <summary>
		/// On the client the incoming dictionary is the server's reply, so it fills the response
		/// and leaves the request as given.
		/// </summary>
		protected override void ReadPeerData(Dictionary<byte, object> arData)
		{
			m_response.From(arData);
		}
	}

	public class SvBaseOperationHandler<T_REQUEST, T_RESPONSE, T_PEER> : BaseOperationHandler<T_REQUEST, T_RESPONSE>
		where T_RESPONSE : OperationData
		where T_REQUEST : OperationData
	{
		protected T_PEER Peer { get; set; }

		public SvBaseOperationHandler(T_PEER peer)
		{
			Peer = peer;
			// Needs a public parameterless constructor on T_RESPONSE; the response exists before
			// Start, so hooks can write into it.
			m_response = (T_RESPONSE)Activator.CreateInstance(typeof(T_RESPONSE));
		}
		
		protected override void ReadPeerData(Dictionary<byte, object> arData)
		{
            // A new request object is made on each Start, so values from an earlier call do not
            // carry over.
            m_request = (T_REQUEST)Activator.CreateInstance(typeof(T_REQUEST));
			m_request.From(arData);
		}
	}

	#region Cl2Rc

	public class Cl2Rc_AddFriendSuccess : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_AddFriendSuccess;
			}
		}

		public class Request : OperationData
		{
			/// <summary>
			/// m_id is the only field and travels as key 0.
			/// </summary>
			public Request ()
			{}
			public int m_id;
		}

		public class Response : OperationData
		{
			/// <summary>
			/// With no fields, To on this response yields an empty dictionary.
			/// </summary>
			public Response()		{		}
		}
	}

	public class Cl2Rc_AddToGroupSuccess : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_AddToGroupSuccess;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_id;
		}

		public class Response : OperationData
		{
			public Response()		{		}
		}
	}

	public class Cl2Rc_ChatBan : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_ChatBan;
			}
		}

		/// <summary>
		/// Keys run channel id 0, user name 1, message 2, hours 3 and account id 4.
		/// </summary>
		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_iChannelId;
			public string m_userName;
			public string m_message;
			public int m_iHours;
			public int m_iAccId;
		}

		public class Response : OperationData
		{
			public Response()		{		}
		}
	}

	public class Cl2Rc_ChatMessage : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_ChatMessage;
			}
		}

		/// <summary>
		/// Keys run type 0, channel id 1, message 2 and message id 3.
		/// </summary>
		public class Request : OperationData
		{
			public Request ()
			{}
			public byte m_type;
			public int m_iChannelId;
			public string m_message;
			public int m_iMessageId;
		}

		public class Response : OperationData
		{
			public Response()		{		}
		}
	}

	public class Cl2Rc_ChatState : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_ChatState;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_iChatChannelId;
			public byte m_state;
			public int m_iMessageId;
		}

		public class Response : OperationData
		{
			public Response() { }
		}
	}

	public class Cl2Rc_FindFriend : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_FindFriend;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public string m_name;
		}

		/// <summary>
		/// The matches travel as a single table under key 0.
		/// </summary>
		public class Response : OperationData
		{
			public Response()		{		}
			public Hashtable m_arNames;
		}
	}

	public class Cl2Rc_GetUserInfo : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_GetUserInfo;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_accId;
		}

		/// <summary>
		/// Keys run id 0, name 1, xp 2, online 3 and m_onlineDateH 4.
		/// </summary>
		public class Response : OperationData
		{
			public Response()		{		}
			public int m_id;
			public string m_name;
			public int m_xp;
			public bool m_online;
			public int m_onlineDateH; // to hours
		}
	}

	public class Cl2Rc_GroupAction : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_GroupAction;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public byte m_action;
		}

		public class Response : OperationData
		{
			public Response() { }
		}
	}

	public class Cl2Rc_TryAddFriend : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_TryAddFriend;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_id;
		}

		public class Response : OperationData
		{
			public Response() { }
		}
	}

	public class Cl2Rc_TryAddToGroup : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_TryAddToGroup;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public int m_id;
		}

		public class Response : OperationData
		{
			public Response() { }
		}
	}

	public class Cl2Rc_TryChangeName : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cl2Rc_TryChangeName;
			}
		}

		public class Request : OperationData
		{
			public Request ()
			{}
			public string m_name;
		}

		/// <summary>
		/// The response carries only an error code byte, key 0, for the name change attempt.
		/// </summary>
		public class Response : OperationData
		{
			public Response()		{		}
			public byte m_iErrorCode;
		}
	}
	#endregion Cl2Rc
}
