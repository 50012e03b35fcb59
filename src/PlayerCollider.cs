/*
 * Handles the player touching a gate and plays the sound for the gate's color. On a color match it
 * kills the gate, starts a jump and raises validCollisionEvent. On a mismatch it destroys the gate
 * after three seconds and raises wrongCollisionEvent.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    public GameEvent validCollisionEvent;
    public GameEvent wrongCollisionEvent;
    public SoundRuntimeSet sounds;
    public IntReference currentColor;

    public AudioSource audioSource;
    GameObject lastHitObj;


    public void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Gate>())
        {
            Gate g = other.GetComponent<Gate>();

            // Because the last gate hit is remembered, repeated trigger entries from that same
            // gate are ignored.
            if (other.gameObject != lastHitObj)

            {
                lastHitObj = other.gameObject;
                audioSource.PlayOneShot(sounds.items[Mathf.Clamp(g.randomColor,0,sounds.items.Count)]);
                if (currentColor.Value == g.randomColor)
                {

                    float dis = transform.position.z - other.transform.position.z;

                    g.Death();
                    // The jump lasts as long as covering the gate spacing plus the player's offset
                    // at this gate's speed. An offset of 0.5, a distance of 5 and a speed of 6
                    // give about 0.92 seconds.
                    GetComponent<Jump>().StartJump((dis + g.gateSize.distance) / g.speed);
                    validCollisionEvent.Raise();

                }
                else
                {
                    Destroy(other.gameObject, 3);
                    wrongCollisionEvent.Raise();
                }
            }
        }
    }
}
