/*
 * GateSize pairs a gate radius with the spacing distance used for timing. A Gate moves forward
 * while its generator plays and takes a random palette color on Awake. On Death it disables its
 * collider, shrinks and is destroyed a second later, and it leaves the generator's list when
 * destroyed.
 */
using UnityEngine;

[System.Serializable]
public class GateSize
{

    public float radius = 1;
    public float distance = 5;
}
public class Gate : MonoBehaviour
{
    public GateGenerator gateGenerator;
    public GateSize gateSize;
    public ColorRuntimeSet colorPalette;
    public Renderer gateRenderer;

    public int randomColor;

    public float speed;
    Transform trans;
    CharacterAnimation charAnimation;

    void Awake()
    {      
        charAnimation = GetComponent<CharacterAnimation>();
        trans = transform;
        Init();
    }
    void Update()
    {
        if (gateGenerator.play)
            trans.Translate(Vector3.forward * Time.deltaTime * speed);
    }
    public void Init()
    {
        SetRandomColor(Random.Range(0,colorPalette.items.Count));

    }
    public void SetSize(GateSize size)
    {
        gateSize = size;
        // A radius of 1.5 gives an X and Z scale of 3 and keeps the current height.
        trans.localScale = new Vector3(size.radius * 2, trans.localScale.y, size.radius * 2);
    }
    public void SetRandomColor(int color)
    {
        randomColor = color;
        Color gateColor = colorPalette.items[color];
        gateRenderer.material.color = gateColor;
        // Tints the death particles to the gate's color with full alpha.
        charAnimation.deathParticles.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color(gateColor.r,gateColor.g,gateColor.b));

    }

    public void Death()
    {
        // Disabling the collider stops the player from triggering this gate again while it
        // shrinks.
        GetComponent<BoxCollider>().enabled = false;
        charAnimation.Death();
        // Removal only happens in OnDestroy. The one-second delay lets the shrink finish and keeps
        // GateGenerator.Reset from changing its list while it loops over it.
        Destroy(gameObject,1);
    }
    private void OnDestroy()
    {
        gateGenerator.RemoveGate(this);
    }
}
