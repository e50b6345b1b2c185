/*
 * Builds the game scene in code between Engine.BeginLoad and Engine.EndLoad: a camera, one object
 * carrying the managers and both ad wrappers, the cannon, power-ups, ball prefab and block rows,
 * then a canvas with the HUD and every panel. Small helpers make objects, add components and wire
 * buttons to the scripts' handlers. Public fields are assigned directly and private serialized
 * ones through Set, so each script gets the references a saved scene would give it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The identifier this build is configured for, as SecurityManager holds it in the scene.</summary>
    public const string BuildIdentifier = "com.example.game";

    /// <summary>
    /// Components in types are added as the object is created; SetActive comes after parenting, so
    /// an object made inactive starts hidden under its parent.
    /// </summary>
    private static GameObject Make(string name, Transform parent, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// T is added after the active state is set, so on an inactive object its Awake waits until the
    /// object is first activated.
    /// </summary>
    private static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // Sets a serialized field, private ones too, as the editor saves it.
    private static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the runtime type lacks, and SetValue then throws, so
        // each name must match the script's field exactly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static Text Label(string name, Transform parent)
    {
        return Add<Text>(name, parent);
    }

    private static TextMeshProUGUI Tmp(string name, Transform parent)
    {
        return Add<TextMeshProUGUI>(name, parent);
    }

    /// <summary>
    /// The Image gives the button a graphic to draw and to catch clicks; wrapping onClick in a
    /// lambda lets any Action, method groups included, be wired.
    /// </summary>
    private static Button Btn(string name, Transform parent, Action onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(() => onClick());
        return button;
    }

    /// <summary>
    /// A plain sprite named blank for slots that need a reference but no art.
    /// </summary>
    private static Sprite Blank()
    {
        return new Sprite { name = "blank" };
    }

    /// <summary>
    /// Power-ups and the ball get their SpriteRenderer here before T; the status line later reads
    /// that renderer's enabled flag to list visible power-ups.
    /// </summary>
    private static T Sprite<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Make(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        return go.AddComponent<T>();
    }

    /// <summary>The game's scene: the splash over the main menu, the playfield and every panel.</summary>
    public static void Game()
    {
        Engine.BeginLoad();
        // At z -10 the camera looks along +z at the playfield laid out on z 0.
        Make("Main Camera", null).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        // Every manager lives on this one object, and each is added while it is active, so their
        // Awake calls run here in the order added.
        GameObject scripts = Make("GameScripts", null);
        GameManager gameManager = scripts.AddComponent<GameManager>();
        gameManager.gameState = GameStates.ManinManu;
        ShootManager shootManager = scripts.AddComponent<ShootManager>();
        scripts.AddComponent<CollisionManager>();
        scripts.AddComponent<BlockPatternManager>();
        scripts.AddComponent<BaseService>();
        scripts.AddComponent<AdsController>();
        scripts.AddComponent<AdsAdmobScript>();
        scripts.AddComponent<AdsFANScript>();
        UImanager ui = scripts.AddComponent<UImanager>();

        SecurityManager security = Add<SecurityManager>("Security", null);
        security.scriptsGameObject = scripts;
        security.appIdentifier = BuildIdentifier;

        // The playfield: the cannon, three power-ups, the ball prefab and six recycled rows, so
        // a run lays out row 6, the first with a power-up, when it starts.
        GameObject cannon = Make("Cannon", null);
        // The cannon sits 4 below the camera's centre, at 0.8 scale.
        cannon.transform.position = new Vector3(0, -4, 0);
        cannon.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        cannon.AddComponent<SpriteRenderer>();
        PlayerSpriteController tank = cannon.AddComponent<PlayerSpriteController>();
        // Ten sprites, for tank levels 0 through 9, so every level up to GetMaxTankLevel's 9 has
        // one.
        tank.tankLevelSprite = new Sprite[10];
        for (int i = 0; i < tank.tankLevelSprite.Length; i++)
        {
            tank.tankLevelSprite[i] = new Sprite { name = "tank" + i };
        }
        gameManager.playerMovement = cannon.AddComponent<PlayerMovement>();
        gameManager.playerShoot = cannon.AddComponent<PlayerShoot>();

        gameManager.speedPowerup = Sprite<Powerup>("SpeedPowerup", null);
        gameManager.doubleFirePowerup = Sprite<Powerup>("DoubleFirePowerup", null);
        gameManager.damagePowerup = Sprite<Powerup>("DamagePowerup", null);
        gameManager.speedPowerup._powerUpType = PowerupType.SPEED;
        gameManager.doubleFirePowerup._powerUpType = PowerupType.DOUBLEFIRE;
        gameManager.damagePowerup._powerUpType = PowerupType.DOUBLEDAMAGE;
        foreach (Powerup powerup in new[] { gameManager.speedPowerup, gameManager.doubleFirePowerup, gameManager.damagePowerup })
        {
            powerup._playerShoot = gameManager.playerShoot;
        }

        // The ball is built in the scene with its blank sprite, then passed to Engine.MakePrefab;
        // ShootManager keeps the result as ballPrefab.
        shootManager.ballPrefab = Engine.MakePrefab(Sprite<Ball>("Ball", null).gameObject);

        gameManager.blockLines = new List<BlockLine>();
        for (int i = 0; i < 6; i++)
        {
            GameObject line = Make("BlockLine" + i, null);
            BlockLine blockLine = line.AddComponent<BlockLine>();
            // Four-block centres are 1.4 apart, from -2.1 to 2.1, so blocks 1.3 wide leave a 0.1
            // gap; the five-block layout keeps the same step from -2.8 to 2.8.
            blockLine.fourBlock = Row("Four", line.transform, new[] { -2.1f, -0.7f, 0.7f, 2.1f });
            blockLine.fiveBLock = Row("Five", line.transform, new[] { -2.8f, -1.4f, 0f, 1.4f, 2.8f });
            blockLine.fourBlockLine = new List<Block>();
            blockLine.fiveBlockLine = new List<Block>();
            // All six rows share the same three power-up objects rather than owning copies.
            blockLine.speedPowerup = gameManager.speedPowerup;
            blockLine.doubleFirePowerup = gameManager.doubleFirePowerup;
            blockLine.damagePowerup = gameManager.damagePowerup;
            gameManager.blockLines.Add(blockLine);
        }

        Transform canvas = Make("Canvas", null).transform;
        // Five colours in rising order: BlockPatternManager maps a block's roll of 0.3 to 1.5 to
        // index (roll-0.3)/1.2*5, so a roll of 0.9 gives 2.5, which becomes index 2, and a roll
        // near 1.5 is held at index 4.
        ui.blockColors = new List<Color> { new Color(0.3f, 0.8f, 0.3f), new Color(0.2f, 0.6f, 1f), new Color(1f, 0.8f, 0.2f), new Color(1f, 0.5f, 0.1f), new Color(0.9f, 0.2f, 0.2f) };
        ui.audioSource = canvas.gameObject.AddComponent<AudioSource>();
        ui.popSound = new AudioClip { name = "pop" };
        ui.destroyParticles = new List<ParticleSystem>();
        for (int i = 0; i < 3; i++)
        {
            ui.destroyParticles.Add(Add<ParticleSystem>("Particles" + i, null));
        }

        Transform hud = Make("HUD", canvas).transform;
        // The HUD holds the score and best texts; the same HUD object becomes the splash's
        // _gamePlay below.
        ui.scoreTxt = Label("Score", hud);
        ui.bestScoreTxt = Label("Best", hud);

        Transform menu = Make("MainMenu", canvas).transform;
        ui.mainMenuPanel = menu.gameObject;
        Btn("Play", menu, ui.StartGame);
        // Leaderboard, Exit and Rate share OnClickButton and are told apart by the codes 1, 0 and
        // 2.
        Btn("Leaderboard", menu, () => ui.OnClickButton(1));
        Btn("Exit", menu, () => ui.OnClickButton(0));
        Btn("Rate", menu, () => ui.OnClickButton(2));
        ui.menuBestscore = Label("BestScore", menu);
        ui.moneyText = Tmp("Money", menu);
        ui.tankLevelText = Tmp("Tank", menu);
        ui.statSpeedValueText = Tmp("Speed", menu);
        ui.statDamageValueText = Tmp("Damage", menu);

        // Made inactive, as are the end, rate, exit, leaderboard and rename panels; UImanager
        // holds the root it shows.
        Transform second = Make("SecondChance", canvas, false).transform;
        ui.secondChancePanel = second.gameObject;
        ui.secondChanceFillImage = Add<Image>("Timer", second);
        Btn("Continue", second, ui.ContinueAfterDead);
        // Declining passes true to CancelSecondChance, while Continue goes through
        // ContinueAfterDead.
        Btn("NoThanks", second, () => ui.CancelSecondChance(true));

        Transform end = Make("EndPanel", canvas, false).transform;
        EndPanel endPanel = end.gameObject.AddComponent<EndPanel>();
        ui.endPanel = endPanel;
        ui.endPanelGo = end.gameObject;
        endPanel.earningMoneyText = Tmp("Earned", end);
        endPanel.moneyText = Tmp("Money", end);
        endPanel.doubleButton = Btn("Double", end, ui.ShowAdsDouble).gameObject;
        endPanel.speedLevelText = ui.speedLevelText = Tmp("SpeedLevel", end);
        endPanel.upgradeSpeedValueText = Tmp("SpeedPrice", end);
        Button upgradeSpeed = Btn("UpgradeSpeed", end, gameManager.upgradeSpeedClicked);
        endPanel.damageLevelText = ui.damageLevelText = Tmp("DamageLevel", end);
        endPanel.upgradeDamageValueText = Tmp("DamagePrice", end);
        Button upgradeDamage = Btn("UpgradeDamage", end, gameManager.upgradeDamageClicked);
        Btn("Restart", end, gameManager.RestartGame);
        endPanel.upgradeSpeedButton = ui.upgradeSpeedButton = upgradeSpeed.GetComponent<Image>();
        endPanel.upgradeDamageButton = ui.upgradeDamageButton = upgradeDamage.GetComponent<Image>();
        ui.upgradeButton = upgradeSpeed;
        // Both scripts grey out and show the same level and price texts, as they do the buttons.
        ui.upgradeSpeedValueText = endPanel.upgradeSpeedValueText;
        ui.upgradeDamageValueText = endPanel.upgradeDamageValueText;

        // The loading panel is left active at build time; BaseService.ShowAds activates
        // LoadingPanel.instance again when an interstitial is asked for. Its background and
        // spinner are private fields set through Set.
        LoadingPanel loading = Add<LoadingPanel>("Loading", canvas);
        Set(loading, "_myBG", loading.gameObject.AddComponent<Image>());
        Set(loading, "_imgCircle", Add<Image>("Circle", loading.transform));
        ui.loadingScreen = loading.transform;

        // The rate panel's Later, Yes and No buttons send 0, 1 and 2 to BtnClick.
        RateController rate = Add<RateController>("RatePanel", canvas, false);
        Transform rateBorder = Make("Border", rate.transform).transform;
        Set(rate, "_myBorder", rateBorder);
        rate.tankImg = Add<Image>("Tank", rateBorder);
        Label("Title", rateBorder).text = "Enjoying the game? Rate us!";
        Btn("Later", rateBorder, () => rate.BtnClick(0));
        Btn("Yes", rateBorder, () => rate.BtnClick(1));
        Btn("No", rateBorder, () => rate.BtnClick(2));
        ui.ratePanel = rate.transform;

        // RateUs holds an Android popup and an iOS popup inside a hidden panel; the Android
        // buttons send 1, 0 and -1 to OnRatePopUpClose.
        RateUs rateUs = Add<RateUs>("RateUs", canvas);
        rateUs.RateUsPanel = Make("RateUsPanel", rateUs.transform, false);
        rateUs.androidPopUp = Make("Android", rateUs.RateUsPanel.transform, false);
        rateUs.iosPopUp = Make("iOS", rateUs.RateUsPanel.transform, false);
        Transform android = rateUs.androidPopUp.transform, ios = rateUs.iosPopUp.transform;
        rateUs.androidTitle = Label("Title", android);
        rateUs.androidBody = Label("Body", android);
        rateUs.androidYes = Btn("RateNow", android, () => rateUs.OnRatePopUpClose(1)).gameObject.AddComponent<Text>();
        rateUs.androidLater = Btn("Close", android, () => rateUs.OnRatePopUpClose(0)).gameObject.AddComponent<Text>();
        rateUs.androidNo = Btn("Never", android, () => rateUs.OnRatePopUpClose(-1)).gameObject.AddComponent<Text>();
        rateUs.iosTitle = Label("Title", ios);
        rateUs.iosBody = Label("Body", ios);
        rateUs.iosYes = Label("Yes", ios);
        rateUs.iosLater = Label("Later", ios);
        rateUs.iosNo = Label("No", ios);

        // The exit panel pairs a more-games carousel with Close (0) and Quit (1).
        PopupAskExit exit = Add<PopupAskExit>("ExitPanel", canvas, false);
        ui.exitPanel = exit.gameObject;
        Transform exitBorder = Make("Border", exit.transform).transform;
        Set(exit, "_myBorder", exitBorder);
        Label("Title", exitBorder).text = "More games";
        GameObject scrollView = Make("ScrollView", exitBorder);
        ScrollRect scrollRect = scrollView.AddComponent<ScrollRect>();
        ScrollRectSnap snap = scrollView.AddComponent<ScrollRectSnap>();
        snap.scrollRect = scrollRect;
        // Content is made with a RectTransform, which the cast needs and ScrollRect.content takes;
        // with a plain Transform the cast would throw.
        scrollRect.content = (RectTransform)Make("Content", scrollView.transform, true, typeof(RectTransform)).transform;
        Set(exit, "_scrollSnap", snap);
        Set(exit, "_transformScrollView", scrollRect.content);
        // Three game items, one per scroll page, each with a matching dot below.
        exit._itemsMoreGame = new ItemMoreGameScript[3];
        for (int i = 0; i < 3; i++)
        {
            ItemMoreGameScript item = Add<ItemMoreGameScript>("Game" + (i + 1), scrollRect.content);
            Set(item, "_iconImg", Add<Image>("Icon", item.transform));
            Set(item, "_mainImg", Add<Image>("Banner", item.transform));
            Set(item, "_txtName", Label("Name", item.transform));
            Set(item, "_txtScript", Label("Description", item.transform));
            Btn("Install", item.transform, item.ClickedInstall);
            exit._itemsMoreGame[i] = item;
        }
        Transform dots = Make("Dots", exitBorder).transform;
        Set(exit, "_imgCircles", new[] { Add<Image>("Dot1", dots), Add<Image>("Dot2", dots), Add<Image>("Dot3", dots) });
        Btn("Close", exitBorder, () => exit.BtnClick(0));
        Btn("Quit", exitBorder, () => exit.BtnClick(1));

        // The leaderboard gets a status label, three blank cup sprites and one row prefab.
        LeaderboardController board = Add<LeaderboardController>("LeaderboardPanel", canvas, false);
        ui.leaderBoard = board.gameObject;
        Transform boardBorder = Make("Border", board.transform).transform;
        Set(board, "_myBorder", boardBorder);
        Set(board, "_txtLoading", Label("Status", boardBorder));
        Set(board, "_imgCups", new[] { Blank(), Blank(), Blank() });
        // The row is made at the scene root, not under the panel, and then turned into the prefab.
        GameObject row = Make("Row", null);
        ItemLeaderboard rowItem = row.AddComponent<ItemLeaderboard>();
        Set(rowItem, "_txtRank", Label("Rank", row.transform));
        Set(rowItem, "_txtName", Label("Name", row.transform));
        Set(rowItem, "_txtScore", Label("Score", row.transform));
        Set(board, "_itemPrefabs", Engine.MakePrefab(row));
        Btn("ChangeName", boardBorder, () => board.BtnClick(0));
        Btn("Close", boardBorder, () => board.BtnClick(1));

        ChangeNameController changeName = Add<ChangeNameController>("ChangeNamePopup", canvas, false);
        Transform nameBorder = Make("Border", changeName.transform).transform;
        Set(changeName, "_myBorder", nameBorder);
        InputField nameInput = Add<InputField>("NameInput", nameBorder);
        // Typing stops at 15 characters.
        nameInput.characterLimit = 15;
        Set(changeName, "_myInput", nameInput);
        Set(changeName, "_myTxtMessage", Label("Message", nameBorder));
        // The popup points at the leaderboard here, and the leaderboard at the popup further down,
        // so each can reach the other.
        Set(changeName, "_myController", board);
        Btn("Submit", nameBorder, () => changeName.BtnClick(0));
        Btn("Cancel", nameBorder, () => changeName.BtnClick(1));
        Set(board, "_changeNamePopup", changeName.gameObject);

        // The splash is added to the canvas last, after every panel, and gets the HUD as its
        // _gamePlay object.
        BeginScenceController splash = Add<BeginScenceController>("Splash", canvas);
        Set(splash, "_imgBg", splash.gameObject.AddComponent<Image>());
        GameObject title = Make("Title", splash.transform);
        title.AddComponent<Text>().text = "Loading...";
        Set(splash, "_titleObject", title);
        Set(splash, "_imgBar", Add<Image>("Bar", splash.transform));
        Set(splash, "_gamePlay", hud.gameObject);

        // A closure evaluated on each call: cannon x and camera size to two places, the active
        // ball count (empty while the list is null, through ?.), the y of each active row, and
        // each power-up whose sprite is enabled, such as SPEED at 1.4,2.0.
        Host.status = () => "Cannon x=" + cannon.transform.position.x.ToString("0.00") + "  camera size=" + Camera.main.orthographicSize.ToString("0.00")
            + "  balls=" + shootManager.activeBalls?.Count + "  rows y=" + string.Join(",", gameManager.blockLines.FindAll(l => l.gameObject.activeSelf).ConvertAll(l => l.transform.position.y.ToString("0.0")))
            + "  power-ups=" + string.Join(",", new[] { gameManager.speedPowerup, gameManager.doubleFirePowerup, gameManager.damagePowerup }.Where(p => p.GetComponent<SpriteRenderer>().enabled).Select(p => p._powerUpType + " at " + p.transform.position.x.ToString("0.0") + "," + p.transform.position.y.ToString("0.0")));
        Engine.EndLoad();
    }

    // A layout of blocks, each 1.3 wide, with its number on the block itself.
    private static GameObject Row(string name, Transform line, float[] xs)
    {
        // Blocks are placed by localPosition, so they move with the row and the line they sit
        // under.
        GameObject row = Make(name, line);
        foreach (float x in xs)
        {
            GameObject block = Make("Block", row.transform);
            block.transform.localPosition = new Vector3(x, 0, 0);
            block.transform.localScale = new Vector3(1.3f, 1.3f, 1);
            block.AddComponent<SpriteRenderer>();
            // TextMeshPro is the world-space text component, so the number is drawn in the scene
            // with the sprite rather than on the canvas.
            block.AddComponent<TextMeshPro>();
            block.AddComponent<Block>();
        }
        return row;
    }
}
