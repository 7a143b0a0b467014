// The host's part of the start: what Unity would do for the game. It starts the server stand-in
// on loopback, points MMO_RECEPTION at it, creates the GameObject with AppEntry, runs the player
// loop and builds each scene that Application.LoadLevel names from blank placeholders.
using System;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        public const float FrameTime = 0.05f;

        public static StandIn.Server Server { get; private set; }

        /// <summary>
        /// Starts the servers and the game, as launching the app with its first scene would.
        /// </summary>
        public static void Start()
        {
            EngineHost.Reset();
            MMO.Client.Unity.NetGame.Instance = null;
            if (Server == null)
            {
                Server = StandIn.Server.Start();
            }
            Environment.SetEnvironmentVariable("MMO_RECEPTION", Server.Reception.Address);
            Scenes.RegisterPrefabs();
            EngineHost.LoadScene = Scenes.Build;
            new GameObject("AppEntry").AddComponent<EntryPoint.AppEntry>();
        }

        /// <summary>
        /// Leaves the game: the battle ends and the reception is disconnected.
        /// </summary>
        public static void Stop()
        {
            if (Core.Game.Instance.NetGame != null)
            {
                Core.Game.Instance.EndGame();
            }
            Reseption.RcClient.Instance.Disconnect();
        }

        /// <summary>
        /// Runs frames until the condition holds or the seconds (real time) are over.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float fSeconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(fSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        public static void Run(float fSeconds)
        {
            RunUntil(() => false, fSeconds);
        }

        public static void Frame()
        {
            EngineHost.Tick(FrameTime);
            Thread.Sleep(5);
        }

        public static T Find<T>() where T : Component
        {
            Component[] found = EngineHost.FindActive(typeof(T).Name);
            return found.Length > 0 ? (T)found[0] : null;
        }
    }
}
