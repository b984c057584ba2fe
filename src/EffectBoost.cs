/*
 * Plays a sound where the effect spawns, then each frame moves it 0.8 units along its forward
 * axis, narrows x and y by 0.024, lengthens z by 0.1 and schedules its removal 0.6 seconds out.
 */
using UnityEngine;

[System.Serializable]
public class EffectBoost : MonoBehaviour{
	public AudioClip clip;
	public virtual void Start () {
		AudioSource.PlayClipAtPoint(clip, transform.position);
	}
	public virtual void Update () {
		transform.position = transform.position+transform.forward*0.8f;
		float x = transform.localScale.x-0.0240f;
		Vector3 localScale = transform.localScale;
		localScale.x = x;
		transform.localScale = localScale;
		float y = transform.localScale.y-0.0240f;
		Vector3 localScale2 = transform.localScale;
		localScale2.y = y;
		transform.localScale = localScale2;
		float z = transform.localScale.z+0.100f;
		Vector3 localScale3 = transform.localScale;
		localScale3.z = z;
		transform.localScale = localScale3;
		Destroy(this.gameObject, 0.600f);
	}
}
