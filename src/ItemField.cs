/*
 * Each physics step, keeps the object at its target's position raised by 0.72 and spins it by
 * writing the quaternion's y component directly. Touching an ItemBlock destroys both that block
 * and this object.
 */
using UnityEngine;

[System.Serializable]
public class ItemField : MonoBehaviour{
	public GameObject target;
	public virtual void FixedUpdate () {
		float x = target.transform.position.x;
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
		float y = target.transform.position.y+0.72f;
		Vector3 position2 = transform.position;
		position2.y = y;
		transform.position = position2;
		float z = target.transform.position.z;
		Vector3 position3 = transform.position;
		position3.z = z;
		transform.position = position3;
		// The 0.02 per frame step wraps at 1 through the modulo.
		float y1 = (target.transform.rotation.y+Time.frameCount*0.02f)%1;
		Quaternion rotation = transform.rotation;
		rotation.y = y1;
		transform.rotation = rotation;
	}
	public virtual void OnTriggerEnter (Collider other) {
		ItemBlock block= (ItemBlock)other.GetComponent("ItemBlock");
		if(block!=null){
			Destroy(other.gameObject);
			Destroy(this.gameObject);
		}
	}
}
