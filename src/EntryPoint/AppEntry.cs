/*
 * Drives the client from one persistent scene object: the first AppEntry to start survives scene
 * loads, applies stored quality and sound settings, creates the Game singleton and polls both
 * network clients on repeating timers. Later copies disable and destroy themselves. It also ends
 * both sessions and returns to character selection after a long stay in the background, and passes
 * quit on to Game.
 */
using UnityEngine;

namespace EntryPoint
{
    public class AppEntry : MonoBehaviour
    {
        void Start()
        {
            if (s_appEntry != null)
            {
                this.gameObject.SetActive(false);
                AppEntry.DestroyGameObject(this.gameObject);
                return;
            }
            else
            {
                s_appEntry = this;
            }
            Core.GameSettings.ApplyRenderQuality();
            Core.GameSettings.ApplySound();

            Core.Game game = Core.Game.Instance;
            DontDestroyOnLoad(this.gameObject);
            // RcClient is polled every 0.5 s and the game session every 0.05 s; the methods are
            // found by their string names, so renaming them stops the polling.
            InvokeRepeating("RcNetUpdate", 0.5f, 0.5f);
            InvokeRepeating("NetUpdate", 0.05f, 0.05f);
			Application.logMessageReceived += HandleLog;
        }

		void  HandleLog (string logString, string stackTrace, LogType type)
		{
            // The trace is logged, not thrown, so the caller goes on; a Log does not come back here.
            if(type != LogType.Log)
			    Debug.Log(stackTrace);
		}

        public static void DestroyGameObject(GameObject obj, float fTimeDelay = 0.0f)
        {
            if (obj.GetComponent<LevelObjects.Bullet>() != null)
            {
                throw new System.NullReferenceException("OMG!");
            }

            Destroy(obj, fTimeDelay);
        }

        void RcNetUpdate()
        {
            Reseption.RcClient.Instance.OnUpdate();
        }

        void NetUpdate()
        {
            Core.Game.Instance.OnUpdate();
        }

        /// <summary>
        /// Pausing records the time in seconds since a fixed epoch. On resume, a gap over 30 s
        /// (example: paused at 1000, resumed at 1031) disconnects both clients and loads
        /// SelectCharacter; the -1 start value skips the check when no pause has been recorded.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused == false)
            {
                if (m_timeBackground > 0)
                {
                    double now = (System.DateTime.Now - (new System.DateTime(2016, 1, 1))).TotalSeconds;
                    if (now - m_timeBackground > 30)
                    {
                        if (Core.Game.Instance != null && Core.Game.Instance.NetGame != null)
                        {
                            Core.Game.Instance.NetGame.SetDisconnected(ExitGames.Client.Photon.StatusCode.Disconnect);
                        }

                        if (Reseption.RcClient.Instance != null)
                        {
                            Reseption.RcClient.Instance.Disconnect();
                        }

                        Application.LoadLevel("SelectCharacter");
                    }
                }
            }
            else
            {
                m_timeBackground = (System.DateTime.Now - (new System.DateTime(2016, 1, 1))).TotalSeconds;
            }
        }

        void OnApplicationQuit()
        {
            Core.Game.Instance.OnApplicationQuit();
        }

        double m_timeBackground = -1.0;
        static AppEntry s_appEntry = null;
    }
}
