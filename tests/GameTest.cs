// Each test starts the program afresh, as a new process would: the game's and the engine's static
// state back to its start, a temporary save folder, a fixed Random seed. It fails on any exception
// that a script threw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    // The static fields of the game and the engine with the values they start with.
    static readonly List<(FieldInfo field, object initial)> statics = new List<(FieldInfo, object)>();

    static GameTest()
    {
        foreach (Assembly assembly in new[] { typeof(GameController).Assembly, typeof(Engine).Assembly })
            foreach (Type type in assembly.GetTypes())
                if (!type.Name.Contains('<') && !type.IsGenericTypeDefinition)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            statics.Add((f, f.GetValue(null)));
    }

    // A field that started with an object gets a new one of its kind, as fresh as the first.
    protected GameTest()
    {
        foreach ((FieldInfo field, object initial) in statics)
            field.SetValue(null, initial == null || initial is ValueType || initial is string ? initial : Activator.CreateInstance(initial.GetType(), true));
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    protected static void Start(string scene)
    {
        Engine.LoadScene(scene);
    }

    // From the splash screen to the main menu.
    protected static void Launch()
    {
        Start("SplashScreen");
        Do("wait 3.6");
    }

    // A campaign battle of the stage, from the main menu.
    protected static void Campaign(int stage = 1)
    {
        Launch();
        PlayerGameData.current.stage = stage;
        Do("click Campaign", "wait 0.2");
    }

    protected void WriteSave(PlayerGameData data)
    {
        File.WriteAllText(Path.Combine(saveFolder, "playerSavedData.gd"), JsonUtility.ToJson(data));
    }

    protected PlayerGameData ReadSave()
    {
        return JsonUtility.FromJson<PlayerGameData>(File.ReadAllText(Path.Combine(saveFolder, "playerSavedData.gd")));
    }

    protected static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    protected static NodeController Node(string name)
    {
        return Find<NodeController>(name);
    }

    protected static Player Player(string name)
    {
        return Find<Player>(name);
    }

    protected static List<TroopsController> Troops(int team)
    {
        return Engine.ActiveObjects().ConvertAll(g => g.GetComponent<TroopsController>()).FindAll(t => t != null && t.team == team);
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
        Assert.Equal(0, Engine.errors);
    }
}
