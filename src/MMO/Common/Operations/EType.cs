namespace MMO.Common.Operations
{
	/// <summary>
	/// Operation codes; each operation class names its own in OpType. Sent as the Photon
	/// operation code, so every value fits in a byte.
	/// </summary>
	public enum EType : byte
	{
		Login,
		GameRequest,
		TryBuyVehicle,
		Cl2Sv_BuyGolds,
		Cl2Rc_StartRevardedAds,
		Cl2Rc_FinishRevardedAds,
		Cl2Rc_TryChangeName,
		Cl2Rc_ChatMessage,
		Cl2Rc_ChatState,
		Cl2Rc_ChatBan,
		Cl2Rc_FindFriend,
		Cl2Rc_GetUserInfo,
		Cl2Rc_TryAddFriend,
		Cl2Rc_AddFriendSuccess,
		Cl2Rc_TryAddToGroup,
		Cl2Rc_AddToGroupSuccess,
		Cl2Rc_GroupAction,
		Cl2Rc_TryStartUpgrade,
		Cl2Rc_TryEndUpgrade,
		Cmd2Rc_ExecCommand,
		Sv2Rc_BalansingStateChange,
		Sv2Rc_GameEnd,
		Sv2Rc_GameResult,
		EnterToWorld,
		ExitWorld,
		Move,
		LookToPoint,
		TryAttack,
		CreateExplosion,
		GetProperties,
		TryPickUp,
		Cl2Sv_CheatsDetected,
		Cl2Sv_AiRequest,
	}

	public enum ELoginType : byte
	{
		Success,
		WrongPassword,
		AccountNotFound,
	}

	/// <summary>
	/// Upgrade slots in the order of SItemInfo: Health is the tower, Damage the gun, Speed the track.
	/// </summary>
	public enum EUpgradeType : byte
	{
		Health,
		Damage,
		Armor,
		Engine,
		Speed,
	}

	public enum EChatMessageType : byte
	{
		System,
		Text,
	}

	public enum EChatSatet : byte
	{
		Open,
		Close,
	}

	public enum EGroupAction : byte
	{
		eReady,
		eUnready,
		eStart,
		Exit,
	}

	public enum ECheatType : byte
	{
	}
}
