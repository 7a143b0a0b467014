/*
 * Client side of the login operation. SendRequest fills a Login request and hands it to the Rc
 * object. When the response comes back, the handler's OnStart copies the account data from the
 * Response into that same Rc object and then notifies its Listener. A failed login changes nothing
 * on the Rc object.
 */
using System;
using System.Collections.Generic;
using Sql2Cs;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using StaticData;
using MMO.Common;

namespace MMO.Client.Unity.Operations
{
    public class Login : MMO.Common.Operations.Login
    {
        #region Nested Classes
        /// <summary>
        /// Keeps the Rc object it was created with, so OnStart writes its results back to the same
        /// object that sent the request.
        /// </summary>
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            private Rc m_rc;

            //--------------------------------------------------------------------------------------------------------
            public Handler(Rc rc)
                : base(new Request(), new Response())
            {
                m_rc = rc;
            }

            //--------------------------------------------------------------------------------------------------------
            public override EOpRet OnStart()
            {
                // Login types other than Success skip all caching, yet the method still returns
                // SUCCESS, so callers must check Response.m_eLoginType themselves.
                if (Response.m_eLoginType == ELoginType.Success)
                {
                    //Кешируем данные
                    m_rc.AccountId = Response.m_iAccontId;
                    m_rc.Token = Response.m_strConnectionToken;
                    m_rc.Golds = Response.m_iGolds;
                    // New lists replace any from an earlier login, so items and friends from a
                    // previous session are dropped instead of merged.
                    m_rc.Items = new List<item>();
                    m_rc.Friends = new List<FriendInfo>();
                    m_rc.Xp = Response.m_xp;
                    m_rc.UserName = Response.m_strUserName;
                    m_rc.Money = Response.m_iMoney;
                    m_rc.ChatBannedMinutesTime = Response.m_iChatBannedMinutesTime;
                    m_rc.AccountType = Response.m_iAccountType;
                    m_rc.SelectedVechicleId = Response.m_iSelectedVechicleId;
                    m_rc.AccountCreateSecondsTime = Response.m_iAccontCreateSecondsTime;
                    // Stores Unity's Time.time, the seconds since the game started, not a
                    // wall-clock time.
                    m_rc.LoginTime = UnityEngine.Time.time;

                    // Builds one item per key in m_vehicles. Each dictionary value is read as an
                    // SItemInfo and its fields are wrapped in Variant<int>.
                    foreach (int? itemId in Response.m_vehicles.Keys)
                    {
                        item item = new item();
                        item.id = new Variant<int>(itemId.Value);

                        SItemInfo info = Response.m_vehicles[itemId] as SItemInfo;
                        item.vehicle_id = new Variant<int>(info.m_vehicleId);
                        item.upgrade_armor = new Variant<int>(info.m_upgradeArmor);
                        item.upgrade_engine = new Variant<int>(info.m_upgradeEngine);
                        item.upgrade_tower = new Variant<int>(info.m_upgradeTower);
                        item.upgrade_track = new Variant<int>(info.m_upgradeTrack);
                        item.upgrade_gun = new Variant<int>(info.m_upgradeGun);
                        m_rc.Items.Add(item);
                    }

                    //выставляем пред. состояния остальных пользователей.
                    foreach (int? friendId in Response.m_friends.Keys)
                    {
                        FriendInfo friend = new FriendInfo();
                        friend.id = friendId.Value;
                        friend.name =  Response.m_friends[friendId] as string;
                        // A friend is online only when its state equals 1. For example, state 1
                        // gives true, while 0 or 2 gives false.
                        friend.online = (Response.m_friendsStates[friendId] as int?).Value == 1;
                        m_rc.Friends.Add(friend);
                    }
                    
                    // The listener is called last, so by then the account, item and friend data
                    // are already cached on the Rc object.
                    m_rc.Listener.OnLogining(Response.m_iAccontId, Response.m_strConnectionToken);
                }

                return EOpRet.SUCCESS;
            }
        }
        #endregion

        #region Operations Methods
        //--------------------------------------------------------------------------------------------------------
        public static Login.Handler SendRequest(Rc rc,
                string strLogin,
                string strPassword,
                string strEmail,
                string strDeviceId,
                string strDeviceInfo,
                ELoginFrom eFrom,
                bool bCreateIfNotFound,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            // The handler is created first so that its Request can be filled, sent through rc and
            // then returned. The caller can keep the returned handler to read the Response later.
            Login.Handler handler = new Login.Handler(rc);
            handler.Request.m_strLogin = strLogin;
            handler.Request.m_strPassword = strPassword;
            handler.Request.m_strEmail = strEmail;
            handler.Request.m_deviceId = strDeviceId;
            handler.Request.m_deviceInfo = strDeviceInfo;
            // ELoginFrom is sent as a byte, so its values must fit in 0 to 255.
            handler.Request.m_loginFrom = (byte)eFrom;
            handler.Request.m_bCreateIfNotFund = bCreateIfNotFound;

			rc.RequestOperation(EType.Login, handler, callback, true);
            return handler;
        }
        #endregion
    }
}
