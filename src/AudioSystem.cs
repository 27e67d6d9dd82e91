/*
 * Logs each audio change instead of playing audio. Looping sounds and voices are kept in sets, and
 * music and internoise each hold one current name.
 */
using System.Collections.Generic;
using UnityEngine;

// There is no audio device here: each start and stop is logged, and the loops are kept.
public static class AudioSystem
{
	static HashSet<string> s_loops = new HashSet<string>();
	static string s_music;
	static string s_internoise;
	static HashSet<string> s_voices = new HashSet<string>();

	public static void PlaySound(string sound, bool loop = false)
	{
		if (loop) s_loops.Add(sound);
		Debug.Log("sound: " + sound + (loop ? " (loop)" : ""));
	}

	public static void StopSound(string sound)
	{
		// A stop is logged only when the sound was a kept loop, so stopping a one-shot sound logs
		// nothing.
		if (s_loops.Remove(sound)) Debug.Log("sound stopped: " + sound);
	}

	public static void PlayMusic(string track, List<string> randomTracks = null)
	{
		s_music = track;
		Debug.Log("music: " + track);
	}

	public static void StopMusic()
	{
		// Stopping when no music is playing logs nothing.
		if (s_music != null) Debug.Log("music stopped: " + s_music);
		s_music = null;
	}

	public static void PlayInternoise(string sound)
	{
		s_internoise = sound;
		Debug.Log("internoise: " + sound);
	}

	public static void StopInternoise()
	{
		if (s_internoise != null) Debug.Log("internoise stopped: " + s_internoise);
		s_internoise = null;
	}

	public static void PlayVoice(string voice)
	{
		s_voices.Add(voice);
		Debug.Log("voice: " + voice);
	}

	public static void StopVoice(string voice)
	{
		if (s_voices.Remove(voice)) Debug.Log("voice stopped: " + voice);
	}
}
