/*
 * One member slot of the group panel, showing either the free marker or a name with a ready or
 * not-ready marker. Exactly one of the three markers is active after either call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Group
{
    public class GroupSlot: MonoBehaviour
    {
        public Transform m_stateFree;
        public Transform m_stateNoReady;
        public Transform m_stateReady;
        public Text m_name;

        public int AccountId
        {
            get;
            set;
        }

        public void SetFull(string name, int id, bool ready)
        {
            // SetFree leaves AccountId unchanged, so the slot keeps the last member's id until the
            // next SetFull.
            AccountId = id;
            m_stateFree.gameObject.SetActive(false);
            if (ready)
            {
                m_stateNoReady.gameObject.SetActive(false);
                m_stateReady.gameObject.SetActive(true);
            }
            else
            {
                m_stateNoReady.gameObject.SetActive(true);
                m_stateReady.gameObject.SetActive(false);
            }

            m_name.gameObject.SetActive(true);
            m_name.text = name;
        }

        public void SetFree()
        {
            m_stateFree.gameObject.SetActive(true);
            m_stateNoReady.gameObject.SetActive(false);
            m_stateReady.gameObject.SetActive(false);
            m_name.gameObject.SetActive(false);            
        }

    }

}
