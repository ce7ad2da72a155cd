/*
 * Checks whether the internet can be reached by requesting GeneralSettings.testURL; an answer
 * without an error counts as reachable. The result goes to the observer that asked last, the
 * MenuController or the AssetsController. A positive interval checks again after that many
 * seconds for as long as the observer exists; any other value checks once. Made on first use and
 * kept across scenes.
 */
using System.Collections;
using UnityEngine;
using Lanredor.MenuScene;

namespace Lanredor.Network
{
	public class NetworkInformations : MonoBehaviour
	{
		private static NetworkInformations instance;

		private MonoBehaviour observer;

		public static NetworkInformations Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("NetworkInformations").AddComponent<NetworkInformations>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		public void SetObserver(MonoBehaviour observer)
		{
			this.observer = observer;
		}

		// A new start replaces the check that runs, so only one check reports at a time.
		public void StartCheckInternetReachabilityCoroutine(float seconds)
		{
			StopAllCoroutines();
			StartCoroutine(CheckInternetReachability(seconds));
		}

		private IEnumerator CheckInternetReachability(float seconds)
		{
			do
			{
				WWW www = new WWW(GeneralSettings.testURL);
				yield return www;
				bool reachable = www.error == null;
				www.Dispose();
				if (observer == null)
				{
					yield break;
				}
				if (observer is MenuController)
				{
					((MenuController)observer).NetworkChecked(reachable);
				}
				else
				{
					((AssetsController)observer).SetNetworkCheckDone(reachable);
				}
				yield return new WaitForSeconds(seconds);
			} while (seconds > 0);
		}
	}
}
