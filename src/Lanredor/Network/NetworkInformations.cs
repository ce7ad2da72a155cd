/*
 * Checks whether the internet can be reached by requesting GeneralSettings.testURL; an answer
 * without an error counts as reachable. Each check reports to the observer set when it started,
 * the MenuController or the AssetsController. A positive interval checks again after that many
 * seconds for as long as its observer exists; any other value checks once. Made on first use and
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
		private Coroutine repeatingCheck;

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

		// Only a new repeating check replaces the repeating one; a one-time check runs beside it.
		public void StartCheckInternetReachabilityCoroutine(float seconds)
		{
			if (seconds <= 0)
			{
				StartCoroutine(CheckInternetReachability(seconds, observer));
				return;
			}
			if (repeatingCheck != null)
			{
				StopCoroutine(repeatingCheck);
			}
			repeatingCheck = StartCoroutine(CheckInternetReachability(seconds, observer));
		}

		private IEnumerator CheckInternetReachability(float seconds, MonoBehaviour observer)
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
