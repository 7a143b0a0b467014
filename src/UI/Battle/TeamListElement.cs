/*
 * Fills one scoreboard row with a player's localized name, kills, deaths, gold and XP, and shows
 * the selection marker for the local player's row.
 */
using MMO.Client.Unity.World.Rules;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Battle
{
    public class TeamListElement : MonoBehaviour
    {

        public Text m_name;
        public Text m_kills;
        public Text m_death;
        public Text m_golds;
        public Text m_xp;
        public Transform m_selected;

        public void Init(PlayerInfo info, bool bSelected)
        {
            // End-of-battle stats go to analytics only from rows flagged as selected, so other
            // players' rows report nothing.
            if(bSelected)
            {
                GoogleAnalytics.Client.SendEventHit("Battle", "EndStats", "Kills", info.Kills, false);
                GoogleAnalytics.Client.SendEventHit("Battle", "EndStats", "Deads", info.Deads, false);
                GoogleAnalytics.Client.SendEventHit("Battle", "EndStats", "Golds", info.Golds, false);
                GoogleAnalytics.Client.SendEventHit("Battle", "EndStats", "Xp", info.Xp, false);
            }

            m_name.text = Core.Game.Instance.LocalizeString(info.Name);
            m_kills.text = info.Kills.ToString();
            m_death.text = info.Deads.ToString();
            m_golds.text = info.Golds.ToString();
            m_xp.text = info.Xp.ToString();
            m_selected.gameObject.SetActive(bSelected);
        }
     
        void Start()
        {
        }

        void Update()
        {

        }
    }
}
