/// <summary>
/// None is -10, and the real kinds are spaced out between 0 and 70.
/// </summary>
public enum PushNotificationKind : int
{
	/// <summary>
	/// Setting None below zero keeps it apart from Present, which is 0.
	/// </summary>
	None					= -10,
	Present					= 0,
	Propose					= 1,
	Proposal_Accept			= 2,
	Divorce					= 3,
	Friend_Propose			= 4,
	Friend_Marriage			= 5,
	Board_Write				= 10,
	Couple_Chat_Write		= 15,
	Profile_Avatar_Good		= 20,
	Vote_Ranking_Yale		= 30,
	Friend_Request			= 40,
	Avacon_Entry			= 50,
	Board_Reply_Owner		= 60,
	Board_Reply_Target		= 70,
}
