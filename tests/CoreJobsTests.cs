using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreJobsTests : EngineTest
{
    private static GameManager NewGameManager()
    {
        return new GameObject("GameManager").AddComponent<GameManager>();
    }

    [Fact]
    public void ProgressIsSavedAndLoadedInAFreshEngine()
    {
        NewGameManager();
        UserDataHelper.LoadData();
        Assert.True(File.Exists(Path.Combine(SaveFolder, "UserData.dat")));
        Assert.Equal(5, GameManager.NumberOfSpin);
        Assert.Equal(new[] { true, false, false, false, false, false }, GameManager.Instance.ListPlayerTypeUnLocks);
        Assert.Equal(new[] { true, false, false, false, false, false }, GameManager.Instance.ListPetTypeUnLocks);

        GameManager.HighScore = 42;
        GameManager.TotalCoin = 130;
        GameManager.NumberOfSpin = 2;
        GameManager.CurrentPlayerType = (PlayerType)2;
        GameManager.Instance.ListPlayerTypeUnLocks[2] = true;
        UserDataHelper.SaveData();

        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        NewGameManager();
        UserDataHelper.LoadData();
        Assert.Equal(42, GameManager.HighScore);
        Assert.Equal(130, GameManager.TotalCoin);
        Assert.Equal(2, GameManager.NumberOfSpin);
        Assert.Equal((PlayerType)2, GameManager.CurrentPlayerType);
        Assert.True(GameManager.Instance.ListPlayerTypeUnLocks[2]);
    }

    [Fact]
    public void LevelObstaclesAreDrawnByWeightAndNeverWhenDisabled()
    {
        GameObject[] groups = Enumerable.Range(0, 3)
            .Select(i => SceneKit.Prefab(new GameObject("Group" + i)))
            .Select(g => { g.AddComponent<GroupObstacleHelper>(); return g; }).ToArray();
        LevelObstacles level = null;
        Engine.Build(() =>
        {
            level = new GameObject("Level").AddComponent<LevelObstacles>();
            level.obstacles = groups.ToList();
            level.obstacleWeights = new[] { 1f, 0f, 3f }.ToList();
        });
        DecisionTable table = level.LevelDecisionTable;

        Random.InitState(7);
        int[] counts = new int[3];
        for (int i = 0; i < 4000; i++) counts[table.Select()]++;
        Assert.Equal(0, counts[1]);
        Assert.InRange(counts[2] / (float)counts[0], 2.5f, 3.5f);

        table.SetChoiceEnabled(2, false);
        for (int i = 0; i < 200; i++) Assert.Equal(0, table.Select());
    }

    [Fact]
    public void NotificationSequenceScalesInHoldsScalesOutThenRecycles()
    {
        NotificationManager manager = new GameObject("NotificationManager").AddComponent<NotificationManager>();
        manager.enabled = false;
        EndGameNotificationController note = new GameObject("Note").AddComponent<EndGameNotificationController>();
        note.Construct(new Vector3(1f, 2f, 0f));

        Engine.Run(0.4f);
        Assert.Equal(1f, note.transform.localScale.x, 2);
        Engine.Run(0.8f);
        Assert.True(note.gameObject.activeSelf);
        Assert.Equal(1f, note.transform.localScale.x, 2);
        Engine.Run(0.6f);
        Assert.False(note.gameObject.activeSelf);
    }
}
