/// <summary>
/// Receives the button presses of a menu (MenuController subclasses call it from their Update).
/// </summary>
public interface IMainMenuCallback
{
	void OnButtonPlayPressed();
	void OnButtonBackPressed();
	void OnButtonNextPressed();
	void OnButtonSoundPressed(bool on);
	void OnButton1Pressed();
	void OnButton2Pressed();
}
