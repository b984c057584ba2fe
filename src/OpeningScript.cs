/*
 * Runs the opening as a mode value: a touch in mode 1 moves it to 2 and plays opening2, FrameMenu
 * sets 3 so buttons respond, and ButtonClick sets 4 and plays opening3. From mode 4 on, the music
 * loses 4% of its remaining volume each frame.
 */
using UnityEngine;

[System.Serializable]
public class OpeningScript : MonoBehaviour{
	public GameObject music;
	public double mode;
	public virtual void Update () {
		if(mode == 1 && Input.touches.Length>0){
			mode = 2;
			animation.Play("opening2");
		}
		if(mode >= 4){
			music.audio.volume = getClose(music.audio.volume, 0f, 0.04f);
		}
	}
	public virtual void FrameStartMusic () {
		music.audio.Play();
	}
	public virtual void FrameCover () {
		animation.Stop();
		mode = 1;
	}
	public virtual void ButtonClick (string btnName) {
		if(btnName=="mode1"){
			print("click 1");
		}else{
			if(btnName=="mode2"){
				print("click 2");
			}
		}
		mode = 4;
		animation.Play("opening3");
	}
	public virtual void FrameMenu () {
		mode = 3;
		animation.Stop();
	}
	public virtual void FrameDone () {
		Application.LoadLevel("stageTest");
	}
	public virtual float getClose (float a, float b, float rate) {
		return (b-a)*rate+a;
	}
}
