using UnityEngine;
using GameData;

namespace Rules
{
    /// <summary>
    /// The level's rules object: its map, its minimap and the local player's view. It is
    /// Game.Instance.Rules while the level exists.
    /// </summary>
    public class GameRules : MonoBehaviour
    {
        public UI.MiniMap.View m_miniMap;
        public Map m_map = new Map();

        public UI.MiniMap.View MiniMap
        {
            get { return m_miniMap; }
        }

        public Map Map
        {
            get { return m_map; }
        }

        /// <summary>
        /// The view of the own item; set by LevelObjects.ItemView when it is attached to it.
        /// </summary>
        public LevelObjects.ItemView LocalPlayer { get; set; }

        void Awake()
        {
            Core.Game.Instance.Rules = this;
        }

        void OnDestroy()
        {
            if (Core.Game.Instance.Rules == this)
            {
                Core.Game.Instance.Rules = null;
            }
        }
    }
}
