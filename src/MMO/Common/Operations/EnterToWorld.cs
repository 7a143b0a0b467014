/*
 * Operation bound to EType.EnterToWorld: an account id and token go in, and the response places
 * the item and describes the world.
 */
namespace MMO.Common.Operations {
	public class EnterToWorld : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.EnterToWorld;
			}
		}

		public class Request : OperationData
		{
			public int m_iAccountId;
			public string m_strToken;
		}
	
		public class Response : OperationData
		{
			public string m_itemId;
			public float m_fPositionX;
			public float m_fPositionY;
			public float m_fPositionZ;

			/// <summary>
			/// World name, two corner points and tile dimensions follow, with each vector sent as
			/// three separate floats.
			/// </summary>
			public string m_strWorldName;
			public float m_fBottomRightX;
			public float m_fBottomRightY;
			public float m_fBottomRightZ;

			public float m_fTopLeftX;
			public float m_fTopLeftY;
			public float m_fTopLeftZ;

			public float m_fTileDimensionsX;
			public float m_fTileDimensionsY;
			public float m_fTileDimensionsZ;
		}
	}
}
