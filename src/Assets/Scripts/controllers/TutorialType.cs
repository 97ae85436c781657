/// <summary>
/// Tutorials shown at the start of some stages (see TutorialController.GetTutorialForSelectedStage).
/// </summary>
public enum TutorialType
{
	DEFAULT,
	LAVA,
	COINS,
	MULTIPLIERS,
	LOSE_MULTIPLIERS,
	PROJECTILES
}
