// Stand-in for the Tapjoy Unity SDK's action request (TapjoyUnity.TJActionRequest), handed to the
// purchase and reward handlers; the stand-in never makes one.
namespace TapjoyUnity
{
	public class TJActionRequest
	{
		public string requestID;

		public void Completed()
		{
			Tapjoy.Record("ActionRequest Completed: " + requestID);
		}
	}
}
