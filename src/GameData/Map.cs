namespace GameData
{
    /// <summary>
    /// Size of the level's map: width x height cells of cellSize world units on the ground plane
    /// (x, z).
    /// </summary>
    [System.Serializable]
    public class Map
    {
        public float cellSize;
        public int width;
        public int height;
    }
}
