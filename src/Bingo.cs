/*
 * Inspector group for the bingo object. Its state hash is hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Bingo
{
	public GameObject bingo;
	[HideInInspector]
	public int bingoStateHash;
}
