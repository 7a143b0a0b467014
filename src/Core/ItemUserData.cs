/*
 * Holds the scene transform that Game attaches to a network item as its user data.
 */
using UnityEngine;
using MMO.Client.Unity.Items;

namespace Core
{
    public class ItemUserData
    {
        public Transform m_unityObject;
    }
}
