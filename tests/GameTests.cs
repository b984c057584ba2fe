using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Each test starts on an empty scene with nothing held.
	/// </summary>
	public GameTests()
	{
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Application.quitRequested = false;
		Engine.objects.ToList().ForEach(g => Object.Destroy(g));
		Engine.Step();
	}

	[Fact]
	public void BackKeyQuits()
	{
		new GameObject("CameraObject").AddComponent<PhoneButtons>();
		Engine.Step();
		Assert.False(Application.quitRequested);
		Input.keys.Add("escape");
		Engine.Step();
		Assert.True(Application.quitRequested);
	}
}
