/*
 * Counts Update calls and, after the 160th, spawns the effectExplosion prefab from Resources at
 * its position, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ItemRocket : MonoBehaviour{
	private double frame;
	public AudioClip clip;
	public virtual void Update () {
		frame+=1;
		if(!(frame <= 160)){
			GameObject explosionPrefab= (GameObject)Resources.Load("Prefab/effectExplosion");
			Instantiate(explosionPrefab.transform, transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
