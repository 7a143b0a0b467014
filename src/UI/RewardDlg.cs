using UnityEngine;

namespace UI
{
    /// <summary>
    /// The reward dialog of the garage screen, opened and closed by the screen.
    /// </summary>
    public class RewardDlg : MonoBehaviour
    {
    }
}
