/*
 * Client-side bullet that reads its static bullet record and caster id from the replication table
 * once, at construction. Its caster and team are then looked up in the game's avatar cache on
 * every access.
 */
using System;
using System.Collections;
using MMO.Common;
using MMO.Client.Unity.Weapon;

namespace MMO.Client.Unity.Items
{
    public class Bullet : ForeignItem
    {
        StaticData.bullet m_record;
        string m_strCasterId;
        
        public override int Team
        {
            get
            {
                // Returns -1 when the caster avatar is no longer in the cache.
                Item item;
                if (Game.TryGetItem(EItemType.Avatar, m_strCasterId, out item))
                    return item.Team;
                else
                    return -1;
            }
        }

        public Item Caster
        {
            get
            {
                Item item;
                if(Game.TryGetItem(EItemType.Avatar, m_strCasterId, out item))
                    return item;
                else
                    return null;
            }
        }

        public StaticData.bullet DbRecord
        {
            get { return m_record; }
        }

        public Bullet(String id, EItemType type, NetGame game, String strAvatarItemId, Hashtable replication)
            : base(id, EItemType.Bullet, game, strAvatarItemId, replication)
        {
            // Expects an int under "bulletid" in the replication table.
            m_record = StaticDb.Instance.bullet[(replication["bulletid"] as int?).Value];
            m_strCasterId = replication["caster"] as string;
        }                
    }
}
