using UnityEngine;
using MMO.Client.Unity.Reseption;

namespace UI
{
    /// <summary>
    /// Dialog that buys golds (coins) for the account's money.
    /// </summary>
    public class BuyCoinsDlg : MonoBehaviour
    {
        /// <summary>
        /// Golds bought by one press.
        /// </summary>
        public int m_iGolds;

        /// <summary>
        /// Asks the reception for m_iGolds golds; its answer sets the account's golds and money.
        /// </summary>
        public void OnPressBuyGold()
        {
            Rc.Instance.TryBuyGold(m_iGolds);
        }
    }
}
