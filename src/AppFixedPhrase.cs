/*
 * Holds one fixed phrase text alongside its numeric scid and scene values.
 */
using System;

[Serializable]
public class AppFixedPhrase
{
    public int id;
    public int scid;
    public int scene;
    public string text;
}
