using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// Tank model shown as the garage preview.
    /// </summary>
    public class TankView : MonoBehaviour
    {
    }
}
