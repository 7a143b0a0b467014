/*
 * Avatar item whose ownership is fixed once, at construction, by comparing the given avatar id
 * with the local avatar's id.
 */
using System;
using System.Collections;
using MMO.Common;

namespace MMO.Client.Unity.Items
{
    public class ForeignItem : AvatarItem
	{
		private bool m_bIsMine = false;

        public ForeignItem(String id, EItemType type, NetGame game, String strAvatarItemId, Hashtable replication)
			: base(id, type, game)
		{
            // Ownership stays false when no local avatar exists yet.
            if (game.Avatar != null)
                m_bIsMine = game.Avatar.Id == strAvatarItemId;			        
        }
		
        public override bool IsMine { get { return m_bIsMine; } }
    }
}
