using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity;
using MMO.Client.Unity.Items;

namespace UI.Windows
{
    /// <summary>
    /// List of the players of the battle by team, with their kills and deaths.
    /// </summary>
    public class TeamListDlg : MonoBehaviour
    {
        /// <summary>
        /// One text per team id (0, 1), one line per player.
        /// </summary>
        public Text[] m_arTeamLists;

        /// <summary>
        /// Players by item id, so a player subscribed again replaces its old item.
        /// </summary>
        Dictionary<string, Item> m_arPlayers = new Dictionary<string, Item>();

        public void Show(bool bShow)
        {
            gameObject.SetActive(bShow);
            if (bShow)
            {
                UpdateView();
            }
        }

        public void OnConnectPlayer(Item item)
        {
            m_arPlayers[item.Id] = item;
            if (gameObject.activeInHierarchy)
            {
                UpdateView();
            }
        }

        /// <summary>
        /// Players whose item was removed from the game are dropped; players without a known team
        /// are not listed.
        /// </summary>
        void UpdateView()
        {
            foreach (Text list in m_arTeamLists)
            {
                list.text = string.Empty;
            }

            foreach (Item item in new List<Item>(m_arPlayers.Values))
            {
                if (item.IsDestroyed)
                {
                    m_arPlayers.Remove(item.Id);
                    continue;
                }

                if (item.Team < 0 || item.Team >= m_arTeamLists.Length)
                    continue;

                string strName = item.Property[MMO.Common.ItemPropertiesName.Name] as string;
                AvatarItem avatar = item as AvatarItem;
                int iKills = avatar != null ? avatar.KillsStats : 0;
                int iDeaths = avatar != null ? avatar.DeathStats : 0;
                m_arTeamLists[item.Team].text += Core.Game.Instance.LocalizeString(strName ?? string.Empty)
                    + " " + iKills + "/" + iDeaths + "\n";
            }
        }
    }
}
