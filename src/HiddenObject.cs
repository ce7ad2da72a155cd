/*
 * Component holding an object's name and its translated word as public fields.
 */
using UnityEngine;
public class HiddenObject : MonoBehaviour {

	public string hiddenObjectName;
	public string translatedWord;
}
