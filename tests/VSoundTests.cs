/*
 * Exercises VSound's static calls against the clip files beside the program. Button.wav is half a
 * second long, so a 0.6 s frame ends every play. Sources are found by name among the registered
 * VSound objects. The tests count voices through isPlaying and the one-shot tally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VSoundTests : SceneTest {
	// A clip made as a copy of the placeholder, half a second long.
	static void Clip(string name) {
		var sounds = Path.Combine(AppContext.BaseDirectory, "Resources", "Sounds");
		File.Copy(Path.Combine(sounds, "Button.wav"), Path.Combine(sounds, name + ".wav"), true);
	}

	static AudioSource Source(string name) {
		return UnityEngine.Object.FindObjectsOfType<VSound>().Single(s => s.gameObject.name == name).GetComponent<AudioSource>();
	}

	[Fact]
	public void PlayReusesOneObjectPerClipAndOverlapsBecomeOneShots() {
		VSound.Tap();
		VSound.Tap();
		var button = Source("Button");
		Assert.True(button.isPlaying);
		Assert.Equal(1, button.oneShots);
		// 0.6 s passes the 0.5 s clip, so the source stops playing.
		Engine.Frame(0.6f);
		Assert.False(button.isPlaying);
		VSound.Play("Button");
		Assert.Same(button, Source("Button"));
		Assert.True(button.isPlaying);
		Assert.Equal(1, button.oneShots);
		Clip("Hit1");
		Clip("Hit2");
		var hits = VSound.NewRandom("Hit");
		// Numbered clips are gathered in order.
		Assert.Equal(new[] { "Hit1", "Hit2" }, hits.Select(h => h.gameObject.name));
		VSound.PlayRandom(hits);
		Assert.Single(hits, h => h.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MuteAndVolumeAreSavedAppliedAtOnceAndReadByLaterSources() {
		VSound.Tap();
		VSound.mute = true;
		VSound.volume = 0.3f;
		Assert.Equal(1, PlayerPrefs.GetInt("soundmute"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("soundvolume"));
		Assert.True(Source("Button").mute);
		Assert.Equal(0.3f, Source("Button").volume);
		Clip("Coin");
		VSound.Play("Coin");
		Assert.True(Source("Coin").mute);
		Assert.Equal(0.3f, Source("Coin").volume);
	}

	[Fact]
	public void OverTenVoicesAPlayIsDroppedUntilOneIsFreed() {
		for (int i = 0; i < 12; i++)
			VSound.Tap();
		// Twelve taps give one play and 9 one-shots, 10 voices in all; the last two taps are
		// dropped.
		Assert.Equal(9, Source("Button").oneShots);
		Engine.Frame(0.6f);
		VSound.Tap();
		VSound.Tap();
		// After the frame, the first tap plays normally and the second tap is one-shot number 10.
		Assert.Equal(10, Source("Button").oneShots);
		// A scene change while they play frees their voices.
		for (int i = 0; i < 10; i++)
			VSound.Tap();
		Engine.Clear();
		VSound.Tap();
		VSound.Tap();
		// Clear removed the old Button object, so a fresh source counts from 0.
		Assert.Equal(1, Source("Button").oneShots);
	}
}
