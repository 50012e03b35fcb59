/*
 * Counts the score and stores a new best in PlayerPrefs under "HighScore". highscore is reloaded
 * from there only in Reset, so during a run it keeps the best from before that run.
 */
using UnityEngine;

public class HighscoreManager : MonoBehaviour
{
    public bool clearPlayerPrefsOnStart;
    public IntReference score;
    public IntReference highscore;

    void Start()
    {
        if (clearPlayerPrefsOnStart)
        {

            // Deletes every saved preference, not only the high score.
            PlayerPrefs.DeleteAll();
        }
        Reset();


    }
    public void AddPoint()
    {
        score.Value++;

        if (highscore.Value < score.Value)
        {
            PlayerPrefs.SetInt("HighScore", score.Value);
        }

    }

    public void Reset()
    {
        score.Value = 0;
        highscore.Value = PlayerPrefs.GetInt("HighScore");

    }

}
