/*
 * Marks a scene object for the minimap. It registers with the game's minimap view one frame after
 * being enabled, hides its marker when disabled and has it destroyed when destroyed. With
 * m_updatePos set, it also pushes its position every frame. Each call is skipped while the rules
 * or the minimap are missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI.MiniMap
{
    public class SimpleElement: MonoBehaviour
    {
        /// <summary>
        /// Its numeric value picks the marker prefab, and m_iLayerId likewise indexes the view's
        /// layers.
        /// </summary>
        public ETileType m_eType;        
        public Color m_color;
        [Range(0, 3)]
        public Int32 m_iLayerId;
        
        public bool m_updatePos = false;
        
        void OnEnable()
        {
            StartCoroutine(OnEnableDelay());
            if (m_updatePos)
            {
                StartCoroutine(OnUpdateDelay());
            }
        }

        void OnDisable()
        {
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnDisableTile(this);
            }
            // Also cancels a registration still waiting for its frame, so an object disabled in
            // the same frame gets no marker.
            StopAllCoroutines();
        }

        void OnDestroy()
        {
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnDestroyTile(this);
            }
        }

        IEnumerator OnEnableDelay()
        {
            yield return null;
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnEnableTile(this);
            }
        }

        IEnumerator OnUpdateDelay()
        {
            yield return null;
            // Clearing m_updatePos ends the loop after the current frame.
            while (m_updatePos)
            {
                if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
                {
                    Core.Game.Instance.Rules.MiniMap.UpdatePos(this);
                }
                yield return null;
            }
        }
    }
}
