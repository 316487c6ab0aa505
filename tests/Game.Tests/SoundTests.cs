using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void EffectSourcesFollowTheSavedSettingThroughTheirList()
	{
		new Play("loader", "sfx", "0");
		var list = new GameObject("sfx").AddComponent<allGameSFXsource>();
		var source = new GameObject("source");
		source.AddComponent<AudioSource>();
		var fx = source.AddComponent<sfxVolume>();
		Assert.Equal(fx.volume, source.audio.volume);
		list.listSFX = new GameObject[] { source, null, new GameObject("silent") };
		PlayerPrefs.SetInt("sfx", 1);
		list.setSound();
		Assert.Equal(0f, source.audio.volume);
		Assert.Empty(Engine.errors);
	}
}
