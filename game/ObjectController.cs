/*
 * Defines ObjectBase, the base for game objects with an id, side, control type, team and an
 * animation helper. ObjectController is a static registry mapping ids to live objects.
 * CreateObject instantiates a copy of a prefab and registers it. EnableObject and DisableObject
 * switch the object and each of its BaseComponents on or off and raise events, and DisableObject
 * can also ask the Spawner for a respawn. DestroyObject unregisters the object and destroys it.
 * ObjectToRespawn pairs an object with its remaining time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ObjectBase : OverridableMonoBehaviour, ITeam
{
	public int prefabID;
	public string Name;
	public uint Id { get; private set; }
	public ObjectSide Side { get; private set; }
	public ControlType control { get; private set; }
	public Animator anim { get; protected set; }

	public System.Action OnDisableObject;

	public void SetObjectID(uint val)
	{
		Id = val;
	}

	public void SetObjectSide(ObjectSide side)
	{
		Side = side;
	}

	public void SetControlType(ControlType t)
	{
		control = t;
	}

	public virtual Team ObjectTeam { get; set; }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public abstract void DestroyObject(bool respawn, bool destroyObj);

	public virtual void PlayAnimation(string name, float time)
	{
		if (anim == null )
		return;

		StartCoroutine(PlayAnimationCoroutune(name, time));
	}

	/// <summary>
	/// Plays the state, then yields frame by frame until time seconds pass; a negative time counts
	/// as zero.
	/// </summary>
	protected virtual IEnumerator PlayAnimationCoroutune(string name, float time)
	{
		if (anim == null)
			yield return null;

		anim.Play(name);
		if (time < 0)
		time = 0;
		while (time > 0)
		{
			time -= Time.deltaTime;
			yield return null;
		}
		yield return null;
	}
}

public class ObjectController : MonoBehaviour
{

	private static Dictionary<uint, ObjectBase> _objects = new Dictionary<uint, ObjectBase>();
	public static Dictionary<uint, ObjectBase> Objects
	{
		get { return _objects; }
		private set { _objects = value; }
	}
	
	/// <summary>
	/// Returns the smallest unused id counting up from 1; with 1, 2 and 4 taken it returns 3.
	/// </summary>
	public static uint GetNewID()
	{
		uint id = 1;
		while(Objects.ContainsKey(id))
		{
			id++;
		}
		return id;
	}

	static void AddObject(ObjectBase newObj)
	{
		// A fresh copy has Id 0, which GetNewID never hands out, so it passes this check and gets
		// a new id.
		if (Objects.ContainsKey(newObj.Id))
		return;

		newObj.SetObjectID(GetNewID());
		Objects.Add(newObj.Id, newObj);
	}
	
	static void RemoveObject(uint id)
	{
		if (!Objects.ContainsKey(id))
		return;

		Objects.Remove(id);
	}

	public static void DestroyAll()
	{
		// Destroys each GameObject, then clears the registry once after the loop instead of
		// removing entries during enumeration.
		foreach (KeyValuePair<uint, ObjectBase> obj in Objects)
		{
			if (obj.Value == GameController.playerRobot)
				Camera.main.transform.SetParent(null);
			if (obj.Value != null)
				DestroyObject(obj.Value.gameObject);
		}
		Objects.Clear();
	}

    void OnDestroy()
    {
        Objects.Clear();
    }

	public static void RemoveAll(bool respawn)
	{
		foreach (KeyValuePair<uint, ObjectBase> obj in Objects)
		{
			DisableObject(obj.Value, respawn);
		}
	}

	public static ObjectBase CreateObject(ObjectBase obj, Vector3 position, Quaternion rotation)
	{
		GameObject newObj = GameObject.Instantiate(obj.gameObject, position, rotation);
		ObjectBase objScr = newObj.GetComponent<ObjectBase>();
		
		AddObject(objScr);

		return objScr;
	}

	public static ObjectBase EnableObject(ObjectBase obj, Vector3 position, Quaternion rotation)
	{
		obj.transform.position = position;
		GameController.Instance.LoockAtCentr(obj.transform);

		obj.gameObject.SetActive(true);

		BaseComponent[] components = obj.GetComponents<BaseComponent>();
		foreach (BaseComponent comp in components)
		{
			comp.EnableComponent();
		}

		EventsContainer.CallEnableObject(obj);

		return obj;
	}

	public static void DestroyObject(ObjectBase obj)
	{
		if (obj == GameController.playerRobot)
		{
			Camera.main.transform.SetParent(null);
		}
		RemoveObject(obj.Id);
		// Passing a GameObject resolves to Unity's Object.DestroyObject rather than this
		// ObjectBase overload, so the call does not recurse.
		DestroyObject(obj.gameObject);
	}

	public static void DisableObject(ObjectBase obj, bool respawn, float respawnTime = 0)
	{
		if (obj == GameController.playerRobot)
		{
			Camera.main.transform.SetParent(null);
		}
		// Components are disabled before the object is deactivated; the respawn request and the
		// disable event come after deactivation.
		BaseComponent[] components = obj.GetComponents<BaseComponent>();
		foreach (BaseComponent comp in components)
		{
			comp.DisableComponent();
		}
		obj.gameObject.SetActive(false);
		if (respawn)
		{
			Spawner.Instance.RespawnObject(obj, respawnTime, false, true);
		}
		EventsContainer.CallDisableObject(obj);
	}
}

public class ObjectToRespawn
{
	public ObjectToRespawn(ObjectBase obj, float timeLeft)
	{
		Obj = obj;
		TimeLeft = timeLeft;
	}

	public ObjectBase Obj { get; private set; } 
	public float TimeLeft { get; private set; }

	public void UpdateObject(ObjectBase newObj)
	{
		Obj = newObj;
	}

	public void UpdateTime(float newTime)
	{
		TimeLeft = newTime;
	}
}
