/// <summary>
/// Movement state that a movement controller reports through onChangeState.
/// </summary>
public enum MovementStateType
{
	IDLE,
	WALKING,
	RUNNING
}
