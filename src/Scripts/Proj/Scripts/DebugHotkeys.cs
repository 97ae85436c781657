/*
 * Debug shortcuts while Left Ctrl is held: Ctrl+Q adds 150 coins and Ctrl+1 clears saved game
 * state.
 */
using UnityEngine;

public class DebugHotkeys : MonoBehaviour {

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                GameStateManager.Instance.AddCoins(150);
            }

			if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				GameStatePrefs.Clear();
			}
        }
    }

}
