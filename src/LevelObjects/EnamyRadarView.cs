/*
 * Makes this object's mesh blink in an endless coroutine started at Start: it stays visible for
 * half a second, then hidden for five.
 */
using System.Collections;

namespace LevelObjects
{
	using UnityEngine;

	public class EnamyRadarView : MonoBehaviour {
        private void Start()
        {
            StartCoroutine(AnimateView());
        }


        private IEnumerator AnimateView()
        {
            // The loop ends only when the coroutine stops, and each cycle takes 5.5 seconds.
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                GetComponent<MeshRenderer>().enabled = false;

                yield return new WaitForSeconds(5);

                GetComponent<MeshRenderer>().enabled = true;
            }
        }
	
	}
}
