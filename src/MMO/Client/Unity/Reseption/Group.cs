/*
 * Tracks the members of a group in five fixed slots and updates them from Rc2Cl_ChangeGroupState
 * events. Slots are matched by account id; an empty slot is null.
 */
using MMO.Common.NetData;

namespace MMO.Client.Unity.Reseption
{
    public class Group
    {
        public class MemberInfo
        {
            public int accountId;
            public string name;
            public bool ready;
        }

        /// <summary>
        /// The size is fixed at five, so there can never be more than five members. Members returns
        /// this same array, which may contain null entries.
        /// </summary>
        private MemberInfo[] m_arMembers = new MemberInfo[5];
        public MemberInfo[] Members
        {
            get
            {
                return m_arMembers;
            }
        }

        //--------------------------------------------------------------------------------------------------------
        public Group(int iAccId, string strName)
        {
            // The creator takes slot 0 and starts out not ready.
            m_arMembers[0] = new MemberInfo() { accountId = iAccId, name = strName };
        }

        //--------------------------------------------------------------------------------------------------------
        public void ProcessRcEvent(Rc2Cl_ChangeGroupState data)
        {
            // Command values the switch does not handle are ignored.
            EGroupStateCommand eCommand = (EGroupStateCommand)data.m_state;
            switch (eCommand)
            {
                case EGroupStateCommand.AddMember:
                    {
                        // The new member goes into the first empty slot. If all five slots are
                        // full, the member is silently dropped. Ids are not checked, so the same
                        // account can be added twice.
                        for (int i = 0; i < m_arMembers.Length; ++i)
                        {
                            if (m_arMembers[i] == null)
                            {
                                m_arMembers[i] = new MemberInfo() { accountId = data.m_accId, name = data.m_name };
                                break;
                            }
                        }
                    }
                    break;
                case EGroupStateCommand.RemoveMember:
                    {
                        for (int i = 0; i < m_arMembers.Length; ++i)
                        {
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                // Removing a member leaves a gap that a later AddMember fills. For
                                // example, [A,B,C,-,-] after removing B becomes [A,-,C,-,-], and
                                // adding D then gives [A,D,C,-,-].
                                m_arMembers[i] = null;
                                break;
                            }
                        }
                    }
                    break;
                case EGroupStateCommand.ReadyGame:
                    {
                        for (int i = 0; i < m_arMembers.Length; ++i)
                        {
                            // Only the first slot with a matching id is changed, and an unknown id
                            // changes nothing. UnReadyGame below works the same way.
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                m_arMembers[i].ready = true;
                                break;
                            }
                        }
                    }
                    break;
                case EGroupStateCommand.UnReadyGame:
                    {
                        for (int i = 0; i < m_arMembers.Length; ++i)
                        {
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                m_arMembers[i].ready = false;
                                break;
                            }
                        }
                    }
                    break;
            }
           
        }
    }
}
