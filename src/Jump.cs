/*
 * Moves the object vertically along jumpCurve. StartJump sets the duration and height, and Update
 * sets the y position from the curve until the timer reaches the duration.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{

    public AnimationCurve jumpCurve;
    public float jumpHeight = 10;
    public bool jump = false;
    public float jumpDuration = 0;
    public float jumpTimer = 0f;
    float currentJumpHeight;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (jump)
        {
            jumpTimer += Time.deltaTime;
            float curve = jumpCurve.Evaluate(jumpTimer / jumpDuration);
            curve *= currentJumpHeight;
            // The y position comes straight from the curve and is not added to the previous
            // height.
            transform.position = new Vector3(transform.position.x, curve, transform.position.z);
        }
        if (jumpTimer >= jumpDuration)
        {

            jump = false;
        }

    }
    public void StartJump(float duration)
    {
        jump = true;
        jumpDuration = duration;
        jumpTimer = 0;
        // Longer jumps go higher: jumpHeight 10 with a duration of 0.5 scales the curve's output
        // by 5.
        currentJumpHeight = jumpHeight * duration;
    }
}
