using UnityEngine;

[System.Serializable]
public class KartCore : MonoBehaviour{
	/// <summary>
	/// Pushes 1 unit per second along the kart's forward each call, up to a top speed of 40.
	/// </summary>
	public virtual void accelerate () {
		Vector3 forward = transform.forward;
		if(rigidbody.velocity.x*forward.x+rigidbody.velocity.z*forward.z < 40){
			rigidbody.velocity = rigidbody.velocity+forward;
		}
	}
	/// <summary>
	/// Brakes by 1.5 while moving forward, then backs up by 0.5 a call, down to -8.
	/// </summary>
	public virtual void decelerate () {
		Vector3 forward = transform.forward;
		float speed = rigidbody.velocity.x*forward.x+rigidbody.velocity.z*forward.z;
		if(speed > -8){
			rigidbody.velocity = rigidbody.velocity-forward*(speed > 0 ? 1.5f : 0.5f);
		}
	}
	/// <summary>
	/// Turns the kart the given degrees about y, its velocity following the new heading.
	/// </summary>
	public virtual void turn (int degrees) {
		transform.Rotate(new Vector3(0f, degrees, 0f));
		rigidbody.velocity = Quaternion.Euler(0f, degrees, 0f)*rigidbody.velocity;
	}
	public virtual void turnLeft () {
		turn(-2);
	}
	public virtual void turnRight () {
		turn(2);
	}
}
