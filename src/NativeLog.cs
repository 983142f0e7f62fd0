/// <summary>
/// Log lines meant for the device log; here they go to the game's debug log.
/// </summary>
public class NativeLog
{
	private static NativeLog m_instance;
	
	public static NativeLog instance() {
		if (m_instance == null) {
			m_instance = new NativeLog();
		}
		return m_instance;
	}
	
	public void nativeLogOut(string text) {
		CommonFunc.Instance().debugLog("[native] " + text);
	}
}
