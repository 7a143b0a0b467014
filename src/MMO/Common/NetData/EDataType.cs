namespace MMO.Common.NetData
{
	/// <summary>
	/// Event message types, carried under key 254 of every Data dictionary.
	/// </summary>
	public enum EDataType : byte
	{
		ItemSubscribed,
		ItemUnsubscribed,
		ItemDestroyed,
		ItemMoved,
		ItemLookToPoint,
		ItemChangeState,
		ItemTeleport,
		ItemProperties,
		ItemPropertiesChanged,
		NewObjectInVisibleArea,
		SceneObjectReplication,
		SceneObjectEvent,
		CreateInteractor,
		DestroyInteractor,
		GameEnd,
		WorldExited,
		Rc2Cl_JoinGame,
		Rc2Cl_StartSale,
		Rc2Cl_ChatMessage,
		Rc2Cl_AddFriendRequest,
		Rc2Cl_ChangeFriendState,
		Rc2Cl_ChangeGroupState,
		Rc2Cl_GroupRequest,
		Rc2Cl_ChangeItemUpgrade,
		Rc2Cmd_Message,
		Rc2Sv_CreateWorld,
		Rc2Sv_AddPlayer,
	}

	/// <summary>
	/// Squad state changes sent in Rc2Cl_ChangeGroupState.m_state.
	/// </summary>
	public enum EGroupStateCommand : byte
	{
		DISBAND = 0,
		Create = 1,
		Leave = 2,
		AddMember = 3,
		RemoveMember = 4,
		ReadyGame = 5,
		/// <summary>
		/// The leader started: every member moves into the lobby.
		/// </summary>
		StartGame = 6,
		UnReadyGame = 7,
	}

	/// <summary>
	/// A received event: its Data, filled by Data.ReadData, and the callback that Exec runs.
	/// </summary>
	public interface IEventHandler
	{
		Data Data { get; }
		bool Exec();
	}

	/// <summary>
	/// Gives the handler for an event type, or null for a type that is not handled.
	/// </summary>
	public interface IEventDataDb
	{
		IEventHandler Instance(EDataType type);
	}
}
