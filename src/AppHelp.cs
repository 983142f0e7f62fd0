using System;

/// <summary>
/// Values sit in properties with private setters; fill them through the set methods.
/// </summary>
[Serializable]
public class AppHelp
{
    public int id { get; private set; }
    public int chapterId { get; private set; }
    public string title { get; private set; }
    public string text { get; private set; }

    public void setId(int id) { this.id = id; }
    public void setChapterId(int chapterId) { this.chapterId = chapterId; }
    public void setTitle(string title) { this.title = title; }
    public void setText(string text) { this.text = text; }
}
