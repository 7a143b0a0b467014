using UnityEngine;

namespace UI
{
    /// <summary>
    /// The buy-tank dialog of the garage screen, opened and closed by the screen.
    /// </summary>
    public class BuyVehicleDlg : MonoBehaviour
    {
    }
}
