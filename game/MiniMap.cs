/*
 * Gives each newly created object a minimap marker. Awake subscribes AttachTargetToObject to
 * EventsContainer.OnCreateObject, and OnDestroy unsubscribes it. For each object the handler picks
 * a sprite by exact runtime type, a side by team and a colour by side, then adds a MinimapTarget
 * and has it build its sprite child.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
	public static MiniMap Instance;

	public Sprite sprite_player;
	public Sprite sprite_robot;
	public Sprite sprite_flag;
	public Sprite sprite_flagPoint;

	public Color col_player;
	public Color col_friend;
	public Color col_enemy;
	public Color col_neutral;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		EventsContainer.OnCreateObject += AttachTargetToObject;
	}

	void OnDestroy()
	{
		Instance = null;
		EventsContainer.OnCreateObject -= AttachTargetToObject;
	}

	public void UpdateTargets()
	{

	}

	public void AttachTargetToObject(ObjectBase obj)
	{
		// Skips objects that already have a marker, so repeated create events do not stack
		// markers.
		if (obj.GetComponent<MinimapTarget>() != null)
			return;

		Sprite tempSprite = null;
		TargetType tempType = TargetType.Robot;
		// Matches the exact type only: a RobotBomber is not typeof(Robot), so it keeps a null
		// sprite and the Robot target type.
		if (obj.GetType() == typeof(Robot))
		{
			if (obj == GameController.playerRobot)
			{
				tempSprite = sprite_player;
			}
			else
			{
				tempSprite = sprite_robot;
			}
			tempType = TargetType.Robot;
		}
		else if (obj.GetType() == typeof(FlagPoint))
		{
			tempSprite = sprite_flagPoint;
			tempType = TargetType.FlagPoint;
		}
		else if (obj.GetType() == typeof(Flag))
		{
			tempSprite = sprite_flag;
			tempType = TargetType.Flag;
		}

		MinimapTarget targ = obj.gameObject.AddComponent<MinimapTarget>();
		targ.sprite_target = tempSprite;
		targ.targetType = tempType;

		// Only Friend or Enemy is set here, so the Neutral colour case below is not reached from
		// this method.
		if (obj.ObjectTeam == GameController.playerTeam)
		{
			targ.targetSide = ObjectSide.Friend;
		}
		else
		{
			targ.targetSide = ObjectSide.Enemy;
		}

		if (obj != GameController.playerRobot)
		{
			switch (targ.targetSide)
			{
				case ObjectSide.Friend:
					targ.color = col_friend;
					break;
				case ObjectSide.Enemy:
					targ.color = col_enemy;
					break;
				case ObjectSide.Neutral:
					targ.color = col_neutral;
					break;
				default:
					break;
			}
		}
		else
		{
			// The player's own robot is white whatever its side.
			targ.color = Color.white;
		}
		targ.CreateTarget();
	}
}
