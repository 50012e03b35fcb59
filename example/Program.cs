/*
 * Replays typed commands on one Scene and prints the visible state after each: play, continue and
 * restart become button taps, color sets the slider, and wait runs whole frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Plays the scene from typed lines: play, color N, wait SECONDS, continue, continue skip, restart.
if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
var scene = new Scene();
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "play": scene.TapPlay(); break;
        case "color" when words.Length == 2 && int.TryParse(words[1], out int n): scene.TapColor(n); break;
        case "wait" when words.Length == 2 && float.TryParse(words[1], out float s): scene.Wait(s); break;
        case "continue" when words.Length == 1 || words[1] == "skip":
            // Skipped holds for this tap only; Finished is put back so the next plain continue
            // finishes.
            if (words.Length == 2) Advertisement.outcome = ShowResult.Skipped;
            scene.TapContinue();
            Advertisement.outcome = ShowResult.Finished;
            break;
        case "restart": scene.TapRestart(); break;
        // An empty line also lands here, so words[0] below is never read on an empty array.
        default: Console.WriteLine("unknown: " + line); continue;
    }
    // A tap shows on the next frame.
    if (words[0] != "wait") scene.Frame(1 / 60f);
    Show();
}

// What a player would see: the screens, the texts on them, the player and the gates.
void Show()
{
    // With no screen active the player is in play, shown as game.
    Console.WriteLine("screens: " + string.Join(", ", scene.ui.UIScreen.Where(s => s.activeSelf).Select(s => s.name).DefaultIfEmpty("game")));
    Console.WriteLine("texts: " + string.Join(" | ", Engine.Running<Text>().Select(t => t.gameObject.name + " \"" + t.text + "\"")));
    if (scene.gameOver.activeSelf)
        Console.WriteLine("continue button: " + (scene.continueButton.interactable ? "can be tapped" : "cannot be tapped"));
    Console.WriteLine($"player: color {scene.currentColor.value}, height {scene.player.transform.position.y:0.00}; slider: {scene.colorSlider.colorSprites.Count} colors; speed {scene.generator.speed}");
    foreach (Gate g in Engine.Running<Gate>())
        Console.WriteLine($"gate: color {g.randomColor}, distance {scene.Distance(g):0.00}");
}
