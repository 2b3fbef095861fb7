/// <summary>
/// Pairs an event id, Boss or CoinStorm, with its odds value.
/// </summary>
public sealed class GameplayEvent

{
	public enum GameplayEventId
	{
        Boss,
        CoinStorm
    }

	public float odds;

	public GameplayEventId id;
    public GameplayEvent(GameplayEventId id, float odds)
	{
		this.id = id;
		this.odds = odds;
	}
}
