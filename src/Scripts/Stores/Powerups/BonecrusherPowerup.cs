/*
 * A powerup that, when equipped during play, applies its effect. Fly, helmet and magnet act on the
 * current player instance, and stage skip acts through PlayerController. Its lock rule adds a
 * minimum high score and, for stage skip, a block on the last stage.
 */
using UnityEngine;

public class BonecrusherPowerup : Powerup
{
    public override void Equip()
    {
        base.Equip();

		// base.Equip has already added and saved the charge, and outside the PLAYING state no
		// effect is applied now.
		if (GameStateManager.Instance.GetGameInfo().CurrentState != GameStateType.PLAYING) return;

            PlayerInstanceController instance = PlayerController.Instance.GetPlayerInstance();
			switch (this.type)
			{
				case PowerupType.FLY:
				if (instance != null)
				{
					PlayerController.Instance.GetPlayerInstance().FlyingOn(this);
				}
		        break;
				case PowerupType.HELMET:
				if (instance != null)
				{
					PlayerController.Instance.GetPlayerInstance().ActiveHelmet(this);
				}
				break;
				case PowerupType.MAGNET:
				if (instance != null)
				{
					instance.ActivateMagneticPower();
				}
		        break;
				case PowerupType.SLOW_MOTION:
				break;
				case PowerupType.SKIP_STAGE:
					PlayerController.Instance.SkipStage();
				break;
			}
    }

    public override bool IsLocked()
    {
		if (!Constants.ALL_POWERUPS_UNLOCKED && this.minScoreRequired > 0 && GameStateManager.Instance.GetMainModeHighscore() < this.minScoreRequired)
		{
			return true;
		}
		else if (this.type == PowerupType.SKIP_STAGE)
		{
			GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
			// Stage skip is also locked while playing once StageNum reaches MaxStageNum.
			return base.IsLocked() || (gameInfo.CurrentState == GameStateType.PLAYING && gameInfo.StageNum >= StageController.Instance.MaxStageNum());
		}
		else
		{
			return base.IsLocked();
		}
    }
}
