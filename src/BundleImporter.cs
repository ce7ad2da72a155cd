/*
 * Sits on a level's scene holder and lists the hidden objects of that scene for
 * GameControllerBaseClass.SceneHolderSetUp.
 */
using UnityEngine;

public class BundleImporter : MonoBehaviour
{
	public GameObject[] hiddenObjectsInThisGame;
}
