/*
 * Tests saving, loading and the coin timer by driving the built game through text commands. Saved
 * reads GameData.json from the test's own data path, and Restart resets the static game state but
 * keeps that file, so a later LoadButton click has something to restore.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void CoinsGrowByAHundredEveryFiveMinutesUpTo9999()
    {
        Run("wait 301");
        // 500 starting coins plus one 100-coin step after five minutes.
        Assert.Equal("600", TextOf("CoinText"));
        Assert.Equal(600, Saved().lastCoin);

        PlayerData.whiteCoin = 9950;
        Run("wait 300");
        // 9950 + 100 = 10050, capped at 9999.
        Assert.Equal(9999, PlayerData.whiteCoin);
        Assert.Equal("9999", TextOf("CoinText"));
    }

    [Fact]
    public void ATypedHomeNameIsSavedAndALoadPutsItBackInTheField()
    {
        // The typed text keeps its space and is in the file right after typing, with no button
        // press.
        Run("type HomeNameInput 杏林 小院");
        Assert.Equal("杏林 小院", Saved().homeName);

        Restart();
        Run("click LoadButton");
        Assert.Equal("杏林 小院", Find("HomeNameInput").GetComponent<InputField>().text);
    }

    [Fact]
    public void EveryChangeWritesCoinsNameAndEachItemsFlagsInListOrder()
    {
        string file = Path.Combine(dataPath, "GameData.json");
        Run("click RenovationButton", "click BuyButton 1");
        Assert.True(File.Exists(file));
        // Deleting the file between steps shows that each step writes it anew.
        File.Delete(file);
        Run("click ItemEntry(Clone) 1", "click PlaceButton");
        Assert.True(File.Exists(file));
        File.Delete(file);
        Run("type HomeNameInput 小院");

        TestData data = Saved();
        // 500 − 300: the one item bought cost 300.
        Assert.Equal(200, data.lastCoin);
        Assert.Equal("小院", data.homeName);
        // Four items saved, only the first owned and placed, though it was bought through shop
        // entry 1.
        Assert.Equal(new[] { true, false, false, false }, data.lastItemList.Select(i => i.isHava));
        Assert.Equal(new[] { true, false, false, false }, data.lastItemList.Select(i => i.isPlaced));
    }

    [Fact]
    public void LoadingRestoresFlagsCoinsAndNameAndRefreshesShopAndFurniture()
    {
        BuyAndPlace(1);
        Run("type HomeNameInput 小院");
        Restart();
        Run("click RenovationButton");
        Assert.True(Shown("DoNotHave", 1));

        Run("click LoadButton");
        Assert.Equal(200, PlayerData.whiteCoin);
        Assert.Equal("200", TextOf("CoinText"));
        Assert.Equal("小院", PlayerData.homeName);
        Assert.True(Find("MedicineCabinet").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Shown("DoNotHave", 1));
        Assert.True(Shown("IsPlaced", 1));
    }

    [Fact]
    public void LoadingWithNoFileLogsAnErrorAndChangesNothing()
    {
        Run("type HomeNameInput 小院");
        File.Delete(Path.Combine(dataPath, "GameData.json"));
        Run("click LoadButton");

        Assert.Contains("无法找到游戏数据文件", errors.ToString());
        Assert.Equal(500, PlayerData.whiteCoin);
        Assert.Equal("小院", PlayerData.homeName);
        Assert.Equal("500", TextOf("CoinText"));
    }

    [Fact]
    public void RescanButtonScansTheGridAgainAfterALoad()
    {
        BuyAndPlace(0);
        Restart();
        Run("click LoadButton");
        Assert.True(Find("StoneBench").GetComponent<SpriteRenderer>().enabled);
        // After the load the bench shows, yet the path still crosses it until the grid is scanned
        // again.
        Assert.True(PathCrossesBench());

        Run("click RescanButton");
        Assert.False(PathCrossesBench());
    }
}
