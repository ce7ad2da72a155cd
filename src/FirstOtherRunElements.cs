/*
 * The tutorialMenu here is the menu that CameraZoomTutorial waits on and shows after each step.
 */
using UnityEngine;
using System;
[Serializable]
public class FirstOtherRunElements {
    [HideInInspector]
    public int cutoutCircleZoomInStateHash;
    public GameObject tutorialMenu;
    public GameObject blackBackground;
}
