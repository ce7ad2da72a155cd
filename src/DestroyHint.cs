/*
 * Hides its hint five seconds after each enable; OnDisable cancels the pending call, so the next
 * enable starts a fresh timer.
 */
using UnityEngine;
public class DestroyHint : MonoBehaviour
{

    void OnEnable()
    {
        Invoke("Destroy", 5.0f);
    }
    public void Destroy()
    {
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
