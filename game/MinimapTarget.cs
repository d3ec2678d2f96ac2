/*
 * Holds a marker's settings. CreateTarget builds a child object on the "MapTarget" layer with an
 * unshadowed SpriteRenderer, offset by targetPosition, rotated by targetRotation and scaled by
 * targetScale. Calling CreateTarget again destroys the previous child first.
 */
using UnityEngine;

public class MinimapTarget : MonoBehaviour
{
	public TargetType targetType;
	public ObjectSide targetSide;
	public Sprite sprite_target;
	public Color color;
	public bool isPlayer;

	public Vector3 targetPosition = new Vector3(0, 5f, 0);
	public Vector3 targetRotation = new Vector3(90, 0, 0);
	public float targetScale = 28;
	public GameObject target { get; private set; }
	public SpriteRenderer render;

	public void CreateTarget()
	{
		if (target != null)
		{
			Destroy(target);
		}
		GameObject obj = new GameObject();
		obj.transform.SetParent(transform);
		obj.transform.localPosition = targetPosition;
		// Y and Z are set in local space and X in world space afterwards, so the marker's world
		// pitch is targetRotation.x whatever the parent's tilt.
		obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, targetRotation.y, targetRotation.z);
		obj.transform.eulerAngles = new Vector3(targetRotation.x, obj.transform.eulerAngles.y, obj.transform.eulerAngles.z);
		obj.transform.localScale = new Vector3(targetScale, targetScale, targetScale);

		obj.layer = LayerMask.NameToLayer("MapTarget");

		SpriteRenderer rend = obj.AddComponent<SpriteRenderer>();
		rend.sprite = sprite_target;
		rend.color = color;
		rend.receiveShadows = false;
		rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		render = rend;
		target = obj;
	}
}
