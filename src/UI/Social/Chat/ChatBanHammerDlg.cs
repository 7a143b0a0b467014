/*
 * Dialog for banning a chat user: callers set the properties before enabling it, OnEnable shows
 * the name with the ban buttons hidden, and Ban sends the stored data and chosen hours to the Rc
 * client, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity.Reseption;

namespace UI.Social.Chat
{
    public class ChatBanHammerDlg : MonoBehaviour
    {
        public Text m_userName;
        public Transform m_buttons;

        public int ChannelId { get; set; }
        public int AccountId { get; set; }
        public string UserName { get; set; }
        public string Message { get; set; }

        void OnEnable()
        {
            m_userName.text = UserName;
            m_buttons.gameObject.SetActive(false);
        }

        public void OnActivateBanHammer()
        {
            m_buttons.gameObject.SetActive(true);
        }

        public void Ban(int iHours)
        {
            Reseption.RcClient.Instance.Rc.TryBanChat(ChannelId, UserName, Message, iHours, AccountId);
            Exit();
        }

        public void Exit()
        {
            gameObject.SetActive(false);
        }

    }
}
