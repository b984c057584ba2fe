using UnityEngine;

[System.Serializable]
public class ItemBlock : MonoBehaviour{
	/// <summary>
	/// A kart that runs into the block (a collider whose parent carries KartPlayerControl) loses one
	/// hp and is stopped, and the block is used up.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		if(!other.transform.parent)return;
		KartPlayerControl kart = (KartPlayerControl)other.transform.parent.GetComponent("KartPlayerControl");
		if(kart!=null){
			kart.hp = kart.hp-1;
			kart.doStun();
			Destroy(this.gameObject);
		}
	}
}
