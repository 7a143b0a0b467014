using UnityEngine;
using MMO.Client.Unity;
using MMO.Common.World.Rules;

namespace LevelObjects
{
    /// <summary>
    /// Scene view of a network item: it follows the item it is attached to. The view of the own
    /// item is the level's local player, and the minimap is turned for that item's team.
    /// </summary>
    public class ItemView : MMO.Client.Unity.Items.ItemView
    {
        /// <summary>
        /// Seconds the view stays after its item is removed.
        /// </summary>
        public float m_fDestroyDelay;

        /// <summary>
        /// The mark that shows this item on the enemy radar.
        /// </summary>
        public Transform m_radarView;

        public float DestroyDelay
        {
            get { return m_fDestroyDelay; }
        }

        /// <summary>
        /// Shows the item (null detaches the view, which then stays where it is).
        /// </summary>
        public void AttachTo(Item item)
        {
            Rules.GameRules rules = Core.Game.Instance.Rules;
            if (Item != null && Item.IsMine)
            {
                Item.PropertyChanged -= OnItemPropertyChanged;
                if (rules != null && rules.LocalPlayer == this)
                {
                    rules.LocalPlayer = null;
                }
            }

            Item = item;
            if (item == null)
                return;

            FollowItem();
            if (item.IsMine)
            {
                item.PropertyChanged += OnItemPropertyChanged;
                if (rules != null)
                {
                    rules.LocalPlayer = this;
                }
            }
        }

        public void HideFromRadar(bool bHide)
        {
            if (m_radarView != null)
            {
                m_radarView.gameObject.SetActive(!bHide);
            }
        }

        void Update()
        {
            if (Item != null)
            {
                FollowItem();
            }
        }

        /// <summary>
        /// The item's rotation is its heading in degrees around the vertical axis.
        /// </summary>
        void FollowItem()
        {
            transform.position = Item.Position;
            transform.rotation = Quaternion.Euler(0, Item.Rotation, 0);
        }

        void OnItemPropertyChanged(Item item, string strName, object value)
        {
            Rules.GameRules rules = Core.Game.Instance.Rules;
            if (strName == CTF.Property_ItemTeam && rules != null && rules.MiniMap != null)
            {
                rules.MiniMap.SetTeam(item.Team);
            }
        }
    }
}
