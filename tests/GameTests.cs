/*
 * Exercises the game end to end through xUnit. Most tests start from Support.NewDevice, sometimes
 * given an address no server answers on, and then set the game going with Support.StartGame or
 * Support.PlayRun. Time moves as a test calls Engine.Run or Engine.Frame, and input comes from
 * Support.Tap and from Host.Execute commands such as drag, type and swipe. Assertions read back
 * objects found by name, PlayerPrefs, the Items statics, GameManager state and the lines gathered
 * in Support.log, so the steps inside a test must keep their order. One test instead starts the
 * player as a separate process and talks to it over standard input and output.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each of the game's features, through the scene that Play builds.</summary>
public class GameTests
{
    /// <summary>
    /// An interstitial id saved into PlayerPrefs before start; with the server unreachable, the
    /// AdMob request is expected to carry this saved id instead of the placeholder.
    /// </summary>
    private const string AdmobInter = "ca-app-pub-0000000000000000/2222222222";

    /// <summary>
    /// Looks at every component under the named object, keeps those with the given name and returns
    /// the first non-null text from either a UI Text or a TextMeshPro text, so labels of both kinds
    /// read the same way; First throws if no match has a text.
    /// </summary>
    private static string Text(string parent, string name)
    {
        return Support.Find(parent).GetComponentsInChildren<Component>().Where(c => c.name == name).Select(c => (c as Text)?.text ?? (c as TMP_Text)?.text).First(t => t != null);
    }

    // Runs until the blocks reach the cannon.
    private static void RunUntilGameOver()
    {
        // The 6000-frame cap keeps a run that never ends from hanging the test; the loop leaves as
        // soon as the state is no longer InGame, and the assert below fails both when the cap was
        // hit and when the state moved anywhere other than ManinManu.
        for (int i = 0; i < 6000 && GameManager.instance.gameState == GameStates.InGame; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(GameStates.ManinManu, GameManager.instance.gameState);
    }

    [Fact]
    public void SplashSavesTheServersAdsConfigAndClosesOnASeenAd()
    {
        Support.NewDevice();
        Support.StartGame();
        // A tenth of a second is enough for the config answer to arrive and be saved to
        // PlayerPrefs while the splash is still showing.
        Engine.Run(0.1f);
        Assert.Equal("ca-app-pub-0000000000000000/1111111111", PlayerPrefs.GetString("CONFIG_ADMOB_BANNER"));
        Assert.Equal("0000000000000000_2222222222222222", PlayerPrefs.GetString("CONFIG_fb_INTER"));
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_RATE"));
        Assert.True(Support.Find("Splash").activeSelf);
        // After 3.2 more seconds an ad has been seen, which isViewedAds records, and the splash
        // has closed without waiting out its longer limit.
        Engine.Run(3.2f);
        Assert.True(BeginScenceController.isViewedAds);
        Assert.False(Support.Find("Splash").activeSelf);
    }

    [Fact]
    public void SplashWithTheServerDownUsesTheSavedConfigElsePlaceholdersAndClosesAfterSixSeconds()
    {
        // The config request to this address fails, so the interstitial is requested with the id
        // saved in PlayerPrefs beforehand.
        Support.NewDevice("http://127.0.0.1:9");
        PlayerPrefs.SetString("CONFIG_ADMOB_INTER", AdmobInter);
        Support.StartGame();
        Engine.Run(0.1f);
        Assert.Contains("[AdMob] interstitial request " + AdmobInter, Support.log.ToString());

        // A second new device has no saved id, so the request falls back to the placeholder text;
        // the splash is still up at 5.8 seconds and gone 0.3 seconds later, with no interstitial
        // left showing.
        Support.NewDevice("http://127.0.0.1:9");
        Support.StartGame();
        Engine.Run(5.8f);
        Assert.Contains("[AdMob] interstitial request YOUR_ADMOB_INTERSTITIAL_ID", Support.log.ToString());
        Assert.True(Support.Find("Splash").activeSelf);
        Engine.Run(0.3f);
        Assert.False(Support.Find("Splash").activeSelf);
        Assert.False(AdsController.instance.isShowInterstitial);
    }

    [Fact]
    public void AdsShowTheBannerAfter25SecondsAndTheInterstitialThroughTheSpinner()
    {
        Support.NewDevice();
        Support.StartGame();
        // None at 24.8 seconds and shown by 25.1, so the banner waits about 25 seconds and then
        // uses the banner id from the server's config.
        Engine.Run(24.8f);
        Assert.DoesNotContain("[AdMob] banner shown", Support.log.ToString());
        Engine.Run(0.3f);
        Assert.Contains("[AdMob] banner shown ca-app-pub-0000000000000000/1111111111", Support.log.ToString());

        // These flags open the Loading spinner at once. The shows are counted by splitting the log
        // on the message, which gives one piece more than the number of matches, and exactly one
        // more show is expected by the time the spinner has closed.
        BaseService._instance.ShowAds(false, false, true);
        Assert.True(Support.Find("Loading").activeSelf);
        int shown = Support.log.ToString().Split("interstitial shown").Length;
        Engine.Run(0.6f);
        Assert.Equal(shown + 1, Support.log.ToString().Split("interstitial shown").Length);
        Assert.False(Support.Find("Loading").activeSelf);
    }

    [Fact]
    public void AdsGoToTheNetworkTheConfigsModeNames()
    {
        Support.NewDevice("http://127.0.0.1:9");
        // Mode 1 with the server unreachable keeps the saved config in force, so the interstitial
        // goes to Audience Network with the saved placement and never to AdMob.
        PlayerPrefs.SetInt("CONFIG_MODE_ACTIVE", 1);
        PlayerPrefs.SetString("CONFIG_fb_INTER", "0000000000000000_2222222222222222");
        Support.StartGame();
        Engine.Run(3.2f);
        Assert.Contains("[Audience Network] interstitial shown 0000000000000000_2222222222222222", Support.log.ToString());
        Assert.DoesNotContain("[AdMob] interstitial shown", Support.log.ToString());
    }

    [Fact]
    public void ARunBreaksBlocksAndRaisesScoreAndBestScore()
    {
        Support.NewDevice();
        Support.PlayRun();
        Assert.Equal(GameStates.InGame, GameManager.instance.gameState);
        Assert.False(Support.Find("MainMenu").activeSelf);
        // Four seconds of firing breaks enough blocks to score. The best score follows the running
        // score, and the HUD shows the score formatted by getString.
        Engine.Run(4);
        int score = GameManager.instance.score;
        Assert.True(score > 0);
        Assert.Equal(score, Items.bestScore);
        Assert.Equal(BlockPatternManager.instance.getString(score), Text("HUD", "Score"));
        Assert.True(ShootManager.instance.activeBalls.Count > 0);
    }

    [Fact]
    public void DraggingTheCannonStopsAtABlockAndAtTheScreenEdge()
    {
        Support.NewDevice();
        Support.PlayRun();
        Transform cannon = Support.Find("Cannon").transform;
        // Dragging to 0 moves the cannon left until it stops at cameraLeftPosition; the comparison
        // allows three decimal places.
        Host.Execute("drag 0");
        Assert.Equal(PlayerMovement.cameraLeftPosition, cannon.position.x, 3);

        cannon.position = new Vector3(-1.4f, cannon.position.y, 0);
        BlockLine line = GameManager.instance.blockLines[0];
        // The row's private speed is zeroed by reflection so it cannot move during the check, and
        // the row is then placed level with the cannon.
        line.GetType().GetField("speed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(line, 0f);
        line.transform.position = new Vector3(0, cannon.position.y, 0);
        // The first live block to the right of the cannon's x of -1.4 is where a drag to the right
        // must stop, 0.4 short of that block's GetMinX.
        Block block = line.blocksOfThisLine.First(b => b.isActive && b.transform.position.x > -1.4f);
        Host.Execute("drag 1080");
        Assert.Equal(block.GetMinX() - 0.4f, cannon.position.x, 3);
    }

    [Fact]
    public void TheFirstPowerupLiesAboveRowSixAndTheNextComesWithRowTwelve()
    {
        Support.NewDevice();
        Support.PlayRun();
        GameManager game = GameManager.instance;
        Powerup[] powerups = { game.speedPowerup, game.doubleFirePowerup, game.damagePowerup };
        BlockLine six = game.blockLines[5];
        // At the start only the speed powerup is visible, and it sits between 0.8 and 3 units
        // above the sixth row, blockLines[5].
        Assert.Equal(new[] { game.speedPowerup }, powerups.Where(p => p.GetComponent<SpriteRenderer>().enabled));
        Assert.InRange(game.speedPowerup.transform.position.y - six.transform.position.y, 0.8f, 3f);

        // The cannon out of the rows' reach, so the run lasts until row 12 comes through line six.
        Support.Find("Cannon").transform.position = new Vector3(0, -30, 0);
        // Up to 3600 frames are allowed for the double-fire powerup to appear. By then line six
        // must be above every other line, which shows it has come round again carrying a later
        // row, while the damage powerup is still hidden.
        for (int i = 0; i < 3600 && !game.doubleFirePowerup.GetComponent<SpriteRenderer>().enabled; i++)
        {
            Engine.Frame();
        }
        Assert.True(six.transform.position.y > game.blockLines.Where(l => l != six).Max(l => l.transform.position.y));
        Assert.InRange(game.doubleFirePowerup.transform.position.y - six.transform.position.y, 0.8f, 3f);
        Assert.False(game.damagePowerup.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ACaughtPowerupChangesTheFiringForSixSeconds()
    {
        Support.NewDevice();
        Support.PlayRun();
        Powerup speed = GameManager.instance.speedPowerup;
        // The powerup is made visible and moved onto the cannon, so a single frame is enough for
        // it to be caught.
        speed.setState(true);
        speed.transform.position = Support.Find("Cannon").transform.position;
        Engine.Frame();
        PlayerShoot shoot = GameManager.instance.playerShoot;
        Assert.Equal(PowerupType.SPEED, shoot.getCurrentPowerupType());
        // While SPEED holds, the shoot timer is at most 0.06. It still holds at 5.8 seconds and is
        // gone by 6.1, after which the timer is above 0.06 again.
        Assert.True(shoot.shootTimer <= 0.06f);
        Engine.Run(5.8f);
        Assert.Equal(PowerupType.SPEED, shoot.getCurrentPowerupType());
        Engine.Run(0.3f);
        Assert.Equal(PowerupType.NONE, shoot.getCurrentPowerupType());
        Assert.True(shoot.shootTimer > 0.06f);
    }

    [Fact]
    public void AFiveBlockRowWidensTheCamera()
    {
        Support.NewDevice();
        Support.PlayRun();
        // The camera starts at size 5. Once a five-block row is on screen it must have widened to
        // at least 6.24, and cameraIsNarrow must be false.
        Assert.Equal(5f, Camera.main.orthographicSize);
        Engine.Run(10);
        Assert.Contains(GameManager.instance.blockLines, l => l.type == BlockType.fiveBlock && l.gameObject.activeSelf);
        Assert.True(Camera.main.orthographicSize >= 6.24f);
        Assert.False(GameManager.instance.cameraIsNarrow);
    }

    [Fact]
    public void GameOverPaysTheScoreAndOffersASecondChanceThatCountsDown()
    {
        Support.NewDevice();
        Support.PlayRun();
        RunUntilGameOver();
        int score = GameManager.instance.score;
        Assert.True(score > 0);
        // Items.money is kept as text. On a new device it equals the run's score right after game
        // over, so the score was paid in full.
        Assert.Equal(score.ToString(), Items.money);
        Assert.True(Support.Find("SecondChance").activeSelf);
        Engine.Run(2.5f);
        // Near half the fill at 2.5 seconds matches a countdown of about five seconds; by 5.1
        // seconds the second-chance panel has given way to the end panel.
        Assert.InRange(UImanager.instance.secondChanceFillImage.fillAmount, 0.45f, 0.55f);
        Engine.Run(2.6f);
        Assert.False(Support.Find("SecondChance").activeSelf);
        Assert.True(Support.Find("EndPanel").activeSelf);
    }

    [Fact]
    public void ContinueWatchesTheVideoAndResumesTheRunWithRoom()
    {
        Support.NewDevice();
        Support.PlayRun();
        RunUntilGameOver();
        // Row heights are taken before Continue so the test can check that the rows were pushed
        // back to give room: the first row must end more than 9 units higher.
        float[] ys = GameManager.instance.blockLines.Select(l => l.transform.position.y).ToArray();
        Support.Tap("Continue");
        Assert.Contains("[Unity Ads] showing rewardedVideo", Support.log.ToString());
        Assert.Equal(GameStates.InGame, GameManager.instance.gameState);
        Assert.False(Support.Find("SecondChance").activeSelf);
        Assert.True(GameManager.instance.blockLines[0].transform.position.y > ys[0] + 9);
    }

    [Fact]
    public void DoubleEarningsPaysTheScoreOnceMore()
    {
        Support.NewDevice();
        Support.PlayRun();
        RunUntilGameOver();
        Support.Tap("NoThanks");
        // Game over has already paid the score once on this new device, so Double must bring the
        // money to exactly twice the score.
        int score = GameManager.instance.score;
        Support.Tap("Double");
        Assert.Equal(2L * score, GameManager.instance.getMoney());
        Assert.Equal("+ " + BlockPatternManager.instance.getString(2 * score), Text("EndPanel", "Earned"));
        Assert.False(Support.Find("Double").activeSelf);
        // Calling ShowAdsDouble again directly must not pay a second time.
        UImanager.instance.ShowAdsDouble();
        Assert.Equal(2L * score, GameManager.instance.getMoney());
        // The next run offers the second chance and the doubling again.
        Support.Tap("Restart");
        Support.Tap("Play");
        Engine.Run(0.3f);
        RunUntilGameOver();
        Assert.True(Support.Find("SecondChance").activeSelf);
        Support.Tap("NoThanks");
        Assert.True(Support.Find("Double").activeSelf);
    }

    [Fact]
    public void UpgradesTakeTheirPriceAndSurviveARestart()
    {
        Support.NewDevice();
        // Items.money is text; 1000 is enough for one upgrade of each kind.
        Items.money = "1000";
        Support.PlayRun();
        GameManager.instance.gameOver();
        Support.Tap("NoThanks");
        long money = GameManager.instance.getMoney();
        Support.Tap("UpgradeSpeed");
        Support.Tap("UpgradeDamage");
        // The first speed upgrade costs 40 and the first damage upgrade 50.
        Assert.Equal(money - 40 - 50, GameManager.instance.getMoney());
        Assert.Equal("LEVEL 2", Text("EndPanel", "SpeedLevel"));
        // The damage price shown is the one for level 2, the level the next tap would buy.
        Assert.Equal(BlockPatternManager.instance.getString(BlockPatternManager.instance.getDamageUpgradeMoney(2)), Text("EndPanel", "DamagePrice"));

        // Starting the game again must bring back the bought levels and the reduced money.
        Support.StartGame();
        Engine.Run(1);
        Assert.Equal(2, GameManager.instance.getCurrentBallSpeedLevel());
        Assert.Equal(2, GameManager.instance.getCurrentBallDamageLevel());
        Assert.Equal(money - 90, GameManager.instance.getMoney());
        Assert.Equal("LEVEL 2", Text("EndPanel", "SpeedLevel"));
    }

    [Fact]
    public void BothLimitsPromoteTheTankUpToTankNine()
    {
        Support.NewDevice();
        Items.money = "100000";
        // With speed at 10 the speed button is gray and a tap on it is refused, so Execute returns
        // false. One damage upgrade then promotes to tank 1, which lifts the speed limit to 20,
        // turns the button white and gives the cannon the tank1 sprite.
        Items.speedLevel = 10;
        Items.damageLevel = 9;
        Support.PlayRun();
        GameManager.instance.gameOver();
        Support.Tap("NoThanks");
        Image speedButton = Support.Find("UpgradeSpeed").GetComponent<Image>();
        Assert.Equal(Color.gray, speedButton.color);
        Assert.False(Host.Execute("tap UpgradeSpeed"));
        Support.Tap("UpgradeDamage");
        Assert.Equal(1, Items.tankLevel);
        Assert.Equal(20, PlayerSpriteController._instance.GetSpeedLevelLimit());
        Assert.Equal(Color.white, speedButton.color);
        Assert.Equal("tank1", Support.Find("Cannon").GetComponent<SpriteRenderer>().sprite.name);
        // The end panel shows both raised levels and both prices again, each what the next tap charges.
        Assert.Equal("LEVEL 11", Text("EndPanel", "SpeedLevel"));
        Assert.Equal("LEVEL 11", Text("EndPanel", "DamageLevel"));
        foreach (string stat in new[] { "Speed", "Damage" })
        {
            Assert.True(Support.Find(stat + "Price").activeSelf);
            long money = GameManager.instance.getMoney();
            string shown = Text("EndPanel", stat + "Price");
            Support.Tap("Upgrade" + stat);
            Assert.Equal(shown, BlockPatternManager.instance.getString(money - GameManager.instance.getMoney()));
        }
        // After a restart both levels read back as 12, one tap each above the promoted 11.
        Support.StartGame();
        Engine.Run(0.5f);
        Assert.Equal(12, Items.speedLevel);
        Assert.Equal(12, Items.damageLevel);
        Assert.Equal("LEVEL 12", Text("EndPanel", "DamageLevel"));

        // A device already at tank 9 with both levels at 100 gets no further promotion, and both
        // upgrade buttons stay gray.
        Support.NewDevice();
        Items.tankLevel = 9;
        Items.speedLevel = 100;
        Items.damageLevel = 100;
        Support.StartGame();
        Engine.Run(0.5f);
        Assert.Equal(9, Items.tankLevel);
        Assert.Equal(Color.gray, Support.Find("UpgradeSpeed").GetComponent<Image>().color);
        Assert.Equal(Color.gray, Support.Find("UpgradeDamage").GetComponent<Image>().color);
    }

    [Fact]
    public void LeaderboardShowsTheRanksTheOwnRowAndKeepsTheServersBest()
    {
        Support.NewDevice();
        Support.StartGame();
        Engine.Run(0.1f);
        Engine.Run(0.1f);
        UnityEngine.Object.Destroy(Support.Find("Splash"));
        // Sends a score of 5000 for this device straight to the test server, so the server holds a
        // best score above the local one.
        new WWW(HTTPControllerScript.baseUrl + "/submit_score?device=" + SystemInfo.deviceUniqueIdentifier + "&name=Old&score=5000&hash=x");
        Support.Tap("Leaderboard");
        Engine.Run(0.1f);
        ItemLeaderboard[] rows = Host.Active<ItemLeaderboard>().ToArray();
        ItemLeaderboard first = rows.First(r => r._txtRank.text == "1");
        // Color32 values are converted to Color so the comparison uses the same float components
        // the game sets: one colour for rank 1 and another for the player's own name.
        Assert.Equal((Color)new Color32(255, 221, 0, 255), first._txtRank.color);
        ItemLeaderboard me = rows.Single(r => r._txtName.text == "Guest");
        Assert.Equal((Color)new Color32(255, 249, 163, 255), me._txtName.color);
        // The own row shows the server's 5000 as 5K, and the local best score is raised to it. An
        // empty status line means the load succeeded.
        Assert.Equal("5K", me._txtScore.text);
        Assert.Equal(5000, Items.bestScore);
        Assert.Equal("", Text("LeaderboardPanel", "Status"));
    }

    [Fact]
    public void ChangeNameRefusesAnEmptyNameSavesANewOneAndShowsAFailure()
    {
        Support.NewDevice();
        Support.StartGame();
        Support.Tap("Leaderboard");
        Engine.Run(0.1f);
        Support.Tap("ChangeName");
        // Submitting with nothing typed shows the prompt and saves no name.
        Support.Tap("Submit");
        Assert.Equal("Please enter your name!", Text("ChangeNamePopup", "Message"));
        Host.Execute("type Bob");
        Support.Tap("Submit");
        // Half a second is enough for the change to be sent, the name saved and the popup closed;
        // the reloaded list then shows the new name.
        Engine.Run(0.5f);
        Assert.Equal("Bob", PlayerPrefs.GetString("USER_NAME"));
        Assert.False(Support.Find("ChangeNamePopup").activeSelf);
        Assert.Contains(Host.Active<ItemLeaderboard>(), r => r._txtName.text == "Bob");

        // With the server unreachable, the leaderboard shows the error at once, and the name
        // change fails without saving, so USER_NAME stays empty on this new device.
        Support.NewDevice("http://127.0.0.1:9");
        Support.StartGame();
        Support.Tap("Leaderboard");
        Assert.Equal("Data error!", Text("LeaderboardPanel", "Status"));
        Support.Tap("ChangeName");
        Host.Execute("type Bob");
        Support.Tap("Submit");
        Engine.Run(0.1f);
        Assert.Equal("Change name fail", Text("ChangeNamePopup", "Message"));
        Assert.Equal("", PlayerPrefs.GetString("USER_NAME"));
    }

    [Fact]
    public void ALongNameIsCutToFifteenCharactersAndTheLeaderboardStillLoads()
    {
        Support.NewDevice();
        Support.StartGame();
        Support.Tap("Leaderboard");
        Engine.Run(0.1f);
        Support.Tap("ChangeName");
        // The 17-character name is kept as its first 15 characters.
        Host.Execute("type Christopher Robin");
        Support.Tap("Submit");
        Engine.Run(0.5f);
        Assert.Equal("Christopher Rob", PlayerPrefs.GetString("USER_NAME"));

        // After a restart the leaderboard still loads with the shortened name, as the empty status
        // shows, and lists it.
        Support.StartGame();
        Support.Tap("Leaderboard");
        Engine.Run(0.1f);
        Assert.Equal("", Text("LeaderboardPanel", "Status"));
        Assert.Contains(Host.Active<ItemLeaderboard>(), r => r._txtName.text == "Christopher Rob");
    }

    [Fact]
    public void ExitPopupShowsMoreGamesPagesAndInstalls()
    {
        Support.NewDevice();
        Support.StartGame();
        Engine.Run(0.1f);
        Support.Tap("Exit");
        Engine.Run(0.1f);
        // The three pages show the more-games names in order. The third icon is written to
        // persistentDataPath, and Game1's first Image holds the 64-pixel-wide downloaded texture.
        Assert.Equal(new[] { "Brick Breaker", "Number Merge", "Tank Duel" }, new[] { "Game1", "Game2", "Game3" }.Select(g => Text(g, "Name")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "icon3.png")));
        Assert.Equal(64, Support.Find("Game1").GetComponentsInChildren<Image>()[0].sprite.texture.width);
        Host.Execute("swipe left");
        Assert.Equal(Color.white, Support.Find("Dot1").GetComponent<Image>().color);
        Assert.Equal(Color.gray, Support.Find("Dot2").GetComponent<Image>().color);
        // Installing Game2 records a view on the test server for this device and opens that game's
        // store page.
        Support.Tap("Game2/Install");
        Assert.Contains("1:3:" + SystemInfo.deviceUniqueIdentifier, Support.Server.views);
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.merge", Support.log.ToString());

        // Images that fail to download are not cached, so a later open asks for them again.
        Support.NewDevice();
        Support.StartGame();
        Engine.Run(0.1f);
        // Pointing the saved more-games data at an address nothing answers on makes every image
        // download fail, so no icon or banner file may appear.
        BaseService._instance._dataMoreGame = BaseService._instance._dataMoreGame.Replace(Support.Server.Url, "http://127.0.0.1:9");
        Support.Tap("Exit");
        Engine.Run(0.1f);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "icon1.png")));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "banner1.png")));
    }

    [Fact]
    public void QuitInTheExitPopupEndsThePlayer()
    {
        // Runs the player as its own process from the test output folder and feeds it commands on
        // standard input; closing the input after the last command lets ReadToEnd finish.
        System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet", "Play.dll")
        {
            WorkingDirectory = System.AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // A new temporary folder is passed through PERSISTENT_DATA_PATH so the process starts with
        // its own save data.
        start.Environment["PERSISTENT_DATA_PATH"] = Directory.CreateTempSubdirectory("play").FullName;
        System.Diagnostics.Process play = System.Diagnostics.Process.Start(start);
        play.StandardInput.WriteLine("wait 0.2");
        play.StandardInput.WriteLine("tap Exit");
        play.StandardInput.WriteLine("tap Quit");
        play.StandardInput.Close();
        string output = play.StandardOutput.ReadToEnd();
        Assert.True(play.WaitForExit(30000));
        Assert.Contains("Game3 | Name: Tank Duel", output);
        // Quit must end the process: the pages were printed, no Cannon line follows the echoed tap
        // Quit, and the exit code is non-zero.
        Assert.DoesNotContain("> tap Quit" + System.Environment.NewLine + "Cannon", output);
        Assert.NotEqual(0, play.ExitCode);
    }

    [Fact]
    public void RatePopupAnswersAndRateUsResultsActAsTheirCodeSays()
    {
        Support.NewDevice();
        Support.StartGame();
        GameObject panel = Support.Find("RatePanel");
        panel.SetActive(true);
        // With the show count at 2, Later closes the panel within 0.4 seconds and resets the count
        // to 0.
        PlayerPrefs.SetInt(RegisterKey.COUNT_TIME_SHOW_RATE_POPUP, 2);
        Support.Tap("Later");
        Engine.Run(0.4f);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(RegisterKey.COUNT_TIME_SHOW_RATE_POPUP));
        panel.SetActive(true);
        Support.Tap("Yes");
        // The default of 1 makes this assert prove that Yes actually wrote 0, and Yes also opens
        // the store page.
        Assert.Equal(0, PlayerPrefs.GetInt(RegisterKey.IS_SHOW_RATE_POPUP, 1));
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.game", Support.log.ToString());

        // A result of 0 leaves isRate at 0. A result of -1 sets it to 1 without opening the store,
        // and only 1 opens the androidUrl, read by reflection, and hides RateUsPanel.
        RateUs.instance.OnRatePopUpClose(0);
        Assert.Equal(0, PlayerPrefs.GetInt("isRate"));
        RateUs.instance.OnRatePopUpClose(-1);
        Assert.Equal(1, PlayerPrefs.GetInt("isRate"));
        string storeUrl = "[open url] " + Support.Field<string>(RateUs.instance, "androidUrl");
        Assert.DoesNotContain(storeUrl, Support.log.ToString());
        RateUs.instance.OnRatePopUpClose(1);
        Assert.Contains(storeUrl, Support.log.ToString());
        Assert.False(RateUs.instance.RateUsPanel.activeSelf);
    }

    [Fact]
    public void RestartReturnsToTheMenu()
    {
        Support.NewDevice();
        Support.PlayRun();
        GameManager.instance.gameOver();
        Support.Tap("NoThanks");
        Support.Tap("Restart");
        Assert.True(Support.Find("MainMenu").activeSelf);
        Assert.False(Support.Find("EndPanel").activeSelf);
        // Play after Restart must begin a fresh run at score 0.
        Support.Tap("Play");
        Engine.Run(0.3f);
        Assert.Equal(GameStates.InGame, GameManager.instance.gameState);
        Assert.Equal(0, GameManager.instance.score);
    }

    [Fact]
    public void AMismatchedIdentifierDestroysTheGameScriptsAndQuits()
    {
        Support.NewDevice();
        // With an identifier that differs from the game's, start removes the game scripts, leaving
        // GameManager.instance null, and asks the engine to quit.
        Application.identifier = "com.example.other";
        Support.StartGame();
        Assert.True(GameManager.instance == null);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void MenuButtonsOpenTheirPanels()
    {
        Support.NewDevice();
        Support.StartGame();
        Support.Tap("Leaderboard");
        Assert.True(Support.Find("LeaderboardPanel").activeSelf);
        Support.Tap("Exit");
        Assert.True(Support.Find("ExitPanel").activeSelf);
        Support.Tap("Rate");
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.game", Support.log.ToString());
    }

    [Fact]
    public void BenchmarkSpawnsTwelveLabelsOfEitherKind()
    {
        // Mode 0 spawns TextMeshPro labels and mode 1 TextMesh ones, twelve of each after one
        // frame; each TextMesh renderer must share its font's material.
        Scenes.Benchmark(0);
        Engine.Frame();
        TextMeshPro[] labels = Host.Active<TextMeshPro>().ToArray();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, l => Assert.Equal("@", l.text));
        Scenes.Benchmark(1);
        Engine.Frame();
        TextMesh[] meshes = Host.Active<TextMesh>().ToArray();
        Assert.Equal(12, meshes.Length);
        Assert.All(meshes, m => Assert.Same(m.font.material, m.GetComponent<Renderer>().sharedMaterial));
    }
}
