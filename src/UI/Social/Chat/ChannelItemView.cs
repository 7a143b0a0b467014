/*
 * Holds the UI parts and ids for one chat channel entry, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
    public class ChannelItemView : MonoBehaviour
    {
        public Transform m_active;
        public Transform m_noactive;

        public int m_chatChannelId;
        public int LastMessageId { get; set; }

        public Button m_activationBtn;
        public Text m_channelName;
    }
}
