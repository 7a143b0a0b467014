namespace MMO.Common.World.Hex {
	/// <summary>
	/// Stored in the grid file as the cell's int "t"; the code names no value.
	/// </summary>
	public enum ECellType
	{
	}
}
