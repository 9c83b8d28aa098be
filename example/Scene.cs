/*
 * Builds every object of the game in a fixed order with the Obj, Add, Label and Button helpers,
 * and sets each component's serialized fields by name through reflection. Components that refer to
 * objects made later are added early and filled in at the end with Set, as the door generator,
 * init and panel changer are. Panels are indexed by PanelManager.Name, and each button's listener
 * calls panelChanger.ChangePanel with such an index, so all navigation runs through one
 * PanelChanger. No message reaches any behaviour while this runs, because Engine.Clear sets the
 * loading flag first and Engine.Loaded clears it last.
 */
using System;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the engine would load it: the objects, their components, the
/// serialized fields (set by name, as the engine's loader sets them) and the joined events.
/// Sprites and sounds are blank placeholders that carry only a name.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each of these is set once in the constructor; Host.Show reads panelChanger for the open
    /// panel and doorGenerator to tell door sprites from the rest.
    /// </summary>
    public readonly PanelChanger panelChanger;
    public readonly PanelManager panelManager;
    public readonly PlaySceneManager playSceneManager;
    public readonly DoorGenerator doorGenerator;
    public readonly Score score;
    public readonly Init init;
    public readonly Purchasing purchasing;
    public readonly AdMob adMob;
    public readonly NetRanking speedRanking;

    public Scene()
    {
        // Clearing first empties the Engine's object list, invokes, coroutines, input and clock,
        // so a second Scene starts from nothing rather than beside the first.
        Engine.Clear();

        GameObject cam = Obj("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        Camera camera = Add<Camera>(cam, "orthographicSize", 128f);
        Add<PixelBoy>(cam);
        Add<ProCamera2DContentFitter>(cam);
        Add<AdjustAspectRatio>(cam);
        Add<ProCamera2DShake>(cam);
        Add<EventSystem>(Obj("EventSystem"));
        Add<HZ3Input>(Obj("HZ3Input"));
        GameObject ripple = Obj("Ripple");
        Add<SimpleAnimation>(ripple);
        Add<Ripple>(ripple, "mainCamera", camera);
        GameObject logo = Obj("TitleLogo");
        Add<TextMesh>(logo, "fontSize", 64);
        Add<FontScalable>(logo, "fontScale", 2f);
        GameObject floating = Obj("FloatingObake");
        Add<SpriteRenderer>(floating, "sprite", Sprite("obakesan"));
        Add<ObjectFloating>(floating, "basePos", new Vector2(0, 40), "amplitude", new Vector2(8, 4), "speed", 60f);

        GameObject manager = Obj("GameManager");
        // The GameManager's AudioSource is handed to Init as its audioSource at the end; the door
        // generator gets its own AudioSource below.
        AudioSource bgm = Add<AudioSource>(manager);
        init = Add<Init>(manager);
        panelChanger = Add<PanelChanger>(manager);
        purchasing = Add<Purchasing>(Obj("Purchasing"));
        // Purchasing is made before AdMob so that this reference can be set here, and before IAP,
        // which adds listeners to Purchasing's methods.
        adMob = Add<AdMob>(Obj("AdMob"), "isTest", true, "purchasing", purchasing);
        GameObject doors = Obj("DoorGenerator");
        AudioSource se = Add<AudioSource>(doors);
        // The DoorGenerator is added now with no fields set, because PlayButton and
        // PlaySceneManager need a reference to it; its fields are set further down, once the
        // objects they name exist.
        doorGenerator = Add<DoorGenerator>(doors);

        // Panels in PanelManager.Name order, shut below the screen until opened.
        GameObject canvas = Obj("Canvas");
        // Enum.GetNames lists the names by value, so panels[i] is the panel named for value i when
        // the values run 0, 1, 2 and so on; the fixed indices below and every ChangePanel number
        // rely on that. Every panel starts inactive.
        GameObject[] panels = Enum.GetNames(typeof(PanelManager.Name)).Select(n => Obj(n + "Panel", canvas, false)).ToArray();
        foreach (GameObject panel in panels)
        {
            ((RectTransform)panel.transform).anchoredPosition = new Vector2(0, -1000);
            Add<CanvasGroup>(panel);
        }
        panelManager = Add<PanelManager>(canvas, "isGUI", true, "panels", panels, "openPosition", Vector2.zero, "closePosition", new Vector2(0, -1000));
        Add<TitlePanel>(panels[0]);
        Add<ModeSelectPanel>(panels[1]);
        Add<PlayPanel>(panels[2]);

        // Title
        foreach (var (name, number) in new[] { ("StartButton", 1), ("SettingsButton", 4), ("OthersButton", 5), ("RankingButton", 8), ("ShopButton", 11), ("InfoButton", 12) })
            Button(name, panels[0], () => panelChanger.ChangePanel(number));

        // Mode select
        Button("SpeedButton", panels[1], () => { playSceneManager.SetType(0); panelChanger.ChangePanel(2); });
        Button("LifeButton", panels[1], () => { playSceneManager.SetType(1); panelChanger.ChangePanel(2); });
        Button("ModeBackButton", panels[1], () => panelChanger.ChangePanel(0));
        // uGUIText and id pair by index: the speed label shows SpeedModeHighScore and the life
        // label shows LifeModeHighScore.
        Add<ScorePanelManager>(panels[1], "uGUIText", new[] { Label("SpeedHighScore", panels[1]), Label("LifeHighScore", panels[1]) },
            "id", new[] { GameDataManager.ID.SpeedModeHighScore, GameDataManager.ID.LifeModeHighScore });

        // Play
        GameObject play = panels[2];
        PopUpText popUpText = Add<PopUpText>(Label("PopUpText", play).gameObject, "startPos", new Vector2(0, -64), "endPos", new Vector2(0, 160),
            "startColor", new Color32(255, 255, 255, 0), "endColor", new Color32(255, 255, 255, 0));
        Text variableTitle = Label("VariableTitle", play);
        GameObject time = Label("Time", play).gameObject;
        Add<TimeCount>(time, "init", init);
        GameObject lifeObj = Obj("Life", play);
        // Three heart labels, children of the Life object, make up the hearts array in order from
        // Heart1 to Heart3.
        Life life = Add<Life>(lifeObj, "hearts", new[] { 1, 2, 3 }.Select(i => Label("Heart" + i, lifeObj, "♥").gameObject).ToArray());
        OKDoor okDoor = Add<OKDoor>(Label("OKDoor", play, "0").gameObject);
        // A prefab stays out of the frame loop, so its Text and PopUpScoreText get no messages;
        // Score holds the prefab and the PopUpScore parent.
        GameObject popUpScorePrefab = Engine.Prefab("PopUpScoreText");
        Add<Text>(popUpScorePrefab);
        Add<PopUpScoreText>(popUpScorePrefab);
        score = Add<Score>(Label("Score", play, "0").gameObject, "init", init, "addPointGage", Add<Slider>(Obj("AddPointGage", play)),
            "pustParent", Obj("PopUpScore", play), "popUpScoreTextPrefab", popUpScorePrefab, "okDoor", okDoor);
        GameObject buttons = Obj("PlayButtons", play);
        // The Select index gives each PlayButton its type: Bata 0, Gacha 1, OK 2, turned into the
        // enum by Set if that field is an enum. Each EventTrigger is added with no entries.
        Button[] playButtons = new[] { "BataButton", "GachaButton", "OKButton" }.Select((name, i) =>
        {
            Button button = Button(name, buttons);
            Add<EventTrigger>(button.gameObject);
            Add<PlayButton>(button.gameObject, "type", i, "doorGen", doorGenerator);
            return button;
        }).ToArray();
        // rectTransforms follow the button order, and each Column gives three positions down one
        // x; for example, Column(-40) is (-40, -100), (-40, -70), (-40, -40).
        PlayButtonsLayout layout = Add<PlayButtonsLayout>(buttons, "rectTransforms", playButtons.Select(b => (RectTransform)b.transform).ToArray(),
            "leftPos", Column(-40), "centerPos", Column(0), "rightPos", Column(40));
        // BackButton returns to the mode select and is appended as the fourth of
        // PlaySceneManager's playButtons, after Bata, Gacha and OK.
        Button back = Button("BackButton", play, () => panelChanger.ChangePanel(1));
        GameObject[] opPanels = new[] { "OpLeftPanel", "OpCenterPanel", "OpRightPanel" }.Select(name =>
        {
            GameObject op = Obj(name, play);
            Add<Image>(op);
            Add<OpPanel>(op, "gText", Label(name + "Text", op, "||"), "firstColor", new Color32(255, 255, 255, 255), "secondColor", new Color32(255, 255, 255, 64), "interval", 0.5f);
            return op;
        }).ToArray();
        // The same blocker object is handed to Init as its pauseBlocker at the end.
        GameObject blocker = Label("PauseBlocker", play, "タップで再開").gameObject;
        Add<PauseBlocker>(blocker, "init", init);
        playSceneManager = Add<PlaySceneManager>(play, "init", init, "doorGen", doorGenerator, "timeCountObj", time, "lifeObj", lifeObj,
            "panelChanger", panelChanger, "score", score, "playButtons", playButtons.Append(back).ToArray(), "popUpText", popUpText,
            "waitingTime", 1f, "readyTime", 1f, "gameoverTime", 2f, "variableTitle", variableTitle, "okDoor", okDoor,
            "playButtonsLayout", layout, "opLeftPanel", opPanels[0], "opCenterPanel", opPanels[1], "opRightPanel", opPanels[2]);

        // Doors, their characters and stamps
        GameObject doorPrefab = Engine.Prefab("Door");
        Add<SpriteRenderer>(doorPrefab);
        Add<Door>(doorPrefab, "openedSpr", Sprite("door_opened"), "closedSpr", Sprite("door_closed"), "lockedSpr", Sprite("door_locked"),
            "halfClosedSpr", Sprite("door_half_closed"), "correctColor", new Color32(160, 255, 160, 255), "incorrectColor", new Color32(255, 128, 128, 255),
            "moveSpeed", 8f, "obakesanPrefab", Character("Obakesan"), "bakenekosanPrefab", Character("Bakenekosan"), "jilltograhamPrefab", Character("Jilltograham"));
        // The generator's fields are set here, not when it was added, since score, life, the
        // layout, playSceneManager and the stamp prefabs did not exist then.
        Set(doorGenerator, "prefab", doorPrefab, "score", score, "bataPrefab", StampPrefab("Bata"), "damePrefab", StampPrefab("Dame"),
            "gachaPrefab", StampPrefab("Gacha"), "okPrefab", StampPrefab("OK"), "nandaPrefab", StampPrefab("Nanda"), "audioSource", se,
            "bataClip", new AudioClip { name = "bata" }, "dameClip", new AudioClip { name = "dame" }, "gachaClip", new AudioClip { name = "gacha" },
            "okClip", new AudioClip { name = "ok" }, "panelManager", panelManager, "playSceneManager", playSceneManager, "life", life,
            "playButtonsLayout", layout, "okDoor", okDoor, "init", init);

        // Result
        Add<ResultManager>(panels[3], "scoreText", Label("ResultScore", panels[3]), "okDoorText", Label("ResultOKDoor", panels[3]));
        // Retry opens the play panel again, and the back button returns to the mode select.
        Button("RetryButton", panels[3], () => panelChanger.ChangePanel(2));
        Button("ResultBackButton", panels[3], () => panelChanger.ChangePanel(1));

        // Settings: player name and button layout
        GameObject settings = panels[4];
        // The InputField sits on the NameInput object, which Host's type command fills.
        ChangePlayerName changePlayerName = Add<ChangePlayerName>(settings, "inputField", Add<InputField>(Obj("NameInput", settings)),
            "noticeText", Label("NameNotice", settings));
        Button("NameChangeButton", settings, changePlayerName.Change);
        GameObject toggles = Obj("LayoutToggles", settings);
        ToggleGroup group = Add<ToggleGroup>(toggles);
        Add<LayoutToggleGroup>(toggles);
        foreach (PlayButtonsLayout.LAYOUT_TYPE type in Enum.GetValues(typeof(PlayButtonsLayout.LAYOUT_TYPE)))
        {
            // LEFT becomes "Left": the first letter is kept and the rest lowered, naming
            // LeftToggle and LeftLabel.
            string name = type.ToString()[0] + type.ToString().Substring(1).ToLower();
            GameObject go = Obj(name + "Toggle", toggles);
            Toggle toggle = Add<Toggle>(go, "group", group);
            // Only the LEFT toggle starts on, and it is set before the LayoutToggle listener is
            // added, so that starting value is never reported to OnValueChanged.
            toggle.isOn = type == PlayButtonsLayout.LAYOUT_TYPE.LEFT;
            toggle.onValueChanged.AddListener(Add<LayoutToggle>(go, "layoutType", type, "playButtonsLayout", layout,
                "label", Label(name + "Label", go, name)).OnValueChanged);
        }
        Button("SettingsBackButton", settings, () => panelChanger.ChangePanel(0));

        // Others: records, links, story and manual
        GameObject others = panels[5];
        Add<SetGameDataText>(Label("SpeedPlayCount", others).gameObject, "type", 0, "gameDataId", GameDataManager.ID.SpeedModePlayCount);
        Add<SetGameDataText>(Label("LifePlayCount", others).gameObject, "type", 0, "gameDataId", GameDataManager.ID.LifeModePlayCount);
        Add<SetGameDataText>(Label("PlayerName", others).gameObject, "type", 3, "gameDataId", GameDataManager.ID.PlayerName);
        Button("StoryButton", others, () => panelChanger.ChangePanel(6));
        Button("ManualButton", others, () => panelChanger.ChangePanel(7));
        Button review = Button("ReviewButton", others);
        review.onClick.AddListener(Add<ReviewManager>(review.gameObject).Request);
        Button web = Button("WebButton", others);
        OpenURLButton openURL = Add<OpenURLButton>(web.gameObject);
        web.onClick.AddListener(() => openURL.Open("https://example.com/"));
        Button("OthersBackButton", others, () => panelChanger.ChangePanel(0));
        // The story and manual panels both go back to the others panel, index 5.
        Button("StoryBackButton", panels[6], () => panelChanger.ChangePanel(5));
        Button("ManualBackButton", panels[7], () => panelChanger.ChangePanel(5));

        // Net ranking
        GameObject rowPrefab = Engine.Prefab("RankListData");
        Add<RankListData>(rowPrefab);
        foreach (string name in new[] { "Rank", "Name", "Score", "OKDoor", "Layout" }) Label(name, rowPrefab);
        speedRanking = Ranking(panels[9], "Speed", 0, rowPrefab);
        NetRanking lifeRanking = Ranking(panels[10], "Life", 1, rowPrefab);
        // Opening a ranking panel also sends at once, with type 0 for speed and 1 for life, which
        // is the same call that panel's send button makes.
        Button("SpeedRankingButton", panels[8], () => { panelChanger.ChangePanel(9); speedRanking.Send(0); });
        Button("LifeRankingButton", panels[8], () => { panelChanger.ChangePanel(10); lifeRanking.Send(1); });
        Button("RankingBackButton", panels[8], () => panelChanger.ChangePanel(0));

        // Purchasing
        GameObject shop = panels[11];
        Button removeAds = IAP("RemoveAdsButton", shop, Purchasing.REMOVEADS_NAME);
        Button stEdition = IAP("STEditionButton", shop, Purchasing.STEDITION_NAME);
        // dataList runs in the order of the buttons above, the remove-ads entry first and ST
        // edition second; each entry pairs the labels for bought and not bought.
        Set(purchasing, "removeadsButton", removeAds, "steditionButton", stEdition, "adMob", adMob, "dataList", new[]
        {
            new PurchasingData { onObjects = new[] { Label("RemoveAdsOn", shop, "広告削除: 購入済み").gameObject }, offObjects = new[] { Label("RemoveAdsOff", shop, "広告削除: 未購入").gameObject } },
            new PurchasingData { onObjects = new[] { Label("STEditionOn", shop, "ST EDITION: 購入済み").gameObject }, offObjects = new[] { Label("STEditionOff", shop, "ST EDITION: 未購入").gameObject } },
        });
        Button restore = Button("RestoreButton", shop);
        restore.onClick.AddListener(Add<RestoreButton>(restore.gameObject).RestoreTransactions);
        Button("ShopBackButton", shop, () => panelChanger.ChangePanel(0));

        // Information: a message to read and hide
        GameObject info = panels[12];
        GameObject messageToggle = Obj("MessageToggle", info);
        Add<Toggle>(messageToggle);
        GameObject messageObject = Label("Message", info, "お知らせ").gameObject;
        // The message is hidden while loading, so this change sends no message.
        messageObject.SetActive(false);
        MessageToggle message = Add<MessageToggle>(messageToggle, "messageObject", messageObject,
            "activeTextColor", new Color32(230, 230, 230, 255), "inactiveTextColor", new Color32(32, 32, 32, 255),
            "toggleLabel", Label("MessageLabel", messageToggle, "読む"), "mainPanelRectTransform", info.transform);
        // A tap on MessageToggle reaches message.OnPointerDown through this PointerDown entry,
        // which Host.Tap invokes before it flips the Toggle.
        var knock = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        knock.callback.AddListener(data => message.OnPointerDown());
        Add<EventTrigger>(messageToggle).triggers.Add(knock);
        Button("InfoBackButton", info, () => panelChanger.ChangePanel(0));

        // Init and PanelChanger are filled last because popUpText, the blocker and panelManager
        // were made after them.
        Set(init, "pauseBlocker", blocker, "audioSource", bgm, "panelManager", panelManager, "popUpText", popUpText);
        Set(panelChanger, "panelManagers", new[] { panelManager }, "popUpText", popUpText);
        // Loading ends here and active behaviours get OnEnable; Start follows on the first frame
        // the host runs.
        Engine.Loaded();
    }

    /// <summary>
    /// Builds one ranking panel's back and send buttons and its NetRanking; back returns to the
    /// ranking menu, panel 8, and send calls Send with this mode's type.
    /// </summary>
    NetRanking Ranking(GameObject panel, string mode, int type, GameObject rowPrefab)
    {
        Button back = Button(mode + "RankingBackButton", panel, () => panelChanger.ChangePanel(8));
        Button send = Button(mode + "RankingSendButton", panel);
        NetRanking ranking = Add<NetRanking>(panel, "backButton", back, "receiveButton", send, "rankListDataParent", Obj(mode + "RankList", panel).transform,
            "rankListDataPrefab", rowPrefab, "myRankText", Label(mode + "MyRank", panel), "myNameText", Label(mode + "MyName", panel),
            "noticeText", Label(mode + "RankingNotice", panel));
        send.onClick.AddListener(() => ranking.Send(type));
        return ranking;
    }

    /// <summary>
    /// Uses the purchasing field, so it must run after Purchasing is added; both outcomes of the
    /// IAPButton go to Purchasing.
    /// </summary>
    Button IAP(string name, GameObject parent, string productId)
    {
        Button button = Button(name, parent);
        IAPButton iap = Add<IAPButton>(button.gameObject, "productId", productId);
        iap.onPurchaseComplete.AddListener(purchasing.OnPurchaseComplete);
        iap.onPurchaseFailed.AddListener(purchasing.OnPurchaseFailed);
        return button;
    }

    static Vector2[] Column(float x)
    {
        return new[] { new Vector2(x, -100), new Vector2(x, -70), new Vector2(x, -40) };
    }

    static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The prefab and its sprite share the name, lowered for the sprite: Obakesan gets the sprite
    /// obakesan.
    /// </summary>
    static GameObject Character(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        Add<SpriteRenderer>(prefab, "sprite", Sprite(name.ToLower()));
        return prefab;
    }

    /// <summary>
    /// Bata gives the prefab BataStamp with the sprite stamp_bata.
    /// </summary>
    static GameObject StampPrefab(string name)
    {
        GameObject prefab = Engine.Prefab(name + "Stamp");
        Add<SpriteRenderer>(prefab, "sprite", Sprite("stamp_" + name.ToLower()));
        Add<Stamp>(prefab);
        return prefab;
    }

    /// <summary>
    /// With no parent the object stays at the root; active false creates it inactive.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    static Button Button(string name, GameObject parent, UnityAction onClick = null)
    {
        Button button = Add<Button>(Obj(name, parent));
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Fields come in name and value pairs, applied right after AddComponent.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    // Sets fields by name, private ones too, as the engine's loader does; an int sets an enum field.
    static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks from the runtime type up through its bases until one declares the name, since
            // GetField on a derived type does not return private fields declared in a base.
            for (Type t = target.GetType(); field == null; t = t.BaseType)
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object value = fields[i + 1];
            // An int given for an enum field is converted, so "type", 1 on an enum field stores
            // the member whose value is 1.
            field.SetValue(target, field.FieldType.IsEnum && value is int n ? Enum.ToObject(field.FieldType, n) : value);
        }
    }
}
