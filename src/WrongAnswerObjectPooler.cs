/*
 * Keeps reusable wrong-answer markers under a canvas. Start creates pooledAmount hidden copies,
 * and GetPooledObject hands out the first copy that is not active in the hierarchy. A marker
 * counts as free again once it deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class WrongAnswerObjectPooler : MonoBehaviour
{

    public static WrongAnswerObjectPooler instance;
    public Canvas canvas;
    public GameObject pooledObject;
    private List<GameObject> pooledObjects;
    public int pooledAmount = 1;
    public bool willGrow = true;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = (GameObject)Object.Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            // Placing each copy first among the canvas children draws it behind the canvas's other
            // UI.
            obj.transform.SetAsFirstSibling();
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        //if wee need more, we make them
        if (willGrow)
        {
            // A new copy is parented and scaled like the preloaded ones and added to the list for
            // later reuse; when willGrow is false and every copy is busy, the caller gets null.
            GameObject obj = (GameObject)Object.Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.SetAsFirstSibling();
            pooledObjects.Add(obj);
            return obj;
        }
      
        return null;
    }
}
