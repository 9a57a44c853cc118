/*
 * Gives each AudioClip one VSound on its own GameObject with an AudioSource, and registers it in
 * static maps keyed by clip and by clip name. Mute and volume are saved in PlayerPrefs and pushed
 * to every registered source. Each playback counts toward a shared voice total until the clip's
 * length has elapsed, and overlapping plays are refused once that total reaches 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VSound : MonoBehaviour {

	/// <summary>
	/// Awake adds to both maps and OnDestroy removes from both. A second instance whose clip name
	/// is already present makes Dictionary.Add throw.
	/// </summary>
	static Dictionary <AudioClip, VSound> clips = new Dictionary <AudioClip, VSound>();
	static Dictionary <string, VSound> clipsName = new Dictionary <string, VSound>();
	
	const string RESOURCES_SOUND_PATH = "Sounds";
	const string PREFS_NAME_MUTE = "soundmute";
	const string PREFS_NAME_VOLUME = "soundvolume";
	const string TAP_CLIP_NAME = "Button";
	
	static int voices = 0;
	// This object's share of voices, freed in OnDestroy when its coroutines die with it.
	int ownVoices = 0;
	AudioSource source;
	
	public static void Tap () 
	{
		Play(TAP_CLIP_NAME);
	}

	public static bool mute
	{
		// A missing key reads as 0, so sound starts unmuted.
		get { return PlayerPrefs.GetInt(PREFS_NAME_MUTE) == 1; }
		set
		{
			foreach(var pair in clips)
				pair.Value.source.mute = value;
			PlayerPrefs.SetInt(PREFS_NAME_MUTE, value ? 1 : 0);
		}
	}
	public static float volume 
	{
		// Defaults to full volume when never saved.
		get { return PlayerPrefs.GetFloat(PREFS_NAME_VOLUME, 1); }
		set
		{
			foreach(var pair in clips)
				pair.Value.source.volume = value;
			PlayerPrefs.SetFloat(PREFS_NAME_VOLUME, value);
		}
	}

	/// <summary>
	/// Loads Sounds/&lt;name&gt;1, Sounds/&lt;name&gt;2 and so on, up to the first missing index,
	/// then also a clip at the Resources root with the bare name. For example, Step1 and Step2
	/// present with Step3 missing gives two sounds, plus Step if it exists.
	/// </summary>
	public static VSound[] NewRandom (string clipName) 
	{
		AudioClip newClip;
		List <VSound> vsounds = new List<VSound>();
		int indexSound = 1;

		do {
			newClip = Resources.Load<AudioClip>(RESOURCES_SOUND_PATH + "/" + clipName + indexSound);
			if( newClip != null ) 
			{
				vsounds.Add(New(newClip));
				indexSound++;
			}
			else
				break;
		}while(newClip != null);

		newClip = Resources.Load<AudioClip>(clipName);
		if(newClip != null)
			vsounds.Add(New(newClip));


		return vsounds.ToArray();
	}
	public static void PlayRandom (VSound[] vsounds) 
	{
		// The integer Random.Range excludes its upper bound, so each element has an equal chance.
		int index = UnityEngine.Random.Range(0, vsounds.Length);
		vsounds[index].play();
	}

	private static VSound New(string clipName)
	{
		return New(Resources.Load<AudioClip>(RESOURCES_SOUND_PATH + "/" + clipName));
	}
	private static VSound New (AudioClip clip) {
		// Returns the existing instance so each clip gets only one VSound.
		if(clips.ContainsKey(clip)) return clips[clip];
		GameObject obj = new GameObject();
		obj.AddComponent<AudioSource>().clip = clip;
		obj.GetComponent<AudioSource>().playOnAwake = false;
		obj.name = clip.name;

		// AddComponent runs Awake at once, which needs the AudioSource added above, registers the
		// new instance and applies the saved volume and mute.
		return obj.AddComponent<VSound>();
	}
	
	void Awake () {
		source = GetComponent<AudioSource>();
		clips.Add(source.clip, this);
		source.volume = volume;
		source.mute = mute;
		clipsName.Add(source.clip.name, this);
	}

	void OnDestroy()
	{
		clips.Remove(source.clip);
		clipsName.Remove(source.clip.name);
		// Coroutines stop with the object, so voices they still hold never reach the decrement in
		// PlayRoutine and are released here.
		voices -= ownVoices;
	}
	
	/// <summary>
	/// A clip name not yet mapped is loaded from the Sounds folder. The clip's asset name becomes
	/// its key, so later calls find it in the map.
	/// </summary>
	public static void Play (string clipName) {
		if(clipsName.ContainsKey(clipName))
		{
			clipsName[clipName].play();
		}
		else
		{
			New(clipName).play();
		}
	}
	public Coroutine play () {
		return StartCoroutine(PlayRoutine());
	}
	
	public void stop() {
		source.Stop();
	}
	
	IEnumerator PlayRoutine () {
		// A busy source overlays another copy with PlayOneShot only while fewer than 10 voices are
		// counted. An idle source always plays, so the total can exceed 10.
		if(source.isPlaying) { // something is still playing
			if(voices < 10) { // not too many sounds playing!
				source.PlayOneShot(source.clip);
				voices ++;
				ownVoices ++;
			}else{	
				yield break; // there are enough sounds playing! kill this Coroutine
			}
		}
		else { // sound is not playing
			source.Play();
			voices ++;
			ownVoices ++;
		}
		// The voice stays counted for one clip length, then is released.
		yield return new WaitForSeconds(source.clip.length);
		voices --;
		ownVoices --;
	}
}
