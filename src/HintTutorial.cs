/*
 * Tutorial hint data: the inspector sets the button, hint and animator, and hintOn and
 * lostCoinsState are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
[Serializable]
public class HintTutorial {
    public Button btnHint;
    public GameObject hint;
    [HideInInspector]
    public bool hintOn = false;
    public Animator lostCoinsAnimator;
    [HideInInspector]
    public int lostCoinsState;
}
