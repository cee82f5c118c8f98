/*
 * Keeps its own GameObject alive across every later scene load.
 */
using UnityEngine;

public class DetectLeaks : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
}
