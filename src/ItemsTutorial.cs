/*
 * Inspector-assigned references to the three item animation holder objects.
 */
using UnityEngine;
using System;
[Serializable]
public class ItemsTutorial {
    public GameObject item1AnimHolder;  
    public GameObject item2AnimHolder;
    public GameObject item3AnimHolder;
}
