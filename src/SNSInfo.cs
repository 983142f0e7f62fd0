/*
 * Holds a description and the text to post, both as plain strings.
 */
using UnityEngine;

public class SNSInfo
{
    public string description;
    public string postText;
}
