using UnityEngine;

[System.Serializable]
public class EffectBoost : MonoBehaviour{
	public AudioClip clip;
	public virtual void Start () {
		AudioSource.PlayClipAtPoint(clip, transform.position);
	}
	public virtual void Update () {
		// Moves 0.8 units forward per frame while thinning in x and y by 0.024 and stretching in z
		// by 0.1.
		transform.position = transform.position+transform.forward*0.8f;
		float x = transform.localScale.x-0.0240f;
		Vector3 localScale = transform.localScale;
		float localScale1 = x;
		localScale.x = localScale1;
		Vector3 scale = localScale;
		transform.localScale = scale;
		float y = transform.localScale.y-0.0240f;
		Vector3 localScale2 = transform.localScale;
		float localScale3 = y;
		localScale2.y = localScale3;
		Vector3 scale1 = localScale2;
		transform.localScale = scale1;
		float z = transform.localScale.z+0.100f;
		Vector3 localScale4 = transform.localScale;
		float localScale5 = z;
		localScale4.z = localScale5;
		Vector3 scale2 = localScale4;
		transform.localScale = scale2;
		// Called every frame, but only the first call's 0.6-second timer ends the effect.
		Destroy(this.gameObject, 0.600f);
	}
}
