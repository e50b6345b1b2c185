using UnityEngine;

/// <summary>
/// The tank: its level (saved in Items.tankLevel), its sprite, and the stat level limits that
/// rise with it. A promotion also saves the raise of both stat levels that its callers make.
/// </summary>
public class PlayerSpriteController : MonoBehaviour
{
    public static PlayerSpriteController _instance;

    public Sprite[] tankLevelSprite;

    /// <summary>
    /// While false, GameManager.Update puts both levels back to 1, so it starts true when upgrades
    /// were saved earlier.
    /// </summary>
    public bool isLevelingUp;

    private void Awake()
    {
        _instance = this;
        isLevelingUp = Items.speedLevel > 1 || Items.damageLevel > 1 || Items.tankLevel > 0;
        GetComponent<SpriteRenderer>().sprite = tankLevelSprite[GetCurrentTankLevel()];
    }

    public int GetCurrentTankLevel()
    {
        return Items.tankLevel;
    }

    public int GetSpeedLevelLimit()
    {
        return 10 * (GetCurrentTankLevel() + 1);
    }

    public int GetDamageLevelLimit()
    {
        return 10 * (GetCurrentTankLevel() + 1);
    }

    public int GetMaxTankLevel()
    {
        return 9;
    }

    public void TankLevelUp()
    {
        if (GetCurrentTankLevel() < GetMaxTankLevel())
        {
            Items.tankLevel = GetCurrentTankLevel() + 1;
            Items.speedLevel += 1;
            Items.damageLevel += 1;
            GetComponent<SpriteRenderer>().sprite = tankLevelSprite[GetCurrentTankLevel()];
        }
    }
}
