/*
 * Serializable kind and flag pair, both stored as ints rather than enums or bools.
 */
using System;

[Serializable]
public class PushNotificationSetting
{
    public int kind;    //通知種類
    public int flag;    //通知フラグ
}
