using UnityEngine;
using System.IO;

public class AudioScanner : MonoBehaviour {
	public enum AudioScanMode {
		SCAN = 0,
		ANIMATE = 1,
	}
	
	public AudioScanMode mode;	
	public FFTWindow spectrumMode = FFTWindow.BlackmanHarris;
	public bool useSpectrum = false;		
	public int channel = 0;	
	public float scansPerSecond = 5;
	public int sampleSize = 8;
		
	
	
	public GameObject objToAnimate;
	
	public AudioClip[] clipsToScan;
	
	protected bool readyToAnimate;
	
	// scan 
	protected float[] samples;
	protected MemoryStream ms;
	protected BinaryWriter writer;	
	private int totalSamples;
	
	private float scanInterval;
	private int nextIndex;
	private bool readyToScan;	

	
	void Start () {
		if (mode == AudioScanMode.SCAN) {
			readyToAnimate = false;
			readyToScan = true;
			nextIndex = 0;			
		}
		else {
			readyToScan = false;
			readyToAnimate = true;
			nextIndex = 0;	
		}
	}

#if UNITY_EDITOR
	protected void saveToFile(MemoryStream ms,string filename) {
		File.WriteAllBytes(filename,ms.ToArray());
	}
#endif	

}
