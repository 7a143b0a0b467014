/*
 * Keeps one UI marker per registered minimap element. A marker is created on first enable from a
 * prefab chosen by element type and placed on the element's layer, then shown, hidden, moved or
 * destroyed as the element reports in. Positions come from the element's world grid cell, mirrored
 * for team 1, and SetTeam or RebuildMap repositions every marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core;
using GameData;

namespace UI.MiniMap
{
    public class View: MonoBehaviour
    {
        public RectTransform[]     m_arPrefabs;
        public RectTransform[]     m_layers;
        public int              m_iCellSize = 10;
        public CanvasScaler     m_scaler;

        /// <summary>
        /// Keyed by element; an entry lives from first enable until OnDestroyTile, across any
        /// number of disable and enable cycles.
        /// </summary>
        Dictionary<SimpleElement, TileInfo> m_arTiles = new Dictionary<SimpleElement, TileInfo>();
        Int32 m_iTeam;        

        public void OnEnableTile(SimpleElement tile)
        {
            TileInfo tileInfo;
            if (!m_arTiles.TryGetValue(tile, out tileInfo))
            {
                var r = GetComponent<RectTransform>();                
                tileInfo = new TileInfo();
                m_arTiles.Add(tile, tileInfo);

                var tpos = tile.transform.position;
                var ix = (int)(tpos.x / Game.Instance.Rules.Map.cellSize);
                var iy = (int)(tpos.z / Game.Instance.Rules.Map.cellSize);

                tileInfo.m_element = Instantiate(m_arPrefabs[(int)tile.m_eType]);
                tileInfo.m_element.SetParent(m_layers[tile.m_iLayerId], false);
                tileInfo.m_element.transform.localScale = Vector3.one;

                if (tileInfo.m_element.GetComponent<Image>() != null)
                {
                    // Multiplies the prefab's own tint by the element colour, so a white prefab
                    // takes the element colour as it is.
                    tileInfo.m_element.GetComponent<Image>().color *= tile.m_color;
                }

                SetPos(tile, tileInfo);                
            }
            else
            {
                if (tileInfo.m_element != null)
                {
                    tileInfo.m_element.gameObject.SetActive(true);
                }                
            }            
        }

        public void OnDisableTile(SimpleElement tile)
        {
            TileInfo tileInfo;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                if (tileInfo.m_element != null)
                {
                    tileInfo.m_element.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The marker is destroyed and the entry removed, so a rebuild no longer reaches it.
        /// </summary>
        public void OnDestroyTile(SimpleElement tile)
        {
            TileInfo tileInfo;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                if (tileInfo.m_element != null)
                {
                    EntryPoint.AppEntry.DestroyGameObject(tileInfo.m_element.gameObject);
                }
                m_arTiles.Remove(tile);
            }
        }

        public void SetTeam(Int32 iTeam)
        {
            m_iTeam = iTeam;
            RebuildMap();
        }

        public void RebuildMap()
        {            
            foreach (var i in m_arTiles)
            {                
                SetPos(i.Key, i.Value);
            }
        }

        public void UpdatePos(SimpleElement tile)
        {
            TileInfo tileInfo;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                // Elements not yet registered, such as one still waiting for its delayed enable,
                // are ignored.
                SetPos(tile, tileInfo);
            }            
        }

        private void SetPos(SimpleElement tile, TileInfo tileInfo)
        {           
            // The casts truncate to the grid cell: with cellSize 2, a position of x 7 and z 3
            // gives ix 3 and iy 1.
            var ix = (int)(tile.transform.position.x / Game.Instance.Rules.Map.cellSize);
            var iy = (int)(tile.transform.position.z / Game.Instance.Rules.Map.cellSize);

            // Team 1 sees the map turned half a turn: with width 20 and height 16, ix 3 becomes 16
            // and iy 1 becomes 14.
            if (m_iTeam == 1)
            {
                iy = Game.Instance.Rules.Map.height - iy - 1;
                ix = Game.Instance.Rules.Map.width - ix - 1;
            }

            // World z runs along the marker's x and world x runs downward: with m_iCellSize 10, ix
            // 3 and iy 1 give (10, -30).
            tileInfo.m_element.localPosition = new Vector3(iy * m_iCellSize, -ix * m_iCellSize, 0);
        }
    }
}
