/*
 * Checks that records passed to SavePersistentData reach storage only through SaveDataToDisk, and
 * that a new DataManager reads them back after Restart. It also checks that ClearData and
 * ClearAllData take effect in storage. Each test begins with EngineHost.Reset, which wipes
 * storage, then uses Restart, which resets with keepPersistentData true, so only what was written
 * survives. SaveCharacter is the shared write path: it fetches or creates a record, sets one entry
 * and hands the record back to the manager.
 */
using System.Collections;
using PersistentData;
using UnityEngine;
using Xunit;

/// <summary>
/// The persistent-data job: DataManager keeps CharacterData records, writes them through
/// SaveManager, and a fresh DataManager after a restart re-creates them from the saved data.
/// </summary>
public class PersistentDataTests
{
    #region Helpers
    /// <summary>
    /// A restart on the same device: every object goes, the saved data stays, and a new
    /// DataManager reads it back.
    /// </summary>
    private static DataManager Restart()
    {
        // keepPersistentData: true keeps the saved data through the reset, and Initialize runs
        // before the manager is returned so every lookup after a restart sees what was loaded.
        EngineHost.Reset(keepPersistentData: true);
        DataManager dataManager = new DataManager();
        dataManager.Initialize();
        return dataManager;
    }

    private static CharacterData SaveCharacter(DataManager dataManager, string id, string hair)
    {
        // The generic lookup gives a record even for an id never saved, as the last test shows, so
        // Set never runs on null here.
        CharacterData character = dataManager.GetPersistentData<CharacterData>(id);
        character.Set("Hair", hair);
        // This keeps the record in memory only; the second test shows nothing reaches storage
        // until SaveDataToDisk.
        dataManager.SavePersistentData(character);
        return character;
    }
    #endregion

    [Fact]
    public void SavedCharacterRecordsComeBackAfterRestartAndClearingRemovesThem_ARecordWhoseClassNoLongerExistsIsSkipped()
    {
        EngineHost.Reset();
        DataManager dataManager = new DataManager();
        dataManager.Initialize();
        SaveCharacter(dataManager, "FrankieStein", "Hair4");
        SaveCharacter(dataManager, "Draculaura", "Hair5");
        dataManager.SaveDataToDisk();
        // A record saved by an earlier version, under a class since renamed.
        Hashtable saved = (Hashtable)MiniJSON.jsonDecode(SaveManager.Instance.Load(DataManager.DATA_SAVE_KEY, string.Empty));
        saved.Add("Old", new Hashtable { { "ID", "Old" }, { "DataClassType", "PersistentData.RenamedData" } });
        SaveManager.Instance.Save(DataManager.DATA_SAVE_KEY, MiniJSON.jsonEncode(saved, false, false));

        // Reading after the restart proves both records came from storage, not from the old
        // manager's memory.
        dataManager = Restart();
        CharacterData frankie = dataManager.GetPersistentData("FrankieStein") as CharacterData;
        Assert.NotNull(frankie);
        Assert.Equal("FrankieStein", frankie.ID);
        Assert.Equal("Hair4", frankie.Get("Hair"));
        Assert.Equal("Hair5", dataManager.GetPersistentData<CharacterData>("Draculaura").Get("Hair"));
        Assert.Null(dataManager.GetPersistentData("Old"));

        // ClearData writes the removal at once.
        dataManager.ClearData("Draculaura");
        // No SaveDataToDisk call comes between ClearData and this restart, so the missing record
        // shows that ClearData wrote to storage itself.
        dataManager = Restart();
        Assert.Null(dataManager.GetPersistentData("Draculaura"));
        Assert.Equal("Hair4", dataManager.GetPersistentData<CharacterData>("FrankieStein").Get("Hair"));

        // ClearAllData likewise needs no separate save to take effect across the restart.
        dataManager.ClearAllData();
        dataManager = Restart();
        Assert.Null(dataManager.GetPersistentData("FrankieStein"));
    }

    [Fact]
    public void RecordsStayInMemoryUntilSaveDataToDisk()
    {
        EngineHost.Reset();
        DataManager dataManager = new DataManager();
        dataManager.Initialize();
        SaveCharacter(dataManager, "FrankieStein", "Hair4");
        dataManager.SaveDataToDisk();

        // These changes are never followed by SaveDataToDisk, so the restart finds the old Hair4
        // value and no second record.
        SaveCharacter(dataManager, "FrankieStein", "Hair7");
        SaveCharacter(dataManager, "LagoonaBlue", "Hair5");

        dataManager = Restart();
        Assert.Equal("Hair4", dataManager.GetPersistentData<CharacterData>("FrankieStein").Get("Hair"));
        Assert.Null(dataManager.GetPersistentData("LagoonaBlue"));
    }

    [Fact]
    public void ANullEntryIsNotWrittenSoTheSavedValueStays()
    {
        EngineHost.Reset();
        DataManager dataManager = new DataManager();
        dataManager.Initialize();
        CharacterData frankie = SaveCharacter(dataManager, "FrankieStein", "Hair4");
        dataManager.SaveDataToDisk();

        // Setting the entry to null and saving again leaves the stored Hair4 in place, as the
        // restart below shows.
        frankie.Set("Hair", null);
        dataManager.SaveDataToDisk();

        dataManager = Restart();
        Assert.Equal("Hair4", dataManager.GetPersistentData<CharacterData>("FrankieStein").Get("Hair"));
    }

    [Fact]
    public void AnUnsavedIdGivesAFreshRecordThatIsNotKept()
    {
        EngineHost.Reset();
        DataManager dataManager = new DataManager();
        dataManager.Initialize();

        // An id with nothing saved still yields a record carrying that ID and no entries. The
        // untyped lookup after it returns null, so fetching a record alone does not keep it.
        CharacterData fresh = dataManager.GetPersistentData<CharacterData>("ClawdeenWolf");
        Assert.Equal("ClawdeenWolf", fresh.ID);
        Assert.Null(fresh.Get("Hair"));
        Assert.Null(dataManager.GetPersistentData("ClawdeenWolf"));
    }
}
