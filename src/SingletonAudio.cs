using UnityEngine;

/// <summary>
/// The one sound component: instance is the component that woke first; when there is none yet, a
/// GameObject named after T is made with the component and kept across scene loads, so music
/// goes on through scene changes.
/// </summary>
public class SingletonAudio<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T instance {
		get {
			if (m_instance == null) {
				GameObject obj = new GameObject(typeof(T).Name);
				// Awake runs inside AddComponent and already sets m_instance.
				m_instance = obj.AddComponent<T>();
				DontDestroyOnLoad(obj);
			}
			return m_instance;
		}
	}

	/// <summary>
	/// A subclass that needs its own Awake overrides this and calls base.Awake().
	/// </summary>
	protected virtual void Awake() {
		if (m_instance == null) {
			m_instance = this as T;
		} else if (m_instance != this) {
			Destroy(this);
		}
	}
}
