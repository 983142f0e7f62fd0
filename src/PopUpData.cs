/*
 * Serializable popup state kept as plain fields so it can be saved and restored whole; presentTime
 * is a string, not a DateTime.
 */
using System;

[Serializable]
public class PopUpData
{
    public int divorceCount;    //離婚カウンタ
    public int partnerNeglect;  //相手をほったらかしカウンタ
    public bool neglectPopFlag;   //相手をほったらかしを通知したかどうか
    public string presentTime; //現在の時間
    public int manageNoticeIdx; // 運営お知らせ既読管理
}
