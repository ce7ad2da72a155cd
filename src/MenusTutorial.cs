/*
 * Inspector-assigned references to the tutorial's gameplay, high-score and pause menus.
 */
using UnityEngine;
using System;
[Serializable]
public class MenusTutorial {
    public GameObject gamePlayMenu;
    public GameObject highScoreMenu;
    public GameObject pauseMenu;
}
