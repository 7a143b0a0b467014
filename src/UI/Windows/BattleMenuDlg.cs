using UnityEngine;
using UI.Battle;

namespace UI.Windows
{
    /// <summary>
    /// The in-battle menu, opened by the battle screen.
    /// </summary>
    public class BattleMenuDlg : MonoBehaviour
    {
        /// <summary>
        /// The battle screen that opened the menu.
        /// </summary>
        public BattleUi BattleUi { get; set; }
    }
}
