/*
 * A plain per-player result record; CTF.OnGameEnd fills one for each resolved avatar and passes
 * the list to the listener.
 */
using System;

namespace MMO.Client.Unity.World.Rules
{
    public class PlayerInfo
    {
        public String AvatarId { get; set; }
        public String Name { get; set; }

        public int Kills { get; set; }
        public int Deads { get; set; }
        public int Golds { get; set; }
        public int Team { get; set; }
        public int Xp { get; set; }
    }
}
