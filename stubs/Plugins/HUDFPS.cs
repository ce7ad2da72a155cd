// Stand-in for the HUDFPS debug component: counts the frames of each half second of real time and
// shows the frame rate in the screen's corner.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	float intervalStart;
	int frames;
	string rate = string.Empty;

	void Update()
	{
		frames++;
		float elapsed = Time.realtimeSinceStartup - intervalStart;
		if (elapsed >= 0.5f)
		{
			rate = (frames / elapsed).ToString("F1") + " FPS";
			intervalStart = Time.realtimeSinceStartup;
			frames = 0;
		}
	}

	void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 150, 25), rate);
	}
}
