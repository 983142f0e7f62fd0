/*
 * Holds one fixed phrase category as a plain id and name pair.
 */
using System;

[Serializable]
public class AppFixedPhraseCategory
{
    public int id;
    public string name;
}
