/*
 * Drives the camera through a tutorial of zoom and pan steps. Two moving fingers animate the
 * orthographic size between 2.5 and 5.1 over half a second, and one finger drags the view. Every
 * move is clamped so the view stays inside the background's collider. Each finished step opens the
 * tutorial menu, and Update ignores input while that menu is shown. OnDisable advances the phase,
 * so the steps move on only when the component is disabled between them.
 */
using System.Collections;
using UnityEngine;

public class CameraZoomTutorial : MonoBehaviour
{

    private readonly float totalTime = 0.5f;
    //Script uses for show zoomed image in second time
    private const float minCameraSize = 2.5f;
    private const float maxCameraSize = 5.1f;
    private const float zoomFactor = 0.1f;
    public GameObject background;

    private BoxCollider2D boxCollider;
    private float elapsedTime;
    public GameControllerTutorial gameController;
    private bool isDragging;
    private bool isMidPointCalculated;
    private bool isMousePressed;
    private bool isStartZoomingIn;
    private bool isStartZoomingOut;
    private Camera linkedCamera;
    private Vector3 origin;
    private Vector3 difference;
    private Enums.TutorialPhases tutorialPhase = Enums.TutorialPhases.ZOOM_IN;
    void Start()
    {
        linkedCamera = GetComponent<Camera>();
        boxCollider = background.GetComponent<BoxCollider2D>();
        // Sizes the background collider to the camera's full starting view. orthographicSize is
        // half the view height, so a size of 2.5 on a 1920x1080 screen gives a box 5 high and
        // about 8.89 wide.
        float camHeight = linkedCamera.orthographicSize * 2;
        float camWidth = camHeight * Screen.width / Screen.height;

        boxCollider.size = new Vector2(camWidth, camHeight);
       
        Input.multiTouchEnabled = true;
        isMousePressed = isStartZoomingIn = isDragging = isStartZoomingOut = false;
      
    }

