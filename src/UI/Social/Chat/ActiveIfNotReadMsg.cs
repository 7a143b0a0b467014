/*
 * Shows m_content while the Rc client holds unread messages; hidden at Start, then rechecked every
 * 0.2 seconds instead of every frame.
 */
using UnityEngine;
using MMO.Client.Unity.Reseption;

namespace UI.Social.Chat
{
    public class ActiveIfNotReadMsg : MonoBehaviour
    {
        public Transform m_content;

        // Use this for initialization
        void Start()
        {
            m_content.gameObject.SetActive(false);

            InvokeRepeating("OnUpdate", 0.2f, 0.2f);
        }

        void OnUpdate()
        {
            m_content.gameObject.SetActive(Reseption.RcClient.Instance.Rc.NotReadedMessages.Count > 0);
        }
    }
}
