/*
 * Shows the end-of-round panel: money earned, the balance, and the speed and damage upgrade levels
 * with their prices, read from GameManager and formatted by BlockPatternManager. Prices are looked
 * up at the current level plus ten per tank level. Update checks the level limits every frame,
 * greying out and disabling each upgrade button that has reached its limit. When both upgrades
 * have reached their limits and the tank can still advance, Update levels the tank up, raises both
 * levels by one and re-enables both buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class EndPanel : MonoBehaviour
{
    public GameObject doubleButton;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI earningMoneyText;
    public TextMeshProUGUI upgradeSpeedValueText;
    public TextMeshProUGUI upgradeDamageValueText;
    public TextMeshProUGUI speedLevelText;
    public TextMeshProUGUI damageLevelText;

    public Image upgradeSpeedButton;
    public Image upgradeDamageButton;

    /// <summary>
    /// Example: speed level 3 with tank level 2 looks up getSpeedUpgradeMoney(23), so each tank
    /// level moves the price lookup ten steps further along.
    /// </summary>
    public void UpdateTexts(int earningMoney,bool isDoubleActive)
    {
        doubleButton.SetActive(isDoubleActive);
        earningMoneyText.text = "+ "+BlockPatternManager.instance.getString(earningMoney);
        moneyText.text = ""+BlockPatternManager.instance.getString(GameManager.instance.getMoney());
        speedLevelText.text ="LEVEL "+GameManager.instance.getCurrentBallSpeedLevel();
        damageLevelText.text = "LEVEL "+GameManager.instance.getCurrentBallDamageLevel();
        upgradeSpeedValueText.text = ""+BlockPatternManager.instance.getString(BlockPatternManager.instance.getSpeedUpgradeMoney(GameManager.instance.getCurrentBallSpeedLevel()+10*PlayerSpriteController._instance.GetCurrentTankLevel()));
        upgradeDamageValueText.text = "" + BlockPatternManager.instance.getString(BlockPatternManager.instance.getDamageUpgradeMoney(GameManager.instance.getCurrentBallDamageLevel()+10*PlayerSpriteController._instance.GetCurrentTankLevel()));
    }
    /// <summary>
    /// Same refresh as UpdateTexts, but it leaves the earned amount and the double button
    /// untouched.
    /// </summary>
    public void updateUpgradePartTexts()
    {
        moneyText.text = "" + BlockPatternManager.instance.getString(GameManager.instance.getMoney());
        speedLevelText.text = "LEVEL " + GameManager.instance.getCurrentBallSpeedLevel();
        damageLevelText.text = "LEVEL " + GameManager.instance.getCurrentBallDamageLevel();
        upgradeSpeedValueText.text = "" + BlockPatternManager.instance.getString(BlockPatternManager.instance.getSpeedUpgradeMoney(GameManager.instance.getCurrentBallSpeedLevel() + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));
        upgradeDamageValueText.text = "" + BlockPatternManager.instance.getString(BlockPatternManager.instance.getDamageUpgradeMoney(GameManager.instance.getCurrentBallDamageLevel() + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));
    }
    /// <summary>
    /// Only the level label and the formatted price label are written.
    /// </summary>
    public void setSpeedLevelValueAndUpgrade(int level,float value,long upgradeValue)
    {
        speedLevelText.text = "LEVEL "+level;
        upgradeSpeedValueText.text = "" + BlockPatternManager.instance.getString(upgradeValue);
    }
    public void setDamageLeveValueAndUpgrade(int level, float value, long upgradeValue)
    {
        damageLevelText.text = "LEVEL " + level;
        upgradeDamageValueText.text = "" + BlockPatternManager.instance.getString(upgradeValue);
    }

    public void setMoney(long money)
    {
        moneyText.text = BlockPatternManager.instance.getString(money);
    }

    private void Update()
    {

        // Setting raycastTarget to false stops the Image from receiving clicks, so an upgrade at
        // its limit cannot be bought; its price text is hidden as well.
        if(GameManager.instance.getCurrentBallSpeedLevel() >= PlayerSpriteController._instance.GetSpeedLevelLimit())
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

        // The tank levels up only once both upgrades have reached their limits; at the maximum
        // tank level, only a log message is written.
        if(GameManager.instance.getCurrentBallDamageLevel() >= PlayerSpriteController._instance.GetDamageLevelLimit() 
            && GameManager.instance.getCurrentBallSpeedLevel() >= PlayerSpriteController._instance.GetSpeedLevelLimit())
        {
            if (PlayerSpriteController._instance.GetCurrentTankLevel() == PlayerSpriteController._instance.GetMaxTankLevel())
            {
                Debug.Log("Max Level");
            }
            else
            {
                // Both levels also rise by one here, and the prices below are recomputed with the
                // new tank level, so they index ten steps further than before.
                PlayerSpriteController._instance.TankLevelUp();
                GameManager.instance.speedLevel += 1;
                GameManager.instance.damageLevel += 1;

                upgradeSpeedButton.color = Color.white;
                upgradeSpeedButton.raycastTarget = true;
                upgradeSpeedValueText.gameObject.SetActive(true);

                upgradeDamageButton.color = Color.white;
                upgradeDamageButton.raycastTarget = true;
                upgradeDamageValueText.gameObject.SetActive(true);


                // The speed value is read at the bare level, while both prices and the damage
                // value include the tank offset.
                UImanager.instance.setSpeedLevelValueAndUpgrade(GameManager.instance.speedLevel,
                    BlockPatternManager.instance.getSpeedValue(GameManager.instance.speedLevel),
                    BlockPatternManager.instance.getSpeedUpgradeMoney(GameManager.instance.speedLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));

                UImanager.instance.setDamageLeveValueAndUpgrade(GameManager.instance.damageLevel,
                BlockPatternManager.instance.getDamageValue(GameManager.instance.damageLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()),
                BlockPatternManager.instance.getDamageUpgradeMoney(GameManager.instance.damageLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()));

            }
        }
    }
}
