// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;

namespace UnityEngine
{
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	// Sample data held in memory; nothing is heard.
	public class AudioClip : Object
	{
		float[] data = new float[0];
		public int samples;
		public int channels = 1;
		public int frequency = 44100;

		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			c.data = new float[lengthSamples * channels];
			return c;
		}

		public bool SetData(float[] d, int offsetSamples)
		{
			Array.Copy(d, 0, data, offsetSamples * channels, Math.Min(d.Length, data.Length - offsetSamples * channels));
			return true;
		}

		public bool GetData(float[] d, int offsetSamples)
		{
			Array.Copy(data, offsetSamples * channels, d, 0, Math.Min(d.Length, data.Length - offsetSamples * channels));
			return true;
		}
	}

	// Playing is a flag: true from Play (or PlayOneShot) until Stop.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop = false;
		public bool mute = false;
		public bool playOnAwake = true;
		public float time = 0f;
		bool playing = false;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; time = 0f; }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { if (c != null) playing = true; }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
	}
}
