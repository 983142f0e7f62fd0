/*
 * Holds the integers rev and revDl and the string lastDlPath.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class AppRevision {

    public int rev;

    public int revDl;
    
    public string lastDlPath;

}
