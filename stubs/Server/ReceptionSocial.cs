// Stand-in for the reception server's social side: chat, friends and the squad (group).
// Rules of this stand-in:
// - Chat: a message goes as Rc2Cl_ChatMessage to every online account that has not closed its
//   channel (Cl2Rc_ChatState Close; Open undoes it), the sender included, with the sender's name,
//   account type and id, the minutes since UTC midnight and a message id counted by the server.
//   A message from a banned account, or over 250 characters, is dropped.
// - Chat ban: only an account of type 1 or more (a moderator) may ban; the named account is banned
//   for the hours given, and 0 hours or less lifts the ban.
// - Friends: FindFriend answers the other accounts whose name holds the text (any case), id to
//   name. TryAddFriend sends Rc2Cl_AddFriendRequest to that player when online; AddFriendSuccess
//   accepts a request that player sent: both become friends and each hears Rc2Cl_ChangeFriendState
//   of the other. Friends online hear each login and logout as Rc2Cl_ChangeFriendState.
// - Squad: TryAddToGroup sends Rc2Cl_GroupRequest to that player when online; AddToGroupSuccess
//   accepts an invitation of that player: the inviter leads the group (Create to each member,
//   then AddMember for each member after the leader), at most 5. GroupAction ready/unready sends
//   ReadyGame/UnReadyGame to the members; start, from the leader only, sends StartGame (6); exit
//   (or a logout) sends RemoveMember to the others and Leave to the leaver, and disbands the group
//   (Leave to all) when the leader leaves or one member is left.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace StandIn
{
    public partial class Reception
    {
        public const int MaxGroupMembers = 5;
        private int m_iNextMessageId;

        private void RegisterSocial()
        {
            Handlers[EType.Cl2Rc_ChatMessage] = c => new ChatMessageHandler(c);
            Handlers[EType.Cl2Rc_ChatState] = c => new ChatStateHandler(c);
            Handlers[EType.Cl2Rc_ChatBan] = c => new ChatBanHandler(c);
            Handlers[EType.Cl2Rc_FindFriend] = c => new FindFriendHandler(c);
            Handlers[EType.Cl2Rc_GetUserInfo] = c => new GetUserInfoHandler(c);
            Handlers[EType.Cl2Rc_TryAddFriend] = c => new TryAddFriendHandler(c);
            Handlers[EType.Cl2Rc_AddFriendSuccess] = c => new AddFriendSuccessHandler(c);
            Handlers[EType.Cl2Rc_TryAddToGroup] = c => new TryAddToGroupHandler(c);
            Handlers[EType.Cl2Rc_AddToGroupSuccess] = c => new AddToGroupSuccessHandler(c);
            Handlers[EType.Cl2Rc_GroupAction] = c => new GroupActionHandler(c);
        }

        private static void Send(Account account, Data data)
        {
            if (account.Connection != null)
            {
                account.Connection.SendEvent(data);
            }
        }

        /// <summary>
        /// Tells the account's friends that it came online or went offline.
        /// </summary>
        private void SendFriendState(Account account)
        {
            foreach (int iFriendId in account.Friends)
            {
                Send(Find(iFriendId), new Rc2Cl_ChangeFriendState(account.Id, account.IsOnline, true, account.Name));
            }
        }

        private static void SendToGroup(List<Account> group, EGroupStateCommand eCommand, Account member)
        {
            foreach (Account other in group)
            {
                Send(other, new Rc2Cl_ChangeGroupState(member.Id, eCommand, member.Name));
            }
        }

        private void LeaveGroup(Account account)
        {
            List<Account> group = account.Group;
            if (group == null)
            {
                return;
            }
            if (group[0] == account || group.Count <= 2)
            {
                foreach (Account member in group)
                {
                    member.Group = null;
                    Send(member, new Rc2Cl_ChangeGroupState(member.Id, EGroupStateCommand.Leave, member.Name));
                }
                return;
            }
            group.Remove(account);
            account.Group = null;
            SendToGroup(group, EGroupStateCommand.RemoveMember, account);
            Send(account, new Rc2Cl_ChangeGroupState(account.Id, EGroupStateCommand.Leave, account.Name));
        }

        private class ChatMessageHandler : SvBaseOperationHandler<Cl2Rc_ChatMessage.Request, Cl2Rc_ChatMessage.Response, Connection>
        {
            public ChatMessageHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account sender = Peer.Account;
                string strMessage = Request.m_message ?? "";
                if (sender == null || sender.ChatBannedMinutes > 0 || strMessage.Length > 250)
                {
                    return;
                }
                Reception reception = (Reception)Peer.App;
                DateTime now = DateTime.UtcNow;
                Rc2Cl_ChatMessage message = new Rc2Cl_ChatMessage(Request.m_type, Request.m_iChannelId, sender.Name, strMessage,
                    reception.m_iNextMessageId++, now.Hour * 60 + now.Minute, sender.AccountType, sender.Id);
                foreach (Account account in reception.Accounts.Where(a => a.IsOnline && !a.ClosedChannels.Contains(Request.m_iChannelId)))
                {
                    Send(account, message);
                }
            }
        }

        private class ChatStateHandler : SvBaseOperationHandler<Cl2Rc_ChatState.Request, Cl2Rc_ChatState.Response, Connection>
        {
            public ChatStateHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                if ((EChatSatet)Request.m_state == EChatSatet.Close)
                {
                    Peer.Account.ClosedChannels.Add(Request.m_iChatChannelId);
                }
                else
                {
                    Peer.Account.ClosedChannels.Remove(Request.m_iChatChannelId);
                }
                return EOpRet.SUCCESS;
            }
        }

        private class ChatBanHandler : SvBaseOperationHandler<Cl2Rc_ChatBan.Request, Cl2Rc_ChatBan.Response, Connection>
        {
            public ChatBanHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account banned = ((Reception)Peer.App).Find(Request.m_iAccId);
                if (Peer.Account.AccountType >= 1 && banned != null)
                {
                    banned.ChatBannedUntil = DateTime.UtcNow.AddHours(Math.Max(0, Request.m_iHours));
                    Console.WriteLine("Reception: " + banned.Name + " banned from chat for " + Request.m_iHours + " h for \"" + Request.m_message + "\"");
                }
                return EOpRet.SUCCESS;
            }
        }

        private class FindFriendHandler : SvBaseOperationHandler<Cl2Rc_FindFriend.Request, Cl2Rc_FindFriend.Response, Connection>
        {
            public FindFriendHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                string strName = Request.m_name ?? "";
                Response.m_arNames = new Hashtable();
                foreach (Account account in ((Reception)Peer.App).Accounts)
                {
                    if (account != Peer.Account && account.Name.IndexOf(strName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        Response.m_arNames[account.Id] = account.Name;
                    }
                }
                return EOpRet.SUCCESS;
            }
        }

        private class GetUserInfoHandler : SvBaseOperationHandler<Cl2Rc_GetUserInfo.Request, Cl2Rc_GetUserInfo.Response, Connection>
        {
            public GetUserInfoHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = ((Reception)Peer.App).Find(Request.m_accId);
                Response.m_name = "";
                if (account != null)
                {
                    Response.m_id = account.Id;
                    Response.m_name = account.Name;
                    Response.m_xp = account.Xp;
                    Response.m_online = account.IsOnline;
                    Response.m_onlineDateH = account.IsOnline ? 0 : (int)(DateTime.UtcNow - account.LastSeen).TotalHours;
                }
                return EOpRet.SUCCESS;
            }
        }

        private class TryAddFriendHandler : SvBaseOperationHandler<Cl2Rc_TryAddFriend.Request, Cl2Rc_TryAddFriend.Response, Connection>
        {
            public TryAddFriendHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = ((Reception)Peer.App).Find(Request.m_id);
                if (account != null && account != Peer.Account && account.IsOnline && !account.Friends.Contains(Peer.Account.Id))
                {
                    account.FriendRequestsFrom.Add(Peer.Account.Id);
                    Send(account, new Rc2Cl_AddFriendRequest(Peer.Account.Id, Peer.Account.Name));
                }
            }
        }

        private class AddFriendSuccessHandler : SvBaseOperationHandler<Cl2Rc_AddFriendSuccess.Request, Cl2Rc_AddFriendSuccess.Response, Connection>
        {
            public AddFriendSuccessHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = Peer.Account;
                Account sender = ((Reception)Peer.App).Find(Request.m_id);
                if (sender == null || !account.FriendRequestsFrom.Remove(sender.Id))
                {
                    return;
                }
                account.Friends.Add(sender.Id);
                sender.Friends.Add(account.Id);
                Send(account, new Rc2Cl_ChangeFriendState(sender.Id, sender.IsOnline, true, sender.Name));
                Send(sender, new Rc2Cl_ChangeFriendState(account.Id, account.IsOnline, true, account.Name));
            }
        }

        private class TryAddToGroupHandler : SvBaseOperationHandler<Cl2Rc_TryAddToGroup.Request, Cl2Rc_TryAddToGroup.Response, Connection>
        {
            public TryAddToGroupHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = ((Reception)Peer.App).Find(Request.m_id);
                if (account != null && account != Peer.Account && account.IsOnline && account.Group == null)
                {
                    account.GroupInvitesFrom.Add(Peer.Account.Id);
                    Send(account, new Rc2Cl_GroupRequest(Peer.Account.Id, Peer.Account.Name));
                }
            }
        }

        private class AddToGroupSuccessHandler : SvBaseOperationHandler<Cl2Rc_AddToGroupSuccess.Request, Cl2Rc_AddToGroupSuccess.Response, Connection>
        {
            public AddToGroupSuccessHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = Peer.Account;
                Account leader = ((Reception)Peer.App).Find(Request.m_id);
                if (leader == null || !account.GroupInvitesFrom.Remove(leader.Id) || account.Group != null || !leader.IsOnline
                    || (leader.Group != null && (leader.Group[0] != leader || leader.Group.Count >= MaxGroupMembers)))
                {
                    return;
                }
                if (leader.Group == null)
                {
                    leader.Group = new List<Account> { leader };
                    Send(leader, new Rc2Cl_ChangeGroupState(leader.Id, EGroupStateCommand.Create, leader.Name));
                }
                account.Group = leader.Group;
                account.Group.Add(account);
                foreach (Account member in account.Group)
                {
                    if (member == leader)
                    {
                        Send(account, new Rc2Cl_ChangeGroupState(leader.Id, EGroupStateCommand.Create, leader.Name));
                    }
                    else if (member != account)
                    {
                        Send(account, new Rc2Cl_ChangeGroupState(member.Id, EGroupStateCommand.AddMember, member.Name));
                    }
                }
                SendToGroup(account.Group, EGroupStateCommand.AddMember, account);
            }
        }

        private class GroupActionHandler : SvBaseOperationHandler<Cl2Rc_GroupAction.Request, Cl2Rc_GroupAction.Response, Connection>
        {
            public GroupActionHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = Peer.Account;
                List<Account> group = account.Group;
                if (group == null)
                {
                    return;
                }
                switch ((EGroupAction)Request.m_action)
                {
                    case EGroupAction.eReady:
                        SendToGroup(group, EGroupStateCommand.ReadyGame, account);
                        break;
                    case EGroupAction.eUnready:
                        SendToGroup(group, EGroupStateCommand.UnReadyGame, account);
                        break;
                    case EGroupAction.eStart:
                        if (group[0] == account)
                        {
                            SendToGroup(group, EGroupStateCommand.StartGame, account);
                        }
                        break;
                    case EGroupAction.Exit:
                        ((Reception)Peer.App).LeaveGroup(account);
                        break;
                }
            }
        }
    }
}
