using UnityEngine;

public class GameCameraBase : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake () {
		// Keeps the camera object alive across scene loads.
		DontDestroyOnLoad(this);
	}
}
