/*
 * Inspector group holding references to the camera-zoom, high-score and penalty-pause scripts.
 */
using UnityEngine;

[System.Serializable]
public class Scripts
{
	public CameraZoom cameraZoomScript;
	public HighScoreMenu highScoreScript;
	public PenaltyPauseMenu penaltyPauseMenuScript;
}
