/*
 * Defines the reception connection states and the chat message record, which carries the sender's
 * account id and type, the channel, name, text, a time string, a message id and a chat type.
 */
using System;
using MMO.DbProxy;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
	public enum ERcConnectState
	{
		DISCONNECT,
		WAITING_FOR_CONNECT,
		CONNECT,
	}

	public struct SChatMessage
	{
		public int m_iAccId;
		public int m_iChannelId;
		public String m_strName;
		public String m_strMessage;
		public String m_strTime;
		public int m_iMessageId;
		public int m_iAccountType;
		
		public EChatMessageType m_eType;

	}


}
