/// <summary>
/// NONE, then the three power-ups BlockPatternManager hands out in turn.
/// </summary>
public enum PowerupType
{
    NONE,
    SPEED,
    DOUBLEFIRE,
    DOUBLEDAMAGE
}
