using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>The level camera is the listener: the falling platform's crack, far from x 0, plays centred on the hero.</summary>
	[Fact]
	public void SoundBesideTheHeroInALevelPlaysCentred()
	{
		TestWorld.Scene(Pickups.Scene, Menu.Register, Pickups.Register);
		Host.Run(0.5f);
		MainCharacter.Instance.transform.position = new Vector3(2500, 40, 0);
		Host.Run(1f);
		MainCharacter.Instance.transform.position = new Vector3(2500, 200, 0);
		Host.Run(0.3f);
		AudioSource crack = System.Array.Find(SoundManager.Instance.GetComponentsInChildren<AudioSource>(), a => a.isPlaying && a.clip.name == "sfx7");
		Assert.NotNull(crack);
		Assert.InRange(crack.pan, -0.1f, 0.1f);
	}
}
