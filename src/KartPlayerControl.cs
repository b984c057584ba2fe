/*
 * Drives a player kart from tilt, arrow keys and touch pedals through the sibling KartCore, and
 * runs a three-slot item queue fired by tapping icons or automatically when the item timer fills.
 * OnGUI draws hearts, pedals, timer bar, icons, a marker over the used slot and the game-over
 * picture from state that Update and use() leave. Start must run first, since it loads the
 * textures and builds the touch rectangles. After gameOver() records its frame, control stops and
 * "main" loads 200 frames later.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class KartPlayerControl : MonoBehaviour
{
	public double hp;

	private double timer;

	/// <summary>
	/// Each slot holds a kind from 1 to 4, or minus the frame on which it began refilling.
	/// </summary>
	private int[] items;

	private UnityScript.Lang.Array itemsRect;

	private bool[] itemsIsTouched;

	private double itemTime;

	private double itemTimeMax;

	private double cooldown;

	private double powPos;

	private double powTime;

	private KartCore core;

	private Texture texHeart;

	private Texture texPow;

	private Texture texLeftBg;

	private Texture texLeftBtn;

	private Texture texRightBg;

	private Texture texRightBar;

	private Texture texRightItem;

	private Texture texGameOver;

	private double sw;

	private double sh;

	private Rect upBtn;

	private Rect downBtn;

	private bool isUpTouched;

	private bool isDownTouched;

	private bool running;

	public bool activated;

	/// <summary>
	/// -1 while playing; otherwise the frame on which gameOver() ran.
	/// </summary>
	public int isGameOver;

	public KartPlayerControl()
	{
		hp = 4.0;
		timer = 100.0;
		items = new int[3] { 1, 2, 4 };
		itemsRect = new UnityScript.Lang.Array();
		itemsIsTouched = new bool[3];
		itemTimeMax = 320.0;
		isGameOver = -1;
	}

	public virtual void Start()
	{
		core = (KartCore)GetComponent("KartCore");
		sw = Screen.width;
		sh = Screen.height;
		texHeart = (Texture)Resources.Load("UI/game_ui_heart");
		texPow = (Texture)Resources.Load("UI/game_ui_pow");
		texLeftBg = (Texture)Resources.Load("UI/game_ui_left_bg");
		texLeftBtn = (Texture)Resources.Load("UI/game_ui_left_btn");
		texRightBg = (Texture)Resources.Load("UI/game_ui_right_bg");
		texRightBar = (Texture)Resources.Load("UI/game_ui_right_bar");
		texRightItem = (Texture)Resources.Load("UI/game_ui_right_items");
		texGameOver = (Texture)Resources.Load("UI/game_ui_gameover");
		upBtn = new Rect(-60f, (float)(sh - texLeftBtn.height + 32), texLeftBtn.width / 2, texLeftBtn.height / 2);
		downBtn = new Rect(-60f, (float)(sh - texLeftBtn.height / 2 + 16), texLeftBtn.width / 2, texLeftBtn.height / 2);
		for (int i = 0; i < items.Length; i++)
		{
			// Slots sit right-aligned 92 px apart: with sw 800 x is 524, 616 and 708, each 96 px
			// wide, so neighbours overlap by 4 px.
			itemsRect[i] = new Rect((float)(sw - (items.Length - i) * 92), (float)(sh - texRightItem.height / 2 + 32), 96f, texRightItem.height / 2);
		}
	}

	public virtual void Update()
	{
		if (isGameOver != -1 && Time.frameCount - isGameOver > 200)
		{
			Application.LoadLevel("main");
		}
		if (activated)
		{
			if (running)
			{
				// Volume moves 10% of the remaining gap per frame, using running from the previous
				// frame because it is reset just below.
				audio.volume = (float)getClose(audio.volume, 1.0, 0.1f);
			}
			else
			{
				audio.volume = (float)getClose(audio.volume, 0.0, 0.1f);
			}
			running = false;
			Vector3 acceleration = Input.acceleration;
			if (acceleration.y != 0f)
			{
				// Tilt steers whenever the accelerometer reads nonzero, e.g. y -0.6 gives turn(2);
				// keys steer only at exactly zero.
				core.turn((int)((0f - Input.acceleration.y) * 4f));
			}
			else
			{
				if (Input.GetKey("left"))
				{
					core.turnLeft();
				}
				if (Input.GetKey("right"))
				{
					core.turnRight();
				}
			}
			if (Input.GetKey("up"))
			{
				core.accelerate();
				running = true;
			}
			isUpTouched = false;
			isDownTouched = false;
			int slot = 0;
			while (slot < items.Length)
			{
				itemsIsTouched[slot] = false;
				// A refilling slot rolls after 60 frames: stored -1000 rolls at frame 1061. Rolls
				// of 3 repeat, so only 1, 2 or 4 come out.
				if (items[slot] < 0 && Time.frameCount + items[slot] > 60)
				{
					while (true)
					{
						items[slot] = UnityEngine.Random.Range(1, 5);
						if (items[slot] != 3)
						{
							break;
						}
					}
				}
				slot++;
			}
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch touch = touches[i];
				// Touch y counts from the bottom, GUI rects from the top, so y is flipped before
				// hit-testing.
				Vector2 point = new Vector2(touch.position.x, (float)(sh - touch.position.y));
				if (upBtn.Contains(point))
				{
					core.accelerate();
					running = true;
					isUpTouched = true;
				}
				if (downBtn.Contains(point))
				{
					core.decelerate();
					running = true;
					isDownTouched = true;
				}
				// During cooldown item taps are ignored, though pedals still work.
				if (!(cooldown <= 0.0))
				{
					continue;
				}
				int j = 0;
				while (j < items.Length)
				{
					if (((Rect)itemsRect[j]).Contains(point) && items[j] >= 0)
					{
						itemsIsTouched[j] = true;
						// The icon lights while pressed but fires only when the touch lifts;
						// refilling slots can't be tapped.
						if (touch.phase == TouchPhase.Ended)
						{
							use(j);
						}
					}
					j++;
				}
			}
			if (!(cooldown <= 0.0))
			{
				cooldown -= 1.0;
			}
			if (Input.GetKey("down"))
			{
				core.decelerate();
			}
			itemTime += 1.0;
			// After 320 frames without a use, the front slot fires.
			if (!(itemTime <= itemTimeMax))
			{
				use(0);
			}
			if (base.transform.position.y < 50f || !(hp > 0.0))
			{
				gameOver();
			}
		}
		else
		{
			rigidbody.velocity = Vector3.zero;
		}
	}

	public virtual void gameOver()
	{
		activated = false;
		isGameOver = Time.frameCount;
		running = false;
		GameObject cameraObject = GameObject.Find("CameraObject");
	}

	public virtual void doStun()
	{
		rigidbody.velocity = Vector3.zero;
	}

	public virtual void newItem()
	{
		int slot = items.Length - 1;
		while (slot >= 0)
		{
			if (slot > 0)
			{
				items[slot] = items[slot - 1];
			}
			else
			{
				// Shifts slots right, dropping the last, and marks the front as refilling from
				// this frame.
				items[slot] = 0 - Time.frameCount;
			}
			slot--;
		}
	}

	public virtual void use(int slot)
	{
		int kind = items[slot];
		GameObject original = null;
		Transform item = null;
		Vector3 position = default(Vector3);
		RaycastHit hitInfo = default(RaycastHit);
		// Drives the marker drawn over this slot for the next 50 OnGUI calls.
		powPos = slot;
		powTime = 50.0;
		if (kind == 1)
		{
			position = new Vector3(0f, 1.5f, 0f) + base.transform.position + base.transform.forward * 6f;
			original = (GameObject)Resources.Load("Prefab/itemRocket");
			item = (Transform)UnityEngine.Object.Instantiate(original.transform, position, Quaternion.identity);
			Vector3 eulerAngles = item.eulerAngles;
			eulerAngles.y = base.transform.eulerAngles.y;
			item.eulerAngles = eulerAngles;
			// Rocket starts 6 ahead and 1.5 up on the kart's heading, flying forward at 80 with
			// slight lift and random spin.
			item.rigidbody.velocity = base.transform.forward * 80f + base.transform.up * 8f;
			item.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10));
		}
		else if (kind == 2)
		{
			original = (GameObject)Resources.Load("Prefab/itemField");
			item = (Transform)UnityEngine.Object.Instantiate(original.transform, position, Quaternion.identity);
			ItemField itemField = (ItemField)item.GetComponent("ItemField");
			itemField.target = base.gameObject;
		}
		else if (kind == 3)
		{
			position = new Vector3(0f, 1f, 0f) + base.transform.position - base.transform.forward * 6f;
			if (Physics.Raycast(position, -Vector3.up, out hitInfo))
			{
				position = hitInfo.point + new Vector3(0f, 1.2f, 0f);
			}
			else
			{
				// With no ground below, returns before the slot is consumed or cooldown starts.
				return;
			}
			original = (GameObject)Resources.Load("Prefab/itemBlock");
			item = (Transform)UnityEngine.Object.Instantiate(original.transform, position, Quaternion.identity);
			Vector3 eulerAngles2 = item.eulerAngles;
			eulerAngles2.y = base.transform.eulerAngles.y;
			item.eulerAngles = eulerAngles2;
		}
		else
		{
			// Other kinds, such as a refilling slot, change nothing.
			if (kind != 4)
			{
				return;
			}
			original = (GameObject)Resources.Load("Prefab/effectWind");
			item = (Transform)UnityEngine.Object.Instantiate(original.transform, base.transform.position + base.transform.forward * 5f, base.transform.rotation);
			// Dash forward at 100, or only 20 when something lies within 10 units ahead.
			if (Physics.Raycast(base.transform.position, base.transform.forward, out hitInfo, 10f))
			{
				rigidbody.velocity = 20f * base.transform.forward;
			}
			else
			{
				rigidbody.velocity = 100f * base.transform.forward;
			}
		}
		// Shifts later slots left and fills the last with kind 3, e.g. [1,2,4] after use(0)
		// becomes [2,4,3].
		int i = slot;
		while (i < items.Length)
		{
			if (i < items.Length - 1)
			{
				items[i] = items[i + 1];
			}
			else
			{
				items[i] = 3;
			}
			i++;
		}
		itemTime = 0.0;
		cooldown = 50.0;
	}

	public virtual void OnGUI()
	{
		// Draws the heart texture's top half as background, then its bottom half, shifted up,
		// clipped to hp/4 of the width, so hp 2 shows half.
		GUI.BeginGroup(new Rect(0f, 0f, texHeart.width, texHeart.height / 2));
		GUI.DrawTexture(new Rect(0f, 0f, texHeart.width, texHeart.height), texHeart);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0f, 0f, (float)(texHeart.width / 4 * hp), texHeart.height / 2));
		GUI.DrawTexture(new Rect(0f, (0 - texHeart.height) / 2, texHeart.width, texHeart.height), texHeart);
		GUI.EndGroup();
		GUI.DrawTexture(new Rect(0f, (float)(sh - texLeftBg.height), texLeftBg.width, texLeftBg.height), texLeftBg);
		GUI.BeginGroup(upBtn);
		// A touched pedal shifts left by half the width to show the texture's right half.
		GUI.DrawTexture(new Rect(isUpTouched ? ((0 - texLeftBtn.width) / 2) : 0, 0f, texLeftBtn.width, texLeftBtn.height), texLeftBtn);
		GUI.EndGroup();
		GUI.BeginGroup(downBtn);
		GUI.DrawTexture(new Rect(isDownTouched ? ((0 - texLeftBtn.width) / 2) : 0, (0 - texLeftBtn.height) / 2, texLeftBtn.width, texLeftBtn.height), texLeftBtn);
		GUI.EndGroup();
		GUI.DrawTexture(new Rect((float)(sw - texRightBg.width), (float)(sh - texRightBg.height), texRightBg.width, texRightBg.height), texRightBg);
		// Bar width grows with itemTime/itemTimeMax, full at the auto-use point.
		GUI.BeginGroup(new Rect((float)(sw - texRightBg.width + 60.0), (float)(sh - texRightBar.height), (float)(texRightBar.width * itemTime / itemTimeMax), texRightBar.height));
		GUI.DrawTexture(new Rect(0f, 0f, texRightBar.width, texRightBar.height), texRightBar);
		GUI.EndGroup();
		for (int i = 0; i < items.Length; i++)
		{
			// Ready slots show frame kind-1 of the 96 px icon strip; refilling slots cycle frames
			// 0 to 3, one step per 5 frames.
			double icon = ((items[i] >= 0) ? (items[i] - 1) : (Mathf.Floor((Time.frameCount + items[i]) / 5) % 4));
			GUI.BeginGroup((Rect)itemsRect[i]);
			GUI.DrawTexture(new Rect((float)(icon * -96.0), itemsIsTouched[i] ? ((0 - texRightItem.height) / 2) : 0, texRightItem.width, texRightItem.height), texRightItem);
			GUI.EndGroup();
		}
		if (powTime > 0.0)
		{
			powTime -= 1.0;
			GUI.DrawTexture(new Rect((float)(sw - 96.0 * (items.Length - powPos) - 20.0), (float)(sh - texPow.height), texPow.width, texPow.height), texPow);
		}
		if (isGameOver != -1)
		{
			GUI.DrawTexture(new Rect((float)((sw - texGameOver.width) / 2.0), (float)((sh - texGameOver.height) / 2.0), texGameOver.width, texGameOver.height), texGameOver);
		}
	}

	public virtual double getClose(double a, double b, double rate)
	{
		// Step from a toward b: a 0, b 1, rate 0.1 gives 0.1, then 0.19.
		return (b - a) * rate + a;
	}
}
