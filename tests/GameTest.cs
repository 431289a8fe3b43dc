using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the stand-in player afresh, with its own saved settings file.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected StandInPlayer player;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        player = new StandInPlayer(output);
    }

    public void Dispose()
    {
        player.Command("quit");
        File.Delete(prefs);
    }

    protected void Start(params string[] args) => player = new StandInPlayer(output, args);

    // Runs the commands; returns what they printed.
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) player.Command(command);
        return output.ToString().Substring(from);
    }

    protected static string LastScreen(string printed) => printed.Substring(printed.LastIndexOf("-- screen"));

    protected record Actor(string Name, float X, float Z, float Facing, string State);

    protected static List<Actor> Actors(string printed) =>
        Regex.Matches(LastScreen(printed), @"^(\S+) at \(([-\d.]+), [-\d.]+, ([-\d.]+)\) facing (\d+) (\S*)$", RegexOptions.Multiline)
            .Select(m => new Actor(m.Groups[1].Value, F(m.Groups[2].Value), F(m.Groups[3].Value), F(m.Groups[4].Value), m.Groups[5].Value)).ToList();

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The turn in degrees from the player's facing to the enemy.
    protected static double Turn(Actor enemy, Actor me) => (Math.Atan2(enemy.X, enemy.Z) * 180 / Math.PI - me.Facing + 540) % 360 - 180;

    // Drags on TouchUI until the player faces the enemy, as a person would.
    protected string AimAt(Actor enemy, Actor me) =>
        Run(string.Format(CultureInfo.InvariantCulture, "drag {0:0.0} TouchUI", Turn(enemy, me) / 360 * 1920));
}
