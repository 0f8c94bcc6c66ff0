/*
 * Checks the save data kept by DataManager and the waves file read by DataLoader, each case
 * starting from the fresh engine, signed-out player and empty temporary save folder that Play sets
 * up. A score and ship written with Save must come back after an engine reset that keeps only the
 * save folder. Record flags must reflect only the latest run while totals keep adding up. A save
 * file holding any other serialized type must make Load throw, and the waves file must parse the
 * same under a comma-decimal culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class DataTests : Play
{
    /// <summary>
    /// The file DataManager writes to; the cases create it or check for it directly.
    /// </summary>
    static string SaveFile => Application.persistentDataPath + "/starLoopData.gd";

    [Fact]
    public void ASavedRunIsLoadedAtTheNextStart()
    {
        Load(1);
        DataManager.instance.UpdateData(700, 4, 5, 9);
        DataManager.instance.NewShip(2);
        DataManager.Save();
        Assert.True(File.Exists(SaveFile));

        // Engine.Reset clears the data path too, so the folder is kept and put back to act like
        // the next start of the same install.
        string folder = Application.persistentDataPath;
        Engine.Reset();
        Application.persistentDataPath = folder;
        Load(1);
        Assert.Equal(700, DataManager.instance.TopScoreRaw());
        Assert.Equal(2, DataManager.instance.CurrentShip());
    }

    [Fact]
    public void RecordFlagsDescribeTheLastRunAndTotalsAccumulate()
    {
        Load(1);
        DataManager data = DataManager.instance;
        data.UpdateData(700, 4, 5, 9);
        Assert.True(data.isRecordScore());
        Assert.True(data.isRecordCoins());

        // 600 is below the stored 700, and 4 coins only equals the stored top of 4, so both flags
        // turn false: an equal value is not a record.
        data.UpdateData(600, 4, 1, 1);
        data.UpdateMoreData(1, 2, 3, 4, 5);
        data.UpdateMoreData(1, 2, 3, 4, 5);
        Assert.False(data.isRecordScore());
        Assert.False(data.isRecordCoins());
        Assert.Equal(700, data.TopScoreRaw());
        Assert.Equal(4, data.TopCoinsRaw());
        // Totals add every call's value: coins 4+4=8, enemies 5+1=6, blocks 9+1=10, while the tops
        // stay at 700 and 4.
        Assert.Equal(8, data.TotalCoins());
        Assert.Equal(6, data.TotalEnemies());
        Assert.Equal(10, data.TotalBlocks());
        // Each UpdateMoreData argument feeds its own total, so two calls with 1 to 5 give each
        // value doubled.
        Assert.Equal(new[] { 2, 4, 6, 8, 10 }, new[] { data.TotalAccidentalEnemies(), data.TotalNumItems(), data.TotalNumExtraItems(), data.TotalNumFireVsFire(), data.TotalNumShieldBlows() });
    }

    [Fact]
    public void ASaveHoldingAForeignTypeIsRefused()
    {
        // A serialized System.Version, not the game's save type, is written where the save file
        // belongs.
        using (FileStream file = File.Create(SaveFile))
            new BinaryFormatter().Serialize(file, new Version(1, 0));
        Assert.Throws<SerializationException>(() => DataManager.Load());
    }

    [Fact]
    public void TheWavesFileFillsBlocksAndEnemiesAfterItsCountsLineAndSkipsComments()
    {
        Load(1);
        DataManager.instance.NewMode(1);
        // On a device that writes decimals with a comma, the file's dots read the same.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        // With "." as the group separator, a culture-dependent parse would read "1.5" as 15, so
        // the 1.5 check below catches it.
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try { Load(6); }
        finally { CultureInfo.CurrentCulture = culture; }
        DataLoader loader = Find<DataLoader>("LevelManager");
        Assert.Equal(1.5f, loader.getBlocks()[0].ratio);
        Assert.Equal(24, loader.getBlocks().Length);
        Assert.All(loader.getBlocks(), b => Assert.Equal('B', b.type));
        // GroupBy keeps the order in which each type first appears, giving 10 of type R, then 6 of
        // H, then 4 of D.
        Assert.Equal("R10 H6 D4", string.Join(" ", loader.getEnemies().GroupBy(e => e.type).Select(g => g.Key + "" + g.Count())));
    }
}
