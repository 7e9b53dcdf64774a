/*
 * Tests single game components on objects built by hand: EventManager's named handler lists,
 * DemoEventItem's display, NewBehaviourScript's file read and InventoryData's icon and state
 * objects. GameTest has already built the game scene and sent the console to its writers, so
 * logged errors are read from errors, and a Scene.Step runs the pending Awake and Start of the new
 * behaviours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void EventManagerRunsHandlersInOrderAndForgetsRemovedOnes()
    {
        List<string> calls = new List<string>();
        Action<object[]> second = o => calls.Add("second");
        // Handlers get the argument array, so this one formats its first element: executing with {
        // 1 } adds first 1.
        EventManager.AddEvent("测试", o => calls.Add("first " + o[0]));
        EventManager.AddEvent("测试", second);
        EventManager.AddEvent("其他", o => calls.Add("other"));
        EventManager.ExecuteEvent("测试", new object[] { 1 });
        Assert.Equal(new[] { "first 1", "second" }, calls);

        EventManager.UnRegisterEvent("测试", second);
        EventManager.ExecuteEvent("测试", new object[] { 2 });
        Assert.Equal("first 2", calls.Last());
        // Two calls from the first run plus only first 2 from the second, so the removed handler
        // ran no more.
        Assert.Equal(3, calls.Count);

        // An unknown name logs an error naming the event instead of throwing, so the test goes on
        // and reads the message from errors.
        EventManager.ExecuteEvent("没有");
        Assert.Contains("不存在名为 没有 的事件", errors.ToString());
        // After DelEvent the name is unknown again, so its handlers are gone and executing it logs
        // the same error.
        EventManager.DelEvent("测试");
        EventManager.ExecuteEvent("测试", new object[] { 3 });
        Assert.Contains("不存在名为 测试 的事件", errors.ToString());
        EventManager.DelEventAll();
        EventManager.ExecuteEvent("其他");
        Assert.Contains("不存在名为 其他 的事件", errors.ToString());
        Assert.Equal(3, calls.Count);
    }

    [Fact]
    public void DemoEventItemShowsItsIndexSwitchesColourAndSetsAlpha()
    {
        GameObject obj = new GameObject("DemoItem", typeof(RectTransform), typeof(CanvasGroup), typeof(Text), typeof(Image));
        DemoEventItem item = obj.AddComponent<DemoEventItem>();
        item._panel = obj.GetComponent<CanvasGroup>();
        item._textIndex = obj.GetComponent<Text>();
        item._imgBg = obj.GetComponent<Image>();
        item._on = new Color(1, 0, 0);
        item._off = new Color(0, 0, 1);

        // The index shows as text and a new item starts in its off colour.
        item.OnInit(3);
        Assert.Equal("3", item._textIndex.text);
        Assert.Equal(item._off, item._imgBg.color);
        item.OnCenter(true);
        Assert.Equal(item._on, item._imgBg.color);
        item.OnCenter(false);
        Assert.Equal(item._off, item._imgBg.color);
        // The alpha is passed on as given: 0.4 in, 0.4 on the panel.
        item.UpdataEffect(0.4f);
        Assert.Equal(0.4f, item._panel.alpha);
    }

    [Fact]
    public void NewBehaviourScriptReadsItsFileAndLogsAMissingOne()
    {
        string file = Path.Combine(dataPath, "notes.txt");
        File.WriteAllText(file, "笔记");
        new GameObject("Reader", typeof(NewBehaviourScript)).GetComponent<NewBehaviourScript>().filePath = file;
        new GameObject("Missing", typeof(NewBehaviourScript)).GetComponent<NewBehaviourScript>().filePath = file + ".missing";
        // Both paths are set before this Step, which runs the pending Awake and Start of the two
        // readers.
        Scene.Step();

        // Only lines with the missing-file prefix are kept: exactly one, for the missing path, so
        // reading the existing file logs nothing.
        Assert.Equal(new[] { "文件不存在: " + file + ".missing" }, errors.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("文件不存在")));
    }

    [Fact]
    public void InventoryDataShowsTheIconAndExactlyTheStateThatFits()
    {
        Sprite sprite = new Sprite { name = "药柜", rect = new Rect(0, 0, 100, 50) };
        InventoryData owned = NewInventoryEntry(new Item { itemImage = sprite, IconScale = 0.5f, isHava = true });
        InventoryData notOwned = NewInventoryEntry(new Item { itemImage = sprite, isPlaced = true });
        Scene.Step();

        Assert.Same(sprite, owned.icon.sprite);
        Assert.Equal(new Vector2(100, 50), owned.icon.rectTransform.sizeDelta);
        Assert.Equal(0.5f, owned.icon.rectTransform.localScale.x);
        // Owned and not placed shows only notPlaced; the item not owned shows only doNotHave,
        // although its isPlaced is true.
        Assert.Equal(new[] { false, false, true }, new[] { owned.doNotHave, owned.isPlaced, owned.notPlaced }.Select(o => o.activeSelf));
        Assert.Equal(new[] { true, false, false }, new[] { notOwned.doNotHave, notOwned.isPlaced, notOwned.notPlaced }.Select(o => o.activeSelf));
    }

    private static InventoryData NewInventoryEntry(Item item)
    {
        InventoryData entry = new GameObject("InventoryEntry", typeof(RectTransform), typeof(InventoryData)).GetComponent<InventoryData>();
        entry.item = item;
        entry.icon = new GameObject("Icon", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        entry.doNotHave = new GameObject("DoNotHave");
        entry.isPlaced = new GameObject("IsPlaced");
        entry.notPlaced = new GameObject("NotPlaced");
        return entry;
    }
}
