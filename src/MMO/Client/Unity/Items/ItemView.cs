/*
 * Unity component exposing the Item it shows; only subclasses can assign it.
 */
using UnityEngine;
using MMO.Common;
using MMO.Client.Unity.GameStates;

namespace MMO.Client.Unity.Items
{
    public class ItemView : MonoBehaviour
    {
        public Item Item
        {
            get;
            protected set;
        }
    }
}
