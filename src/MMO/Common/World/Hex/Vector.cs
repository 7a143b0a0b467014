namespace MMO.Common.World.Hex {
	/// <summary>
	/// Integer cell index: X is the column, Z the row, Y the layer (always 0).
	/// </summary>
	public struct Vector
	{
		public int X;
		public int Y;
		public int Z;
	}
}
