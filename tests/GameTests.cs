/*
 * Runs the game scripts through the host's Program.Build and Program.Run, as its console loop
 * does, then checks the scene, the kart's private item slots and the frame's GUI draws. All tests
 * share the engine's static state, so parallel runs are switched off and the constructor clears
 * input, the quit flag and every object before each test. Time is never reset, so frame counts
 * keep rising from one test to the next. A touch is a screen point held for a number of frames:
 * Run gives its first frame Began, its last Ended and the rest Stationary. Prefab copies come from
 * Resources text files through Spawn.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs through the example's scenes (as the scene files would join the scripts) and the stand-in's frames.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Screen points on the 800 by 480 screen. cover is its centre. mode1 traces through
	/// ScreenPointToRay from the camera at (0, 0, -10): ((200 - 400) / 100, (140 - 240) / 100)
	/// gives (-2, -1), the centre of the mode1 box.
	/// </summary>
	private static readonly Vector2 cover = new Vector2(400f, 240f), mode1 = new Vector2(200f, 140f), upButton = new Vector2(10f, 180f), downButton = new Vector2(10f, 80f);

	public GameTests()
	{
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Application.quitRequested = false;
		// Destroy with no delay is due at the current Time.time, so the Step below kills every
		// object and also empties the last frame's GUI draws.
		Engine.objects.ToList().ForEach(g => UnityEngine.Object.Destroy(g));
		Engine.Step();
	}

	private static Vector2 Slot(int i)
	{
		// Slot 0 is at x 560, slot 1 at 660 and slot 2 at 760, all at y 30.
		return new Vector2(560f + 100f * i, 30f);
	}

	private static OpeningScript Opening()
	{
		Program.Build("main");
		return (OpeningScript)GameObject.Find("opening").GetComponent(typeof(OpeningScript));
	}

	private static KartPlayerControl Stage()
	{
		Program.Build("stageTest");
		// One frame lets Engine.Step send Start to every new script before the test acts.
		Program.Run(1);
		return (KartPlayerControl)GameObject.Find("kart").GetComponent(typeof(KartPlayerControl));
	}

	private static int[] Items(KartPlayerControl kart)
	{
		// Reads the private slot array by reflection; a negative entry is a slot still rolling.
		return (int[])typeof(KartPlayerControl).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kart);
	}

	private static void Spawn(string prefab, Vector3 position)
	{
		// Resources.Load keeps the prefab out of the scene. Its transform is passed because the
		// stub's Instantiate takes a Component, and the copy is set at the given position with no
		// rotation.
		UnityEngine.Object.Instantiate(((GameObject)Resources.Load("Prefab/" + prefab)).transform, position, Quaternion.identity);
	}

	private static void Wall(Vector3 position)
	{
		// A solid box one wide, four high and one deep, with no trigger and no Renderer.
		Collider wall = new GameObject("wall").AddComponent<Collider>();
		wall.transform.position = position;
		wall.transform.localScale = new Vector3(1f, 4f, 1f);
	}

	[Fact]
	public void OpeningStartsTheMusicWaitsOnTheCoverAndPlaysOnToTheMenuAtATouch()
	{
		OpeningScript opening = Opening();
		Program.Run(100);
		Assert.True(opening.music.audio.isPlaying);
		Assert.Equal(1, opening.mode);
		// A one-frame touch has i == frames - 1 on its only frame, so it arrives as Ended and
		// never as Began.
		Program.Run(1, cover);
		// Run fires a clip's end event 60 frames after the clip started, so 61 frames are enough
		// to reach the menu.
		Program.Run(61);
		Assert.Equal(3, opening.mode);
	}

	[Fact]
	public void MenuButtonEasesBackWhileHeldClicksWhenLetGoAndTheStageLoads()
	{
		OpeningScript opening = Opening();
		Program.Run(61);
		Program.Run(1, cover);
		Program.Run(61);
		Transform button = GameObject.Find("mode1").transform;
		StringWriter output = new StringWriter();
		// The console is captured here so the printed "click 1" can be checked.
		Console.SetOut(output);
		Program.Run(10, mode1);
		Assert.True(button.position.z > 1f && button.rotation.y < -0.1f);
		Program.Run(30);
		Assert.Contains("click 1", output.ToString());
		Assert.True(opening.music.audio.volume < 0.5f);
		Program.Run(31);
		Assert.Equal("stageTest", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("kart").GetComponent(typeof(KartPlayerControl)));
	}

	[Fact]
	public void MenuButtonsIgnoreTouchesOutsideTheMenuAndTouchesThatMiss()
	{
		OpeningScript opening = Opening();
		Program.Run(61);
		Program.Run(1, mode1);
		Program.Run(1);
		Assert.Equal(2, opening.mode);
		Program.Run(61);
		// This ray starts at (0, 1.6, -10), above both menu boxes, which span y -1.5 to -0.5, so
		// it hits nothing.
		Program.Run(5, new Vector2(400f, 400f));
		Program.Run(1);
		Assert.Equal(3, opening.mode);
	}

	[Fact]
	public void TitleKartTurnsItsTiresByTheWayItMovesAndShakesItsBody()
	{
		Program.Build("main");
		OpeningKart kart = (OpeningKart)GameObject.Find("kart").GetComponent(typeof(OpeningKart));
		// Over these frames Run moves the title kart 0.02 along x per frame, 0.12 in all.
		Program.Run(6);
		Assert.Equal(20f, kart.tires[3].eulerAngles.x, 2);
		float y = kart.body.position.y;
		Program.Run(1);
		Assert.NotEqual(y, kart.body.position.y);
		Assert.InRange(kart.body.position.y, -0.016f, 0.016f);
	}

	[Fact]
	public void UpKeySpeedsTheKartUpRightKeyTurnsItAndItsVelocityAndTheEngineEasesDownWhenIdle()
	{
		KartPlayerControl kart = Stage();
		Input.keys.Add("up");
		Program.Run(20);
		Assert.Equal(20f, kart.rigidbody.velocity.z, 3);
		Input.keys.Clear();
		Input.keys.Add("right");
		Program.Run(5);
		Assert.Equal(10f, kart.transform.eulerAngles.y, 2);
		// Five right turns of 2 degrees give 10 degrees, and turn rotates the velocity with them:
		// 20 * sin(10°) ≈ 3.47 along x.
		Assert.Equal(20f * (float)Math.Sin(Math.PI / 18), kart.rigidbody.velocity.x, 2);
		Program.Run(25);
		Assert.True(kart.audio.volume < 0.05f);
	}

	[Fact]
	public void TiltOverridesTheKeysOnScreenButtonsDriveAndAnInactiveKartIsHeldStill()
	{
		KartPlayerControl kart = Stage();
		Input.keys.Add("left");
		Input.acceleration.y = -0.5f;
		Program.Run(5);
		// A tilt of -0.5 turns the kart to +10 degrees, the same way the right key does, even
		// though left is held.
		Assert.Equal(10f, kart.transform.eulerAngles.y, 2);
		Input.acceleration.y = 0f;
		Program.Run(10, upButton);
		Program.Run(4, downButton);
		// This fits ten accelerations of 1 followed by four brakes of 1.5: 10, 8.5, 7, 5.5, 4.
		Assert.Equal(4f, Vector3.Distance(kart.rigidbody.velocity, Vector3.zero), 2);
		kart.activated = false;
		Program.Run(1);
		Assert.Equal(0f, Vector3.Distance(kart.rigidbody.velocity, Vector3.zero));
	}

	[Fact]
	public void ItemBoxBobsSpinsGivesAKartANewItemAndHidesUntilItComesBack()
	{
		KartPlayerControl kart = Stage();
		Transform itemBox = GameObject.Find("itemBox").transform, box = itemBox.Find("box");
		// The item box has no parent, so ItemBlock's OnTriggerEnter returns at once and the box
		// stays enabled.
		Spawn("itemBlock", itemBox.position);
		Program.Run(1);
		Assert.True(itemBox.collider.enabled);
		Assert.InRange(box.localPosition.y, -0.4f, 0.4f);
		Assert.True(box.eulerAngles.y > 0f);
		// At z 19 the kart's body collider, 2.4 deep at y 60.6, overlaps the item box at z 20: |1|
		// < (2.4 + 2) / 2 along z and |0.4| < 1.5 along y.
		kart.transform.position = new Vector3(0f, 60f, 19f);
		Program.Run(1);
		Assert.True(Items(kart)[0] < 0);
		Assert.Equal(new[] { 1, 2 }, Items(kart).Skip(1));
		Assert.False(itemBox.collider.enabled || box.renderer.enabled);
		kart.transform.position = Vector3.zero;
		Program.Run(80);
		Assert.False(itemBox.collider.enabled);
		Program.Run(1);
		Assert.True(itemBox.collider.enabled && box.renderer.enabled);
	}

	[Fact]
	public void RefillRollsForSixtyFramesAndNeverGivesABlock()
	{
		KartPlayerControl kart = Stage();
		// The roll is random, so it is sampled five times; 3, the block, must never come up.
		for (int i = 0; i < 5; i++)
		{
			kart.newItem();
			kart.newItem();
			kart.newItem();
			Program.Run(61);
			Assert.All(Items(kart), item => Assert.True(item < 0));
			Program.Run(1);
			Assert.All(Items(kart), item => Assert.Contains(item, new[] { 1, 2, 4 }));
		}
	}

	[Fact]
	public void TouchedSlotFiresItsItemWhenLetGoAndTheLastSlotBecomesABlock()
	{
		KartPlayerControl kart = Stage();
		Program.Run(3, Slot(1));
		// The touch is let go on the third frame. The 2 in slot 1 is fired, the slots after it
		// move up, and a 3 fills the last slot.
		Assert.Equal(new[] { 1, 4, 3 }, Items(kart));
		Assert.NotNull(GameObject.Find("itemField"));
	}

	[Fact]
	public void RollingSlotsCannotBeFiredAndCooldownStopsSlotsButNotDriving()
	{
		KartPlayerControl kart = Stage();
		kart.newItem();
		Program.Run(1, Slot(0));
		Assert.True(Items(kart)[0] < 0);
		Assert.DoesNotContain(GUI.draws, d => d.texture.name == "game_ui_pow");
		Assert.Equal(new[] { 1, 2 }, Items(kart).Skip(1));
		Program.Run(1, Slot(1));
		// Only one of the two touches fires, so the second lands in the cooldown.
		Program.Run(1, Slot(1));
		Assert.Equal(new[] { 2, 3 }, Items(kart).Skip(1));
		Program.Run(5, upButton);
		// Driving still works during the cooldown: five frames on the up button give a speed of 5.
		Assert.Equal(5f, kart.rigidbody.velocity.z, 3);
		Program.Run(45);
		Program.Run(1, Slot(1));
		Assert.Equal(new[] { 3, 3 }, Items(kart).Skip(1));
	}

	[Fact]
	public void SlotZeroFiresByItselfAfter320Frames()
	{
		KartPlayerControl kart = Stage();
		// Together with Stage's frame this makes 320 frames, with nothing fired yet.
		Program.Run(319);
		Assert.Equal(new[] { 1, 2, 4 }, Items(kart));
		Program.Run(1);
		Assert.Equal(new[] { 2, 4, 3 }, Items(kart));
		Assert.NotNull(GameObject.Find("itemRocket"));
	}

	[Fact]
	public void RocketFliesAheadExplodesAfter160FramesAndTheGrowingExplosionIsGoneAfterPointFourSeconds()
	{
		KartPlayerControl kart = Stage();
		Program.Run(1, Slot(0));
		Transform rocket = GameObject.Find("itemRocket").transform;
		Assert.Equal(6f, rocket.position.z, 3);
		Program.Run(160);
		Assert.True(rocket.position.z > 100f);
		Program.Run(1);
		Assert.False(rocket);
		Transform explosion = GameObject.Find("effectExplosion").transform;
		Program.Run(20);
		Assert.True(explosion.localScale.x > 7f);
		Program.Run(10);
		Assert.False(explosion);
	}

	[Fact]
	public void ExplosionClearsBlocksAndPushesKartsAwayButNotOneAtItsCentre()
	{
		KartPlayerControl kart = Stage();
		// This places the block three units behind the kart at z -3. The kart is pushed toward +z,
		// away from the explosion.
		Spawn("itemBlock", new Vector3(0f, 61.2f, -3f));
		Spawn("effectExplosion", new Vector3(0f, 60.6f, -3f));
		Program.Run(10);
		Assert.Null(GameObject.Find("itemBlock"));
		Assert.Equal(1.96f, kart.rigidbody.velocity.z, 2);
		kart.transform.position = new Vector3(10f, 60f, 0f);
		kart.rigidbody.velocity = Vector3.zero;
		Spawn("effectExplosion", kart.transform.position);
		Program.Run(2);
		// An explosion at the kart's own position gives it no push along x or z.
		Assert.Equal(0f, kart.rigidbody.velocity.x + kart.rigidbody.velocity.z);
	}

	[Fact]
	public void FieldFollowsTheKartAboveItSpinsAndABlockTouchingItDestroysBoth()
	{
		KartPlayerControl kart = Stage();
		Program.Run(1, Slot(1));
		kart.transform.position = new Vector3(3f, 60f, 0f);
		Program.Run(1);
		Transform field = GameObject.Find("itemField").transform;
		float spin = field.rotation.y;
		Program.Run(1);
		Assert.Equal(3f, field.position.x, 3);
		Assert.Equal(60.72f, field.position.y, 3);
		Assert.NotEqual(spin, field.rotation.y);
		Spawn("itemBlock", new Vector3(3f, 61.2f, 1.8f));
		Program.Run(1);
		Assert.False(field);
		Assert.Null(GameObject.Find("itemBlock"));
		// The kart keeps hp 4, one more than the 3 that a direct hit leaves in the next test,
		// because the field takes the hit.
		Assert.Equal(4, kart.hp);
	}

	[Fact]
	public void BlockDropsSixBehindOrStaysInItsSlotWithNothingBelowAndAKartRunningIntoItLosesAHeartAndStops()
	{
		KartPlayerControl kart = Stage();
		kart.use(0);
		// At (100, 100, 0) the kart is off the 40-wide ground, so nothing is below it and the
		// block stays in its slot.
		kart.transform.position = new Vector3(100f, 100f, 0f);
		kart.use(2);
		Assert.Equal(3, Items(kart)[2]);
		Assert.Null(GameObject.Find("itemBlock"));
		kart.transform.position = new Vector3(0f, 60f, 0f);
		kart.use(2);
		Transform block = GameObject.Find("itemBlock").transform;
		Assert.Equal(-6f, block.position.z, 3);
		Assert.Equal(61.2f, block.position.y, 3);
		kart.rigidbody.velocity = new Vector3(0f, 0f, -20f);
		// Moving at -20 for 20 frames covers about 6.67 units, which carries the body past the
		// block at z -6. ItemBlock then takes one hp, stops the kart and destroys itself.
		Program.Run(20);
		Assert.Equal(3, kart.hp);
		Assert.Equal(0f, kart.rigidbody.velocity.z);
		Assert.False(block);
	}

	[Fact]
	public void WindThrowsTheKartForwardAt100AndItsEffectMovesOnThinsStretchesAndGoes()
	{
		KartPlayerControl kart = Stage();
		// The wall lies far below the ground top and off to the side of the kart's +x heading, so
		// it is not ahead of the kart.
		Wall(new Vector3(0f, 0f, 5f));
		kart.transform.Rotate(new Vector3(0f, 90f, 0f));
		Program.Run(1, Slot(2));
		Assert.Equal(100f, kart.rigidbody.velocity.x, 2);
		Transform wind = GameObject.Find("effectWind").transform;
		Program.Run(10);
		Assert.True(wind.position.x > 12f && wind.localScale.x < 1f && wind.localScale.z > 1f);
		Program.Run(30);
		Assert.False(wind);
	}

	[Fact]
	public void WindThrowsTheKartAt20WithSomethingWithinTenAheadOfIt()
	{
		KartPlayerControl kart = Stage();
		// This wall stands five units along the kart's +x heading, at its height.
		Wall(new Vector3(5f, 60f, 0f));
		kart.transform.Rotate(new Vector3(0f, 90f, 0f));
		kart.use(2);
		Assert.Equal(20f, kart.rigidbody.velocity.x, 2);
	}

	[Fact]
	public void HudDrawsHeartsByHpTheButtonsTheItemTimerAndTheSlots()
	{
		KartPlayerControl kart = Stage();
		kart.hp = 2;
		Program.Run(159);
		// Substring(8) drops the "game_ui_" prefix from each texture name. Two hearts match hp 2.
		Assert.Equal(new[] { "heart", "heart", "left_bg", "left_btn", "left_btn", "right_bg", "right_bar", "right_items", "right_items", "right_items" }, GUI.draws.Select(d => d.texture.name.Substring(8)));
		Assert.Equal(128f, GUI.draws[1].visible.width);
		Assert.Equal(128f, GUI.draws[6].visible.width);
		// These fit x = 524 + 92 · slot - 96 · (item - 1) for the items 1, 2 and 4.
		Assert.Equal(new[] { 524f, 616f - 96f, 708f - 288f }, GUI.draws.Skip(7).Select(d => d.rect.x));
	}

	[Fact]
	public void HudShowsPressedButtonsTouchedAndRollingSlotsThePowMarkAndTheGameOverPicture()
	{
		KartPlayerControl kart = Stage();
		Program.Run(1, upButton);
		Assert.Equal(-188f, GUI.draws[3].rect.x);
		Program.Run(1, Slot(2));
		Assert.Equal(320f, GUI.draws[9].rect.y);
		Assert.Equal(684f, GUI.draws.Single(d => d.texture.name == "game_ui_pow").rect.x);
		kart.newItem();
		Program.Run(6);
		// A rolling slot 0 is drawn 96 to the left, at the position of item 2.
		Assert.Equal(524f - 96f, GUI.draws[7].rect.x);
		kart.hp = 0;
		Program.Run(1);
		Assert.Equal("game_ui_gameover", GUI.draws.Last().texture.name);
	}

	[Fact]
	public void GameOverAtNoHpStopsTheKartAndTheMenuLoads200FramesLater()
	{
		KartPlayerControl kart = Stage();
		kart.hp = 0;
		Input.keys.Add("up");
		Program.Run(11);
		Assert.False(kart.activated);
		Assert.Equal(0f, kart.rigidbody.velocity.z);
		Program.Run(190);
		Assert.Equal("stageTest", Application.loadedLevelName);
		Program.Run(1);
		// When Application.LoadLevel is called, Step kills every object at the end of that frame.
		// Run then sees the new level name and calls Build("main").
		Assert.Equal("main", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("opening"));
	}

	[Fact]
	public void FallingBelowFiftyIsAGameOver()
	{
		KartPlayerControl kart = Stage();
		kart.transform.position = new Vector3(100f, 60f, 0f);
		// Off the ground, the kart falls 9.81 · n(n + 1) / 7200 after n frames. That is about 8.83
		// after 80 frames, leaving y near 51.2, and about 11.16 after 90, leaving y near 48.8.
		Program.Run(80);
		Assert.Equal(-1, kart.isGameOver);
		Program.Run(10);
		Assert.NotEqual(-1, kart.isGameOver);
	}

	[Fact]
	public void ShadowLiesOnTheFirstThingBelowAndHidesWithNothingBelowWhileKeptUpToDate()
	{
		KartPlayerControl kart = Stage();
		Transform shadow = kart.transform.Find("shadow");
		kart.transform.position = new Vector3(5f, 70f, 0f);
		Program.Run(1);
		Assert.Equal(60f, shadow.position.y, 3);
		Assert.True(shadow.renderer.enabled);
		kart.transform.position = new Vector3(100f, 70f, 0f);
		Program.Run(1);
		Assert.False(shadow.renderer.enabled);
		((EasyShadow)kart.GetComponent("EasyShadow")).autoUpdata = false;
		kart.transform.position = new Vector3(5f, 70f, 0f);
		Program.Run(1);
		// With autoUpdata off, the shadow keeps its hidden state even though ground is below
		// again.
		Assert.False(shadow.renderer.enabled);
	}

	[Fact]
	public void BackKeyQuits()
	{
		Stage();
		Assert.False(Application.quitRequested);
		Input.keys.Add("escape");
		Program.Run(1);
		// Application.Quit sets quitRequested, which also stops Run's frame loop and the console
		// loop in Main.
		Assert.True(Application.quitRequested);
	}
}
