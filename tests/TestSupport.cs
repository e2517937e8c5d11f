using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty save folder for each test; the engine's state is global.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Engine.Reset();
        Debug.logEnabled = false;
        Directory.CreateDirectory(SaveFolder);
        Application.persistentDataPath = SaveFolder;
    }

    /// <summary>Reads the save folder in a fresh engine, as the next launch does.</summary>
    protected void LoadSaved()
    {
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        new GameObject("GameManager").AddComponent<GameManager>();
        UserDataHelper.LoadData();
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
