/*
 * Adds one Shadow effect per listed color at Start. It then slides their offsets back and forth
 * diagonally over time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class OutlineGlitch : MonoBehaviour
{
    public List<Color> colors = new List<Color>();
    List<Shadow> shadows = new List<Shadow>();
    public float distance = 10;
    public float speed = 1;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < colors.Count; i++)
        {
            Shadow shadow = gameObject.AddComponent<Shadow>();
            shadow.effectColor = colors[i];
            shadows.Add(shadow);
        }
    }
    private void Update()
    {
        for (int i = 0; i < shadows.Count; i++)
        {
            Vector2 direction = new Vector2(1, 1);
            // PingPong runs from 0 to distance, and subtracting half of distance centers it. A
            // distance of 10 gives offsets from -5 to 5 on both axes.
            shadows[i].effectDistance = direction * (-distance * 0.5f + Mathf.PingPong(Time.time * speed, distance));
        }
    }
}
