/*
 * Client-side avatar item that reads its kill and death counts from replicated properties. IsMine
 * is false unless a subclass overrides it.
 */
using System;
using MMO.Common;
using MMO.Common.World.Rules;
using MMO.Client.Unity.Operations;

namespace MMO.Client.Unity.Items
{
    public class AvatarItem : Item
    {
        public override bool IsMine { get { return false; } }
        public int KillsStats
        {
            get 
            {
                // A missing or non-int property gives 0 instead of throwing.
                int? val = Property[CTF.Property_ItemKills] as int?;
                return val != null ? val.Value : 0;
            }
        }
        public int DeathStats
        {
            get 
            {
                int? val = Property[CTF.Property_ItemDeads] as int?;
                return val != null ? val.Value : 0;
            }
        }
        public AvatarItem(String id, EItemType type, NetGame game) : base(id, type, game)
        {
            
        }
    }
}
