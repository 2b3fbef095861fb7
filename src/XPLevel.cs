/// <summary>
/// One level of the XP table: the XP it takes and what reaching it gives.
/// </summary>
public class XPLevel
{
	public class Reward
	{
		public enum Type
		{
			None,
			Coins,
			Player
		}

		public Type type;
		public int info;

		public Reward(Type type, int info)
		{
			this.type = type;
			this.info = info;
		}
	}

	public float xpRequired;
	public Reward reward;

	public XPLevel() : this(0f, Reward.Type.None, 0)
	{
	}

	public XPLevel(float xpRequired, Reward.Type type, int info)
	{
		this.xpRequired = xpRequired;
		this.reward = new Reward(type, info);
	}
}
