using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// The battle's pool of destructible environment objects; Game creates it from its prefab on
    /// first use and destroys it at the end of the game.
    /// </summary>
    public class DestructibleEnvPoolObj : MonoBehaviour
    {
    }
}
