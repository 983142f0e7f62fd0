/// <summary>
/// Result codes of the ranking (avacon) and registration APIs. Success is AppDefine.SERVER_REQ_SUCCESS;
/// the other numbers are per API, as the callers' comments give them.
/// </summary>
public static class ApiDefine {

	public const int	RESULT_OK						= AppDefine.SERVER_REQ_SUCCESS;

	// avacon.get_entrant (4 = searched for oneself, compared as a literal)
	public const int	RESULT_AVACON_NONE				= 1;
	public const int	RESULT_AVACON_NO_USER			= 2;
	public const int	RESULT_AVACON_NO_ENTRANT		= 3;

	// avacon.vote (1 = RESULT_AVACON_NONE, 3 = vote limit reached, compared as a literal)
	public const int	RESULT_AVACON_ERR_PERIOD		= 2;
	public const int	RESULT_AVACON_NO_VOTED_USER		= 4;
	public const int	RESULT_AVACON_ERR_SELF_VOTE		= 5;
	public const int	RESULT_AVACON_ERR_LEVEL			= 6;

	/// <summary>
	/// Replies of register.
	/// </summary>
	public enum ServerResponse {
		OK					= AppDefine.SERVER_REQ_SUCCESS,
		USER_ALREADY_SET	= 1,
		NG_USER				= 2,
		DUPLICATE_USER_NAME	= 3,
		NG_BIRTHDAY			= 4,
	}

	/// <summary>
	/// The "name_error" value sent with NG_USER.
	/// </summary>
	public enum ServerNgUserReason {
		NONE		= 1,
		NAME_OVER	= 2,
		CENSOR_OVER	= 3,
	}
}
