/*
 * Keeps this object alive across scene loads, such as the Application.LoadLevel calls in Boss and
 * BossPiller.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
}
