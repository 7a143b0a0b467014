namespace MMO.Common.Scripting
{
	/// <summary>
	/// How an activation trigger activates its objects; synchronised from the server.
	/// </summary>
	public enum EActivationRule
	{
	}
}
