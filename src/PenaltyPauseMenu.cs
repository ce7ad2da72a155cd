/*
 * Runs a five-second penalty countdown. Start stops the ticking clock and starts a coroutine that
 * switches to menu music, sets the shared pause flags and resets the counter. From then on Update
 * counts down every frame while Variables.penaltyPauseOn is set, and at zero it swaps the digits
 * for the continue button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class PenaltyPauseMenu : MonoBehaviour
{
    public GameObject penaltyContinueButton;
    public GameObject numbers;
    private float timeForPenaltyFloat;
    private int timeForPenaltyInt;
    public Text timeForPenaltyText;
    void Start()
    {
        //If the clock is running stop it
        if (SoundManager.Instance.soundClock.isPlaying) SoundManager.Instance.ClockPlayStop();
        StartCoroutine(PenaltyPauseMenuStart(this.gameObject));
    }
    IEnumerator PenaltyPauseMenuStart(GameObject penaltyPauseMenu)
    {
        while (!penaltyPauseMenu.activeSelf) yield return null;
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        Variables.startGame = false;
        Variables.pauseOn = false;
        Variables.penaltyPauseOn = true;
        if (penaltyContinueButton.activeSelf)penaltyContinueButton.SetActive(false);
        if (!numbers.activeSelf) numbers.SetActive(true);
        timeForPenaltyFloat = 5.0f;
        timeForPenaltyInt = 5;
    }
    void Update()
    {
        if (Variables.penaltyPauseOn) ManagePenaltyWindow();
    }
    void ManagePenaltyWindow()
    {
        if (timeForPenaltyFloat > 0.0f)
        {
            timeForPenaltyFloat = timeForPenaltyFloat - Time.deltaTime;
            // The cast truncates toward zero, so 4.98 left after the first frame shows as 4, and 0
            // stays on screen for the whole last second.
            timeForPenaltyInt = (int)timeForPenaltyFloat;
            timeForPenaltyText.text = timeForPenaltyInt.ToString();
        }
        else
        {
            numbers.SetActive(false);
            penaltyContinueButton.SetActive(true);
        }
    }
}
