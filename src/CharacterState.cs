/// <summary>
/// What the player is doing, kept current by LPThirdPersonController each frame. Cutscenes, deaths
/// and teleports set it back to Idle.
/// </summary>
public enum CharacterState {
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4
}
