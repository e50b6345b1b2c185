/// <summary>
/// Row layouts: four blocks, or five on every fifth row.
/// </summary>
public enum BlockType
{
    fourBlock,
    fiveBlock
}
