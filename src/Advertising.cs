/*
 * Shows a rewarded video through Unity Ads and reacts to how it ended. ShowAd registers
 * HandleShowResult as the callback, and only a fully watched video raises finishedAd for other
 * listeners.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Advertising : MonoBehaviour
{
    public GameEvent finishedAd;

    public string placementId = "rewardedVideo";

    void Start()
    {
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(placementId, options);
    }

    /// <summary>
    /// The ads library calls this once the video closes. Skipped and failed results are only
    /// logged, so no reward event goes out for them.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            finishedAd.Raise();

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
