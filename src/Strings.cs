/// <summary>
/// Holds a shared string constant, PLAYER_PREF_COINS, whose value is Coins.
/// </summary>
public class Strings
{

    public const string PLAYER_PREF_COINS = "Coins";

}
