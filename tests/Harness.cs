/*
 * Base for the test classes: each test loads a scene fresh and calls Engine.Frame once. It sends
 * input lines through Program.Play, and reads what Debug and the Wwise stub printed from a
 * captured console, which Dispose restores.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and drives them with the host's input lines; collects what was printed.</summary>
public abstract class Harness : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Harness(string scene = "Prinodex")
    {
        // Console.Out is process-wide, which is why the assembly turns off parallel test runs.
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Application.quitRequested = false;
        Input.Hold();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public void Dispose() { Debug.Flush(); Console.SetOut(console); }

    protected static void Play(params string[] lines) { foreach (var l in lines) Assert.True(Program.Play(l), l); }
    protected string Log { get { Debug.Flush(); return output.ToString(); } }
    /// <summary>
    /// The what is a regex fragment, and a line ending "(x3)" counts as three; the end anchor keeps
    /// Jump on Player from also matching Jump on PlayerBody.
    /// </summary>
    protected int Posts(string what) => Regex.Matches(Log, $@"\[Wwise\] Post {what}(?: \(x(\d+)\))?\r?$", RegexOptions.Multiline)
        .Sum(m => m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 1);

    protected static T Find<T>(string name = null) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
    protected static GameObject Go(string name) => Find<Transform>(name)?.gameObject;
    protected static PlayerController Player => Find<PlayerController>();
    protected static void PutPlayer(float x, float y = 0.5f) => Player.transform.position = new Vector3(x, y, 0);
}
