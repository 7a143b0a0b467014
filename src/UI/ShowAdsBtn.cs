using UnityEngine;
using UnityEngine.Advertisements;
using MMO.Client.Unity.Operations;

namespace UI
{
    /// <summary>
    /// Rewarded-ad button, shown once the reception gave a token and a video is ready. A video
    /// watched to the end is reported with the token, and the reception's golds are taken.
    /// </summary>
    public class ShowAdsBtn : MonoBehaviour
    {
        /// <summary>
        /// Token of the rewarded ad started on the reception.
        /// </summary>
        public string Token { get; set; }

        public void OnPress()
        {
            // One video per token: the button hides until a new token comes.
            gameObject.SetActive(false);

            ShowOptions options = new ShowOptions();
            options.resultCallback = OnAdsResult;
            Advertisement.Show("rewardedVideo", options);
        }

        void OnAdsResult(ShowResult result)
        {
            if (result != ShowResult.Finished)
                return;

            Cl2Rc_FinishRevardedAds.SendRequest(Reseption.RcClient.Instance.Rc, Token, (h, r) =>
            {
                var handler = h as Cl2Rc_FinishRevardedAds.Handler;
                if (handler.Response.m_bSuccess)
                {
                    Reseption.RcClient.Instance.Rc.Golds = handler.Response.m_iGolds;
                }
            });
        }
    }
}
