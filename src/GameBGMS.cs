/// <summary>
/// Music clip names for soundManager.playBGM, which loads them under Sound/.
/// </summary>
public class GameBGMS
{
    public const string Ocean = "Ocean";
    public const string Forest = "Forest";
    public const string Flower = "Flower";
    public const string Moon = "Moon";
}
