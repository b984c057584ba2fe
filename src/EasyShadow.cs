/*
 * Keeps a shadow prefab, spawned at start and parented to this object, on whatever surface a
 * downward raycast hits below it; with autoUpdata off it is placed only once.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EasyShadow : MonoBehaviour
{
	public bool autoUpdata;

	private Transform shadow;

	public virtual void Start()
	{
		GameObject original = (GameObject)Resources.Load("Prefab/shadow");
		shadow = (Transform)UnityEngine.Object.Instantiate(original.transform, new Vector3(0f, 0f, 0f), base.transform.rotation);
		shadow.parent = base.transform;
		shadow.name = "shadow";
		render();
	}

	public virtual void Update()
	{
		if (autoUpdata)
		{
			render();
		}
	}

	public virtual void render()
	{
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(base.transform.position, -Vector3.up, out hitInfo))
		{
			shadow.renderer.enabled = true;
			// The hit distance is the height above that surface, so the shadow lands on it with
			// rotation reset.
			shadow.position = new Vector3(0f, -hitInfo.distance, 0f) + base.transform.position;
			shadow.rotation = Quaternion.identity;
		}
		else
		{
			// Hidden when nothing lies below.
			shadow.renderer.enabled = false;
		}
	}
}
