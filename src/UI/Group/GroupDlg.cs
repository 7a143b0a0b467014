/*
 * Shows the player's group as a faded-in panel of member slots and keeps it in step with group
 * state messages raised by the client. Enabling hides the panel, subscribes and fills the slots,
 * and fades in at once if a group already exists. A Create message starts the fade, a Leave
 * message stops it and hides the panel, and every message refills the slots.
 */
using System.Collections;
using System.Collections.Generic;
using Reseption;
using MMO.Common.NetData;
using UnityEngine;

namespace UI.Group
{
    public class GroupDlg:MonoBehaviour
    {
        public UI.Group.GroupSlot[] m_arSlots;
        public CanvasGroup m_canvasGroup;

        void OnEnable()
        {            
            m_canvasGroup.interactable = false;
            m_canvasGroup.alpha = 0;

            // Paired with the unsubscribe in OnDisable, so a disabled dialog receives no group
            // messages.
            RcClient.Instance.Rc.OnChangeGroupState += OnChangeGroupState;
            RebuildGroupView();
            if (RcClient.Instance.Rc.Group != null)
            {
                StartCoroutine(AnimateShow());
            }
        }

        void OnDisable()
        {
            RcClient.Instance.Rc.OnChangeGroupState -= OnChangeGroupState;
        }

        public void OnPressExitGroup()
        {
            MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(
                RcClient.Instance.Rc, MMO.Common.Operations.EGroupAction.Exit, null);            
        }

        void OnChangeGroupState(Rc2Cl_ChangeGroupState state)
        {
            // Commands other than Create and Leave change no visibility and only refresh the slots
            // below.
            switch ((EGroupStateCommand)state.m_state)
            {
                case EGroupStateCommand.Create:
                    CreateGroup(state);
                    break;
                case EGroupStateCommand.Leave:
                    DeleteGroup(state);
                    break;
            }
            RebuildGroupView();
        }

        void CreateGroup(Rc2Cl_ChangeGroupState state)
        {
            StartCoroutine(AnimateShow());
        }

        void DeleteGroup(Rc2Cl_ChangeGroupState state)
        {
            // A fade-in still running must not show the panel again.
            StopAllCoroutines();
            m_canvasGroup.interactable = false;
            m_canvasGroup.alpha = 0;
        }

        void RebuildGroupView()
        {
            MMO.Client.Unity.Reseption.Group group = RcClient.Instance.Rc.Group;
            if (group == null)
            {
                m_canvasGroup.interactable = false;
                m_canvasGroup.alpha = 0;
                return;
            }

            // Slot i mirrors member i, so m_arSlots needs at least as many entries as the group
            // has member places; empty places show as free.
            for(int i = 0; i < group.Members.Length; ++ i)
            {
                if(group.Members[i] == null)
                {
                    m_arSlots[i].SetFree();
                    continue;
                }
                m_arSlots[i].SetFull(group.Members[i].name, group.Members[i].accountId, group.Members[i].ready);
            }
        }

        IEnumerator AnimateShow()
        {
            while(true)
            {
                // Each 0.05 s step adds 0.05 alpha, so a fade from 0 takes about 20 steps, roughly
                // one second. The 0.99 threshold allows for float rounding, and alpha is then set
                // exactly to 1.
                yield return new WaitForSeconds(0.05f);
                m_canvasGroup.alpha += 0.05f;
                if(m_canvasGroup.alpha >= 0.99f)
                {
                    break;
                }
            }
            m_canvasGroup.interactable = true;
            m_canvasGroup.alpha = 1.0f;
        }
    }
}
