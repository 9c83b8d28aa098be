/*
 * Drives the game end to end through a Host, one test per feature. Each test starts the game with
 * Game.Start or Game.Round, seeding saved values as (ID, value) pairs. It then feeds commands such
 * as wait, tap, key, type, answer, focus and pause through Host.Play. Finally it checks panel
 * numbers, texts looked up by object name, the stored save dictionary and console output, which
 * comes back from Play or from Game.Capture.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Com.LuisPedroFonseca.ProCamera2D;
using NCMB;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using ID = GameDataManager.ID;

/// <summary>
/// One test a job, each through the scene that the example builds and the commands a user types.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Storage key of the saved dictionary, the save tag followed by the password tag; reading it
    /// back with ES2.LoadDictionary shows what was written to storage, not only what
    /// GameDataManager returns.
    /// </summary>
    static readonly string Saved = Game.SaveTag + GameDataManager.PASSWORD_TAG;

    [Fact]
    public void Start_OpensTheTitleLoadsSavedDataAndRequestsTheBanner()
    {
        Host host = null;
        // Start runs inside Capture so the console text it writes, including the banner request,
        // can be searched afterwards.
        string output = Game.Capture(() => host = Game.Start((ID.SpeedModeHighScore, 1200)));
        host.Play("wait 1");

        Assert.Contains("Banner requested: ca-app-pub-3940256099942544/6300978111", output);
        Assert.Equal(0, host.scene.panelChanger.panelNumber);
        // After a second of waiting, the title panel must sit within 2 units of the origin, which
        // means its slide has ended.
        Assert.True(Vector2.Distance(((RectTransform)host.scene.panelManager.panels[0].transform).anchoredPosition, Vector2.zero) < 2);
        // The seeded pair (SpeedModeHighScore, 1200) reads back through GetInt, so values handed
        // to Start are loaded.
        Assert.Equal(1200, GameDataManager.GetInt(ID.SpeedModeHighScore));
    }

    [Fact]
    public void Panels_ButtonsSlideThePanelsAndEscapeAsksBeforeQuitting()
    {
        Host host = Game.Start();
        PanelManager panels = host.scene.panelManager;
        // After the start tap and a second of sliding, panel 1 is shown, the change has finished
        // and panel 0 is no longer active.
        host.Play("wait 1", "tap StartButton", "wait 1");
        Assert.Equal(1, panels.panelNumber);
        Assert.False(panels.isPanelChanging);
        Assert.False(panels.panels[0].activeInHierarchy);

        // Escape on a deeper panel goes back one; on panel 0 it asks the quit question instead,
        // and only the yes answer sets quit.
        host.Play("key Escape", "wait 1");
        Assert.Equal(0, panels.panelNumber);
        Assert.Contains("ゲームを終了しますか？", host.Play("key Escape", "answer no"));
        Assert.False(host.quit);
        host.Play("key Escape", "answer yes");
        Assert.True(host.quit);
    }

    [Fact]
    public void SpeedMode_TheTimerRunsOutAndTheResultShowsTheRound()
    {
        Host host = Game.Start();
        // Shortening the round to 3 seconds keeps the test brief; 1.5 s after choosing the mode
        // the pop-up is still moving (y between 30 and 36) and mostly opaque (alpha above 200).
        host.scene.playSceneManager.playTime = 3;
        host.Play("tap StartButton", "wait 1", "tap SpeedButton", "wait 1.5");
        Text ready = Game.Get<Text>("PopUpText");
        Assert.InRange(((RectTransform)ready.transform).anchoredPosition.y, 30, 36);
        Assert.True(((Color32)ready.color).a > 200);
        host.Play("wait 0.7");
        Assert.Equal("タイム", Game.Text("VariableTitle"));
        Assert.Equal("ヨーイ", Game.Text("PopUpText"));
        // The door is set before OK is tapped so that the tap scores; this round's one passed door
        // later shows as ResultOKDoor 1.
        host.Door(Door.STATE_LOCKED);
        host.Play("tap OKButton", "wait 1");
        int score = host.scene.score.score;
        Assert.True(score > 0);
        // The Time text is parsed as a float so its decimal form still compares; about a second
        // into the 3-second round it must lie between 1.5 and 2.5.
        Assert.InRange(float.Parse(Game.Text("Time")), 1.5f, 2.5f);

        // Another 2.5 s runs the timer out, and 3 s more brings up the result panel with this
        // round's score.
        host.Play("wait 2.5");
        Assert.Equal("ゲームオーバー", Game.Text("PopUpText"));
        host.Play("wait 3");
        Assert.Equal((int)PanelManager.Name.Result, host.scene.panelChanger.panelNumber);
        Assert.Equal(score.ToString(), Game.Text("ResultScore"));
        Assert.Equal("1", Game.Text("ResultOKDoor"));
        // The stored dictionary must hold the play type, a high score equal to this score because
        // nothing higher was seeded, and a play count of 1.
        var saved = ES2.LoadDictionary<ID, object>(Saved);
        Assert.Equal("SPEED", saved[ID.LastPlayType]);
        Assert.Equal(score, saved[ID.SpeedModeHighScore]);
        Assert.Equal(1, saved[ID.SpeedModePlayCount]);
    }

    [Fact]
    public void LifeMode_EachMissCostsAHeartAndNoneLeftEndsTheRound()
    {
        Host host = Game.Round("Life");
        Assert.Equal("ライフ", Game.Text("VariableTitle"));
        // Find returns null both for an absent object and for an inactive one, so either way Life
        // mode must not show Time.
        Assert.Null(GameObject.Find("Time"));
        // OK on a closed door is a miss; the count drops to two, so Heart2 still shows and Heart3
        // is gone.
        host.Door(Door.STATE_CLOSED);
        host.Play("tap OKButton", "wait 0.1");
        Assert.Equal(2, Game.Get<Life>("Life").count);
        Assert.NotNull(GameObject.Find("Heart2"));
        Assert.Null(GameObject.Find("Heart3"));

        // Sixteen seconds with no taps must use up the remaining hearts, end the round and count
        // one Life play.
        host.Play("wait 16");
        Assert.Equal((int)PanelManager.Name.Result, host.scene.panelChanger.panelNumber);
        Assert.Equal(1, GameDataManager.GetInt(ID.LifeModePlayCount));
    }

    [Fact]
    public void Doors_BataGachaOkPassesADoorForTenTimesTheSumOfItsPoints()
    {
        Host host = Game.Round("Speed");
        Door door = host.Door(Door.STATE_OPENED);
        Score score = host.scene.score;
        float sum = 0;
        foreach (string button in new[] { "Bata", "Gacha", "OK" })
        {
            // addPoint is read before each tap because a tap may change it; for example, points of
            // 1, 1.5 and 2 give 10 × 4.5 = 45.
            sum += score.addPoint;
            host.Play("tap " + button + "Button", "wait 0.2");
        }

        Assert.Equal(Door.STATE_LOCKED, door.state);
        Assert.Equal("1", Game.Text("OKDoor"));
        Assert.Equal(Mathf.RoundToInt(10 * sum), score.score);
        Assert.Equal("" + score.score, Game.Text("Score"));
        // Engine.Live lists the popups and stamps still alive; the stamp must be gone a second
        // later.
        Assert.NotEmpty(Engine.Live<PopUpScoreText>());
        Assert.NotEmpty(Engine.Live<Stamp>());
        host.Play("wait 1");
        Assert.Empty(Engine.Live<Stamp>());
    }

    [Fact]
    public void Records_SavedValuesShowAndAHighScoreStaysUnlessBeaten()
    {
        // A Speed high score of 500 and 4 plays are seeded; a round with no taps scores 0, so 500
        // stays and the play count becomes 5.
        Host host = Game.Round("Speed", 1, (ID.SpeedModeHighScore, 500), (ID.SpeedModePlayCount, 4), (ID.LifeModeHighScore, 700));
        host.Play("wait 4");
        Assert.Equal("0", Game.Text("ResultScore"));
        Assert.Equal(500, GameDataManager.GetInt(ID.SpeedModeHighScore));

        host.Play("tap ResultBackButton", "wait 1");
        Assert.Equal("500", Game.Text("SpeedHighScore"));
        Assert.Equal("700", Game.Text("LifeHighScore"));
        // Life's play count was never seeded, so it shows 0 even though its high score shows the
        // seeded 700.
        host.Play("key Escape", "wait 1", "tap OthersButton", "wait 1");
        Assert.Equal("5", Game.Text("SpeedPlayCount"));
        Assert.Equal("0", Game.Text("LifePlayCount"));
    }

    [Fact]
    public void PlayerName_ANewNameIsSavedAndAnEmptyOrBadOneRefused()
    {
        // The seeded name fills the input. Tapping change without editing leaves the notice empty.
        // An empty name and a name with a refused word each get their own notice and leave the
        // saved name as it was.
        Host host = Game.Start((ID.PlayerName, "Hanako"));
        host.Play("wait 1", "tap SettingsButton", "wait 1");
        Assert.Equal("Hanako", Game.Get<InputField>("NameInput").text);
        host.Play("tap NameChangeButton");
        Assert.Equal("", Game.Text("NameNotice"));
        host.Play("type NameInput", "tap NameChangeButton");
        Assert.Equal("1文字以上入力して下さい。", Game.Text("NameNotice"));
        host.Play("type NameInput you BITCH", "tap NameChangeButton");
        Assert.Equal("使用禁止文字が含まれています。", Game.Text("NameNotice"));
        Assert.Equal("Hanako", GameDataManager.GetString(ID.PlayerName));

        // An accepted name is written to the stored dictionary at once, and the notice clears
        // itself within about 3 seconds.
        host.Play("type NameInput Taro", "tap NameChangeButton");
        Assert.Equal("名前を変更しました。", Game.Text("NameNotice"));
        Assert.Equal("Taro", ES2.LoadDictionary<ID, object>(Saved)[ID.PlayerName]);
        host.Play("wait 3.1");
        Assert.Equal("", Game.Text("NameNotice"));
    }

    [Fact]
    public void NetRanking_SendsANewEntryThenUpdatesItAndHighlightsThePlayersRow()
    {
        // P plus eight random hex characters gives a name that is unlikely to be in the ranking
        // already, so Single matches just the row this test sends.
        string name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // A score of 1000000 is seeded so that this entry ranks first; the send button stays
        // disabled until the wait after the ranking panel opens.
        Host host = Game.Start((ID.PlayerName, name), (ID.SpeedModeHighScore, 1000000), (ID.SpeedModeOKDoor, 9), (ID.SpeedModeLayout, "LEFT"));
        host.Play("wait 1", "tap RankingButton", "wait 1", "tap SpeedRankingButton");
        Assert.False(Game.Get<Button>("SpeedRankingSendButton").interactable);
        host.Play("wait 1.1");
        Assert.True(Game.Get<Button>("SpeedRankingSendButton").interactable);
        // The id stored under the SpeedModeClass tag is kept so the second send can be shown to
        // update the same entry instead of adding one.
        string id = ES2.Load<string>("data.hz3?tag=SpeedModeClass" + GameDataManager.PASSWORD_TAG);
        Assert.Equal("1", Game.Text("SpeedMyRank"));
        Assert.Equal("祝・1位!!!", Game.Text("SpeedRankingNotice"));
        // Each row's cells are rank, name, score, doors and layout; the player's own row is tinted
        // with red 255.
        Text[] mine = Rows("Speed").Single(r => r[1].text == name);
        Assert.Equal(new[] { "1", name, "1000000", "9", "LEFT" }, mine.Select(t => t.text));
        Assert.Equal(255, ((Color32)mine[0].color).r);

        // Raising the saved high score and sending again must keep the id, show the new score in
        // the same row, and keep scores sorted from highest down.
        GameDataManager.Set(ID.SpeedModeHighScore, 2000000);
        host.Play("tap SpeedRankingSendButton", "wait 1.1");
        Assert.Equal(id, ES2.Load<string>("data.hz3?tag=SpeedModeClass" + GameDataManager.PASSWORD_TAG));
        Assert.Equal("2000000", Rows("Speed").Single(r => r[1].text == name)[2].text);
        int[] scores = Rows("Speed").Select(r => int.Parse(r[2].text)).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);

        // An entry scoring above the player, with only one row fetched, pushes the player off the
        // list, so the rank text empties and the notice changes.
        new NCMBObject("SpeedModeClass") { ["name"] = "Other", ["score"] = 3000000 }.SaveAsync(e => { });
        host.scene.speedRanking.rankGetLimit = 1;
        host.Play("tap SpeedRankingSendButton", "wait 1.1");
        Assert.Equal("", Game.Text("SpeedMyRank"));
        Assert.Equal("残念ランク外…頑張れー!", Game.Text("SpeedRankingNotice"));
    }

    /// <summary>
    /// Each child of the mode's RankList is a row and each grandchild's Text is a cell, taken in
    /// child order. This throws if the list object is missing or inactive, since Find then returns
    /// null.
    /// </summary>
    internal static Text[][] Rows(string mode)
    {
        return GameObject.Find(mode + "RankList").transform.Cast<Transform>()
            .Select(row => row.Cast<Transform>().Select(t => t.GetComponent<Text>()).ToArray()).ToArray();
    }

    [Fact]
    public void Layout_TheRightToggleMovesButtonsOptionPanelAndDoors()
    {
        Host host = Game.Start();
        // Choosing right unticks the left toggle and recolours the labels: red 32 for the
        // unselected one, 230 for the selected one.
        host.Play("wait 1", "tap SettingsButton", "wait 1", "tap RightToggle");
        Assert.False(Game.Get<Toggle>("LeftToggle").isOn);
        Assert.Equal(32, ((Color32)Game.Get<Text>("LeftLabel").color).r);
        Assert.Equal(230, ((Color32)Game.Get<Text>("RightLabel").color).r);

        // In play, the right layout must move BataButton to x 40 and leave only the right option
        // panel active.
        host.Play("key Escape", "wait 1", "tap StartButton", "wait 1", "tap SpeedButton", "wait 0.5");
        Assert.Equal(PlayButtonsLayout.LAYOUT_TYPE.RIGHT, Game.Get<PlayButtonsLayout>("PlayButtons").layoutType);
        Assert.Equal(40, ((RectTransform)GameObject.Find("BataButton").transform).anchoredPosition.x);
        Assert.NotNull(GameObject.Find("OpRightPanel"));
        Assert.Null(GameObject.Find("OpLeftPanel"));
        host.Play("wait 1.7");
        // Doors must appear left of centre, with x from -96 to -1, and the passed one moves to x
        // 16–32 within a second.
        Door first = host.Door(Door.STATE_LOCKED);
        Assert.InRange(first.transform.position.x, -96, -1);
        host.Play("tap OKButton");
        Assert.InRange(host.Door(Door.STATE_OPENED).transform.position.x, -96, -1);
        host.Play("wait 1");
        Assert.InRange(first.transform.position.x, 16, 32);
    }

    [Fact]
    public void Pause_FocusLossSavesAndStopsPlayUntilTheBlockerIsTapped()
    {
        Host host = Game.Round("Speed");
        // The score is set only through GameDataManager; losing focus must save it, so it appears
        // in the stored dictionary.
        GameDataManager.Set(ID.LastPlayScore, 77);
        host.Play("focus off");
        Assert.Equal(77, ES2.LoadDictionary<ID, object>(Saved)[ID.LastPlayScore]);
        Assert.False(host.scene.init.isRunning);
        Assert.NotNull(GameObject.Find("PauseBlocker"));
        Assert.False(Game.Get<PopUpText>("PopUpText").enabled);
        // While paused, Time must not change over a second of waiting; after the blocker is tapped
        // and half a second passes, it must.
        string time = Game.Text("Time");
        host.Play("wait 1");
        Assert.Equal(time, Game.Text("Time"));

        host.Play("tap PauseBlocker", "wait 0.5");
        Assert.True(host.scene.init.isRunning);
        Assert.Null(GameObject.Find("PauseBlocker"));
        Assert.NotEqual(time, Game.Text("Time"));
        // The pause commands must stop and restart play as focus loss and the blocker tap do.
        host.Play("pause on");
        Assert.False(host.scene.init.isRunning);
        host.Play("pause off");
        Assert.True(host.scene.init.isRunning);
    }

    [Fact]
    public void Purchases_TheStoreAnswersUnpaidAndACompletedPurchaseIsKept()
    {
        Host host = Game.Start();
        // With no store available, the purchase fails as unavailable, nothing is stored under
        // removeads, and the Off marker stays.
        string output = host.Play("wait 1", "tap ShopButton", "wait 1", "tap RemoveAdsButton", "tap RestoreButton");
        Assert.Contains("【OnPurchaseFailed】removeads:PurchasingUnavailable", output);
        Assert.False(ES2.Exists("data.hz3?tag=removeads"));
        Assert.NotNull(GameObject.Find("RemoveAdsOff"));

        // Completing the remove-ads purchase must destroy the banner and disable its button; the
        // second product marks dataList[1] as bought.
        output = Game.Capture(() => host.scene.purchasing.OnPurchaseComplete(new Product(Purchasing.REMOVEADS_NAME)));
        host.scene.purchasing.OnPurchaseComplete(new Product(Purchasing.STEDITION_NAME));
        host.Play("wait 0.1");
        Assert.Contains("Banner destroyed", output);
        Assert.False(Game.Get<Button>("RemoveAdsButton").interactable);
        Assert.NotNull(GameObject.Find("RemoveAdsOn"));
        Assert.Null(GameObject.Find("RemoveAdsOff"));
        Assert.True(host.scene.purchasing.dataList[1].isPurchasing);

        // A new Host reads the stored purchases, so the banner is destroyed again at start and
        // every product reads as bought.
        output = Game.Capture(() => host = new Host());
        Assert.Contains("Banner destroyed", output);
        Assert.All(host.scene.purchasing.dataList, data => Assert.True(data.isPurchasing));
    }

    [Fact]
    public void MessageToggle_ReadsAndHidesTheMessageAndTheKnockEasesBack()
    {
        Host host = Game.Start();
        // Opening the message tilts the info panel to a rotation z below -0.01, and a second later
        // the knock has eased back to within 0.001 of 0.
        host.Play("wait 1", "tap InfoButton", "wait 1", "tap MessageToggle");
        Assert.NotNull(GameObject.Find("Message"));
        Assert.Equal("隠す", Game.Text("MessageLabel"));
        Assert.Equal(230, ((Color32)Game.Get<Text>("MessageLabel").color).r);
        Transform panel = host.scene.panelManager.panels[(int)PanelManager.Name.Infomation].transform;
        Assert.True(panel.rotation.z < -0.01f);

        host.Play("wait 1");
        Assert.True(Math.Abs(panel.rotation.z) < 0.001f);
        host.Play("tap MessageToggle");
        Assert.Null(GameObject.Find("Message"));
        Assert.Equal("読む", Game.Text("MessageLabel"));
    }

    [Fact]
    public void Links_AreHandedToOpenURL()
    {
        Host host = Game.Start();
        // Both buttons hand their address to OpenURL; the review one carries the app's own
        // identifier.
        string output = host.Play("wait 1", "tap OthersButton", "wait 1", "tap WebButton", "tap ReviewButton");
        Assert.Contains("OpenURL: https://example.com/", output);
        Assert.Contains("OpenURL: market://details?id=" + Application.identifier, output);
    }

    [Fact]
    public void Screenshot_KeyOneCapturesToANewFileName()
    {
        Host host = Game.Start();
        // Each Alpha1 press must capture to a fresh 36-character name; the regex collects both
        // names to show that they differ and that the first is also logged.
        string output = host.Play("key Alpha1", "key Alpha1");
        string[] names = Regex.Matches(output, @"CaptureScreenshot: Assets/Screenshots/([0-9a-f-]{36})\.png").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(2, names.Length);
        Assert.NotEqual(names[0], names[1]);
        Assert.Contains("【SCREENSHOT】" + names[0], output);
    }

    [Fact]
    public void ScreenFitting_FollowsTheScreenSizeTapsAndTime()
    {
        Host host = Game.Start();
        ProCamera2DContentFitter fitter = Camera.main.GetComponent<ProCamera2DContentFitter>();
        try
        {
            // A landscape screen switches the fitter to fixed height 256; finally restores
            // portrait 1080×1920 even if an assertion fails, so the rest of the test sees the
            // usual size.
            Screen.width = 1920;
            Screen.height = 1080;
            host.Play("tap HZ3Input");
            Assert.Equal(ContentFitterMode.FixedHeight, fitter.ContentFitterMode);
            Assert.Equal(256, fitter.TargetHeight);
            Assert.Equal(0, HZ3Input.adjustMousePos.x, 3);
            Assert.Equal(5.14f, HZ3Input.adjustMousePos.y, 2);
            // The ripple appears where the tap lands, here at the origin.
            Assert.Equal(Vector2.zero, (Vector2)GameObject.Find("Ripple").transform.position);
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
        // Half a second later the portrait size brings back fixed width 144 and a title logo scale
        // of 0.4, while the floating sprite keeps moving.
        host.Play("wait 0.5");
        Assert.Equal(ContentFitterMode.FixedWidth, fitter.ContentFitterMode);
        Assert.Equal(144, fitter.TargetWidth);
        Assert.Equal(0.4f, GameObject.Find("TitleLogo").transform.localScale.x, 3);
        Vector2 floating = GameObject.Find("FloatingObake").transform.position;
        Assert.InRange(floating.y, 36, 44);
        host.Play("wait 0.5");
        Assert.NotEqual(floating, (Vector2)GameObject.Find("FloatingObake").transform.position);
    }

    [Fact]
    public void DataManager_SavesLoadsAndDeletesTheLastPlay()
    {
        // DataManager's static fields are set directly; LocalSave for LIFE writes only the l_
        // high-score key, and no s_ one.
        Game.Start();
        DataManager.lpType = "LIFE";
        DataManager.lpScore = 120;
        DataManager.hsScore = 300;
        DataManager.LocalSave(PlaySceneManager.PLAY_TYPE.LIFE);
        Assert.Equal(300, ES2.Load<int>("data.hz3?tag=l_hs_score"));
        Assert.False(ES2.Exists("data.hz3?tag=s_hs_score"));

        // The fields are cleared first so that LocalLoad is seen restoring the last play from
        // storage; LocalDelete then removes both the save tag and the data.hz3 file.
        DataManager.lpType = string.Empty;
        DataManager.lpScore = 0;
        DataManager.LocalLoad();
        Assert.Equal("LIFE", DataManager.lpType);
        Assert.Equal(120, DataManager.lpScore);
        DataManager.LocalDelete();
        Assert.False(ES2.Exists(Game.SaveTag));
        Assert.False(ES2.Exists("data.hz3"));
    }
}
