/*
 * Editor context-menu commands that exercise JSON persistence through Unity's JsonUtility. Test
 * round-trips World.I: it logs the current state, resets, sets two trends, serializes, resets
 * again, then overwrites World.I from that text and logs it for comparison. Save writes time,
 * studio and world state to three files in a Saves folder under Application.dataPath, and Load
 * reads them back into the existing objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.UI;

public class TestPersistence : MonoBehaviour
{
    public TextAsset json;

    [ContextMenu("AAA")]
    public void UnlockInsightsAll() => DebugCommands.UnlockInsightsAll();

    [ContextMenu("CONVERT")]
    public void Convert()
    {
    }

    [ContextMenu("TEST")]
    public void Test()
    {
        Debug.Log(JsonUtility.ToJson(World.I));
        World.Reset();
        World.I.SetTrend("action", 1, AffinityLevels.Good);
        World.I.SetTrend("adventure", 3, AffinityLevels.Excellent);
        var save = JsonUtility.ToJson(World.I);
        Debug.Log(save);
        // The reset before the overwrite lets the last log show what the saved JSON restores.
        World.Reset();
        // FromJsonOverwrite fills the existing object instead of creating a new one.
        JsonUtility.FromJsonOverwrite(save, World.I);
        Debug.Log(JsonUtility.ToJson(World.I));
    }

    [ContextMenu("Save")]
    public void TestSave()
    {
        // CreateDirectory does nothing if the folder exists, so Save can run repeatedly.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Saves"));
        // The true argument pretty-prints the JSON.
        File.WriteAllText(Path.Combine(Application.dataPath, "Saves", "Time.json"), JsonUtility.ToJson(GameTimeSvc.I, true));
        File.WriteAllText(Path.Combine(Application.dataPath, "Saves", "Studio.json"), JsonUtility.ToJson(Game.studio, true));
        File.WriteAllText(Path.Combine(Application.dataPath, "Saves", "World.json"), JsonUtility.ToJson(Game.world, true));
    }

    [ContextMenu("Load")]
    public void TestLoad()
    {
        // Needs a prior Save; File.ReadAllText throws if a file is missing.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.dataPath, "Saves", "Time.json")), GameTimeSvc.I);
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.dataPath, "Saves", "Studio.json")), Game.studio);
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.dataPath, "Saves", "World.json")), Game.world);
    }

    [Serializable]
    public class TestDictionary01 : PDictionary<int, string>
    {}
    TestDictionary01 testDictionary01 = new TestDictionary01();

    [Serializable]
    public class TestDictionary02Values : List<string>
    {}
    /// <summary>
    /// Values use a named [Serializable] List&lt;string&gt; subclass rather than a bare generic
    /// list.
    /// </summary>
    [Serializable]
    public class TestDictionary02 : PDictionary<int, TestDictionary02Values>
    {}
    TestDictionary02 testDictionary02 = new TestDictionary02();
}
