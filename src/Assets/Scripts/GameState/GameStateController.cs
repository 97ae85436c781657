/*
 * Base class for each game state controller. GameStateManager calls its lifecycle overrides;
 * subclasses call base first and add their own menu work. Play marks the controller running,
 * blocks input and loads a countdown from delayToInput; Update reduces it by TimeController time
 * and reopens handleInput when it reaches zero. Stop blocks input and clears the countdown.
 */
using UnityEngine;

public class GameStateController : MonoBehaviour, IGameStateObserver
{
    protected float delayToInput;
    private float currentDelayToInput = 0;

    /// <summary>
    /// Starts true, so subclasses that check it do nothing before their first play.
    /// </summary>
    protected bool stopped = true;
    protected bool handleInput = true;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // With a delay of 0.75 and 0.016 seconds per frame, input reopens after about 47 frames.
        if (!handleInput && currentDelayToInput > 0)
        {
            currentDelayToInput -= TimeController.Instance.DeltaTime;
            if (currentDelayToInput <= 0)
            {
                handleInput = true;
            }
        }
    }

    public virtual void OnGameStateInit(GameStateType type)
    {
    }

    public virtual void OnGameStatePlay(GameStateType type)
    {
        stopped = false;
        handleInput = false;
        currentDelayToInput = delayToInput;
        if (type != GameStateType.NONE)
        {
            // Menus are enabled for every state except SPLASH_SCREEN and CREDITS; the NONE state
            // disables them.
            MenusController.Instance.EnableMenus(type != GameStateType.SPLASH_SCREEN && type != GameStateType.CREDITS);
        }
        else
        {
            MenusController.Instance.DisableMenus();
        }
    }

    public virtual void OnGameStateStop(GameStateType type)
    {
        stopped = true;
        handleInput = false;
        // Clearing the countdown keeps Update from reopening input after the state has stopped.
        currentDelayToInput = 0;
    }

    public virtual void OnGameStatePause(GameStateType type)
    {
    }

    public virtual void OnGameStateResume(GameStateType type)
    {
    }

    public virtual void OnGameStateDestroy(GameStateType type)
    {
    }

    public virtual void OnGameStateEvent(GameStateType type, GameStateEventType ev, object arg)
    {
    }
}
