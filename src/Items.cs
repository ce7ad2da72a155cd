/*
 * Inspector group holding the three item animation holder objects.
 */
using UnityEngine;

[System.Serializable]
public class Items
{
	public GameObject item1AnimHolder;
	public GameObject item2AnimHolder;
	public GameObject item3AnimHolder;
}
