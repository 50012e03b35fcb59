/*
 * Builds the game's whole scene from plain objects, runs it frame by frame, and turns host
 * commands into the taps and physics contacts the engine would deliver. The constructor clears the
 * Engine's static state and assembles every object under an inactive root, so no script wakes
 * before its fields are set. It wires GameEvents to their responses and keeps the button actions
 * as delegates, then activates the root and runs one frame. TapPlay, TapContinue and TapRestart
 * act only while Engine lists the button as running and it is interactable. Frame first hands each
 * newly reached gate to the player's OnTriggerEnter, then steps the Engine; Wait repeats Frame at
 * 60 frames per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the objects a scene of this game holds under an inactive root,
/// sets their fields as the inspector would, wires events and taps, runs frames and passes the
/// player's trigger contacts with gates.
/// </summary>
public class Scene
{
    /// <summary>
    /// Shared int assets; Ref wraps each in a reference to the live variable, so every script given
    /// the same asset sees the same value.
    /// </summary>
    public readonly IntVariable score, highscore, level, colorCount, currentColor;
    public readonly ColorRuntimeSet palette, currentColors;
    public readonly SoundRuntimeSet sounds, currentSounds;
    public readonly GameEvent validCollision, wrongCollision, colorChange, finishedAd;
    public readonly Material playerMaterial, playerFXMaterial, shadowMaterial, gateMaterial;
    public readonly GameObject menu, gameOver;
    public readonly PlayerCollider player;
    public readonly GateGenerator generator;
    public readonly HighscoreManager highscoreManager;
    public readonly UIManager ui;
    public readonly ColorSlider colorSlider;
    public readonly Slider slider;
    public readonly Button playButton, continueButton, restartButton;
    public readonly OneUseButton oneUseButton;
    public readonly Text scoreText, levelText, bestText, timerText;
    readonly Transform root;
    /// <summary>
    /// Gates already passed to OnTriggerEnter. Entries are never removed, but each Instantiate
    /// makes a new Gate object, so a fresh gate starts untouched.
    /// </summary>
    readonly HashSet<Gate> touched = new HashSet<Gate>();

    public Scene()
    {
        // Engine keeps objects, pending destroys, coroutines and time in static lists, so a second
        // Scene must clear them or it would also run the first one's objects.
        Engine.Clear();
        root = new GameObject("Scene").transform;
        // While the root is inactive, AddComponent attaches scripts without Awake or OnEnable, so
        // the fields set below are in place before any script runs.
        root.gameObject.SetActive(false);
        Transform prefabs = Make("Prefabs").transform;
        // Templates sit under this inactive parent so they never run; Instantiate copies each
        // one's own activeSelf, so clones placed under an active parent do run.
        prefabs.gameObject.SetActive(false);

        score = Asset<IntVariable>("Score");
        highscore = Asset<IntVariable>("Highscore");
        level = Asset<IntVariable>("Level");
        colorCount = Asset<IntVariable>("Color Count");
        colorCount.value = 4;
        currentColor = Asset<IntVariable>("Current Color");
        palette = Asset<ColorRuntimeSet>("Color Palette");
        sounds = Asset<SoundRuntimeSet>("Sound Palette");
        for (int i = 0; i < 12; i++)
        {
            // Twelve hues 30 degrees apart, each channel a cosine shifted about 2.1 radians (near
            // 120 degrees) from the next. For i = 0: r = 1, g = b ≈ 0.25; for i = 6: r = 0, g = b
            // ≈ 0.75. Sound i pairs with color i by index.
            double hue = i * Math.PI / 6;
            palette.items.Add(new Color((float)(0.5 + 0.5 * Math.Cos(hue)), (float)(0.5 + 0.5 * Math.Cos(hue - 2.1)), (float)(0.5 + 0.5 * Math.Cos(hue + 2.1))));
            sounds.items.Add(Asset<AudioClip>("Note " + i));
        }
        currentColors = Asset<ColorRuntimeSet>("Current Colors");
        currentSounds = Asset<SoundRuntimeSet>("Current Sounds");
        validCollision = Asset<GameEvent>("Valid Collision");
        wrongCollision = Asset<GameEvent>("Wrong Collision");
        colorChange = Asset<GameEvent>("Color Change");
        finishedAd = Asset<GameEvent>("Finished Ad");
        playerMaterial = Asset<Material>("Player");
        playerFXMaterial = Asset<Material>("Player FX");
        playerFXMaterial.SetColor("_TintColor", new Color(1, 1, 1, 0.5f));
        shadowMaterial = Asset<Material>("Shadow");
        gateMaterial = Asset<Material>("Gate");

        // The player at the origin.
        GameObject playerObject = Make("Player");
        playerObject.AddComponent<AudioSource>();
        player = playerObject.AddComponent<PlayerCollider>();
        player.validCollisionEvent = validCollision;
        player.wrongCollisionEvent = wrongCollision;
        player.sounds = currentSounds;
        player.currentColor = Ref(currentColor);
        // Rises from 0 to 1 at the curve's midpoint and back; with the linear stub curve, time
        // 0.25 gives 0.5.
        playerObject.AddComponent<Jump>().jumpCurve = new AnimationCurve((0, 0), (0.5f, 1), (1, 0));
        PlayerColor playerColor = playerObject.AddComponent<PlayerColor>();
        playerColor.playerMaterial = playerMaterial;
        playerColor.playerFXMaterial = playerFXMaterial;
        playerColor.colorPalette = currentColors;
        playerColor.currentColor = Ref(currentColor);
        playerColor.animator = playerObject.AddComponent<Animator>();
        playerColor.paintTrailFX = Make("Paint Trail", playerObject).AddComponent<ParticleSystem>();
        PlayerShadow shadow = playerObject.AddComponent<PlayerShadow>();
        shadow.shadow = Make("Shadow", playerObject).transform;
        shadow.shadowMaterial = shadowMaterial;
        CharacterAnimation playerAnimation = Animated(playerObject);

        // The generator and its gate prefab.
        GameObject gate = Make("Gate", prefabs.gameObject);
        Gate gateScript = gate.AddComponent<Gate>();
        gateScript.colorPalette = currentColors;
        gateScript.gateRenderer = gate.AddComponent<Renderer>();
        // Only assigned, never read, so the prefab keeps the shared Gate material; each clone
        // inherits that reference and makes its own copy on its first read.
        gateScript.gateRenderer.material = gateMaterial;
        Animated(gate).deathParticles.gameObject.AddComponent<ParticleSystemRenderer>().material = gateMaterial;
        // Frame looks up this collider; a gate whose collider is disabled never triggers.
        gate.AddComponent<BoxCollider>();
        GameObject generatorObject = Make("Gate Generator");
        generator = generatorObject.AddComponent<GateGenerator>();
        generator.gate = gate;
        generator.gateSizes = new List<GateSize> { new GateSize { radius = 2, distance = 5 }, new GateSize { radius = 3, distance = 6 }, new GateSize { radius = 2.5f, distance = 7 } };
        generator.gateByLevel = new IntReference { constantValue = 5 };
        generator.colorCount = Ref(colorCount);
        generator.speedUp = new FloatReference { constantValue = 1 };
        generator.level = Ref(level);
        generator.levelUpSound = Asset<AudioClip>("Level Up");
        generator.audioSource = generatorObject.AddComponent<AudioSource>();

        highscoreManager = Make("Highscore Manager").AddComponent<HighscoreManager>();
        highscoreManager.score = Ref(score);
        highscoreManager.highscore = Ref(highscore);

        // The UI: the menu and game-over screens, the color slider, the score, level and countdown.
        GameObject canvas = Make("Canvas");
        ui = canvas.AddComponent<UIManager>();
        menu = Make("Menu", canvas);
        gameOver = Make("Game Over", canvas);
        // Starts hidden so only the menu shows. The order in UIScreen matters: menu is element 0
        // and game over element 1.
        gameOver.SetActive(false);
        ui.UIScreen = new List<GameObject> { menu, gameOver };

        GameObject sliderObject = Make("Color Slider", canvas);
        slider = sliderObject.AddComponent<Slider>();
        colorSlider = sliderObject.AddComponent<ColorSlider>();
        colorSlider.colorPalette = palette;
        colorSlider.soundPalette = sounds;
        colorSlider.currentColorSet = currentColors;
        colorSlider.currentSoundSet = currentSounds;
        colorSlider.colorCount = Ref(colorCount);
        colorSlider.currentColor = Ref(currentColor);
        // Kept under the inactive Prefabs root so the swatch template itself never runs.
        colorSlider.colorPrefab = Make("Swatch", prefabs.gameObject).AddComponent<Image>();
        colorSlider.background = Make("Background", sliderObject).transform;
        colorSlider.onColorChange = colorChange;
        // Score gets no prefix and level gets Level; both texts start empty.
        scoreText = Counter("Score", canvas, score, "");
        levelText = Counter("Level", canvas, level, "Level ");
        colorSlider.UITexts = new List<Text> { scoreText, levelText };
        colorSlider.UIImages = new List<Image>();

        Text title = Label("Title", menu, "GATES");
        title.gameObject.AddComponent<OutlineGlitch>().colors = new List<Color> { new Color(1, 0, 0), new Color(0, 1, 1) };
        playButton = Make("Play", menu).AddComponent<Button>();

        TextColorFromMat overTitle = Make("Title", gameOver).AddComponent<TextColorFromMat>();
        overTitle.text = overTitle.gameObject.AddComponent<Text>();
        overTitle.text.text = "GAME OVER";
        overTitle.material = playerMaterial;
        bestText = Label("Best", gameOver, "");
        HighscoreText best = bestText.gameObject.AddComponent<HighscoreText>();
        best.textUI = bestText;
        best.intReference = Ref(score);
        best.highscore = Ref(highscore);
        best.prefixText = "BEST: ";
        GameObject continueObject = Make("Continue", gameOver);
        continueButton = continueObject.AddComponent<Button>();
        oneUseButton = continueObject.AddComponent<OneUseButton>();
        oneUseButton.button = continueButton;
        oneUseButton.buttonText = continueObject.AddComponent<Text>();
        oneUseButton.usedText = "CONTINUE USED";
        // The assignment chains right to left: the button's current text and unusedText get the
        // same string.
        oneUseButton.unusedText = oneUseButton.buttonText.text = "WATCH AD TO CONTINUE";
        Advertising advertising = continueObject.AddComponent<Advertising>();
        advertising.finishedAd = finishedAd;
        restartButton = Make("Restart", gameOver).AddComponent<Button>();

        ContinueTimer timer = Make("Continue Timer", canvas).AddComponent<ContinueTimer>();
        timerText = timer.timer = timer.gameObject.AddComponent<Text>();
        // Inactive, so activating the root skips it and the timer does not wake until something
        // activates it.
        timer.gameObject.SetActive(false);
        generator.continueTimer = timer;

        // Events, as the inspector wires them.
        On(playerObject, colorChange, playerColor.UpdatePlayerColor);
        On(highscoreManager.gameObject, validCollision, highscoreManager.AddPoint);
        // Both collision events share one Response, so PassedGate is wired to a right and a wrong
        // hit alike.
        GameEventsListener passed = generatorObject.AddComponent<GameEventsListener>();
        passed.Events = new List<GameEvent> { validCollision, wrongCollision };
        passed.Response = new UnityEvent();
        passed.Response.AddListener(generator.PassedGate);
        On(canvas, wrongCollision, () =>
        {
            generator.Pause();
            playerColor.Play(false);
            playerAnimation.Death();
            ui.ShowScreen(1);
        });
        On(canvas, finishedAd, () =>
        {
            oneUseButton.Use(true);
            ui.ShowScreen(1);
            playerAnimation.Birth();
            playerColor.Play(true);
            generator.PlayDelayed();
        });

        // Taps, as the inspector wires the buttons and the slider.
        Play = () =>
        {
            ui.ShowScreen(0);
            generator.Play();
            playerColor.Play(true);
        };
        // Continue only calls ShowAd; resuming is left to the finishedAd response above, the event
        // handed to Advertising.
        Continue = advertising.ShowAd;
        Restart = () =>
        {
            generator.Reset();
            highscoreManager.Reset();
            oneUseButton.Use(false);
            ui.ShowScreen(1);
            ui.ShowScreen(0);
            playerAnimation.Birth();
        };

        // Activation walks the tree depth first, each object's scripts before its children's,
        // sending Awake then OnEnable; the frame after it runs each Start and the first Update.
        root.gameObject.SetActive(true);
        Frame(1 / 60f);
    }

    /// <summary>
    /// Assigned once in the constructor above and run by the Tap methods.
    /// </summary>
    readonly Action Play, Continue, Restart;

    /// <summary>
    /// Each returns false and does nothing when the button is not tappable; Program ignores the
    /// result.
    /// </summary>
    public bool TapPlay() => Tap(playButton, Play);
    public bool TapContinue() => Tap(continueButton, Continue);
    public bool TapRestart() => Tap(restartButton, Restart);

    public void TapColor(int n)
    {
        // The value is set before UpdateSelectedColor runs, the order a slider's change event
        // would give.
        slider.value = n;
        colorSlider.UpdateSelectedColor();
    }

    /// <summary>The engine sends a click only to a button that shows and is interactable.</summary>
    static bool Tap(Button button, Action click)
    {
        // Running lists only components on objects active in the hierarchy, so a button whose
        // screen is hidden cannot be tapped.
        if (!Engine.Running<Button>().Contains(button) || !button.interactable) return false;
        click();
        return true;
    }

    /// <summary>The trigger contacts, as the engine's physics does before each frame: a gate's ring
    /// reaches the player once its distance in x and z reaches the gate's radius. Then the frame.</summary>
    public void Frame(float deltaTime)
    {
        foreach (Gate g in Engine.Running<Gate>())
        {
            BoxCollider c = g.GetComponent<BoxCollider>();
            // && stops early, so touched.Add runs only for an enabled gate that has reached the
            // player, marking it once. For example, with radius 2 and a gate 1.2 off in x and 1.6
            // in z, the distance is 2.0 and it triggers.
            if (c.enabled && Distance(g) >= g.gateSize.radius && touched.Add(g))
                player.OnTriggerEnter(c);
        }
        // Contacts are sent before Step, so their responses land before this frame's Updates.
        Engine.Step(deltaTime);
    }

    public void Wait(float seconds)
    {
        // Frames are 1/60 s and the count is rounded: 1.5 s runs 90 frames, while 0.005 s and any
        // negative time run none.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(1 / 60f);
    }

    public float Distance(Gate g)
    {
        // Height (y) is ignored, so a jump never changes the distance.
        Vector3 a = g.transform.position, b = player.transform.position;
        return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));
    }

    GameObject Make(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        // The implicit bool treats null and destroyed parents alike, placing the object under the
        // root.
        o.transform.parent = parent ? parent.transform : root;
        return o;
    }

    Text Label(string name, GameObject parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    Text Counter(string name, GameObject parent, IntVariable value, string prefix)
    {
        Text t = Label(name, parent, "");
        TextUpdate update = t.gameObject.AddComponent<TextUpdate>();
        update.textUI = t;
        update.intReference = Ref(value);
        update.prefixText = prefix;
        return t;
    }

    CharacterAnimation Animated(GameObject o)
    {
        CharacterAnimation a = o.AddComponent<CharacterAnimation>();
        a.birthParticles = Make("Birth", o).AddComponent<ParticleSystem>();
        a.deathParticles = Make("Death", o).AddComponent<ParticleSystem>();
        return a;
    }

    /// <summary>A listener on host that answers e with response, as the inspector wires one.</summary>
    public static void On(GameObject host, GameEvent e, Action response)
    {
        // A new listener per call, so one host may carry several, one per event.
        GameEventListener listener = host.AddComponent<GameEventListener>();
        listener.Event = e;
        listener.Response = new UnityEvent();
        listener.Response.AddListener(response);
    }

    /// <summary>
    /// Assets are plain objects with a name and no file behind them.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static IntReference Ref(IntVariable v) => new IntReference { useConstant = false, variable = v };
}
