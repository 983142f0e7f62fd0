/// <summary>
/// Holds one chat log entry whose properties are readable anywhere but change only through the set
/// methods, each writing exactly one property with no checking.
/// </summary>
public class ChatLog
{
    public int userId { get; private set; }
    public int idx { get; private set; }
    public BBSStateKind state { get; private set; }
    public string content { get; private set; }
    public string time { get; private set; }
    /// <summary>
    /// False until setGoodFlag is called.
    /// </summary>
    public bool goodFlag { get; private set; }

    public void setUserId(int userId) { this.userId = userId; }
    public void setIdx(int idx) { this.idx = idx; }
    public void setState(BBSStateKind state) { this.state = state; }
    public void setContent(string content) { this.content = content; }
    public void setTime(string time) { this.time = time; }
    public void setGoodFlag(bool goodFlag) { this.goodFlag = goodFlag; }
}
