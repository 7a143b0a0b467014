using UnityEngine;

namespace UI
{
    /// <summary>
    /// The vehicle list panel of the garage screen; the screen hides it while a dialog is open.
    /// </summary>
    public class VehicleList : MonoBehaviour
    {
    }
}
