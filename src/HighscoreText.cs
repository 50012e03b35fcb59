/*
 * While the score beats the stored best, shows "NEW HIGHSCORE: " with the score. Otherwise it
 * shows the stored best with the inherited prefix and suffix.
 */
using UnityEngine;

public class HighscoreText : TextUpdate
{
    public IntReference highscore;
    public string highscorePrefixText = "NEW HIGHSCORE: ";
    public string highscoreSuffixText = "!";

    void Update()
    {
        if (highscore.Value < intReference.Value)
        {
            textUI.text = highscorePrefixText + intReference.Value + highscoreSuffixText;
        }
        else
        {
            textUI.text = prefixText + highscore.Value + suffixText;
        }
    }
}
