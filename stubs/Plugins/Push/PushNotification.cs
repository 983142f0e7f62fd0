// Stand-in for the phone's local notifications (PushNotification): there is no phone, so there are
// none to clear or remove; the calls are logged.
public class PushNotification
{
	/// <summary>
	/// Clears the notifications shown in the status bar (called at start-up).
	/// </summary>
	public void clearPushNotification() {
		CommonFunc.Instance().debugLog("clearPushNotification");
	}
	
	/// <summary>
	/// Cancels the local notification set for the time given as {year, month, day, hour, minute,
	/// second} (CommonFunc.splitDateTime).
	/// </summary>
	public static void RemovePushNotification(int[] dateTime) {
		CommonFunc.Instance().debugLog("RemovePushNotification " + string.Join("-", dateTime));
	}
}
