/*
 * Groups one item user id with two lists of user ids; both lists start null and must be assigned
 * before use.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BirdRecommendation
{
    public int id;//ペットのアイテムユーザID
    public List<int> dateUserId;//おデート用ユーザIDの配列
    public List<int> propUserId;//プロポーズ用ユーザIDの配列
}
