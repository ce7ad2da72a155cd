/*
 * Tutorial combo state: hidden runtime flags for the 2x to 6x combos and for any combo, plus the
 * full-combo Image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CombosTutorial {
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
    public Image comboFull;
}
