/*
 * Spins each tire about x by 200 degrees per unit the kart moved since the last frame, and bobs
 * the body by up to 0.016 in world y.
 */
using UnityEngine;

[System.Serializable]
public class OpeningKart : MonoBehaviour{
	public Transform body;
	public Transform[] tires;
	private Vector3 lastPos;
	public virtual void Start () {
		lastPos = new Vector3();
		lastPos.x = transform.position.x;
		lastPos.y = transform.position.y;
		lastPos.z = transform.position.z;
	}
	// Update is called once per frame
	public virtual void Update () {
		double distance = Vector3.Distance(lastPos, transform.position);
		int index = 0;
		while (index < tires.Length){
			// Moving 0.05 units in a frame turns each tire 10 degrees.
			tires[index].Rotate(new Vector3((float)(distance*200), 0f, 0f));
			index+=1;
		}
		lastPos.x = transform.position.x;
		lastPos.y = transform.position.y;
		lastPos.z = transform.position.z;
		float y = Mathf.Sin(Time.time*32)*0.016f;
		Vector3 position = body.position;
		position.y = y;
		body.position = position;
	}
}
