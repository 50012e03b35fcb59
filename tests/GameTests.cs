/*
 * Exercises the color-gate runner through a Scene object: each test taps the menu buttons and the
 * color slider, advances time in frames of 1/60 second, and asserts on gates, score, level, the
 * saved highscore, ads and visuals. The constructor empties PlayerPrefs, seeds Unity's Random with
 * 3 and captures Console output, so every test starts from the same state and can check played
 * sounds as "Sound: ..." lines. Coming, Meet and Pass build on one another: wait for a gate to
 * come close, choose a color, then run frames until the gate has gone by. Parallel runs are
 * disabled because the tests share static state such as PlayerPrefs, Random, Console and
 * Advertisement.outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the example does: the Scene's taps and frames, with a seeded Random.</summary>
public class GameTests
{
    readonly Scene scene;
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// Prefs and Random are reset before the Scene is built, so it starts with empty prefs and a
    /// fixed random sequence.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(3);
        Console.SetOut(console);
        scene = new Scene();
    }

    /// <summary>
    /// Converts frames to seconds at 60 per second, e.g. 60 frames is one second of scene.Wait.
    /// </summary>
    void Frames(int n) => scene.Wait(n / 60f);

    /// <summary>Runs frames until a gate is on its way to the player, and returns it.</summary>
    Gate Coming()
    {
        // Checks for at most 600 frames (ten seconds). A gate counts once its collider is still
        // enabled and it lies within its own gateSize.radius of the player. The check runs before
        // each frame, so a gate that is already close is returned without waiting.
        for (int i = 0; i < 600; i++, Frames(1))
            foreach (Gate g in Engine.Running<Gate>())
                if (g.GetComponent<BoxCollider>().enabled && scene.Distance(g) < g.gateSize.radius) return g;
        throw new Exception("no gate came");
    }

    /// <summary>Picks the color (its own, or another) and runs frames until the gate reaches the player.</summary>
    Gate Meet(bool ownColor)
    {
        Gate g = Coming();
        // For the wrong color it takes the next index, wrapping by the current color count; e.g.
        // gate color 3 of 4 colors gives 0.
        scene.TapColor(ownColor ? g.randomColor : (g.randomColor + 1) % scene.currentColors.items.Count);
        // Runs frames while the gate stays within its radius, capped at 600, then one extra frame
        // after it leaves.
        for (int i = 0; i < 600 && scene.Distance(g) < g.gateSize.radius; i++) Frames(1);
        Frames(1);
        return g;
    }

    Gate Pass() => Meet(true);

    [Fact]
    public void PlayStartsARunOfGatesAGapApart()
    {
        Assert.True(scene.TapPlay());
        Assert.False(scene.menu.activeSelf);
        Gate first = Coming();
        scene.TapColor(first.randomColor);
        int frames = 0;
        for (; frames < 600 && Engine.Running<Gate>().Count < 2; frames++) Frames(1);
        // At speed 6, a gap of distance d takes d/6 seconds; e.g. 12 units take 2 seconds, or 120
        // frames. The tolerance is two frames.
        Assert.Equal(first.gateSize.distance / 6, frames / 60f, 1 / 30f);
        // The first gate's distance grows by 6 units a second, so it must equal the elapsed frames
        // times 6/60.
        Assert.Equal(6 * frames / 60f, scene.Distance(first), 0.01);
        foreach (Gate g in Engine.Running<Gate>())
        {
            Assert.Equal(6, g.speed);
            Assert.Contains(g.gateSize, scene.generator.gateSizes);
            Assert.InRange(g.randomColor, 0, 3);
        }
    }

    [Fact]
    public void TheSliderChoosesTheColorOfThePlayerAndTheTexts()
    {
        // The four starting colors are every third palette entry: indices 0, 3, 6 and 9.
        Assert.Equal(new[] { 0, 3, 6, 9 }.Select(i => scene.palette.items[i]), scene.currentColors.items);
        scene.TapColor(2);
        Color c = scene.currentColors.items[2];
        Assert.Equal(2, scene.currentColor.value);
        Assert.Equal(c, scene.playerMaterial.color);
        Assert.Equal(c, scene.scoreText.color);
        Assert.Equal(c, scene.levelText.color);
        // The effect material gets the same color at half alpha through its _TintColor property.
        Assert.Equal(new Color(c.r, c.g, c.b, 0.5f), scene.playerFXMaterial.GetColor("_TintColor"));
        // An index past the four colors ends up as 3, the last index.
        scene.TapColor(4);
        Assert.Equal(3, scene.currentColor.value);
    }

    [Fact]
    public void PassingAGateOfOnesOwnColorScoresAndJumps()
    {
        scene.TapPlay();
        Gate g = Pass();
        Assert.Equal(1, scene.score.value);
        // The score value changes at once, but its text shows only after one more frame.
        Frames(1);
        Assert.Equal("1", scene.scoreText.text);
        Assert.Contains("Sound: " + scene.currentSounds.items[g.randomColor].name, console.ToString());
        Assert.False(g.GetComponent<BoxCollider>().enabled);
        Assert.True(scene.player.transform.position.y > 0);
        // The passed gate still exists 50 frames later and is gone 15 frames after that;
        // Assert.True(g) relies on Unity's bool conversion, which is false for a destroyed object.
        Frames(50);
        Assert.True(g);
        Frames(15);
        Assert.False(g);
        // Reads the private gates list by reflection to check that the destroyed gate was also
        // dropped from the generator's list.
        var gates = (List<Gate>)typeof(GateGenerator).GetField("gates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene.generator);
        Assert.DoesNotContain(g, gates);
        // After another second the jump has ended and the player is back at height 0.
        Frames(60);
        Assert.False(scene.player.GetComponent<Jump>().jump);
        Assert.Equal(0, scene.player.transform.position.y);
    }

    [Fact]
    public void AfterGateByLevelGatesTheLevelRises()
    {
        scene.TapPlay();
        // Four passes leave level 0 and the fifth raises it, so here a level takes five gates.
        for (int i = 0; i < 4; i++) Pass();
        Assert.Equal(0, scene.level.value);
        Gate last = Pass();
        Assert.Equal(1, scene.level.value);
        Assert.Equal(7, scene.generator.speed);
        // The gate already in play keeps speed 6; only gates coming after it get the new speed of
        // 7.
        Assert.Equal(6, last.speed);
        Assert.Equal(7, Coming().speed);
        // A level up adds a fifth color to the slider along with its sprite, and one frame later
        // five Image components are running.
        Assert.Equal(5, scene.currentColors.items.Count);
        Assert.Contains("Sound: Level Up", console.ToString());
        Assert.Equal(5, scene.colorSlider.colorSprites.Count);
        Frames(1);
        Assert.Equal(5, Engine.Running<UnityEngine.UI.Image>().Count);

        // With colorCount already at 12 and gatePassed set to 5, a frame must leave the count at
        // 12.
        scene.colorCount.value = 12;
        scene.generator.gatePassed = 5;
        Frames(1);
        Assert.Equal(12, scene.colorCount.value);
    }

    [Fact]
    public void AGateOfAnotherColorEndsTheRun()
    {
        scene.TapPlay();
        // A wrong color ends the run at once: no point, the game-over screen shown, the generator
        // stopped, and the run animation and paint trail off.
        Gate g = Meet(false);
        Assert.Equal(0, scene.score.value);
        Assert.True(scene.gameOver.activeSelf);
        Assert.False(scene.generator.play);
        Assert.False(scene.player.GetComponent<Animator>().GetBool("Run"));
        Assert.False(scene.player.GetComponent<PlayerColor>().paintTrailFX.isPlaying);
        float distance = scene.Distance(g);
        // During game over, 170 frames must not move the gate.
        Frames(170);
        Assert.Equal(distance, scene.Distance(g));
        Assert.True(g);
        string heard = console.ToString();
        // A second trigger with the same gate after game over must print nothing new and keep the
        // game-over screen.
        scene.player.OnTriggerEnter(g.GetComponent<BoxCollider>());
        Assert.Equal(heard, console.ToString());
        Assert.True(scene.gameOver.activeSelf);
        Frames(15);
        Assert.False(g);
    }

    [Fact]
    public void TheBestScoreIsSavedAndKept()
    {
        scene.TapPlay();
        Pass();
        Pass();
        // The highscore is saved to PlayerPrefs as each point is scored, before the run ends.
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
        Meet(false);
        Frames(1);
        // Beating the stored best shows NEW HIGHSCORE one frame after game over; a run that does
        // not beat it shows BEST instead.
        Assert.Equal("NEW HIGHSCORE: 2!", scene.bestText.text);
        Assert.True(scene.TapRestart());
        Assert.Equal(2, scene.highscore.value);
        scene.TapPlay();
        Pass();
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
        Meet(false);
        Frames(1);
        Assert.Equal("BEST: 2", scene.bestText.text);

        // A new HighscoreManager with clearPlayerPrefsOnStart is expected to read a highscore of 0
        // after its first frame, in spite of the constant 5.
        HighscoreManager cleared = new GameObject("Cleared").AddComponent<HighscoreManager>();
        cleared.clearPlayerPrefsOnStart = true;
        cleared.score = new IntReference();
        cleared.highscore = new IntReference { constantValue = 5 };
        Frames(1);
        Assert.Equal(0, cleared.highscore.Value);
    }

    [Fact]
    public void AFinishedAdBuysOneContinue()
    {
        scene.TapPlay();
        Meet(false);
        try
        {
            // Skipped and Failed ad outcomes must leave the game over and the continue button
            // usable.
            foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
            {
                Advertisement.outcome = result;
                scene.TapContinue();
                Assert.True(scene.gameOver.activeSelf);
                Assert.True(scene.continueButton.interactable);
            }
        }
        finally
        {
            // Resets the static outcome even when an assertion fails, so later tests still see
            // Finished.
            Advertisement.outcome = ShowResult.Finished;
        }
        Assert.True(scene.TapContinue());
        Assert.False(scene.gameOver.activeSelf);
        Assert.False(scene.continueButton.interactable);
        Assert.Equal("CONTINUE USED", scene.oneUseButton.buttonText.text);
        // The continue counts down 3, 2, 1, one second apart, with the generator still stopped;
        // play resumes after the third second and the timer hides.
        foreach (string shown in new[] { "3", "2", "1" })
        {
            Assert.Equal(shown, scene.timerText.text);
            Assert.False(scene.generator.play);
            Frames(60);
        }
        Assert.False(scene.timerText.gameObject.activeSelf);
        Assert.True(scene.generator.play);
        Meet(false);
        // Only one continue is allowed per run.
        Assert.False(scene.TapContinue());
    }

    [Fact]
    public void RestartBeginsANewRun()
    {
        scene.TapPlay();
        Pass();
        Meet(false);
        // The continue is spent before the second failure, so restart must reset a run whose
        // continue was used.
        scene.TapContinue();
        Frames(200);
        Meet(false);
        // Speed, color count and level are raised by hand, so the restart's reset to 6, 4 and 0
        // shows.
        scene.generator.speed = 8;
        scene.colorCount.value = 6;
        scene.level.value = 2;
        Assert.True(scene.TapRestart());
        Assert.Equal(6, scene.generator.speed);
        Assert.Equal(4, scene.colorCount.value);
        Assert.Equal(0, scene.level.value);
        Assert.Equal(0, scene.score.value);
        Assert.True(scene.continueButton.interactable);
        Assert.True(scene.menu.activeSelf);
        Assert.False(scene.gameOver.activeSelf);
        // After 61 frames no gates remain and the player's scale is back to 1.
        Frames(61);
        Assert.Empty(Engine.Running<Gate>());
        Assert.Equal(1, scene.player.transform.localScale.x);
    }

    [Fact]
    public void LooksFollowTheGame()
    {
        Transform player = scene.player.transform;
        player.position = new Vector3(0, 1, 0);
        Frames(1);
        // At height 1 the shadow's scale is 2 and its alpha 0.3; at height 4 the alpha drops to
        // 0.1.
        Assert.Equal(2, player.GetComponent<PlayerShadow>().shadow.localScale.x);
        Assert.Equal(0.3f, scene.shadowMaterial.GetColor("_TintColor").a, 3);
        player.position = new Vector3(0, 4, 0);
        Frames(1);
        Assert.Equal(0.1f, scene.shadowMaterial.GetColor("_TintColor").a, 3);

        // After 10 frames the x offset of the two UI Shadow components has changed and stays
        // within -5..5, and both share one y offset.
        var glitch = Engine.Running<UnityEngine.UI.Shadow>();
        Assert.Equal(2, glitch.Count);
        float before = glitch[0].effectDistance.x;
        Frames(10);
        Assert.NotEqual(before, glitch[0].effectDistance.x);
        Assert.InRange(glitch[0].effectDistance.x, -5, 5);
        Assert.Equal(glitch[0].effectDistance.y, glitch[1].effectDistance.y);

        scene.TapColor(1);
        scene.ui.ShowScreen(1);
        // The game-over text takes the player material's color, and a second ShowScreen(1) leaves
        // the game-over screen hidden.
        Assert.Equal(scene.playerMaterial.color, Engine.Running<TextColorFromMat>().Single().text.color);
        scene.ui.ShowScreen(1);
        Assert.False(scene.gameOver.activeSelf);
        scene.ui.ShowScreen(2);

        CharacterAnimation animation = player.GetComponent<CharacterAnimation>();
        // Death shrinks the player to scale 0 within 31 frames, and Birth grows it back to 1
        // within 61.
        animation.Death();
        Frames(31);
        Assert.Equal(0, player.localScale.x);
        animation.Birth();
        Frames(61);
        Assert.Equal(1, player.localScale.x);
    }

    [Fact]
    public void SharedValuesAndEvents()
    {
        // With useConstant false, Value reads and writes the shared variable; with a constant,
        // writes stay in the reference and the variable is left as it was.
        var shared = new IntReference { useConstant = false, variable = scene.score };
        var own = new IntReference { constantValue = 7, variable = scene.score };
        shared.Value = 4;
        own.Value = 9;
        Assert.Equal(4, scene.score.value);
        Assert.Equal(9, own.Value);
        Assert.Equal(4, shared.Value);

        scene.TapColor(1);
        GameObject player = scene.player.gameObject;
        // A color change made while the player is inactive is ignored, so the material keeps color
        // 1.
        player.SetActive(false);
        scene.TapColor(2);
        Assert.Equal(scene.currentColors.items[1], scene.playerMaterial.color);
        player.SetActive(true);
        scene.TapColor(3);
        Assert.Equal(scene.currentColors.items[3], scene.playerMaterial.color);

        // Each collision event, valid or wrong, counts one gate passed, which brings gatePassed to
        // 2.
        scene.validCollision.Raise();
        scene.wrongCollision.Raise();
        Assert.Equal(2, scene.generator.gatePassed);

        var onceObject = new GameObject("Once");
        onceObject.SetActive(false);
        // Subscribes while the object is inactive; the handler still runs once the object is
        // active, and the color change itself still applies.
        Scene.On(onceObject, scene.colorChange, () => onceObject.SetActive(false));
        onceObject.SetActive(true);
        scene.TapColor(0);
        Assert.False(onceObject.activeSelf);
        Assert.Equal(scene.currentColors.items[0], scene.playerMaterial.color);

        // Adding a color twice keeps one entry, and removing a color that is not in the set does
        // nothing.
        var set = new ColorRuntimeSet();
        set.Add(Color.white);
        set.Add(Color.white);
        set.Remove(new Color(0, 0, 0));
        Assert.Single(set.items);
        set.Remove(Color.white);
        Assert.Empty(set.items);
    }
}
