/*
 * Holds one help chapter; its properties have public setters as well as set methods, so either
 * path can write them.
 */
using System;

[Serializable]
public class AppHelpChapter
{
    public int id { get; set; }
    public string title { get; set; }

    public void setId(int id) { this.id = id; }
    public void setTitle(string title) { this.title = title; }
}
