using UnityEngine;

namespace UI.Social
{
    /// <summary>
    /// The social panel (chat, friends) that the garage screen toggles.
    /// </summary>
    public class SocialDlg : MonoBehaviour
    {
    }
}