    void Update()
    {
        if (gameController.firstOtherRunElements.tutorialMenu.activeInHierarchy) return;
        if(tutorialPhase == Enums.TutorialPhases.ZOOM_IN || tutorialPhase == Enums.TutorialPhases.ZOOM_OUT)CheckForMultiTouch();
        else if (tutorialPhase == Enums.TutorialPhases.PAN) DragImage();
    }
    void DragImage()
    {
        // A press arms dragging; a release after a drag clears it and shows the tutorial menu,
        // which ends the PAN step.
        if (Input.GetMouseButtonDown(0))
        {
            isMousePressed = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if(isDragging)
            {
                isMousePressed = false;

                if (isDragging) gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
            }
        }

        // Panning needs exactly one moving touch and a camera size below maxCameraSize.
        if (Input.touchCount == 1 && isMousePressed && Input.GetTouch(0).phase == TouchPhase.Moved && linkedCamera.orthographicSize < maxCameraSize)
        {
            isDragging = true;
            // origin is the world point under the finger when the drag starts and difference is
            // the finger's offset from the camera now, so placing the camera at origin minus
            // difference keeps that point under the finger.
            difference = linkedCamera.ScreenToWorldPoint(Input.mousePosition) - linkedCamera.transform.position;
            if (!Variables.isMovingZoomedImage)
            {
                Variables.isMovingZoomedImage = true;
                origin = linkedCamera.ScreenToWorldPoint(Input.mousePosition);
            }
            if (Variables.isMovingZoomedImage)
            {
               
                linkedCamera.transform.position = origin - difference;
                float camSize = linkedCamera.orthographicSize;
                float camWidth = camSize * Screen.width / Screen.height;
                Vector3 pos = linkedCamera.transform.position;
                Bounds bounds = boxCollider.bounds;

                // camWidth is half the view width, size times aspect, so the camera centre stays
                // at least half a view from each collider edge.
                linkedCamera.transform.position = new Vector3(
                    Mathf.Clamp(pos.x, bounds.min.x + camWidth, bounds.max.x - camWidth),
                    Mathf.Clamp(pos.y, bounds.min.y + (camSize), bounds.max.y - camSize),
                    pos.z);

            }
        }
        else StartCoroutine(Wait());
       
    }
    void CheckForMultiTouch()
    {
        // A zoom starts only when both touches move, no zoom is running and the size sits exactly
        // at one limit: 2.5 grows to 5.1, and 5.1 shrinks to 2.5.
        if ((Input.touchCount == 2) && (Input.GetTouch(0).phase == TouchPhase.Moved) && (Input.GetTouch(1).phase == TouchPhase.Moved))
        {
            if (linkedCamera.orthographicSize == minCameraSize && !isStartZoomingOut && !isStartZoomingIn)
            {
                isStartZoomingIn = true;
                StartCoroutine(ZoomIn());

            }
            else if (linkedCamera.orthographicSize == maxCameraSize && !isStartZoomingIn && !isStartZoomingOut)
            {
                isStartZoomingOut = true;
                StartCoroutine(ZoomOut());
            }
        }
        else if (Input.touchCount == 2)
        {
            // When either finger lifts or its touch is cancelled, Wait clears the zoom and drag
            // flags once every touch is gone.
            if ((Input.GetTouch(0).phase == TouchPhase.Ended) || (Input.GetTouch(0).phase == TouchPhase.Canceled) || (Input.GetTouch(1).phase == TouchPhase.Ended) || (Input.GetTouch(1).phase == TouchPhase.Canceled))
            {
                StartCoroutine(Wait());
            }
        }

    }
    private IEnumerator ZoomIn()
    {
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            // Lerp starts from the current size each frame, so the change eases out. With a 0.1 s
            // frame, t is 0.2 and 2.5 becomes 3.02; once t reaches 1 the result is the target
            // size.
            float newCameraSize = Mathf.Lerp(linkedCamera.orthographicSize, maxCameraSize, elapsedTime / totalTime);

            if (linkedCamera.orthographicSize < maxCameraSize)
            {
                linkedCamera.orthographicSize = newCameraSize;
                float camSize = linkedCamera.orthographicSize;
                float camWidth = camSize * Screen.width / Screen.height;
                Vector3 pos = linkedCamera.transform.position;
                Bounds bounds = boxCollider.bounds;

                // The clamp is redone each frame because a larger view leaves the centre less room
                // inside the bounds.
                linkedCamera.transform.position = new Vector3(
                    Mathf.Clamp(pos.x, bounds.min.x + camWidth, bounds.max.x - camWidth),
                    Mathf.Clamp(pos.y, bounds.min.y + (camSize), bounds.max.y - camSize),
                    pos.z);

                
            }

            yield return null;
        }
        elapsedTime = 0.0f;
        isStartZoomingIn = false;
        gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
    }
    IEnumerator ZoomOut()
    {
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float newCameraSize = Mathf.Lerp(linkedCamera.orthographicSize, minCameraSize, elapsedTime / totalTime);

            if (linkedCamera.orthographicSize > minCameraSize)
            {
                linkedCamera.orthographicSize = newCameraSize;
                float camSize = linkedCamera.orthographicSize;
                float camWidth = camSize * Screen.width / Screen.height;
                Vector3 pos = linkedCamera.transform.position;
                Bounds bounds = boxCollider.bounds;

                linkedCamera.transform.position = new Vector3(
                    Mathf.Clamp(pos.x, bounds.min.x + camWidth, bounds.max.x - camWidth),
                    Mathf.Clamp(pos.y, bounds.min.y + camSize, bounds.max.y - camSize),
                    pos.z);
            }
            yield return null;
        }
        elapsedTime = 0.0f;
        isStartZoomingOut = false;
        gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
    }
    private IEnumerator Wait()
    {
        // Keeps the zoom and drag flags set until every finger is off the screen, then clears them
        // together.
        while (Input.touchCount > 0)
        {
            yield return null;
        }
        isStartZoomingIn = isDragging = isStartZoomingOut = false;
    }

    void OnDisable()
    {
        // Each disable moves to the next phase of the cycle ZOOM_IN, PAN, ZOOM_OUT and back; any
        // other value restarts at ZOOM_IN.
        switch (tutorialPhase)
        {
            case Enums.TutorialPhases.ZOOM_IN:
                tutorialPhase = Enums.TutorialPhases.PAN;
                break;
            case Enums.TutorialPhases.PAN:
                tutorialPhase = Enums.TutorialPhases.ZOOM_OUT;
                break;
            case Enums.TutorialPhases.ZOOM_OUT:
                tutorialPhase = Enums.TutorialPhases.ZOOM_IN;
                break;
            default:
                tutorialPhase = Enums.TutorialPhases.ZOOM_IN;
                break;
        }
    }
}
