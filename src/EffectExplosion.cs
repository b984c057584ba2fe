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
		float localScale1 = x;
		localScale.x = localScale1;
		Vector3 scale = localScale;
		transform.localScale = scale;
		float y = transform.localScale.y+0.400f;
		Vector3 localScale2 = transform.localScale;
		float localScale3 = y;
		localScale2.y = localScale3;
		Vector3 scale1 = localScale2;
		transform.localScale = scale1;
		float z = transform.localScale.z+0.400f;
		Vector3 localScale4 = transform.localScale;
		float localScale5 = z;
		localScale4.z = localScale5;
		Vector3 scale2 = localScale4;
		transform.localScale = scale2;
		Destroy(this.gameObject, 0.400f);
	}
	/// <summary>
	/// Clears any ItemBlock it touches and pushes a kart away from the blast center.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		ItemBlock block= (ItemBlock)other.GetComponent("ItemBlock");
		if(block!=null){
			Destroy(other.gameObject);
		}
		if(other.transform.parent!=null){
			KartPlayerControl kart= (KartPlayerControl)((Transform)other.transform.parent).GetComponent("KartPlayerControl");
			if(kart!=null){
				print("hit");
				Vector3 direction= kart.transform.position-transform.position;
				direction.Normalize();
				// Adds 2 units per second along the normalized direction, so the push is the same
				// at any distance; a kart exactly at the center gets no push.
				kart.rigidbody.velocity = kart.rigidbody.velocity+direction*2;
			}
		}
	}
}
