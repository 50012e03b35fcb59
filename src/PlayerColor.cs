/*
 * Keeps the player's look in step with the selected color. UpdatePlayerColor copies the palette
 * entry at currentColor into the body and effect materials, and Play toggles the run animation and
 * the paint trail.
 */
using UnityEngine;

public class PlayerColor : MonoBehaviour
{
    public Material playerMaterial;
    public Material playerFXMaterial;
    public ColorRuntimeSet colorPalette;
    public IntReference currentColor;
    public Color playerColor = Color.white;
    public Animator animator;
    public ParticleSystem paintTrailFX;

    public void Play(bool state)
    {

        animator.SetBool("Run", state);
        if (state)
        {
            paintTrailFX.Play();
        }
        else
        {
            paintTrailFX.Stop();
        }
    }

    public void UpdatePlayerColor()
    {
        
        playerColor = colorPalette.items[currentColor.Value];
        playerMaterial.color = playerColor;
        // Only RGB is copied, so the effect material's existing tint alpha is kept.
        playerFXMaterial.SetColor("_TintColor", new Color(playerColor.r, playerColor.g, playerColor.b, playerFXMaterial.GetColor("_TintColor").a));

    }



}
