/*
 * Makes a 3D menu button respond to touch while OpeningScript.mode is 3. Each frame a ray from
 * every touch finds what it hits, and a hit on this button records the finger and eases the button
 * toward its start position plus 1.2 on z. Lifting that finger reports the button's name through
 * ButtonClick, while sliding it off the button cancels.
 */
using UnityEngine;

[System.Serializable]
public class OpeningButtons : MonoBehaviour{
	private Vector3 posOri;
	private Quaternion angOri;
	private bool isTouched;
	public OpeningScript main;
	/// <summary>
	/// Holds the fingerId of the touch pressing the button, or -1 when none does.
	/// </summary>
	public double touchID;
	public OpeningButtons () {
		this.touchID = -1;
	}
	public virtual void Start () {
		posOri = new Vector3();
		posOri.x = transform.position.x;
		posOri.y = transform.position.y;
		posOri.z = transform.position.z;
		angOri = new Quaternion();
		angOri.x = transform.rotation.x;
		angOri.y = transform.rotation.y;
		angOri.z = transform.rotation.z;
		angOri.w = transform.rotation.w;
	}
	// Update is called once per frame
	public virtual void Update () {
		if(main.mode != 3){
			return;
		}
		int i = 0;
		Touch[] touches = Input.touches;
		int length = touches.Length;
		// A touch that misses lets go of the button only when it is the finger that pressed it,
		// while isTouched stays true if any touch hit.
		while (i < length){
			Touch touch = touches[i];
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
			RaycastHit hit = new RaycastHit();
			bool isHit = Physics.Raycast(ray.origin, ray.direction, out hit);
			if(isHit){
				if(hit.transform == transform){
					this.touchID = touch.fingerId;
					isTouched = true;
				}else if(touch.fingerId == this.touchID){
					this.touchID = -1;
				}
			}else if(touch.fingerId == this.touchID){
				this.touchID = -1;
			}
			i = i+1;
		}
		if(isTouched){
			isTouched = false;
			float z = this.getClose(transform.position.z, posOri.z+1.2f, 0.3f);
			Vector3 position = transform.position;
			position.z = z;
			transform.position = position;
			float y = this.getClose(transform.rotation.y, angOri.y-0.2f, 0.3f);
			Quaternion rotation = transform.rotation;
			rotation.y = y;
			transform.rotation = rotation;
		}else{
			// This is reached only when no touch hit the button this frame but a finger is still
			// recorded, meaning that finger has lifted.
			if(!(touchID == -1)){
				main.ButtonClick(this.name);
				this.touchID = -1;
			}
			float z1 = this.getClose(transform.position.z, posOri.z, 0.3f);
			Vector3 position2 = transform.position;
			position2.z = z1;
			transform.position = position2;
			float y1 = this.getClose(transform.rotation.y, angOri.y, 0.3f);
			Quaternion rotation2 = transform.rotation;
			rotation2.y = y1;
			transform.rotation = rotation2;
		}
	}
	public virtual void OnMouseOver () {
	}
	public virtual void OnMouseUp () {
	}
	/// <summary>
	/// Moves a by rate of the gap toward b, so going from 0 toward 1.2 at 0.3 gives 0.36, then
	/// 0.612 the next frame.
	/// </summary>
	public virtual float getClose (float a, float b, float rate) {
		return (b-a)*rate+a;
	}
}
