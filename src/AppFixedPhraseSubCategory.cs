/*
 * Holds one fixed phrase subcategory; cid is a plain int, and nothing links it to a category
 * object.
 */
using System;

[Serializable]
public class AppFixedPhraseSubCategory
{
    public int id;
    public int cid;
    public string name;
}
