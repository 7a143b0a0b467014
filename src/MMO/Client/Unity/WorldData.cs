/*
 * Rectangle of the world given by two corners, each an array where index 0 is x and index 1 is y.
 * For example, corners (0,0) and (100,50) give a width of 100 and a height of 50.
 */
using System;

namespace MMO.Client.Unity
{
	public class WorldData
	{
		public float[] BottomRightCorner { get; set; }

		public float Height
		{
			get { return BottomRightCorner[1] - TopLeftCorner[1]; }
		}

		public String Name { get; set; }

		public float[] TileDimensions { get; set; }

		public float[] TopLeftCorner { get; set; }

		public float Width
		{
			get { return BottomRightCorner[0] - TopLeftCorner[0]; }
		}
	}
}
