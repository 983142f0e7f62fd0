/// <summary>
/// Hold one board topic and one reply to it as plain fields; both use BBSStateKind for state and
/// keep time as an unparsed string.
/// </summary>
public class BoardTopicInfo
{
	public int idx;
	public string name;
	public int ownerUserId;
	public int writeUserId;
	public BBSStateKind state;
	public string text;
	public int replyNum;
	public int newReply;
	public string time;
	public int goodNum;
}

public class BoardTopicReplyInfo
{
	public int idx;
	public string name;
	public int writeUserId;
	public BBSStateKind state;
	public string text;
	public string time;
	public int goodNum;
	public int good;
}
