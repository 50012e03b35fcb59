/*
 * Drives the color-picking slider. It copies colorCount evenly spaced colors and sounds from the
 * full palettes into the current sets and builds one swatch image per color. It then maps the
 * slider position to currentColor, recolors the listed UI and raises onColorChange. Update
 * rebuilds everything when colorCount changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ColorSlider : MonoBehaviour
{

    [Header("Sound and Color theme")]
    public ColorRuntimeSet colorPalette;
    public SoundRuntimeSet soundPalette;
    [Header("Current sound and colors")]
    public ColorRuntimeSet currentColorSet;
    public SoundRuntimeSet currentSoundSet;

    public IntReference colorCount;
    public IntReference currentColor;
    public Image colorPrefab;
    public Transform background;


    Slider slider;
    public GameEvent onColorChange;

    [Header("Update UI Color")]
    public List<Text> UITexts;
    public List<Image> UIImages;

    public List<Image> colorSprites = new List<Image>();


    void Start()
    {


        slider = GetComponent<Slider>();
        UpdateCurrentSets();
        RefreshSliderColor();
        UpdateUIColor();



    }
    /// <summary>
    /// colorCount can change elsewhere, for example on a level-up, so a size mismatch triggers a
    /// rebuild.
    /// </summary>
    void Update()
    {
        if (colorCount.Value != currentColorSet.items.Count)
        {
            UpdateCurrentSets();
            RefreshSliderColor();
        }
    }
    public void UpdateCurrentSets()
    {
        List<Color> colors = new List<Color>();
        List<AudioClip> sounds = new List<AudioClip>();
        for (int i = 0; i < colorCount.Value; i++)
        {
            // Spreads the picks evenly: a 12-color palette with colorCount 4 gives a step of 3 and
            // indices 0, 3, 6 and 9. The same index picks the sound, so the sound palette must
            // reach that index too.
            int index = (int)(i * (colorPalette.items.Count / (float)colorCount.Value));
            sounds.Add(soundPalette.items[index]);
            colors.Add(colorPalette.items[index]);

        }

        currentColorSet.items = colors;
        currentSoundSet.items = sounds;
    }
    void RefreshSliderColor()
    {
        slider.maxValue = colorCount.Value;
        foreach (Image i in colorSprites)
        {
            Destroy(i.gameObject);
        }
        colorSprites.Clear();

        foreach (Color c in currentColorSet.items)
        {

            Image colorSprite = Instantiate(colorPrefab, background);
            colorSprite.color = c;
            colorSprites.Add(colorSprite);

        }
        UpdateSelectedColor();
    }

    public void UpdateSelectedColor()
    {

        // Floors the slider value and caps it at the last index. With maxValue 4, a value of 4
        // maps to 3 and 2.7 maps to 2.
        int index = Mathf.Clamp(Mathf.FloorToInt(slider.value), 0, (int)(slider.maxValue - 1));
        currentColor.Value = index;
        UpdateUIColor();
        onColorChange.Raise();
    }

    public void UpdateUIColor()
    {

        foreach (Text t in UITexts)
        {

            t.color = currentColorSet.items[currentColor.Value];

        }
        foreach (Image i in UIImages)
        {
            i.color = currentColorSet.items[currentColor.Value];
        }
    }

}
