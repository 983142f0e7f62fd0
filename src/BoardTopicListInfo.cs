using System.Xml.Serialization;

/// <summary>
/// One board topic. userId through name are set only through the set methods. replyNum, newReply,
/// goodNum and good are public fields that any code can change, and good is an int, not a bool.
/// </summary>
public class BoardTopicListInfo {

    /// <summary>
    /// ユーザＩＤ.
    /// </summary>
    public int userId { get; private set; }

    /// <summary>
    /// 投稿ＩＤ.
    /// </summary>
    public int idx { get; private set; }

    /// <summary>
    /// 状態.
    /// </summary>
    public BBSStateKind state { get; private set; }

    /// <summary>
    /// 話題.
    /// </summary>
    public string text { get; private set; }

    /// <summary>
    /// 投稿時間.
    /// </summary>
    public string time { get; private set; }

    /// <summary>
    /// 名前.
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// レス総数.
    /// </summary>
    public int replyNum;

    /// <summary>
    /// 新着レス数.
    /// </summary>
    public int newReply;

    /// <summary>
    /// 投稿・レスごとのGOOD総数
    /// </summary>
    public int goodNum;

    /// <summary>
    /// ログインユーザがすでにGOODをつけていたらtrue
    /// </summary>
    public int good;

	//-----------------------------------------------

	public void setUserId(int userId) {
		this.userId = userId;
	}
    public void setIdx(int idx) { 
		this.idx = idx;
	}
    public void setState(BBSStateKind state) {
		this.state = state;
	}
    public void setText(string text) { 
		this.text = text;
	}
    public void setTime(string time) {
		this.time = time;
	}
    public void setName(string name) { 
		this.name = name;
	}
}
