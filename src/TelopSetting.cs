/*
 * Serializable id and num pair; both are zero on a new instance.
 */
using System;

[Serializable]
public class TelopSetting
{
    public int id;      //お知らせID
    public int num;     //通知文字回数
}
