using System;

/// <summary>
/// Values are filled through the set methods; public setters let the XML master file restore them.
/// </summary>
[Serializable]
public class AppHelp
{
    public int id { get; set; }
    public int chapterId { get; set; }
    public string title { get; set; }
    public string text { get; set; }

    public void setId(int id) { this.id = id; }
    public void setChapterId(int chapterId) { this.chapterId = chapterId; }
    public void setTitle(string title) { this.title = title; }
    public void setText(string text) { this.text = text; }
}
