/*
 * Exercises the game's rules through its own singletons and the static Items fields, checking
 * results rather than internals. Before every test, the constructor sets up a fresh device and a
 * newly built game scene, so saved values and scene state start over each time. Tests that depend
 * on randomness seed UnityEngine.Random. Several tests set Items or GameManager levels first,
 * because the code under test reads that shared state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the features rest on, in the game's own classes.</summary>
public class RulesTests
{
    public RulesTests()
    {
        // NewDevice comes first, so the scene that StartGame builds reads from a new, empty save
        // directory.
        Support.NewDevice();
        Support.StartGame();
    }

    [Fact]
    public void NumbersAreWrittenShortWithUnits()
    {
        BlockPatternManager numbers = BlockPatternManager.instance;
        // Below 1000 a number is written in full. From 1000 up, one decimal is kept and cut rather
        // than rounded: 1999999999 gives 1.9B, 1250 gives 1.2K, and an exact 1000 drops the .0.
        Assert.Equal("999", numbers.getString(999));
        Assert.Equal("1K", numbers.getString(1000));
        Assert.Equal("1.2K", numbers.getString(1250));
        Assert.Equal("3.4M", numbers.getString(3400000));
        Assert.Equal("1.9B", numbers.getString(1999999999));
    }

    [Fact]
    public void ValuesAndPricesGrowWithTheIndexThatTheTankOffsets()
    {
        BlockPatternManager numbers = BlockPatternManager.instance;
        GameManager.instance.speedLevel = 40;
        Assert.True(GameManager.instance.getCurrentBallDamage() > 0);
        Items.tankLevel = 9;
        // With tankLevel 9, the top index is the current speed limit plus 10 for each of the 9
        // tank levels. Both price tables must rise strictly at every index up to that point.
        int top = PlayerSpriteController._instance.GetSpeedLevelLimit() + 10 * 9;
        foreach (System.Func<int, long> prices in new System.Func<int, long>[] { numbers.getSpeedUpgradeMoney, numbers.getDamageUpgradeMoney })
        {
            long[] all = Enumerable.Range(1, top).Select(prices).ToArray();
            // all[i] holds the price for index i+1, so the message names the 1-based index whose
            // price failed to rise.
            Assert.All(Enumerable.Range(1, top - 1), i => Assert.True(all[i] > all[i - 1], "price at index " + (i + 1)));
            Assert.True(all[top - 1] < long.MaxValue);
        }
        Assert.True(numbers.getDamageValue(11) > numbers.getDamageValue(10));
        Assert.True(numbers.getSpeedValue(2) > numbers.getSpeedValue(1));

        Items.tankLevel = 2;
        GameManager.instance.speedLevel = 3;
        // With tankLevel 2 and speed level 3, the end panel shows the price at index 23, that is 3
        // + 2 × 10.
        UImanager.instance.endPanel.updateUpgradePartTexts();
        Assert.Equal(numbers.getString(numbers.getSpeedUpgradeMoney(23)), UImanager.instance.endPanel.upgradeSpeedValueText.text);
    }

    [Fact]
    public void PatternsFollowTheRowAndThePlayersLevels()
    {
        BlockPatternManager numbers = BlockPatternManager.instance;
        GameManager.instance.playerShoot.CalculateShootTimerAndTransformSpeed();
        Assert.Equal(1f, GameManager.instance.getBallTransformSpeedOverTime());
        // Seeding Random makes the ten rows reproducible. The same seed is used again below, so
        // only the levels differ between the two runs.
        Random.InitState(5);
        numbers.initAndSetSpeedAndDamageLevels(1, 1);
        BlockLinePattern[] rows = Enumerable.Range(0, 10).Select(i => numbers.getNextBlockLinePattern()).ToArray();
        // Row indexes count from 1. The fifth row is a five-block row and the sixth has four
        // blocks.
        Assert.Equal(Enumerable.Range(1, 10), rows.Select(r => r.rowIndex));
        Assert.Equal(BlockType.fiveBlock, rows[4].type);
        Assert.Equal(5, rows[4].blockValues.Count);
        Assert.Equal(4, rows[5].blockValues.Count);
        Assert.All(rows.SelectMany(r => r.blockValues), b => Assert.InRange(b.Color, 0, UImanager.instance.blockColors.Count - 1));
        Assert.True(rows.Select(r => r.blockValues.Sum(b => b.Value)).Distinct().Count() > 3);
        int weak = rows.Sum(r => r.blockValues.Sum(b => b.Value));

        // The same rolls at speed level 30 follow the fire rate's multiplier, not the level over 5.
        GameManager.instance.speedLevel = 30;
        GameManager.instance.playerShoot.CalculateShootTimerAndTransformSpeed();
        float multiplier = GameManager.instance.getBallTransformSpeedOverTime();
        Assert.InRange(multiplier, 1.3f, 1.4f);
        Random.InitState(5);
        numbers.initAndSetSpeedAndDamageLevels(30, 1);
        int fast = Enumerable.Range(0, 10).Sum(i => numbers.getNextBlockLinePattern().blockValues.Sum(b => b.Value));
        // With the same seed, the total must land within 0.1 of weak times the multiplier; for
        // example, a weak total of 100 with a multiplier of 1.35 allows 125 to 145.
        Assert.InRange(fast, weak * (multiplier - 0.1f), weak * (multiplier + 0.1f));

        // Raising the damage level to 10, without reseeding, must push the ten-row total above
        // five times fast.
        numbers.initAndSetSpeedAndDamageLevels(30, 10);
        int strong = Enumerable.Range(0, 10).Sum(i => numbers.getNextBlockLinePattern().blockValues.Sum(b => b.Value));
        Assert.True(strong > 5 * fast);
    }

    [Fact]
    public void PowerupsComeInTurnFromTheStartOfARun()
    {
        BlockPatternManager numbers = BlockPatternManager.instance;
        // This call comes before initAndSetSpeedAndDamageLevels, which must restart the turn so
        // the leftover call does not shift the order checked below.
        numbers.getNextPowerup();
        numbers.initAndSetSpeedAndDamageLevels(1, 1);
        Assert.Equal(new[] { PowerupType.SPEED, PowerupType.DOUBLEFIRE, PowerupType.DOUBLEDAMAGE, PowerupType.SPEED },
            Enumerable.Range(0, 4).Select(i => numbers.getNextPowerup()));
    }

    [Fact]
    public void AHitDamagesOrBreaksTheBlockAndPoolsTheBallAMissLeavesBoth()
    {
        Support.PlayRun();
        ShootManager balls = ShootManager.instance;
        // Clearing every active ball first leaves only the shot ball to be counted.
        balls.activeBalls.ToList().ForEach(balls.DeactivateBall);
        Block block = GameManager.instance.blockLines[0].blocksOfThisLine[0];
        block.SetBlock(15, Color.white);

        // A ball shot 2 units left of the block misses it: the ball stays active and the value
        // stays 15.
        balls.Shoot(0.18f, block.transform.position + new Vector3(-2, 0, 0), Vector2.up, 0);
        GameManager.instance.collisionManager.CheckCollisionBallsToBlocks();
        Assert.Single(balls.activeBalls);
        Assert.Equal("15", block.text.text);

        balls.activeBalls.ToList().ForEach(balls.DeactivateBall);
        // A ball shot from the block's own position hits it. The ball moves from activeBalls to
        // deactiveBalls, and the value drops from 15 to 5.
        balls.Shoot(0.18f, block.transform.position, Vector2.up, 0);
        Ball ball = balls.activeBalls[0];
        GameManager.instance.collisionManager.CheckCollisionBallsToBlocks();
        Assert.Empty(balls.activeBalls);
        Assert.Contains(ball, balls.deactiveBalls);
        Assert.Equal("5", block.text.text);

        // With a value of 1, the hit breaks the block, marking it inactive and deactivating its
        // GameObject.
        block.SetBlock(1, Color.white);
        balls.Shoot(0.18f, block.transform.position, Vector2.up, 0);
        GameManager.instance.collisionManager.CheckCollisionBallsToBlocks();
        Assert.False(block.isActive);
        Assert.False(block.gameObject.activeSelf);
    }

    [Fact]
    public void TankLimitsRiseWithTheTankAndStopAtTheLast()
    {
        PlayerSpriteController tank = PlayerSpriteController._instance;
        Assert.Equal(10, tank.GetSpeedLevelLimit());
        Assert.Equal(10, tank.GetDamageLevelLimit());
        tank.TankLevelUp();
        Assert.Equal(1, tank.GetCurrentTankLevel());
        Assert.Equal(20, tank.GetDamageLevelLimit());
        // At tankLevel 9, a further TankLevelUp leaves the level at 9.
        Items.tankLevel = 9;
        tank.TankLevelUp();
        Assert.Equal(9, tank.GetCurrentTankLevel());
    }

    [Fact]
    public void LevelsResetUnlessUpgradesWereSaved()
    {
        // After 4 is set in the running scene, the next frame puts Items.speedLevel back to 1.
        // When 4 is set before StartGame builds the scene, the ball speed level stays 4.
        Items.speedLevel = 4;
        Engine.Frame();
        Assert.Equal(1, Items.speedLevel);
        Items.speedLevel = 4;
        Support.StartGame();
        Engine.Frame();
        Assert.Equal(4, GameManager.instance.getCurrentBallSpeedLevel());
    }

    [Fact]
    public void RatePopupIsDueEveryThirdTimeUntilAnswered()
    {
        BaseService service = BaseService._instance;
        // The popup is due on every third call. A positive answer restarts the count, while a
        // negative answer stops it for all six calls checked.
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => service.isShowRatePopup()));
        service.PopupRateOptions(true);
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => service.isShowRatePopup()));
        service.PopupRateOptions(false);
        Assert.DoesNotContain(true, Enumerable.Range(0, 6).Select(i => service.isShowRatePopup()));
    }

    [Fact]
    public void ShowAdsRoutesTheBannerAndAsksForOrCancelsTheInterstitial()
    {
        // The log prefixes show that the banner is hidden through the default mode's network, and
        // after SetModeActive(1) it is shown through the other network.
        BaseService._instance.ShowAds(true, false);
        Assert.Contains("[AdMob] banner hidden", Support.log.ToString());
        AdsController.instance.SetModeActive(1);
        BaseService._instance.ShowAds(true, true);
        Assert.Contains("[Audience Network] banner shown", Support.log.ToString());

        // The optional third argument asks for the interstitial or cancels it, which sets or
        // clears isShowInterstitial.
        BaseService._instance.ShowAds(false, false, true);
        Assert.True(AdsController.instance.isShowInterstitial);
        BaseService._instance.ShowAds(false, false, false);
        Assert.False(AdsController.instance.isShowInterstitial);
    }

    [Fact]
    public void AnInterstitialRaisesItsEventsAndMarksTheAdSeenButNotOnceCancelled()
    {
        AdsController ads = AdsController.instance;
        string events = "";
        AdsController.OnInterstitialOpening += () => events += "open ";
        AdsController.OnInterstitialClosed += () => events += "closed";
        // While the interstitial is not asked for, it still loads within 1.2 seconds, but
        // ShowInterstitial raises no events and leaves isViewedAds false.
        ads.isShowInterstitial = false;
        Engine.Run(1.2f);
        Assert.True(ads.isLoadedInterstitial);
        ads.ShowInterstitial();
        Engine.Run(2.2f);
        Assert.Equal("", events);
        Assert.False(BeginScenceController.isViewedAds);

        // Once the interstitial is asked for, ShowInterstitial raises the opening event at once
        // and clears the request. About 2.1 seconds later, the closed event fires, isViewedAds
        // turns true and the ad is no longer loaded.
        ads.isShowInterstitial = true;
        ads.ShowInterstitial();
        Assert.Equal("open ", events);
        Assert.False(ads.isShowInterstitial);
        Engine.Run(2.1f);
        Assert.Equal("open closed", events);
        Assert.True(BeginScenceController.isViewedAds);
        Assert.False(ads.isLoadedInterstitial);
    }

    [Fact]
    public void EventsReachEveryListenerWithSenderAndParameter()
    {
        PopupAskExit sender = Support.Find("ExitPanel").GetComponent<PopupAskExit>();
        object got = null;
        Component from = null;
        // Both listeners registered for the same EventID are called: one receives the posted value
        // 2, the other the posting component as sender.
        sender.RegisterListener(EventID.DragScrollViewCompleted, (s, p) => got = p);
        sender.RegisterListener(EventID.DragScrollViewCompleted, (s, p) => from = s);
        sender.PostEvent(EventID.DragScrollViewCompleted, 2);
        Assert.Equal(2, got);
        Assert.Same(sender, from);
    }

    [Fact]
    public void TheServersScoreForThePlayerBecomesTheBestScore()
    {
        Items.bestScore = 10;
        LeaderboardController board = Support.Find("LeaderboardPanel").GetComponent<LeaderboardController>();
        board.gameObject.SetActive(true);
        // The rows sit inside the first element of a JSON array. The row with me set to true sets
        // bestScore to 42, even though another row scores 70.
        board.ReadData("[{\"return\":true,\"data\":[{\"stt\":1,\"name\":\"Ann\",\"score\":70,\"me\":false},{\"stt\":2,\"name\":\"Guest\",\"score\":42,\"me\":true}]}]\n");
        Assert.Equal(42, Items.bestScore);
    }
}
