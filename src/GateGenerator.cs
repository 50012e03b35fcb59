/*
 * Spawns and paces gates while play is set. A countdown spawns a gate each time it runs out, up to
 * gateByLevel gates per level. Once that many have been passed, the level goes up, speed rises by
 * speedUp and one more color is added, up to 12. Each new gate gets a random yaw, a random size
 * and the current speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GateGenerator : MonoBehaviour
{

    public bool play = false;
    [Header("Gates infos")]
    public GameObject gate;
    public List<GateSize> gateSizes;
    float gateTimer;
    public int gateCreated;
    public int gatePassed;

    [Header("Level Up")]
    public IntReference gateByLevel;
    public IntReference colorCount;
    public float speed;
    public FloatReference speedUp;
    public IntReference level;
    public AudioClip levelUpSound;
    public ContinueTimer continueTimer;
    public AudioSource audioSource;


    List<Gate> gates = new List<Gate>();




    void Start()
    {
        Reset();
    }

    void Update()
    {
        if (play)
        {
            gateTimer -= Time.deltaTime;
            if (gateTimer <= 0)
            {
                // After a level's quota is spawned the timer stays at or below zero, so the next
                // gate appears on the first frame after the counters reset.
                if (gateCreated < gateByLevel.Value)
                    NewGate();
            }
            if (gatePassed >= gateByLevel.Value)
            {
                audioSource.PlayOneShot(levelUpSound);
                level.Value++;
                speed += speedUp.Value;
                // For example, 4 colors become 5, and at 12 the count stays at 12.
                colorCount.Value = Mathf.Clamp(colorCount.Value + 1,0, 12);
                gateCreated = 0;
                gatePassed = 0;
            }
        }
    }
    public void Play()
    {

        play = true;

    }
    public void Pause()
    {
        play = false;
    }


    public void PlayDelayed()
    {

        StartCoroutine(Coroutine_PlayDelayed());
    }
    /// <summary>
    /// Shows 3, 2 and 1 for about a second each, then hides the timer. Only after that does it set
    /// play, so gates resume after roughly three seconds.
    /// </summary>
    IEnumerator Coroutine_PlayDelayed()
    {

        continueTimer.gameObject.SetActive(true);
        continueTimer.UpdateTimer(3);
        yield return new WaitForSeconds(1);
        continueTimer.UpdateTimer(2);
        yield return new WaitForSeconds(1);
        continueTimer.UpdateTimer(1);
        yield return new WaitForSeconds(1);
        continueTimer.gameObject.SetActive(false);
        play = true;
    }

    public void Reset()
    {
        speed = 6;
        colorCount.Value = 4;
        gateCreated = 0;
        gatePassed = 0;
        level.Value = 0;

        foreach (Gate g in gates)
        {
            g.Death();
        }

    }

    public void NewGate()
    {
        GameObject g = Instantiate(gate, transform);
        g.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        Gate newGate = g.GetComponent<Gate>();
        newGate.gateGenerator = this;

        int size = Random.Range(0, gateSizes.Count);
        newGate.SetSize(gateSizes[size]);

        // Speed is copied when a gate spawns, so gates already moving keep their earlier speed
        // after a level-up.
        newGate.speed = speed;
        gateCreated++;
        gates.Add(newGate);
        // The next gate waits as long as this gate's spacing takes to cover at the current speed.
        // A distance of 5 at speed 6 gives about 0.83 seconds.
        gateTimer = gateSizes[size].distance / speed;
    }
    public void PassedGate()
    {
        gatePassed++;

    }

    public void RemoveGate(Gate g)
    {

        gates.Remove(g);
    }
}
