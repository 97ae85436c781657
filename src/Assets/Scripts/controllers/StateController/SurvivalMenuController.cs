/// <summary>
/// Menu of the survival state (SurvivalController): a MenuController that answers to its callback.
/// </summary>
public class SurvivalMenuController : MenuController
{
	public IMainMenuCallback callback;
}
