// Stand-in for the Unity engine (the host), which is not rebuilt here.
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
	}

	// Playing is a flag: true from Play (or PlayOneShot) until Stop.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		public float time = 0f;
		bool playing = false;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; time = 0f; }
		public void Stop() { playing = false; time = 0f; }
		public void PlayOneShot(AudioClip c) { if (c != null) playing = true; }
	}
}
