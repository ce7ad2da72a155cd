/*
 * Zooms and pans the level camera with CameraZoomTutorial's rules, without the tutorial's steps.
 * SetCameraZoom shows the whole picture: size 5.1, the camera on the background and the
 * background's collider sized to the view. Two moving fingers animate the orthographic size to
 * the other limit, 2.5 or 5.1, over half a second, and one moving finger drags the view while it
 * is zoomed in. Every move is clamped so the view stays inside the background's collider.
 * Variables.isZooming and isMovingZoomedImage stay set until every finger is off the screen, so
 * the touch that ends a zoom or a drag finds no object.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	private readonly float totalTime = 0.5f;
	private const float minCameraSize = 2.5f;
	private const float maxCameraSize = 5.1f;
	public GameObject background;

	private BoxCollider2D boxCollider;
	private Camera linkedCamera;
	private bool isZoomRunning;
	private Vector3 origin;

	public void SetCameraZoom()
	{
		linkedCamera = GetComponent<Camera>();
		boxCollider = background.GetComponent<BoxCollider2D>();
		linkedCamera.orthographicSize = maxCameraSize;
		Vector3 center = background.transform.position;
		transform.position = new Vector3(center.x, center.y, transform.position.z);
		float camHeight = maxCameraSize * 2;
		boxCollider.size = new Vector2(camHeight * Screen.width / Screen.height, camHeight);
		Input.multiTouchEnabled = true;
		Variables.isZooming = Variables.isZoomedIn = Variables.isMovingZoomedImage = false;
	}

	// A zoom-out asked for while a zoom runs starts none.
	public void StartZoomingOut(Action onZoomedOut)
	{
		if (!isZoomRunning)
		{
			StartCoroutine(Zoom(maxCameraSize, onZoomedOut));
		}
	}

	void Update()
	{
		if (Input.touchCount == 0 && !isZoomRunning)
		{
			Variables.isZooming = Variables.isMovingZoomedImage = false;
		}
		if (!Variables.startGame || boxCollider == null || Variables.isZooming) return;

		// A zoom starts when both touches move and goes to the other limit: 5.1 shrinks to 2.5,
		// which zooms in, and 2.5 grows back to 5.1.
		if (Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
		{
			StartCoroutine(Zoom(linkedCamera.orthographicSize == maxCameraSize ? minCameraSize : maxCameraSize, null));
		}
		else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved && linkedCamera.orthographicSize < maxCameraSize)
		{
			// origin is the world point under the finger when the drag starts; placing the camera
			// at origin minus the finger's offset from the camera keeps that point under the
			// finger.
			Vector3 point = linkedCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			if (!Variables.isMovingZoomedImage)
			{
				Variables.isMovingZoomedImage = true;
				origin = point;
			}
			transform.position = origin - (point - transform.position);
			KeepViewInsideBackground();
		}
	}

	private IEnumerator Zoom(float cameraSize, Action onZoomed)
	{
		isZoomRunning = Variables.isZooming = true;
		for (float elapsedTime = 0f; elapsedTime < totalTime; )
		{
			elapsedTime += Time.deltaTime;
			// Lerp starts from the current size each frame, so the change eases out; once the
			// time is up the size is the target.
			linkedCamera.orthographicSize = Mathf.Lerp(linkedCamera.orthographicSize, cameraSize, elapsedTime / totalTime);
			KeepViewInsideBackground();
			yield return null;
		}
		isZoomRunning = false;
		Variables.isZoomedIn = cameraSize == minCameraSize;
		if (onZoomed != null)
		{
			onZoomed();
		}
	}

	// camWidth is half the view width, size times aspect, so the camera centre stays at least
	// half a view from each collider edge.
	private void KeepViewInsideBackground()
	{
		float camSize = linkedCamera.orthographicSize;
		float camWidth = camSize * Screen.width / Screen.height;
		Vector3 pos = transform.position;
		Bounds bounds = boxCollider.bounds;
		transform.position = new Vector3(
			Mathf.Clamp(pos.x, bounds.min.x + camWidth, bounds.max.x - camWidth),
			Mathf.Clamp(pos.y, bounds.min.y + camSize, bounds.max.y - camSize),
			pos.z);
	}
}
