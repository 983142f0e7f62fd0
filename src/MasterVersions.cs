/*
 * Groups one MVersion per master table, such as field, crop, obj and avatar, in one serializable
 * object. Each field is a separate reference and stays null until it is assigned.
 */
using UnityEngine;

[System.Serializable]
public class MasterVersions {

    public MVersion field;

    public MVersion crop;

    public MVersion obj;

    public MVersion avatar;

    public MVersion item;

    public MVersion plaza;

    public MVersion chatmenu;

    public MVersion dateSpot;

    public MVersion farmhouse;

    public MVersion house;

    public MVersion gacha;

    public MVersion help;

    public MVersion helpChapter;

	public MVersion fixedPhraseCategory;

	public MVersion fixedPhraseSubCategory;

	public MVersion fixedPhrase;

	public MVersion avatarSeries;

	public MVersion farmBG;
}
