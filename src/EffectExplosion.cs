/*
 * Plays a sound at spawn and grows the effect by 0.4 on every axis each frame before scheduling
 * its removal. Its trigger destroys any ItemBlock it touches and pushes karts, found on a
 * collider's parent, away from its center.
 */
using UnityEngine;

[System.Serializable]
public class EffectExplosion : MonoBehaviour{
	public AudioClip clip;
	public virtual void Start () {
		AudioSource.PlayClipAtPoint(clip, transform.position);
	}
	// Update is called once per frame
	public virtual void Update () {
		float x = transform.localScale.x+0.400f;
		Vector3 localScale = transform.localScale;
		localScale.x = x;
		transform.localScale = localScale;
		float y = transform.localScale.y+0.400f;
		Vector3 localScale2 = transform.localScale;
		localScale2.y = y;
		transform.localScale = localScale2;
		float z = transform.localScale.z+0.400f;
		Vector3 localScale3 = transform.localScale;
		localScale3.z = z;
		transform.localScale = localScale3;
		Destroy(this.gameObject, 0.400f);
	}
	public virtual void OnTriggerEnter (Collider other) {
		ItemBlock block= (ItemBlock)other.GetComponent("ItemBlock");
		if(block!=null){
			Destroy(other.gameObject);
		}
		if(other.transform.parent!=null){
			KartPlayerControl kart= (KartPlayerControl)other.transform.parent.GetComponent("KartPlayerControl");
			if(kart!=null){
				print("hit");
				// The push is the unit vector from the explosion to the kart times 2, so it adds a
				// speed of 2 whatever the distance.
				Vector3 direction= kart.transform.position-transform.position;
				direction.Normalize();
				kart.rigidbody.velocity = kart.rigidbody.velocity+direction*2;
			}
		}
	}
}
