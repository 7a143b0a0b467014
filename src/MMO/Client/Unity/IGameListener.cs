/*
 * Declares the callback surface a game client reports to. ActiveOperationData pairs an operation
 * handler with the callback run when that handler finishes. IGameListener receives logging,
 * connection, spawn, item, scene-object and match notifications. The CTF rules in this document
 * call ShowKillInfo, OnGameRulerEvent and OnGameEnd on it, and most other methods also receive the
 * NetGame that raised them.
 */
using ExitGames.Client.Photon;
using Utils;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MMO.Client.Unity.World.Objects;

namespace MMO.Client.Unity
{
	public struct ActiveOperationData {
		public IOperationHandler m_handler;
		public Action<IOperationHandler, EOpRet> m_finishCallback;
	}

	public interface IGameListener
	{
		bool IsDebugLogEnabled { get; }
		void LogDebug(NetGame game, string message);
		void LogError(NetGame game, string message);
		void OnConnect(NetGame game);
		void OnSpawnLocalPlayer(NetGame game, Item item, string strPrefabName, Vector3 pos);
		void OnDisconnect(NetGame game, StatusCode returnCode);
		void OnItemAdded(NetGame game, Item item);
		void OnItemRemoved(NetGame game, Item item);
		void OnSceneObjectAdded(SceneObjectWrapper so);
		void ShowKillInfo(NetGame game, string killer, string target);
		void OnGameEnd(int iWinnerTeam, List<MMO.Client.Unity.World.Rules.PlayerInfo> arPlayersInfo);
		void OnGameRulerEvent(NetGame game, int iEvent, Hashtable param);
	}
}
