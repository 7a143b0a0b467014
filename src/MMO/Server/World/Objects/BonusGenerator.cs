/*
 * Bonus pickup volume. When a collider with an `ItemView` and a set `Item` enters while
 * `haveBonus` is true, it sends a `TryPickUp` request and changes nothing locally. The visuals
 * change only through `OnPropertyChanged`, which `SetProperty` calls when `haveBonus` or `bonusId`
 * is assigned.
 */
using System;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.World.Objects;
using MMO.Common.World.SceneObjectTypes;
using UnityEngine;
using MMO.Common.Mathv;
using Object = UnityEngine.Object;

namespace MMO.Server.World.Objects
{
    [RequireComponent(typeof(BoxCollider))]
    class BonusGenerator : SceneObjectWrapper
    {
        [SynchProperty]
        public int bonusId;
        [SynchProperty]
        public bool haveBonus;
        [SynchProperty]
        public float cooldown;
        [SynchProperty]
        public float radius;
        [SynchProperty]
        public int fixedBonusId = -1;
        
        public Transform m_view;
        public Transform[] m_types;

        private void OnTriggerEnter(Collider col)
        {
            if (!haveBonus)
                return;

            ItemView itemView = col.GetComponent<ItemView>();
            if (itemView == null)
                return;

            if(itemView.Item != null)
                TryPickUp.SendRequest(itemView.Item.Game, itemView.Item, this, null);
        }

        /// <summary>
        /// Both updates require `m_view` to be set, including the one that switches between the
        /// `m_types` visuals.
        /// </summary>
        protected override void OnPropertyChanged(string strName)
        {
            if (m_view != null && strName == "haveBonus")
            {
                m_view.gameObject.SetActive(haveBonus);
            }
            
            if (m_view != null && strName == "bonusId")
            {
                // When `fixedBonusId` is -1, every type visual is hidden and only
                // `m_types[bonusId]` is shown; for example, `bonusId` 2 leaves just the third one
                // active. Otherwise `m_types[0]` is shown and the rest are left as they are.
                if (fixedBonusId == -1)
                {
                    foreach (var trans in m_types)
                    {
                        trans.gameObject.SetActive(false);
                    }

                    m_types[bonusId].gameObject.SetActive(true);
                }
                else
                {
                    m_types[0].gameObject.SetActive(true);
                }
            }
        }
    }
}
