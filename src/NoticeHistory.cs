/*
 * Keeps three serializable int lists, manageIds, playerIds and circleIds, each null until
 * assigned.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NoticeHistory
{
    public List<int> manageIds;
    public List<int> playerIds;
    public List<int> circleIds;
}
