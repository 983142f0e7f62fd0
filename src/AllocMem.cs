using UnityEngine;

/// <summary>
/// Frame-rate and memory meter on the AppManager object; AppManager.changeFpsCount switches it on
/// and off through enabled. Nothing here reads what it would measure.
/// </summary>
public class AllocMem : MonoBehaviour {
}
