using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows
{
    /// <summary>
    /// Respawn countdown shown while the local player is dead.
    /// </summary>
    public class RespTimeDlg : MonoBehaviour
    {
        public Text m_time;

        /// <summary>
        /// Shows the seconds left, one less each second; at zero the dialog hides itself. A new
        /// call restarts the count.
        /// </summary>
        public void ShowTimer(int iSeconds)
        {
            StopAllCoroutines();
            StartCoroutine(CountDown(iSeconds));
        }

        IEnumerator CountDown(int iSeconds)
        {
            for (int i = iSeconds; i > 0; --i)
            {
                m_time.text = i.ToString();
                yield return new WaitForSeconds(1.0f);
            }
            gameObject.SetActive(false);
        }
    }
}
