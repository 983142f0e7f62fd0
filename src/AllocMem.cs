using UnityEngine;

/// <summary>
/// Frame-rate and memory meter on the AppManager object; AppManager.changeFpsCount switches it on
/// and off through enabled. Each second it takes the frames per second and the managed memory in
/// use.
/// </summary>
public class AllocMem : MonoBehaviour {
	
	public float fps { get; private set; }
	public long allocatedBytes { get; private set; }
	
	private int frameCount;
	private float elapsed;
	
	void Update() {
		frameCount++;
		elapsed += Time.deltaTime;
		if (elapsed >= 1.0f) {
			fps = frameCount / elapsed;
			allocatedBytes = System.GC.GetTotalMemory(false);
			frameCount = 0;
			elapsed = 0f;
		}
	}
}
