/*
 * Turns this box collider into a trigger volume that hides each ItemView inside it from radar and
 * shows it again when it leaves.
 */
using UnityEngine;

namespace LevelObjects
{
	[RequireComponent(typeof(BoxCollider))]
	public class EnamyRadarHideZone : MonoBehaviour {
	
        private void Start()
        {
            BoxCollider trigerCollider = GetComponent<BoxCollider>();
            // Without trigger mode, objects would collide with the box and the enter and exit
            // callbacks used below would not fire.
            trigerCollider.isTrigger = true;
        }
	
	
        private void OnTriggerEnter(Collider col)
        {
            var itemView = col.GetComponent<ItemView>();
            // Colliders without an ItemView are ignored.
            if (itemView == null) return;

            itemView.HideFromRadar(true);
        }


        private void OnTriggerExit(Collider col)
        {
            var itemView = col.GetComponent<ItemView>();
            if (itemView == null) return;

            itemView.HideFromRadar(false);
        }

	}
}
