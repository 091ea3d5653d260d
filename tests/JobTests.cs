using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, through scene 0 as the example builds it and its commands.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Object.Destroy(GameObject.Find("BGSounds"));
        Commands.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    static string State(GameObject gameObject)
    {
        return string.Join("; ", gameObject.GetComponents<Component>());
    }

    static Controller Game
    {
        get { return Object.FindObjectsOfType<Controller>()[0]; }
    }

    static bool Listed(int i)
    {
        return Game.UIobj[i].activeSelf && Game.UIobj[i].GetComponent<Image>().enabled;
    }

    static void PlayLevel(int level)
    {
        Run("click Home.GoTo_SelectedLevel " + level, "wait 4");
    }

    /// <summary>
    /// Taps hidden object i at the point that its sprite's name gives.
    /// </summary>
    static void TapObject(int i)
    {
        string[] point = Game.obj[i].GetComponent<SpriteRenderer>().sprite.name.Split('x');
        Run($"tap {point[0]} {768 - int.Parse(point[1])}");
    }

    static void FindAll()
    {
        for (int i = 0; i < 10; i++)
        {
            TapObject(i);
        }
    }

    [Fact]
    public void Start_StoresDefaultsPlaysMusicAndAnimatesTitle()
    {
        Run("wait 4");
        Assert.Equal("yes", PlayerPrefs.GetString("LevelLock1"));
        Assert.Equal(5, PlayerPrefs.GetInt("Hint"));
        Assert.Equal("On", PlayerPrefs.GetString("Sound"));
        Assert.NotNull(GameObject.Find("SoundOn"));
        Assert.Null(GameObject.Find("SoundOff"));
        Assert.Contains("playing", State(GameObject.Find("BGSounds")));
        Assert.Contains("not played", State(GameObject.Find("Title1")));
        Run("wait 3");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Contains("played gameText1", State(GameObject.Find("Title" + i))));
    }
}
