// Stand-in for the Unity 4 Standard Assets character controllers (CharacterMotor, FPSInputController):
// the settings the game writes; they move nothing themselves.
using UnityEngine;

public class CharacterMotorMovement {
	public float maxForwardSpeed;
	public float maxBackwardsSpeed;
	public float maxSidewaysSpeed;
}

public class CharacterMotorJumping {
	public bool enabled = true;
}

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
}

public class FPSInputController : MonoBehaviour {
}
