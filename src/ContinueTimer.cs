/*
 * Shows a countdown number as text, so 3 becomes "3".
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueTimer : MonoBehaviour
{
    public Text timer;


    public void UpdateTimer(float time)
    {

        timer.text = time.ToString();
    }
}
