/// <summary>
/// Spawn options for one lemonade round, filled by the level controller.
/// </summary>
public class LemonadeLevelData
{
	public bool isTiedTutorialLevel;
	public bool CanBeTied;
	public bool CanBeBomb;
	public int MAX_TIED_COUNT;
}
