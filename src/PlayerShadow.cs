using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
    public Transform shadow;
    public Material shadowMaterial;
    public Color shadowColor;
    public float alphaMin = 0.1f;
    public float alphaMax = 0.5f;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The shadow sits at the world origin and grows with height: scale 1 at y 0, scale 2 at y
        // 1.
        shadow.position = new Vector3(0, 0, 0);
        shadow.localScale = new Vector3(1, 1, 1) * (transform.position.y + 1);
        // Alpha fades from alphaMax at y 0 to alphaMin at y 2. Lerp clamps above that.
        float alpha = Mathf.Lerp(alphaMax, alphaMin, transform.position.y * 0.5f);
        shadowColor.a = alpha;
        shadowMaterial.SetColor("_TintColor", shadowColor);
    }
}
