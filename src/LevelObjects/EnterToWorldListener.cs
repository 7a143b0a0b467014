/*
 * Reports finished world loading to the game on start, then removes its own game object.
 */
using Core;
using EntryPoint;

namespace LevelObjects
{
	using UnityEngine;

	public class EnterToWorldListener : MonoBehaviour {
        private void Start()
        {
            Game.Instance.OnLoadingWorldComplite();
            AppEntry.DestroyGameObject(gameObject, 0);
        }
	}
}
