/// <summary>
/// Coin denominations passed to CoinManager.Burst; Zombie drops Coin_1 and Coin_10.
/// </summary>
public enum CoinValue
{
    Coin_1 = 0,
    Coin_5 = 1,
    Coin_10 = 2,
}
