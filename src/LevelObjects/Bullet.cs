namespace LevelObjects
{
    /// <summary>
    /// View of a bullet item. Bullet views always go back to the pool and are never destroyed.
    /// </summary>
    public class Bullet : ItemView
    {
    }
}
