/*
 * Drives the menu and end-of-run UI as a scene-wide singleton set in Awake, writing level, stat,
 * money and score values into text fields. GameOver either opens a five-second second-chance
 * countdown or makes a random draw weighted by adsRate between an interstitial and the end panel;
 * CancelSecondChance repeats that draw when the countdown expires or is dismissed. One
 * rewarded-video callback, subscribed in Start, then either continues the run or pays out the
 * score again. Flags reset by StartGame decide which of the two it does. Update polls upgrade
 * limits each frame to grey out maxed buttons and to level up the tank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using SimpleJSON;
using DG.Tweening;
using UnityEngine.Advertisements;

public class UImanager : MonoBehaviour {

    public GameObject mainMenuPanel;
    public List<Color> blockColors;
    public Text scoreTxt;
    public Text bestScoreTxt;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI statSpeedValueText, statDamageValueText, upgradeSpeedValueText, upgradeDamageValueText; 
    public TextMeshProUGUI speedLevelText, damageLevelText, tankLevelText;
    public EndPanel endPanel;

    /// <summary>
    /// Assigned in Awake, so other scripts should read it from Start onward; a second UImanager
    /// would overwrite it.
    /// </summary>
    public static UImanager instance;

    public GameObject secondChancePanel,endPanelGo;
    /// <summary>
    /// StartGame sets it, and continueGame and CancelSecondChance clear it; the reward callback
    /// reads it to choose between continuing and doubling.
    /// </summary>
    public bool isSecondChanceOn;
    public Image secondChanceFillImage;


    public List<ParticleSystem> destroyParticles;
    public AudioSource audioSource;
    public AudioClip popSound;
    /// <summary>
    /// Counts every destroy effect played; it is taken modulo destroyParticles.Count to cycle
    /// through the pooled systems.
    /// </summary>
    int destroyAnimIndex;

    public float timeCheck;
    /// <summary>
    /// Set once the reward has paid the score a second time; it blocks a second payout and the
    /// second-chance offer for the rest of the run.
    /// </summary>
    bool isDoubled;
    bool isDoubleActive;
    public Transform loadingScreen,ratePanel;
    /// <summary>
    /// Weights the interstitial chance in GameOver and CancelSecondChance; it is written only
    /// through SetAdsRate.
    /// </summary>
    int adsRate;
    /// <summary>
    /// Best score captured before the run, so UpdateLeaderBoard compares the final score against
    /// the record as it stood at the start.
    /// </summary>
    int currentBestScore;

    public Image upgradeSpeedButton, upgradeDamageButton;
    public Button upgradeButton;
    public Text menuBestscore;
    public GameObject exitPanel;
    public GameObject leaderBoard;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bestScoreTxt.text = "Best: " + BlockPatternManager.instance.getString(Items.bestScore);
        menuBestscore.text = BlockPatternManager.instance.getString(Items.bestScore);
        isDoubled = false;
        // Starts true, is cleared once a rewarded video completes and is set again by StartGame.
        // It is handed to endPanel.UpdateTexts as the second argument.
        isDoubleActive = true;
        // Both offers share this one callback, which is why the flags decide what a completed
        // video means.
        AdsController.OnRewardedVideoComplete += AdsController_OnRewardComplete;
        currentBestScore = Items.bestScore;
    }

    void Update()
    {
        tankLevelText.text = PlayerSpriteController._instance.GetCurrentTankLevel().ToString();
        // These two checks only switch buttons off; they are switched back on only when the tank
        // levels up below.
        if (GameManager.instance.getCurrentBallSpeedLevel() >= PlayerSpriteController._instance.GetSpeedLevelLimit())
        {
            upgradeSpeedButton.color = Color.gray;
            upgradeSpeedButton.raycastTarget = false;
            upgradeSpeedValueText.gameObject.SetActive(false);
        }

        if (GameManager.instance.getCurrentBallDamageLevel() >= PlayerSpriteController._instance.GetDamageLevelLimit())
        {
            upgradeDamageButton.color = Color.gray;
            upgradeDamageButton.raycastTarget = false;
            upgradeDamageValueText.gameObject.SetActive(false);
        }

        // When speed and damage both sit at their limits and the tank is below its maximum, the
        // tank levels up, both levels advance by one, and the buttons and displays are refreshed.
        // Because Update runs every frame, this happens again next frame if the conditions still
        // hold.
        if (GameManager.instance.getCurrentBallDamageLevel() >= PlayerSpriteController._instance.GetDamageLevelLimit() && GameManager.instance.getCurrentBallSpeedLevel() >= PlayerSpriteController._instance.GetSpeedLevelLimit()
            && PlayerSpriteController._instance.GetCurrentTankLevel() < PlayerSpriteController._instance.GetMaxTankLevel())
        {
            PlayerSpriteController._instance.TankLevelUp();

            GameManager.instance.speedLevel++;
            GameManager.instance.damageLevel++;

            upgradeSpeedButton.color = Color.white;
            upgradeSpeedButton.raycastTarget = true;
            upgradeSpeedValueText.gameObject.SetActive(true);

            upgradeDamageButton.color = Color.white;
            upgradeDamageButton.raycastTarget = true;
            upgradeDamageValueText.gameObject.SetActive(true);

            // The speed cost index is speedLevel + 10 × tank level, but the speed value uses
            // speedLevel alone; at speed level 3 and tank level 2 the cost is read at index 23.
            // Damage uses the offset index for both its value and its cost.
            instance.setSpeedLevelValueAndUpgrade(GameManager.instance.speedLevel,
                BlockPatternManager.instance.getSpeedValue(GameManager.instance.speedLevel),
                BlockPatternManager.instance.getSpeedUpgradeMoney(GameManager.instance.speedLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));

            instance.setDamageLeveValueAndUpgrade(GameManager.instance.damageLevel,
                BlockPatternManager.instance.getDamageValue(GameManager.instance.damageLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()),
                BlockPatternManager.instance.getDamageUpgradeMoney(GameManager.instance.damageLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));
        }


    }

    internal void SetAdsRate(int _adsRate)
    {
        adsRate = _adsRate;
        Debug.Log(_adsRate);
    }

    public void StartGame()
    {
        // Upgrades stay locked for the whole run until GameOver re-enables the button.
        upgradeButton.interactable = false;
        GameManager.instance.SetForStartGame();
        isSecondChanceOn = true;
        isDoubled = false;
        isDoubleActive = true;
        bestScoreTxt.text = string.Empty;
        menuBestscore.gameObject.SetActive(false);
        currentBestScore = Items.bestScore;
        StartCoroutine(StartGameRoutine());
    }

    IEnumerator StartGameRoutine()
    {
        // The menu stays visible for 0.2 seconds before it hides and play begins.
        yield return new WaitForSeconds(0.2f);
        mainMenuPanel.SetActive(false);
        GameManager.instance.gameState = GameStates.InGame;
    }



    public void UpdateScoreText(int score)
    {
        scoreTxt.text = BlockPatternManager.instance.getString(score);
    }

    public void setSpeedLevelValueAndUpgrade(int level, float value, long upgradeValue)
    {
        speedLevelText.text = "LEVEL " + level;
        // Whole numbers print with no decimals and others with one: 3 shows "3", 2.5 shows "2.5",
        // and 0.5 shows ".5", because "#" drops a leading zero.
        statSpeedValueText.text = string.Empty + (value != Mathf.Ceil(value) ? (value.ToString("#.0")) : ((int)Mathf.Ceil(value)).ToString());
        upgradeSpeedValueText.text = string.Empty + BlockPatternManager.instance.getString(upgradeValue);
    }

    public void setDamageLeveValueAndUpgrade(int level, float value, long upgradeValue)
    {
        damageLevelText.text = "LEVEL " + level;
        statDamageValueText.text = string.Empty + (value != Mathf.Ceil(value) ? (value.ToString("#.0")) : ((int)Mathf.Ceil(value)).ToString());
        upgradeDamageValueText.text = string.Empty + BlockPatternManager.instance.getString(upgradeValue);
    }

    public void setMoney(long money)
    {
        moneyText.text = BlockPatternManager.instance.getString(money);
    }

    public void ShowAdsDouble()
    {
        // Only requests the video; the payout happens in AdsController_OnRewardComplete when
        // OnRewardedVideoComplete fires.
        if (Advertisement.IsReady())
        {
            BaseService._instance.ShowRewardVideo();
        }
    }

    public void GameOver()
    {
        upgradeButton.interactable = true;
        GameManager.instance.gameState = GameStates.ManinManu;
        // The second chance is offered at most once per run: StartGame arms it, and continuing or
        // cancelling disarms it. It is also never offered once earnings have been doubled in the run.
        if (Advertisement.IsReady() && isSecondChanceOn && !isDoubled)
        {
            secondChancePanel.SetActive(true);
            StartCoroutine("CountDown");
        }
        else
        {
            // The integer Range gives 0 to 99, and 100 / (adsRate + 1) is integer division.
            // adsRate 0 gives a threshold of 100, so an interstitial always shows; 1 gives 50 (51
            // of 100 draws); 3 gives 25 (26 of 100 draws).
            timeCheck = UnityEngine.Random.Range(0,100);
            Debug.Log(timeCheck);
            if (timeCheck <= (100 / (adsRate + 1)))
            {
                AdsInter();
            }
            else
            {
                UpdateLeaderBoard();
                endPanelGo.SetActive(true);
            }          
            // The rate popup check and the end-panel text update run whichever branch was taken.
            OnCompleteEnable();
            
            endPanel.UpdateTexts(GameManager.instance.score,isDoubleActive);
        }
        bestScoreTxt.text = "Best: " + BlockPatternManager.instance.getString(Items.bestScore);
        menuBestscore.text = BlockPatternManager.instance.getString(Items.bestScore);
        scoreTxt.text = string.Empty;
    }

    private void UpdateLeaderBoard()
    {
        // The comparison is strict, so merely tying the previous best does not open the
        // leaderboard or update it.
        if (GameManager.instance.score> currentBestScore)
        {
            leaderBoard.gameObject.SetActive(true);
            Items.bestScore = GameManager.instance.score;
        }
    }

    /// <summary>
    /// Shows the loading screen and asks for an interstitial. The screen is hidden when the
    /// interstitial closes or after three seconds, whichever comes first.
    /// </summary>
    private void AdsInter()
    {
        loadingScreen.gameObject.SetActive(true);
        BaseService._instance.ShowAds(false, false, true);
        // Removing before adding keeps this handler from piling up across repeated runs.
        AdsController.OnInterstitialClosed -= OffLoadingScreen;
        AdsController.OnInterstitialClosed += OffLoadingScreen;
        StartCoroutine(CloseLoading());
        endPanel.gameObject.SetActive(true);
        UpdateLeaderBoard();

    }

    private void OffLoadingScreen()
    {
        loadingScreen.gameObject.SetActive(false);
    }

    IEnumerator CloseLoading()
    {
        yield return new WaitForSeconds(3f);
        BaseService._instance.ShowAds(false, false, false);
        loadingScreen.gameObject.SetActive(false);
    }


    void OnCompleteEnable()
    {
        if (BaseService._instance.isShowRatePopup())
        {
            ratePanel.gameObject.SetActive(true);
        }
    }

    public void CancelCountDown()
    {
        StopCoroutine("CountDown");
    }

    /// <summary>
    /// Drains the fill from 1 to 0 over five seconds of frame time, then treats expiry as declining
    /// the offer. It is started by its string name so that StopCoroutine("CountDown") can stop it.
    /// </summary>
    IEnumerator CountDown()
    {

        float _timer = 5f;
        while (true)
        {
            _timer -= Time.deltaTime;
            // Lerp clamps its factor, so the fill stays within 0 to 1 even when the last frame
            // overshoots below zero.
            secondChanceFillImage.fillAmount = Mathf.Lerp(0, 1, _timer / 5f);
            if (_timer <= 0)
            {
                break;
            }
            yield return null;
        }
        secondChanceFillImage.fillAmount = 0f;
        CancelSecondChance(true);


    }

    public void CancelSecondChance(bool showEndPanel)
    {
        // With adsRate 0 the interstitial is forced, which matches the threshold of 100 the
        // weighted draw would give anyway.
        if(adsRate == 0)
        {
            AdsInter();
        }
        else {
            timeCheck = UnityEngine.Random.Range(0, 100);
            Debug.Log(timeCheck);
            if (timeCheck <= (100 / (adsRate + 1)))
            {
                AdsInter();
            }
            else
            {
                UpdateLeaderBoard();
                endPanelGo.SetActive(true);
            }
        }
        // Stops the countdown when the player dismisses the offer before it runs out.
        CancelCountDown();
        // The end panel is given true here, whereas GameOver passes isDoubleActive.
        endPanel.UpdateTexts(GameManager.instance.score, true);
        secondChancePanel.SetActive(false);
        isSecondChanceOn = false;

    }


    public void updateEndPanel()
    {
        endPanel.updateUpgradePartTexts();
    }

    /// <summary>
    /// Reuses particle systems round-robin: with three systems, calls 0, 1, 2, 3 use indices 0, 1,
    /// 2, 0. destroyParticles must not be empty, or the modulo divides by zero.
    /// </summary>
    public void PlayDestroyAnimation(Vector2 pos, Color _color)
    {

        destroyParticles[destroyAnimIndex % destroyParticles.Count].transform.position = pos;
        // MainModule is a struct, but its setters write through to the particle system, so setting
        // startColor on this local copy takes effect.
        ParticleSystem.MainModule settings = destroyParticles[destroyAnimIndex % destroyParticles.Count].main;
        settings.startColor = _color;
        destroyParticles[destroyAnimIndex % destroyParticles.Count].Play();
        audioSource.PlayOneShot(popSound);
        destroyAnimIndex++;

    }




    void HandleAdResult(ShowResult result)
    {
        // Only Finished continues the run; Skipped and Failed just log.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("second life chance");
                continueGame();
                break;
            case ShowResult.Skipped:
                Debug.Log("skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("failed");
                break;
        }
    }

    public void ContinueAfterDead()
    {
        // The run continues in AdsController_OnRewardComplete because isSecondChanceOn is still
        // set while the offer is open.
        BaseService._instance.ShowRewardVideo();
    }


    /// <summary>
    /// One rewarded video serves two offers. While the second chance is armed it continues the run;
    /// otherwise, once a run, it pays the score again. For a score of 40, earnMoney receives 40 and
    /// the panel shows 80.
    /// </summary>
    private void AdsController_OnRewardComplete()
    {
        Debug.Log(isDoubled + " isdouble");
        if (isSecondChanceOn)
        {
            continueGame();
            // Once a continue has been used, the next GameOver skips the offer and passes false to
            // the end panel.
            isDoubleActive = false;
        }
        else if (!isDoubled)
        {
            GameManager.instance.earnMoney(GameManager.instance.score);
            endPanel.UpdateTexts(GameManager.instance.score * 2,false);
            
            isDoubled = true;
            isDoubleActive = false;
        }

    }

    /// <summary>
    /// Hides every overlay, stops the countdown and returns to play. Clearing isSecondChanceOn
    /// means the next GameOver in this run goes straight to the ad draw.
    /// </summary>
    public void continueGame()
    {
        Debug.Log(" $$$ continueGame");
        endPanelGo.SetActive(false);
        mainMenuPanel.SetActive(false);
        secondChancePanel.SetActive(false);
        CancelCountDown();
        GameManager.instance.gameState = GameStates.InGame;
        GameManager.instance.SetForContinueGame();
        isSecondChanceOn = false;
        bestScoreTxt.text = string.Empty;
        // Restores the score label that GameOver cleared.
        scoreTxt.text = BlockPatternManager.instance.getString(GameManager.instance.score);
    }

    public void OnClickButton(int btnId)
    {
        // Ids 0, 1 and 2 open the exit panel, open the leaderboard or ask for a rating; any other
        // id does nothing.
        switch (btnId)
        {
            case 0:
                {
                    exitPanel.SetActive(true);
                    break;
                }
            case 1:
                {
                    leaderBoard.SetActive(true);
                    break;
                }
            case 2:
                {
                    BaseService.RateMe();
                    break;
                }
        }
    }
}
