/*
 * Shows a starter pack offer with its store price and a countdown while the account is younger
 * than the offer window, counting seconds since login. Visibility is controlled through
 * CanvasGroup alpha, so the banner stays in the hierarchy. OnEnable hides it, returns early if any
 * owned item has vehicle id 8, then sets the price once billing is ready and starts the timer. A
 * successful purchase selects the granted vehicle on the root screen and hides the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MMO.Common;
using MMO.Client.Unity.Operations;
using UnityEngine.UI;

namespace UI
{
    public class StarterPackBanner : MonoBehaviour
    {
        public SelectCharacterScreen m_root;
        public Text m_price;
        public Text m_time;
        public CanvasGroup m_canvasGroup;

        /// <summary>
        /// Offer window in seconds from account creation; 86400 seconds is 24 hours.
        /// </summary>
        static int s_promoTime = 86400;

        Utils.InAppBilling m_inapp;

        public void OnPressBuy()
        {
            m_inapp.OnOperationComplete += OnCompeteBuy;
            m_inapp.TryBuy("starter_pack");
        }

        void OnCompeteBuy(IOperationHandler handler)
        {
            // Only a successful buy-golds response counts; its vehicle id becomes the selection
            // and the preview is rebuilt to match.
            Cl2Sv_BuyGolds.Handler resultHandler = handler as Cl2Sv_BuyGolds.Handler;
            if (resultHandler != null)
            {
                if (resultHandler.Response.m_bSuccess)
                {
                    m_root.SelectedVehicle = resultHandler.Response.m_iVehicleId;
                    m_root.ChangePreviewTank(m_root.SelectedVehicle);
                    m_canvasGroup.alpha = 0.0f;
                }
            }
        }

        void OnEnable()
        {
            m_canvasGroup.alpha = 0.0f;

            foreach (var item in Reseption.RcClient.Instance.Rc.Items)
            {
                if (item.vehicle_id.Value == 8)
                    return;
            }

            m_inapp = Utils.InAppBilling.Instance;

            if (m_inapp.Inited)
            {
                m_price.text = m_inapp.GetPriceStr("starter_pack");
            }
            else
            {
                m_inapp.OnInitComplite += OnInAppInitComplete;
            }

            // Account age is the stored creation seconds plus seconds since login; 80000 plus 3000
            // gives 83000, under 86400, so the banner shows.
            int iTimeDiff = (int)(Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
            if (s_promoTime > (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + iTimeDiff))
            {
                m_canvasGroup.alpha = 1.0f;
            }

            StartCoroutine(AnimateTimer());
        }

        IEnumerator AnimateTimer()
        {
            while (true)
            {
                int iTimeDiff = (int)(Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
                // Hides and stops once the age passes the window; otherwise shows the seconds
                // left, so 86400 minus 83000 gives 3400, shown as 56:40.
                if (s_promoTime < (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + iTimeDiff))
                {
                    m_canvasGroup.alpha = 0.0f;
                    break;
                }

                m_time.text = Time2Str(s_promoTime - (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + iTimeDiff));
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Formats seconds as h:mm:ss, or m:ss under an hour; 3725 gives 1:02:05 and 5 gives 0:05.
        /// </summary>
        public string Time2Str(int iTime)
        {
            int iSeconds = 0;
            int iMinutes = 0;
            int iHours = 0;

            int time = iTime;
            if (time >= 3600)
            {
                iHours = time / 3600;
                time %= 3600;
            }

            if (time >= 60)
            {
                iMinutes = time / 60;
                time %= 60;
            }

            iSeconds = time;

            string ret = string.Empty;
            if (iHours > 0)
            {
                ret = iHours.ToString() + ":";
            }

            if (iMinutes < 10 && iHours > 0)
            {
                ret = ret + "0" + iMinutes.ToString() + ":";
            }
            else 
            {
                ret = ret + iMinutes.ToString() + ":";            
            }

            if (iSeconds < 10)
            {
                if (iMinutes > 0 || iHours > 0)
                    ret = ret + "0" + iSeconds.ToString();
                else
                    ret = ret + "0" + iSeconds.ToString();
            }
            else
            {
                ret += iSeconds.ToString();            
            }
            
            return ret;
        }

        void OnInAppInitComplete(bool sucess)
        {
            if (sucess)
            {
                m_price.text = m_inapp.GetPriceStr("starter_pack");
            }
        }
    }
}
