/*
 * Build assembles the whole scene in code. It first creates the shared Inventory and its four
 * Items, because the camera, manager and UI components are all handed that one instance. It then
 * builds the cameras, the manager holding pathfinding and save/load, four furniture objects, two
 * NPCs, and the canvas with its panels. Buttons get listeners in the order given to Btn, and each
 * panel is deactivated only after its children exist. Templates for shop entries and dialogue
 * lines go last under an inactive Prefabs root, so they stay out of the active scene while
 * UIManager and DialogueBox hold references to them.
 */
using System.Collections.Generic;
using Cinemachine;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene that the Unity editor would have held, with the game's own
/// components and the inspector's wiring. Sprites are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Furniture objects sit on this layer; the main camera's click mask is 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int FurnitureLayer = 8;
    /// <summary>
    /// Path obstacles sit on this layer; AstarPath's obstacle mask is 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int PathObstacleLayer = 9;

    public static void Build()
    {
        Inventory inventory = new Inventory();
        // The arguments after the text are outdoor, theme and price: only the bench is outdoor,
        // and only the screen belongs to theme 1.
        Item cabinet = NewItem(inventory, "药柜", "存放药材的柜子。", false, 0, 300);
        Item desk = NewItem(inventory, "书桌", "读医书、写药方的桌子。", false, 0, 200);
        Item bench = NewItem(inventory, "石凳", "院中歇脚的石凳。", true, 0, 100);
        Item screen = NewItem(inventory, "屏风", "绘有山水的屏风。", false, 1, 400);

        // The GameObject constructor adds the listed components in this order, after its
        // Transform.
        GameObject mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(GameAdaptation), typeof(ClickFurniture));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        mainCamera.GetComponent<GameAdaptation>().vaildWidth = 10;
        mainCamera.GetComponent<ClickFurniture>().targetLayer = 1 << FurnitureLayer;
        GameObject vcam = new GameObject("CM vcam", typeof(CinemachineVirtualCamera), typeof(CameraController));
        vcam.transform.localPosition = new Vector3(0, 0, -10);
        new GameObject("ClickAudio", typeof(AudioSource), typeof(ClickAduioController));

        GameObject manager = new GameObject("GameManager", typeof(GameManager), typeof(AstarPath), typeof(SaveDataToJson), typeof(LoadDataFromJson), typeof(GetCoin));
        manager.GetComponent<GameManager>().inventoryData = inventory;
        // GameManager's pathfinding reference is the AstarPath on the same object.
        manager.GetComponent<GameManager>().astarPath = manager.GetComponent<AstarPath>();
        manager.GetComponent<AstarPath>().obstacleLayers = 1 << PathObstacleLayer;
        manager.GetComponent<SaveDataToJson>().inventoryData = inventory;
        LoadDataFromJson load = manager.GetComponent<LoadDataFromJson>();
        load.inventoryData = inventory;

        // Each (emoji, text) pair becomes one DialogueData, kept in the order written.
        Furniture("MedicineCabinet", cabinet, -2, 3, (Emojis.华佗正常, "这药柜真气派！"), (Emojis.张仲景开心, "药材都能放下了。"), (Emojis.兔兔, "兔兔也想住进去。"));
        Furniture("Desk", desk, 2, 3, (Emojis.张仲景正常, "正好写药方。"), (Emojis.华佗开心, "我来研墨。"));
        Furniture("StoneBench", bench, 0, -3, (Emojis.华佗害羞, "坐下歇歇吧。"), (Emojis.张仲景委屈, "石凳好凉。"));
        Furniture("FoldingScreen", screen, -2, -1, (Emojis.张仲景着急, "屏风后面有什么？"), (Emojis.华佗呆滞, "……"));

        GameObject canvas = Ui("Canvas", null);
        UIManager ui = canvas.AddComponent<UIManager>();
        GameObject dialoguePanel = Ui("DialoguePanel", canvas.transform);
        // Both NPCs start at y = -6, three units either side of centre, and share the same
        // dialogue panel.
        Npc("NPC1", -3, "NPC1开始自动寻路", dialoguePanel);
        Npc("NPC2", 3, "NPC2开始自动寻路", dialoguePanel);

        ui.inventoryData = inventory;
        ui.coinText = Label(canvas, "CoinText");
        ui.homeNameIputField = Ui("HomeNameInput", canvas.transform).AddComponent<InputField>();
        // The type command sets the field's text and then invokes onEndEdit, which reaches
        // ChangeHomeName.
        ui.homeNameIputField.onEndEdit.AddListener(ui.ChangeHomeName);
        Btn(canvas, "LoadButton", load.LoadGameData);
        Btn(canvas, "RescanButton", manager.GetComponent<GameManager>().ReScanButtonEvent);
        GameObject shop = Ui("ShopPanel", canvas.transform);
        // Listeners run in the order added, so RenovationButtonEvent runs before the shop panel is
        // shown.
        Btn(canvas, "RenovationButton", canvas.AddComponent<RenovationButton>().RenovationButtonEvent, () => shop.SetActive(true));

        ui.outDoorContent = Content(shop, "OutdoorContent");
        ui.indoorContent = Content(shop, "IndoorContent");
        // The chosen theme is set before the inventory is refreshed.
        Btn(shop, "Theme0Button", () => ui.ChangeTheme(0), ui.RefreshInventory);
        Btn(shop, "Theme1Button", () => ui.ChangeTheme(1), ui.RefreshInventory);
        Btn(shop, "BackButton", shop.AddComponent<InventoryPanelBackButton>().InventoryPanelBackButtonEvent, () => shop.SetActive(false));
        // Hidden after its children are built; the children stay active themselves and show again
        // with the panel.
        shop.SetActive(false);

        ui.introductionPanel = Ui("IntroductionPanel", canvas.transform);
        ui.introductionImage = Ui("IntroductionImage", ui.introductionPanel.transform).AddComponent<Image>();
        ui.introductionName = Label(ui.introductionPanel, "IntroductionName");
        ui.introductionText = Label(ui.introductionPanel, "IntroductionText");
        ui.placedButton = Btn(ui.introductionPanel, "PlaceButton", ui.PlacedButtonEvent);
        ui.retractButton = Btn(ui.introductionPanel, "TakeBackButton", ui.RetractButtonEvent);
        GameObject introduction = ui.introductionPanel;
        // Close hides the panel first, then runs IntroductionEvent.
        Btn(introduction, "CloseButton", () => introduction.SetActive(false), introduction.AddComponent<IntroductionCameraEvent>().IntroductionEvent);
        introduction.SetActive(false);

        ui.NotEnoughCoinsPanel = Ui("NotEnoughCoinsPanel", canvas.transform);
        Label(ui.NotEnoughCoinsPanel, "Message", "白金币不足");
        GameObject notEnough = ui.NotEnoughCoinsPanel;
        Btn(notEnough, "OkButton", () => notEnough.SetActive(false));
        notEnough.SetActive(false);

        GameObject dialogueBox = Ui("DialogueBox", dialoguePanel.transform);
        // Disabled, so the look command prints no image for the box until something enables it.
        dialogueBox.AddComponent<Image>().enabled = false;
        DialogueBox box = dialogueBox.AddComponent<DialogueBox>();
        // One 300 by 300 placeholder per Emojis name, added in the enum's declaration order.
        foreach (string emoji in System.Enum.GetNames(typeof(Emojis)))
            box.emojisSprites.Add(Placeholder(emoji, 300, 300));
        dialogueBox.AddComponent<Button>().onClick.AddListener(box.TouchImage);

        GameObject prefabs = new GameObject("Prefabs");
        // Inactive root: its children are never activeInHierarchy, so click, type and look skip
        // these templates.
        prefabs.SetActive(false);
        ui.itemPrefab = ItemEntry(prefabs);
        box.dialoguePrefab = DialogueLine(prefabs);
    }

    private static Item NewItem(Inventory inventory, string name, string info, bool outdoor, int theme, int price)
    {
        // name and itemName get the same text; each item starts with IconScale 0.5 and a 200 by
        // 100 placeholder named after it, and is appended to itemList in creation order.
        Item item = new Item { name = name, itemName = name, itemInfo = info, isOutDoor = outdoor, itemTheme = theme, itemPrice = price, IconScale = 0.5f, itemImage = Placeholder(name, 200, 100) };
        inventory.itemList.Add(item);
        return item;
    }

    private static Sprite Placeholder(string name, float width, float height)
    {
        // A sprite with only a name and a size, and no image data.
        return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
    }

    /// <summary>
    /// Position is local to the parent; with a null parent, SetParent keeps the object a root of
    /// the scene, so the position is also its world position.
    /// </summary>
    private static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        // Gives a RectTransform, left at the parent's origin.
        GameObject obj = new GameObject(name, typeof(RectTransform));
        obj.transform.SetParent(parent);
        return obj;
    }

    private static Text Label(GameObject parent, string name, string text = "")
    {
        Text label = Ui(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// With no calls the button has no listeners, as with the furniture's panel buttons.
    /// </summary>
    private static GameObject Btn(GameObject parent, string name, params UnityAction[] calls)
    {
        GameObject obj = Ui(name, parent.transform);
        Button button = obj.AddComponent<Button>();
        foreach (UnityAction call in calls)
            button.onClick.AddListener(call);
        return obj;
    }

    private static Collider2D Box(GameObject obj, float width, float height)
    {
        // Reuses the object's first Collider2D when there is one, so a second call resizes it
        // instead of adding another; width and height become its size.
        Collider2D box = obj.GetComponent<Collider2D>() ?? obj.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// The obstacles start hidden, so the scan at start sees only what SceneFurniture places.
    /// </summary>
    private static void Furniture(string name, Item item, float x, float y, params (Emojis emoji, string text)[] lines)
    {
        GameObject furniture = Obj(name, null, x, y);
        // FurnitureLayer, which the main camera's click mask selects.
        furniture.layer = FurnitureLayer;
        furniture.AddComponent<SpriteRenderer>().sprite = item.itemImage;
        furniture.AddComponent<PolygonCollider2D>();
        Box(furniture, 2, 1);
        furniture.AddComponent<SceneFurniture>().item = item;
        List<DialogueData> dialogue = furniture.AddComponent<FurnitureDialogue>().dialogue.dialogueDatas;
        foreach ((Emojis emoji, string text) in lines)
            dialogue.Add(new DialogueData { emoji = emoji, dialogueText = text });

        // The panel buttons sit one unit above the furniture and start hidden.
        GameObject panel = Ui("ButtonPanel", furniture.transform);
        panel.transform.localPosition = new Vector3(0, 1, 0);
        Btn(panel, "RetractButton");
        Btn(panel, "InteractiveButton");
        panel.SetActive(false);
        // Two child points sit 1.5 units left and right of the furniture's centre.
        Obj("Point1", furniture.transform, -1.5f);
        Obj("Point2", furniture.transform, 1.5f);
        GameObject pathObstacle = Obj("ObstacleForPath", furniture.transform);
        // On PathObstacleLayer, so a scan by AstarPath counts this collider once it is active.
        pathObstacle.layer = PathObstacleLayer;
        Box(pathObstacle, 2, 1);
        pathObstacle.SetActive(false);
        GameObject walkObstacle = Obj("ObstacleForFreeWalk", furniture.transform);
        // The free-walk obstacle is tagged Obstacle and is a trigger, so it reports overlaps
        // without blocking.
        walkObstacle.tag = "Obstacle";
        Box(walkObstacle, 2, 1).isTrigger = true;
        walkObstacle.SetActive(false);
    }

    private static void Npc(string name, float x, string findPathEvent, GameObject dialoguePanel)
    {
        GameObject npc = Obj(name, null, x, -6);
        // NPCs are drawn at a third of full size; Box below gives them a 0.5 by 0.5 collider.
        npc.transform.localScale = new Vector3(0.33f, 0.33f, 1);
        Animator animator = npc.AddComponent<Animator>();
        npc.AddComponent<Seeker>();
        Box(npc, 0.5f, 0.5f);
        npc.AddComponent<NPCController>().animator = animator;
        NPCFindPath findPath = npc.AddComponent<NPCFindPath>();
        // Each NPC gets its own event name string.
        findPath.FadPathEventName = findPathEvent;
        findPath.dialoguePanle = dialoguePanel;
    }

    private static Transform Content(GameObject shop, string name)
    {
        // The scroll view takes the name with Content replaced by Scroll, so OutdoorContent sits
        // under OutdoorScroll; the content is its child.
        GameObject scroll = Ui(name.Replace("Content", "Scroll"), shop.transform);
        GameObject content = Ui(name, scroll.transform);
        AdjustScrollRectContentWidth adjust = content.AddComponent<AdjustScrollRectContentWidth>();
        adjust.scrollRect = scroll.AddComponent<ScrollRect>();
        adjust.content = (RectTransform)content.transform;
        // Content starts 220 high with zero width.
        adjust.content.sizeDelta = new Vector2(0, 220);
        return content.transform;
    }

    private static GameObject ItemEntry(GameObject prefabs)
    {
        GameObject entry = Ui("ItemEntry", prefabs.transform);
        ((RectTransform)entry.transform).sizeDelta = new Vector2(200, 200);
        ItemData data = entry.AddComponent<ItemData>();
        // Clicking anywhere on the entry calls ClickEvent; the Buy button inside DoNotHave calls
        // BuyEvent.
        entry.AddComponent<Button>().onClick.AddListener(data.ClickEvent);
        data.icon = Ui("Icon", entry.transform).AddComponent<Image>();
        data.doNotHave = Ui("DoNotHave", entry.transform);
        data.price = Label(data.doNotHave, "Price");
        Btn(data.doNotHave, "BuyButton", data.BuyEvent);
        data.isPlaced = Label(entry, "IsPlaced", "已摆放").gameObject;
        data.notPlaced = Label(entry, "NotPlaced", "未摆放").gameObject;
        // All three ownership states start hidden.
        foreach (GameObject state in new[] { data.doNotHave, data.isPlaced, data.notPlaced })
            state.SetActive(false);
        return entry;
    }

    private static GameObject DialogueLine(GameObject prefabs)
    {
        GameObject line = Ui("DialogueLine", prefabs.transform);
        DialoguePrefab dp = line.AddComponent<DialoguePrefab>();
        // Clicking a dialogue line calls the line's TouchImage.
        line.AddComponent<Button>().onClick.AddListener(dp.TouchImage);
        dp.leftBox = Ui("LeftBox", line.transform);
        dp.leftImage = Ui("LeftImage", dp.leftBox.transform).AddComponent<Image>();
        dp.leftName = Label(dp.leftBox, "LeftName");
        dp.leftText = Label(dp.leftBox, "LeftText");
        // Both speaker boxes start hidden.
        dp.leftBox.SetActive(false);
        dp.RightBox = Ui("RightBox", line.transform);
        dp.RightImage = Ui("RightImage", dp.RightBox.transform).AddComponent<Image>();
        dp.rightName = Label(dp.RightBox, "RightName");
        dp.rightText = Label(dp.RightBox, "RightText");
        dp.RightBox.SetActive(false);
        return line;
    }
}
