/*
 * Bingo display data; only the bingo object is set in the inspector, the rest are hidden runtime
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
[Serializable]
public class BingoTutorial {
    public GameObject bingo;
    [HideInInspector]
    public Animator bingoAnimator;
    [HideInInspector]
    public Text bingoMultiplierText;
    [HideInInspector]
    public int bingoStateHash;
}
