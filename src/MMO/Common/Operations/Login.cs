/*
 * Operation bound to EType.Login. The request carries device and credential fields plus a protocol
 * string. The response returns account data, balances and three untyped Hashtables for vehicles,
 * friends and friend states.
 */
using System.Collections;

namespace MMO.Common.Operations {
	public class Login : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Login;
			}
		}

		public static readonly string PROTOCOL_ID = "1018";

		public enum ELoginFrom
		{
			GOOGLE_PLAY,
			GAME_CENTER,
			PASSWORD,
			PASSWORD_REGISTRATION
		}

		public class Request : OperationData
		{
			public byte m_loginFrom; //from google play, from game center...		
			public string m_deviceId;
			public string m_deviceInfo;
			public string m_strLogin;
			public string m_strPassword;
			public string m_strEmail;
			public bool m_bCreateIfNotFund;
			/// <summary>
			/// Each new Request starts with PROTOCOL_ID here, so callers need not set it, though
			/// another value can still be assigned.
			/// </summary>
			public string m_protocol = PROTOCOL_ID;
		}

		public class Response : OperationData
		{
			public ELoginType m_eLoginType;

			public int m_iAccontId;
			public string m_strConnectionToken;
			public int m_iMoney;
			public int m_iGolds;
			public string m_strUserName;

            public Hashtable m_vehicles;
            public Hashtable m_friends;
            public Hashtable m_friendsStates;

			public int m_xp;
			public int m_iAccountType;
			public int m_iChatBannedMinutesTime;
			public int m_iSelectedVechicleId;
			public int m_iAccontCreateSecondsTime;
		}
	}
}
