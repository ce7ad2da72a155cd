/*
 * Inspector group for combos. Only comboFull is shown; the combo flags are hidden from the
 * inspector but are still serialized.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Combos
{
	public Image comboFull;


	[HideInInspector]
	public bool combo2x;
	[HideInInspector]
	public bool combo3x;
	[HideInInspector]
	public bool combo4x;
	[HideInInspector]
	public bool combo5x;
	[HideInInspector]
	public bool combo6x;
	[HideInInspector]
	public bool isCombo;
}
