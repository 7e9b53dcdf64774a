/*
 * Checks the renovation shop: its start-up state, buying, the not-enough-coins panel, the
 * introduction panel, placing and taking back furniture, theme filtering and the width of the
 * scroll content. Tests open the shop by clicking RenovationButton, address entries by index
 * through Entry and Shown, and compare coins both in PlayerData and in the data returned by Saved.
 * Entry indices and saved list indices differ: entry 1, the cabinet, is saved at index 0, and
 * entry 0, the stone bench, is saved at index 2, where its obstacles also sit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void StartShowsCoinsThemeZeroEntriesHidesFurnitureFitsCameraAndNpcsWander()
    {
        Assert.Equal("500", TextOf("CoinText"));
        Assert.Equal(new[] { "石凳", "药柜", "书桌" }, Enumerable.Range(0, 3).Select(i => Entry(i).item.itemName));
        Assert.Equal(3, Scene.Objects().Count(o => o.name == "ItemEntry(Clone)"));
        Run("click RenovationButton");
        Assert.True(Shown("DoNotHave", 1));
        Assert.Equal("300", TextOf("Price", 1));
        Assert.False(Find("MedicineCabinet").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(8.89f, Camera.main.orthographicSize, 0.01f);

        // After four seconds NPC1 must no longer be at (-3, -6, 0).
        Run("wait 4");
        Assert.NotEqual(new Vector3(-3, -6, 0), Find("NPC1").transform.position);
    }

    /// <summary>
    /// Buying entry 1 for its price of 300 out of the starting 500 coins leaves 200, which must
    /// show in PlayerData, the coin text and the saved data alike.
    /// </summary>
    [Fact]
    public void BuyingTakesThePriceShowsOwnedAndSaves()
    {
        Run("click RenovationButton", "click BuyButton 1");

        Assert.Equal(200, PlayerData.whiteCoin);
        Assert.Equal("200", TextOf("CoinText"));
        Assert.False(Shown("DoNotHave", 1));
        Assert.True(Shown("NotPlaced", 1));
        Assert.Equal(200, Saved().lastCoin);
        Assert.True(Saved().lastItemList[0].isHava);
        Assert.Contains("AudioSource.Play: ClickAudio", output.ToString());
    }

    /// <summary>
    /// Buying entries 2 and 1 spends all 500 coins, so entry 2 costs 200; the third buy then has
    /// nothing to pay with and must open the panel without granting the item. With 1000 coins,
    /// buying the already owned entry 1 must also open the panel and take nothing; the panel is
    /// checked only after a 0.02 second wait.
    /// </summary>
    [Fact]
    public void TooFewCoinsOrAnItemAlreadyOwnedOpensNotEnoughCoins()
    {
        Run("click RenovationButton", "click BuyButton 2", "click BuyButton 1");
        Assert.Equal(0, PlayerData.whiteCoin);
        Assert.False(Shown("NotEnoughCoinsPanel"));

        Run("click BuyButton 0");
        Assert.True(Shown("NotEnoughCoinsPanel"));
        Assert.False(Entry(0).item.isHava);

        Run("click OkButton");
        Assert.False(Shown("NotEnoughCoinsPanel"));
        PlayerData.whiteCoin = 1000;
        Entry(1).BuyEvent();
        Run("wait 0.02");
        Assert.True(Shown("NotEnoughCoinsPanel"));
        Assert.Equal(1000, PlayerData.whiteCoin);
    }

    /// <summary>
    /// Clicking an entry does nothing until it is owned. While its introduction is open, placing
    /// the item and going back still blocks the furniture tap; only after CloseButton does the same
    /// tap open the button panel.
    /// </summary>
    [Fact]
    public void AnOwnedEntryOpensItsIntroductionAndStopsCameraTapsUntilClosed()
    {
        Run("click RenovationButton", "click ItemEntry(Clone) 1");
        Assert.False(Shown("IntroductionPanel"));

        Run("click BuyButton 1", "click ItemEntry(Clone) 1");
        Assert.True(Shown("IntroductionPanel"));
        Image image = Find("IntroductionImage").GetComponent<Image>();
        Assert.Equal("药柜", image.sprite.name);
        Assert.Equal(new Vector2(200, 100), image.rectTransform.sizeDelta);
        Assert.Equal(0.5f, image.rectTransform.localScale.x);
        Assert.Equal("药柜", TextOf("IntroductionName"));
        Assert.Equal("存放药材的柜子。", TextOf("IntroductionText"));
        Assert.True(Shown("PlaceButton"));
        Assert.False(Shown("TakeBackButton"));

        Run("click PlaceButton", "click BackButton", "tap 324 1284");
        Assert.False(Shown("ButtonPanel"));
        Run("click CloseButton", "tap 324 1284");
        Assert.False(Shown("IntroductionPanel"));
        Assert.True(Shown("ButtonPanel"));
    }

    /// <summary>
    /// PathCrossesBench is checked before and after placing, so the path result must change once
    /// the bench and its obstacles are enabled.
    /// </summary>
    [Fact]
    public void PlacingShowsTheFurnitureMarksTheEntrySavesAndRescans()
    {
        Assert.True(PathCrossesBench());
        BuyAndPlace(0);

        GameObject bench = Find("StoneBench");
        Assert.True(bench.GetComponent<SpriteRenderer>().enabled);
        Assert.True(bench.GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Shown("ObstacleForPath", 2) && Shown("ObstacleForFreeWalk", 2));
        Assert.True(Shown("IsPlaced", 0));
        Assert.False(Shown("NotPlaced", 0));
        Assert.True(Saved().lastItemList[2].isPlaced);
        Assert.False(PathCrossesBench());
    }

    /// <summary>
    /// The bench is taken back in two ways: through TakeBackButton in its introduction, and, after
    /// placing it again, by tapping it at 540 636 and pressing RetractButton. Both ways must leave
    /// it hidden, not placed in the entry or the save, and out of the path.
    /// </summary>
    [Fact]
    public void TakingBackHidesTheFurnitureFromTheIntroductionOrItsOwnButton()
    {
        BuyAndPlace(0);
        Run("click RenovationButton", "click ItemEntry(Clone) 0", "click TakeBackButton");

        Assert.False(Find("StoneBench").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Shown("ObstacleForPath", 2));
        Assert.True(Shown("NotPlaced", 0));
        Assert.False(Saved().lastItemList[2].isPlaced);
        Assert.True(PathCrossesBench());

        Run("click CloseButton", "click ItemEntry(Clone) 0", "click PlaceButton", "click CloseButton", "click BackButton", "tap 540 636", "click RetractButton");
        Assert.False(Find("StoneBench").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Shown("IsPlaced", 0));
        Assert.True(Shown("NotPlaced", 0));
        Assert.False(Saved().lastItemList[2].isPlaced);
        Assert.True(PathCrossesBench());
    }

    /// <summary>
    /// Theme 1 must leave no entry active, and theme 0 must show all three again.
    /// </summary>
    [Fact]
    public void ThemeButtonsShowOnlyTheChosenThemesEntries()
    {
        Run("click RenovationButton", "click Theme1Button");
        Assert.DoesNotContain(Scene.Objects(), o => o.name == "ItemEntry(Clone)" && o.activeInHierarchy);

        Run("click Theme0Button");
        Assert.Equal(3, Scene.Objects().Count(o => o.name == "ItemEntry(Clone)" && o.activeInHierarchy));
    }

    /// <summary>
    /// Only the x of each content's sizeDelta is compared, so heights and positions are not
    /// checked.
    /// </summary>
    [Fact]
    public void ScrollContentIsAsWideAsItsEntries()
    {
        Run("click RenovationButton");

        Assert.Equal(210, ((RectTransform)Find("OutdoorContent").transform).sizeDelta.x);
        Assert.Equal(420, ((RectTransform)Find("IndoorContent").transform).sizeDelta.x);
    }
}
