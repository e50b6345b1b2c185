using System;
using UnityEngine;

/// <summary>
/// The game's numbers: stat values and upgrade prices by level (the index is the level plus 10 per
/// tank level), block rows that grow harder with the row and the player's levels, the power-up
/// order, and money and scores written short with units.
/// </summary>
public class BlockPatternManager : MonoBehaviour
{
    public static BlockPatternManager instance;

    private static readonly string[] units = { "", "K", "M", "B", "T", "Q" };
    private static readonly PowerupType[] powerupOrder = { PowerupType.SPEED, PowerupType.DOUBLEFIRE, PowerupType.DOUBLEDAMAGE };

    private int rowIndex;
    private int powerupIndex;
    private int damageLevel = 1;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Below 1000 the number is written whole; above, it is cut to one decimal with a unit, so
    /// 1250 gives "1.2K" and 3400000 gives "3.4M".
    /// </summary>
    public string getString(long value)
    {
        double shown = Math.Abs((double)value);
        int unit = 0;
        while (shown >= 1000 && unit < units.Length - 1)
        {
            shown /= 1000;
            unit++;
        }
        if (unit == 0)
        {
            return value.ToString();
        }
        shown = Math.Floor(shown * 10) / 10;
        return (value < 0 ? "-" : "") + shown.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + units[unit];
    }

    public float getSpeedValue(int level)
    {
        return 10 + (level - 1) * 0.12f;
    }

    // In tens, so the damage that GameManager divides by up to 4 at high speed levels stays above 0.
    public int getDamageValue(int index)
    {
        return 10 * (index + index * index / 10);
    }

    public long getSpeedUpgradeMoney(int index)
    {
        return price(40, index);
    }

    public long getDamageUpgradeMoney(int index)
    {
        return price(50, index);
    }

    // Each step costs a fifth more than the last, so tank 9's top index still fits a long.
    private long price(long basePrice, int index)
    {
        return (long)(basePrice * Math.Pow(1.2, index - 1));
    }

    public void initAndSetSpeedAndDamageLevels(int speedLevel, int damageLevel)
    {
        this.damageLevel = damageLevel;
        rowIndex = 0;
        powerupIndex = 0;
    }

    /// <summary>
    /// The next row: every fifth is a five-block row. Block values scale with the player's damage,
    /// with the fire rate through the cannon's pattern multiplier and with the row index, each varied
    /// at random; the colour index rises with the value within the row.
    /// </summary>
    public BlockLinePattern getNextBlockLinePattern()
    {
        BlockLinePattern pattern = new BlockLinePattern();
        rowIndex++;
        pattern.rowIndex = rowIndex;
        pattern.type = rowIndex % 5 == 0 ? BlockType.fiveBlock : BlockType.fourBlock;
        pattern.distanceYbetweenLines = UnityEngine.Random.Range(3f, 5f);

        int count = pattern.type == BlockType.fiveBlock ? 5 : 4;
        float strength = getDamageValue(damageLevel + 10 * PlayerSpriteController._instance.GetCurrentTankLevel()) * GameManager.instance.getBallTransformSpeedOverTime();
        int colors = UImanager.instance.blockColors.Count;
        for (int i = 0; i < count; i++)
        {
            float roll = UnityEngine.Random.Range(0.3f, 1.5f);
            int value = Mathf.Max(1, (int)(strength * (2 + rowIndex / 3f) * roll));
            int color = Mathf.Min(colors - 1, (int)((roll - 0.3f) / 1.2f * colors));
            pattern.blockValues.Add(new BlockNumberAndColor(value, color));
        }
        return pattern;
    }

    public PowerupType getNextPowerup()
    {
        PowerupType next = powerupOrder[powerupIndex % powerupOrder.Length];
        powerupIndex++;
        return next;
    }
}
