/*
 * Forwards a mouse press on this object's collider to whatever listeners are assigned to the
 * onClick UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.NetData;
using StaticData;
using MMO.Common.Operations;
using Fabric.Answers;
using Core;
using UI;
using MMO.Client.Unity.Reseption;

namespace UI
{
    public class Thimble : MonoBehaviour
    {
        public UnityEvent onClick;

        public void OnMouseDown()
        {
            onClick.Invoke();
        }
    }
}
