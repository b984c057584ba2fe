/*
 * Bobs and spins a child named box. When a kart's collider touches it, it gives that kart an item,
 * hides every renderer under it and turns its own collider off. Update turns the collider and
 * renderers back on once more than 80 frames have passed since the pickup.
 */
using UnityEngine;

[System.Serializable]
public class ItemBox : MonoBehaviour{
	private Transform box;
	private double takenFrame;
	public virtual void Start () {
		box = this.gameObject.transform.Find ("box");
	}
	public virtual void Update () {
		// Height swings between -0.4 and 0.4 in local space, one full cycle every pi seconds.
		float y = (Mathf.Sin(Time.time*2)*0.4f);
		Vector3 localPosition = box.localPosition;
		localPosition.y = y;
		box.localPosition = localPosition;
		box.Rotate(Vector3.up*Time.deltaTime*50);
		
		// A box taken at frame 1000 returns at frame 1081, when the difference first exceeds 80.
		if(!this.collider.enabled && !(Time.frameCount-takenFrame <= 80)){
			this.collider.enabled = true;
			int i = 0;
			Component[] componentsInChildren = this.GetComponentsInChildren(typeof(Transform));
			int length = componentsInChildren.Length;
			while (i < length){
				if(componentsInChildren[i].gameObject.GetComponent(typeof(Renderer))){
					((Renderer)componentsInChildren[i].gameObject.GetComponent(typeof(Renderer))).enabled = true;
				}
				i = i+1;
			}
		}
	}
	public virtual void OnTriggerEnter (Collider other) {
		if(!other.transform.parent)return;
		KartPlayerControl kart = (KartPlayerControl)other.transform.parent.GetComponent("KartPlayerControl");
		if(kart!=null){
			kart.newItem();
			int i = 0;
			Component[] componentsInChildren = this.GetComponentsInChildren(typeof(Transform));
			int length = componentsInChildren.Length;
			while (i < length) {
				if(componentsInChildren[i].gameObject.GetComponent(typeof(Renderer))){
					((Renderer)componentsInChildren[i].gameObject.GetComponent(typeof(Renderer))).enabled = false;
				}
				i = i+1;
			}
			// Disabling the trigger stops repeat pickups until the respawn in Update, and takenFrame
			// records the frame the countdown starts from.
			this.collider.enabled = false;
			takenFrame = Time.frameCount;
		}
	}
}
