/// <summary>
/// Shared constants, grouped by nested class; serverResponseCode.OK reuses
/// AppDefine.SERVER_REQ_SUCCESS, so the two names always hold the same value.
/// </summary>
public static class GlobalDefine {

	public static class serverResponseCode {
		public const int	OK	= AppDefine.SERVER_REQ_SUCCESS;
	}
}
