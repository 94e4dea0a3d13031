using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new world with the example's scenes, and reads what the phone prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter phone = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Host.Reset();
        typeof(TheGame).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Screen.SetResolution(2208, 1080, true);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Console.SetOut(phone);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>What the phone printed since the last call.</summary>
    protected string Phone()
    {
        string said = phone.ToString();
        phone.GetStringBuilder().Clear();
        return said;
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Program.Wait(0.05f);
    }

    protected static void Wait(float seconds) { Program.Wait(seconds); }

    protected static void Click(string path, string method, string arg = null) { Program.Click(path, method, arg); }

    protected static bool Active(string path) { return Program.Find(path).activeInHierarchy; }

    protected static string Label(string path)
    {
        GameObject go = Program.Find(path);
        return go.GetComponent<Text>() ? go.GetComponent<Text>().text : go.GetComponent<TextMeshProUGUI>().text;
    }

    protected static int Coins
    {
        get { return PlayerPrefs.GetInt("CoinCount"); }
        set { PlayerPrefs.SetInt("CoinCount", value); }
    }

    protected static Transform Hero { get { return GameObject.FindWithTag("Player").transform; } }

    protected static void Touch(bool down)
    {
        Lean.Touch.LeanTouch.Fingers.Clear();
        if (down)
        {
            Lean.Touch.LeanTouch.Fingers.Add(new Lean.Touch.LeanFinger());
        }
    }

    /// <summary>Starts level num from level select, past the guide unless told otherwise.</summary>
    protected static void StartLevel(int num, bool guideDone = true)
    {
        PlayerPrefs.SetInt("KeyGameGuide", guideDone ? 1 : 0);
        PlayerPrefs.SetInt(Scenes.Levels[num], 1);
        Load("GameLevelSelectScene");
        Click("Canvas", "OnStartGameBySceneName", num.ToString());
        Wait(1);
    }

    /// <summary>Walks the hero to x (teleport), then lets a frame run.</summary>
    protected static void Put(float x)
    {
        Hero.position = new Vector3(x, 0, 0);
        Host.Step();
    }

    /// <summary>Dies at the closed gate, after reaching the save point first if asked.</summary>
    protected static void DieAtGate(bool passSavePoint)
    {
        Touch(false);
        if (passSavePoint)
        {
            Put(20);
        }
        Put(10);
        Wait(2.1f);
    }
}
