/// <summary>
/// The game's shared enums.
/// </summary>
public enum ThemeId
{
	None,
	City,
	Desert
}

public enum GameDirection
{
	Forward,
	Backward,
	Static
}

public enum GameEnvironment
{
	Land,
	Air
}

public enum GameModules
{
	Loop,
	Endless
}

public enum PoolObjType
{
	Opponent,
	Opponent_Slow,
	Checkpoint,
	Turbo,
	Coin,
	Ramp,
	RampCoin,
	Reductive,
	Boss
}

public enum Lane
{
	Left,
	MiddleLeft,
	Middle,
	MiddleRight,
	Right
}

public enum InputAction
{
	Left,
	Right
}

public enum GameCategory
{
}

public enum GameStaticType
{
}

public enum GameShots
{
}

public class Gameplay
{
	public enum State
	{
		Offgame,
		Racing,
		Pause,
		Dead
	}
}
