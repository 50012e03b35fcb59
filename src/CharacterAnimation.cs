/*
 * Plays grow-in and shrink-out effects. Birth and Death start a scaling coroutine toward 1 or 0
 * and play the matching particle system, while Run does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    public ParticleSystem birthParticles;
    public ParticleSystem deathParticles;

    public float birthDuration = 1f;
    public float deathDuration = 0.5f;

    public void Birth()
    {
        StartCoroutine(Scale(1, birthDuration));
        birthParticles.Play();
    }

    public void Run()
    {

    }
    public void Death()
    {
        StartCoroutine(Scale(0, deathDuration));
        deathParticles.Play();
    }

    /// <summary>
    /// Each step lerps from the current scale toward the target by timer/duration, so the change is
    /// front-loaded. Once timer reaches duration the factor is 1 and the scale lands exactly on the
    /// target. With duration 0.5 and 0.1 s frames, the factors are 0.2, 0.4 … 1.0.
    /// </summary>
    IEnumerator Scale(int targetScale, float duration)
    {
        float timer = 0;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(targetScale, targetScale, targetScale), timer / duration);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
