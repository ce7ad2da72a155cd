/*
 * Hides its wrong-answer marker 0.35 seconds after each enable, which makes it free again for
 * WrongAnswerObjectPooler.
 */
using UnityEngine;

public class DestroyWrongAnswer : MonoBehaviour
{

    void OnEnable()
    {
        Invoke("Destroy", 0.35f); 
    }
    void Destroy()
    {
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
