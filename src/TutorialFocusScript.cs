/*
 * Moves a cutout-circle focus onto the first hidden object, then shows an animated tap hand just
 * below it. The move starts only after this object's own animator finishes its current state and
 * one more second passes. The zoom trigger, collider enabling and tap hand then follow in that
 * order, with half a second before the colliders.
 */
using System.Collections;
using UnityEngine;

public class TutorialFocusScript : MonoBehaviour
{
    public CanvasGroup blackBackgroundCanvasGroup;

    public GameControllerTutorial gameController;

    public Transform positionForTapHand;

    public Animator tapHandAnimator;

    private int tapHandStateHash;

    private int cutoutCircleAnimateIn2StateHash;

    public TutorialFocusScript()
    {
    }

    private void Start()
    {
        this.tapHandStateHash = Animator.StringToHash("Base Layer.TutorialMoveHand");
        this.cutoutCircleAnimateIn2StateHash = Animator.StringToHash("ZoomIn2");
    }

    public void StartMoveFocusToObject()
    {
        base.StartCoroutine(this.MoveFocusToObject(this.gameController.hiddenObjectsInThisGame[0]));
    }

    /// <summary>
    /// The destination is read once at the start, at the Pivot child if present. The loop moves 50
    /// units per second and stops within 1 unit, so the circle can end up to 1 unit short.
    /// </summary>
    private IEnumerator MoveFocusToObject(GameObject focusedObject)
    {
        Transform pivot = focusedObject.transform.Find("AnimationHolder/Pivot");
        Vector3 destination = (pivot != null ? pivot.position : focusedObject.transform.position);
        float smoothFactor = 50f;
        AnimatorStateInfo stateInfo;
        do
        {
            yield return null;
            stateInfo = base.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        }
        while (stateInfo.normalizedTime < 1f);
        yield return new WaitForSeconds(1f);
        while (Vector3.Distance(base.transform.position, destination) > 1f)
        {
            yield return null;
            base.transform.position = Vector3.MoveTowards(base.transform.position, destination, Time.deltaTime * smoothFactor);
        }
        base.GetComponent<Animator>().SetTrigger(this.cutoutCircleAnimateIn2StateHash);
        yield return new WaitForSeconds(0.5f);
        HelperClass.EnableCollidersOnScene(this.gameController.hiddenObjectsInThisGame);
        // The anchor is the object's viewport point lowered by 0.1 of the screen height, and a
        // zero anchoredPosition puts the hand exactly there. For example, an object at (0.5, 0.6)
        // puts the hand at (0.5, 0.5).
        Vector2 objectViewportPoint = Camera.main.WorldToViewportPoint(this.gameController.hiddenObjectsInThisGame[0].transform.position);
        Vector2 tapHandAnchor = new Vector2(objectViewportPoint.x, objectViewportPoint.y - 0.1f);
        this.tapHandAnimator.gameObject.GetComponent<RectTransform>().anchorMin = tapHandAnchor;
        this.tapHandAnimator.gameObject.GetComponent<RectTransform>().anchorMax = tapHandAnchor;
        this.tapHandAnimator.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        base.GetComponent<CircleCollider2D>().enabled = false;
        this.tapHandAnimator.gameObject.SetActive(true);
        this.tapHandAnimator.Play(this.tapHandStateHash, -1, 0f);
    }
}
