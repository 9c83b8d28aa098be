/*
 * Tests the game's rules by building a Host with Game.Start or Game.Round and feeding it scripted
 * input through Play ("wait", "key", "tap"). Each test then checks the resulting state on the
 * scene's panel changer, score, doors, ranking notices and stored data. Each test makes its own
 * host. GameDataManager is static, so a value set mid-test carries into the later steps of that
 * test.
 */
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ID = GameDataManager.ID;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Counts Init and End calls so the panel lifecycle can be observed from outside.
    /// </summary>
    class SpyPanel : Panel
    {
        public int inits, ends;
        public override void Init() { inits++; }
        public override void End() { ends++; }
    }

    [Fact]
    public void PanelManager_CallsInitOnArrivalAndEndOnLeavingOnceEach()
    {
        Host host = Game.Start();
        // The spy is added to the existing Result panel object, so it receives that panel's
        // lifecycle calls.
        SpyPanel spy = host.scene.panelManager.panels[(int)PanelManager.Name.Result].AddComponent<SpyPanel>();
        host.Play("wait 1");
        host.scene.panelChanger.ChangePanel((int)PanelManager.Name.Result);
        host.Play("wait 1");
        // Arriving runs Init once, and End has not run yet.
        Assert.Equal((1, 0), (spy.inits, spy.ends));
        host.scene.panelChanger.ChangePanel(0);
        host.Play("wait 2");
        // Leaving runs End once, does not repeat Init, and deactivates the panel object.
        Assert.Equal((1, 1), (spy.inits, spy.ends));
        Assert.False(spy.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Escape_GoesBackFromEachKindOfPanelAndPausesThenLeavesPlay()
    {
        Host host = Game.Start();
        PanelChanger changer = host.scene.panelChanger;
        host.Play("wait 1");
        // Each pair is a starting panel and the panel Escape must return to; for example, Escape
        // on panel 6 lands on 5.
        foreach (var (from, to) in new[] { (1, 0), (3, 1), (6, 5), (9, 8) })
        {
            changer.ChangePanel(from);
            host.Play("key Escape");
            Assert.Equal(to, changer.panelNumber);
        }

        changer.ChangePanel(2);
        // On panel 2, Escape does not navigate. It stops init from running and creates a
        // PauseBlocker object, and a second Escape leaves to panel 1 and resumes running.
        host.Play("wait 1", "key Escape");
        Assert.Equal(2, changer.panelNumber);
        Assert.False(host.scene.init.isRunning);
        Assert.NotNull(GameObject.Find("PauseBlocker"));
        host.Play("key Escape");
        Assert.Equal(1, changer.panelNumber);
        Assert.True(host.scene.init.isRunning);
    }

    // States: 0 opened, 1 closed, 2 locked, 3 haunted; -1 is a miss.
    [Theory]
    [InlineData(0, "Bata", 1)]
    [InlineData(1, "Gacha", 2)]
    [InlineData(3, "Bata", 0)]
    [InlineData(0, "Gacha", -1)]
    [InlineData(1, "OK", -1)]
    [InlineData(2, "Bata", -1)]
    [InlineData(3, "OK", -1)]
    public void Doors_EachStateTakesOnlyItsOwnButton(int state, string button, int next)
    {
        // A matching button moves the door to its next state and keeps life at 3. A wrong button
        // costs one life, disables BataButton until about 1.1 seconds pass, and makes
        // host.Door(state) return a different door.
        Host host = Game.Round("Life");
        Door door = host.Door(state);
        host.Play("tap " + button + "Button");
        Life life = Game.Get<Life>("Life");
        if (next >= 0)
        {
            Assert.Equal(next, door.state);
            Assert.Equal(3, life.count);
            // A haunted door sent back to opened shows the door_half_closed sprite.
            if (state == Door.STATE_OBAKED) Assert.Equal("door_half_closed", door.GetComponent<SpriteRenderer>().sprite.name);
            return;
        }
        Assert.Equal(2, life.count);
        Assert.False(Game.Get<Button>("BataButton").interactable);
        host.Play("wait 1.1");
        Assert.True(Game.Get<Button>("BataButton").interactable);
        Assert.NotSame(door, host.Door(state));
    }

    [Fact]
    public void Score_AMissCostsThirtyTimesThePendingPointsAndStopsAtZero()
    {
        Host host = Game.Round("Speed");
        Score score = host.scene.score;
        score.addPoint = 5;
        // Add(10) with addPoint 5 gives 50. The miss below costs 30 × 0.5 = 15, leaving 35.
        score.Add(10);
        score.addPoint = 0.5f;
        score.Add(-30);
        Assert.Equal(35, score.score);

        score.addPoint = 1;
        score.AddSumPoint("Bata");
        // The expected score is 0 and the Score text reads "0", so the score is not allowed to go
        // negative.
        score.Add(-30);
        Assert.Equal(0, score.score);
        Assert.Equal("0", Game.Text("Score"));
    }

    [Fact]
    public void Score_PointsDecayBySecondAndEveryFifthOkDoorSpeedsUpDownToOne()
    {
        Host host = Game.Round("Speed");
        Score score = host.scene.score;
        float start = score.addPoint;
        host.Play("wait 1");
        // Pending points fall by about one per second.
        Assert.InRange(score.addPoint, start - 1.1f, start - 0.9f);

        Slider gage = Game.Get<Slider>("AddPointGage");
        OKDoor okDoor = Game.Get<OKDoor>("OKDoor");
        okDoor.count = 4;
        score.Add(10);
        score.ResetAddPoint();
        // With four OK doors counted, the gauge maximum is still 5; at the fifth it drops by 0.1
        // to 4.9.
        Assert.Equal(5, gage.maxValue);
        okDoor.count = 5;
        score.Add(10);
        score.ResetAddPoint();
        Assert.Equal(4.9f, gage.maxValue, 3);
        // Sixty more Add calls are expected to leave the maximum at 1 rather than below it.
        for (int i = 0; i < 60; i++) score.Add(10);
        score.ResetAddPoint();
        Assert.Equal(1, gage.maxValue);
    }

    [Fact]
    public void NetRanking_NoNameOrALowScoreOnlyListsAndAStaleIdIsDropped()
    {
        // Saves another player's row so the ranking list has something to show.
        new NCMBObject("LifeModeClass") { ["name"] = "Other", ["score"] = 1 }.SaveAsync(e => { });
        Host host = Game.Start((ID.PlayerName, ""), (ID.LifeModeHighScore, 5000));
        host.Play("wait 1", "tap RankingButton", "wait 1", "tap LifeRankingButton", "wait 1.1");
        // With an empty name, a notice is shown, but rows are still listed.
        Assert.Equal("設定画面から名前を設定してください。", Game.Text("LifeRankingNotice"));
        Assert.NotEmpty(JobTests.Rows("Life"));

        GameDataManager.Set(ID.PlayerName, "Jiro");
        GameDataManager.Set(ID.LifeModeHighScore, 999);
        host.Play("tap LifeRankingBackButton", "wait 1", "tap LifeRankingButton", "wait 1.1");
        // A high score of 999 is below the limit named in the notice, so rows are listed and no id
        // is stored under the LifeModeClass key.
        Assert.Equal("スコア1000以上から登録可能です。", Game.Text("LifeRankingNotice"));
        Assert.NotEmpty(JobTests.Rows("Life"));
        Assert.False(ES2.Exists("data.hz3?tag=LifeModeClass"));

        GameDataManager.Set(ID.LifeModeHighScore, 5000);
        // Stores an id that no server row matches. Sending then shows the error notice and removes
        // that stored id.
        ES2.Save("gone", "data.hz3?tag=LifeModeClass" + GameDataManager.PASSWORD_TAG);
        host.Play("tap LifeRankingSendButton", "wait 1");
        Assert.Equal("【送信エラー】再度お試しください。", Game.Text("LifeRankingNotice"));
        Assert.False(ES2.Exists("data.hz3?tag=LifeModeClass"));
    }

    [Fact]
    public void GameDataManager_ValuesSurviveSaveAndLoad()
    {
        Game.Start();
        GameDataManager.Set(ID.SpeedModeHighScore, 1500);
        GameDataManager.Set(ID.PlayerName, "Taro");
        GameDataManager.Save();
        GameDataManager.Set(ID.SpeedModeHighScore, 1);
        // Load restores the saved 1500 over the later value of 1.
        GameDataManager.Load();

        Assert.Equal(1500, GameDataManager.GetInt(ID.SpeedModeHighScore));
        Assert.Equal(1500.0, GameDataManager.GetDouble(ID.SpeedModeHighScore));
        Assert.Equal("Taro", GameDataManager.GetString(ID.PlayerName));
        // A key never set reads back as null.
        Assert.Null(GameDataManager.GetString(ID.LifeModeLayout));
        GameDataManager.Delete();
        Assert.False(ES2.Exists(Game.SaveTag));
    }

    [Fact]
    public void Matht_TablesAndPercentChoiceEdges()
    {
        // Sin(450) equals Sin(90), so angles are in degrees and wrap past 360.
        Assert.Equal(1, Matht.Sin(450), 5);
        Assert.Equal(-1, Matht.Cos(180), 5);
        // Weights 1 and 3 split the range into shares of 0.25 and 0.75, so 0.5 picks index 1 and
        // 0.1 picks index 0. All-zero weights give 0, and 1.5, past the whole range, gives -1.
        Assert.Equal(1, Matht.NumberListPercentChoice(new float[] { 1, 3 }, 0.5f));
        Assert.Equal(0, Matht.NumberListPercentChoice(new float[] { 1, 3 }, 0.1f));
        Assert.Equal(0, Matht.NumberListPercentChoice(new float[] { 0, 0 }, 0.5f));
        Assert.Equal(-1, Matht.NumberListPercentChoice(new float[] { 1, 3 }, 1.5f));
    }
}
