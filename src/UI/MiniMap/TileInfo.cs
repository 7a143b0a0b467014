/*
 * Holds the minimap marker that the view created for one tracked element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MiniMap
{
    public class TileInfo
    {
        public RectTransform m_element;
    }
}
