/*
 * Each update steers the Target robot from the joystick. Horizontal input beyond the dead zone
 * sets and applies a rotation speed, and vertical input scales the move speed before the robot's
 * movement is called. Enable gates movement only, so rotation still works while movement is
 * disabled.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MoveController : OverridableMonoBehaviour
{
	public static MoveController Instance;

	private bool _isEnabled = true;
	public bool isEnabled
	{
		get { return _isEnabled; }
		private set { _isEnabled = value; 
		}
	}

	public Robot Target;
	public float rotateDead = 0.2f;

	protected override void Awake()
	{
		base.Awake();
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public override void UpdateMe()
	{
		if (Target == null)
		return;

		UpdateMove();
		UpdateRotate();
	}

	public void Enable(bool enable)
	{
		isEnabled = enable;
	}

	void UpdateRotate()
	{
		// With rotateDead 0.2, an input of 0.1 does nothing and 0.5 turns at half the base rotate
		// speed.
		if (Joystick.moveX > rotateDead || Joystick.moveX < -rotateDead)
		{
			Target.move.curRotateSpeed = Target.move.base_rotateSpeed * Joystick.moveX;
			Target.Rotation.Rotate(Target.gameObject, Target.move.curRotateSpeed);
		}
	}

	void UpdateMove()
	{
		if (!isEnabled || Target.move.Movement == null || !Target.move.Movement.canMove)
			return;

		Target.move.curMoveSpeed = Target.move.MoveSpeed*Joystick.moveY;
		Target.move.Movement.Move(Target.gameObject, Target.transform.forward, Target.move);
	}
}
