/*
 * Central game controller and singleton: it holds money, score and the speed and damage upgrade
 * levels, and while in game it drives the per-frame update of the player, block lines, shooting,
 * collisions and power-ups. Saved values are read from Items at Start and written back on every
 * purchase or earning. SetForStartGame resets the field and stacks the block lines upward, while
 * GetNextPattern keeps a look-ahead queue filled from BlockPatternManager. Damage values and
 * upgrade prices are mostly looked up at the level plus ten per tank level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Look-ahead queue of upcoming patterns; it is created in Start, so SetForStartGame and
    /// GetNextPattern need Start to have run first.
    /// </summary>
    private List<BlockLinePattern> patternList;


    public GameStates gameState;

    public List<BlockLine> blockLines;
    public BlockType currentBlockType;

    public static GameManager instance;

    public ShootManager shootManager;
    public CollisionManager collisionManager;
    public PlayerMovement playerMovement;
    public PlayerShoot playerShoot;

    public int score;
    private long money;
    
    [HideInInspector]
    public int speedLevel;
    
    [HideInInspector]
    public int damageLevel;

    private float ballSpeed;
    private int ballDamage;

    public Powerup damagePowerup,speedPowerup,doubleFirePowerup;

    public bool cameraIsNarrow = true;

    /// <summary>
    /// Vertical gap used when SetForStartGame stacks the block lines.
    /// </summary>
    [HideInInspector]
    public float distanceYbetweenLines = 5f;

    private void Awake()
    {
        // Set in Awake so other objects can reach GameManager.instance from their own Start.
        instance = this;
    }
    void Start()
    {
        patternList = new List<BlockLinePattern>();
        currentBlockType = BlockType.fourBlock;

        for (int i = 0; i < blockLines.Count; i++)
        {
            blockLines[i].gameObject.SetActive(false);
        }

        shootManager = GetComponent<ShootManager>();
        collisionManager = GetComponent<CollisionManager>();

        // A non-numeric saved money string makes long.Parse throw; Items returns "0" when nothing
        // has been saved.
        money = long.Parse(Items.money);
        speedLevel = Items.speedLevel;
        damageLevel = Items.damageLevel;

        UImanager.instance.setSpeedLevelValueAndUpgrade(speedLevel,
            BlockPatternManager.instance.getSpeedValue(speedLevel),
            BlockPatternManager.instance.getSpeedUpgradeMoney(speedLevel));

        UImanager.instance.setDamageLeveValueAndUpgrade(damageLevel,
            BlockPatternManager.instance.getDamageValue(damageLevel),
            BlockPatternManager.instance.getDamageUpgradeMoney(damageLevel));

        UImanager.instance.setMoney(money);

        ballSpeed = BlockPatternManager.instance.getSpeedValue(speedLevel);
        // Damage is looked up ten levels further per tank level, while speed uses the bare level.
        ballDamage = BlockPatternManager.instance.getDamageValue(damageLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel());

        // The banner is requested once, 25 seconds after Start.
        Invoke("CallBanner",25f);

    }

    private void CallBanner()
    {
        BaseService._instance.ShowAds(true, true);
    }

    public void incrementScore(int toAdd)
    {
        score += toAdd;
        UImanager.instance.UpdateScoreText(score);

        // The best score is saved as soon as it is beaten, not only at game over.
        if(score > Items.bestScore)
        {
            Items.bestScore = score;
        }
    }

    public void ChangeAllOrhos()
    {
        collisionManager.OrthographicSizeChanged();
        playerMovement.OrthographicSizeChanged();
    }
    public void SetForStartGame()
    {
        playerMovement.transform.position = new Vector3(0f, playerMovement.transform.position.y, playerMovement.transform.position.z);

        damagePowerup.setState(false);
        speedPowerup.setState(false);
        doubleFirePowerup.setState(false);

        score = 0;

        cameraIsNarrow = true;

        Camera.main.orthographicSize = 5f;
        ChangeAllOrhos();

        // Lines are reset to the origin before stacking, so getHieghestBlockLineYValue starts from
        // 0.
        for(int i = 0; i < blockLines.Count; i++)
        {
            blockLines[i].transform.position = new Vector3(0f, 0f, 0f);
            blockLines[i].gameObject.SetActive(false);
        }


        // Order matters: the queue is emptied and BlockPatternManager is reinitialised with the
        // current levels before the first pattern is queued.
        patternList.Clear();

        ballSpeed = BlockPatternManager.instance.getSpeedValue(speedLevel);
        ballDamage = BlockPatternManager.instance.getDamageValue(damageLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel());
        playerShoot.CalculateShootTimerAndTransformSpeed();


        BlockPatternManager.instance.initAndSetSpeedAndDamageLevels(speedLevel, damageLevel);
        
        patternList.Add(BlockPatternManager.instance.getNextBlockLinePattern());

        // Each line is placed distanceYbetweenLines above the highest line so far, inactive lines
        // included; with three lines this gives y = 5, 10 and 15.
        for(int i = 0; i < blockLines.Count; i ++)
        {
            float maxY = getHieghestBlockLineYValue();
            blockLines[i].gameObject.SetActive(true);
            blockLines[i].transform.position = new Vector2(0f, distanceYbetweenLines+maxY);
            blockLines[i].ReloadLine();
        }

    }
    public void SetForContinueGame()
    {
        playerMovement.transform.position = new Vector3(0f, playerMovement.transform.position.y, playerMovement.transform.position.z);

        damagePowerup.setState(false);
        speedPowerup.setState(false);
        doubleFirePowerup.setState(false);

        for (int i = 0; i < blockLines.Count; i++)
        {
            // Every line moves up by ten units, so their spacing is kept.
            blockLines[i].transform.position += new Vector3(0f,10f,0f);
        }
        playerMovement.SetRestartPosition();
    }


    /// <summary>
    /// Starts from 0, so the result is 0 when every line is at or below zero; positions are read
    /// whether or not a line is active.
    /// </summary>
    public float getHieghestBlockLineYValue()
    {
        float max = 0f;
        for(int i = 0; i < blockLines.Count; i ++)
        {
            if(blockLines[i].transform.position.y > max)
            {
                max = blockLines[i].transform.position.y;
            }
        }

        return max;
    }

    /// <summary>
    /// Returns the front of the queue and appends a fresh pattern, so the queue length stays the
    /// same (one after SetForStartGame). Calling it on an empty queue throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public BlockLinePattern GetNextPattern()
    {

        BlockLinePattern returnPattern = patternList[0];
        patternList.RemoveAt(0);

        patternList.Add(BlockPatternManager.instance.getNextBlockLinePattern());
        return returnPattern;       
    }

    // Update is called once per frame
    void Update()
    {

        if (!PlayerSpriteController._instance.isLevelingUp)
        {
            speedLevel = 1;
            damageLevel = 1;

            Items.speedLevel = 1;
            Items.damageLevel = 1;
        }

        speedLevel = Items.speedLevel;

        // The subsystems are driven from here in a fixed order rather than by their own Update:
        // movement, block lines, ball shooting, collision checks, player firing, then power-ups.
        if (gameState == GameStates.InGame)
        {
            playerMovement.MyUpdate();
            for (int i = 0; i < blockLines.Count; i++)
            {
                blockLines[i].MyUpdate();
            }
            shootManager.MyUpdate();
            collisionManager.CheckCollisionBallsToBlocks();
            playerShoot.MyUpdate();

            speedPowerup.MyUpdate();
            damagePowerup.MyUpdate();
            doubleFirePowerup.MyUpdate();
        }

        // The UI labels are refreshed every frame, whatever the game state.
        UImanager.instance.setDamageLeveValueAndUpgrade(damageLevel, 
            BlockPatternManager.instance.getDamageValue(damageLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel()), 
            BlockPatternManager.instance.getDamageUpgradeMoney(damageLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel()));
        UImanager.instance.setSpeedLevelValueAndUpgrade(speedLevel, 
            BlockPatternManager.instance.getSpeedValue(speedLevel), 
            BlockPatternManager.instance.getSpeedUpgradeMoney(speedLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel()));

        

    }


    public IEnumerator CameraBackAnim()
    {
        cameraIsNarrow = false;
        // The size grows by 0.025 per frame from the start size of 5 until it reaches 6.24, which
        // takes about 50 frames; ChangeAllOrhos runs once, after the last step.
        while (Camera.main.orthographicSize < 6.24f)
        {
            Camera.main.orthographicSize += 0.025f;
            yield return new WaitForEndOfFrame();
        }
        ChangeAllOrhos();
    }


    /// <summary>
    /// Returns the first line in list order within one unit of the player vertically, which is not
    /// necessarily the nearest line; returns null when no line qualifies.
    /// </summary>
    public BlockLine GetClosestBlockLineToPlayer()
    {
        for(int i = 0; i < blockLines.Count; i ++)
        {
            if(Mathf.Abs(blockLines[i].transform.position.y - playerMovement.transform.position.y) <= 1f)
            {
                return blockLines[i];
            }
        }
        return null;
    }

    public void gameOver()
    {
        gameState = GameStates.ManinManu;

        // Score converts to money one to one.
        earnMoney(score);

        UImanager.instance.GameOver();

    }

    public void RestartGame()
    {
        UImanager.instance.endPanelGo.SetActive(false);

        gameState = GameStates.ManinManu;

        UImanager.instance.mainMenuPanel.SetActive(true);

        UImanager.instance.bestScoreTxt.gameObject.SetActive(false);
        UImanager.instance.menuBestscore.gameObject.SetActive(true);

    }

    public PlayerShoot getPlayerShoot()
    {
        return playerShoot;
    }

    public Vector2 getPlayerPosition()
    {
        return playerMovement.transform.position;
    }

    /**  Endpanel */
    public void upgradeSpeedClicked()
    {
        // Buys only when money covers the price, and saves the new level and balance through Items
        // as soon as the purchase succeeds. Example: level 4 with tank level 1 charges
        // getSpeedUpgradeMoney(14).
        long price = BlockPatternManager.instance.getSpeedUpgradeMoney(speedLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel());

        if (money >= price)
        {
            money -= price;
            speedLevel += 1;
            Items.speedLevel += 1;

            UImanager.instance.setSpeedLevelValueAndUpgrade(speedLevel, 
                BlockPatternManager.instance.getSpeedValue(speedLevel), 
                BlockPatternManager.instance.getSpeedUpgradeMoney(speedLevel));
            UImanager.instance.setMoney(money);

            Items.money = money.ToString();

            UImanager.instance.updateEndPanel();
            PlayerSpriteController._instance.isLevelingUp = true;
        }
    }
    public void upgradeDamageClicked()
    {
        // Same flow as upgradeSpeedClicked, applied to damage.
        long price = BlockPatternManager.instance.getDamageUpgradeMoney(damageLevel+10*PlayerSpriteController._instance.GetCurrentTankLevel());

        if (money >= price)
        {
            money -= price;
            damageLevel += 1;
            Items.damageLevel += 1;

            UImanager.instance.setDamageLeveValueAndUpgrade(damageLevel, 
                BlockPatternManager.instance.getDamageValue(damageLevel), 
                BlockPatternManager.instance.getDamageUpgradeMoney(damageLevel));
            UImanager.instance.setMoney(money);
            Items.money = money.ToString();

            UImanager.instance.updateEndPanel();
            PlayerSpriteController._instance.isLevelingUp = true;
        }
    }

    public int getCurrentBallSpeedLevel()
    {
        return speedLevel;
    }
    public int getCurrentBallDamageLevel()
    {
        return damageLevel;
    }

    public float getBallTransformSpeedOverTime()
    {
        return playerShoot.patternMultiplierForSpeed();
    }

    /// <summary>
    /// Damage is ballDamage plus ten per tank level, divided by a speed-level tier using integer
    /// division: full below level 8, half for 8 to 19, a third for 20 to 39, and a quarter from 40
    /// up. Example: ballDamage 30, tank level 1 and speed level 25 give 40 / 3 = 13.
    /// </summary>
    public int getCurrentBallDamage()
    {
        if (getCurrentBallSpeedLevel() < 8)
        {
            return ballDamage+10*PlayerSpriteController._instance.GetCurrentTankLevel();
        }

        if (getCurrentBallSpeedLevel() < 20)
        {
            return (ballDamage + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()) / 2;
        }

        if (getCurrentBallSpeedLevel() < 40)
        {
            return (ballDamage + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()) / 3;
        }

        return (ballDamage + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()) / 4;
    }

    public long getMoney()
    {
        return money;
    }

    public void earnMoney(long scoreToAdd)
    {
        money += scoreToAdd;
        // Money is saved as a decimal string because PlayerPrefs has no setter for long values.
        Items.money = money.ToString();
        UImanager.instance.setMoney(money);
    }

    internal void QuitGame()
    {
        ProcessThreadCollection threads = Process.GetCurrentProcess().Threads;
        foreach (ProcessThread thread in threads)
            thread.Dispose();
        Process.GetCurrentProcess().Kill();
    }
}
