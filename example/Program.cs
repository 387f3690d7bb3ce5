/*
 * Drives the game from standard input as a text script: Main loads the Start scene, then runs each
 * non-blank line as a burst of frames through Play and prints one Status summary line after it.
 * Play sets the inputs held for the whole burst. Status reads the HUD texts, both thieves, and the
 * counts of cops and jewels among the live objects.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("Start");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
            {
                Play(line);
                Console.WriteLine(Status());
            }
        }
    }

    /// <summary>
    /// A line such as "30 Horizontal=-1 Fire" holds Horizontal at -1 and Fire at 1 for 30 frames.
    /// Held inputs are cleared first, so they last only for their own line, and the frame loop
    /// stops early once the game quits.
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.held.Clear();
        foreach (var word in words.Skip(1))
        {
            var pair = word.Split('=');
            Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
        }
        for (var frame = int.Parse(words[0]); frame > 0 && !Engine.quit; frame--)
        {
            Engine.Step();
        }
    }

    static string Status()
    {
        var texts = new[] { "Score-ThiefA", "Score-ThiefB", "Timer-Text", "GameOver-Text", "ScoreTotal-ThiefA", "ScoreTotal-ThiefB" }
            .Select(name => name + "=\"" + ((Text)GameObject.Find(name).GetComponent(typeof(Text))).text.Replace("\n", "|") + "\"");
        var thieves = new[] { "Jewel_Thief_A", "Jewel_Thief_B" }
            .Select(name => (PlayerMovement)GameObject.Find(name).GetComponent(typeof(PlayerMovement)))
            .Select(t => FormattableString.Invariant($"{t.gameObject.name[^1]} x={t.transform.position.x:0.00} y={t.transform.position.y:0.00} {t.direction} jewelCount={t.jewelCount} storedScore={t.storedScore} hit={t.hit} invincible={t.invincible}"));
        var cops = Engine.objects.Count(o => o.GetComponent(typeof(CopDogScript)));
        var jewels = Engine.objects.Count(o => o.tag == "Jewel");
        return FormattableString.Invariant($"{Application.loadedLevelName} t={Time.time:0.00} {string.Join(" ", texts)} | {string.Join(" | ", thieves)} | cops={cops} jewels={jewels}");
    }
}
