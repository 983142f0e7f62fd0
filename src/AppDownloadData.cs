/*
 * Plain holder that pairs a path string with an integer act.
 */
using System.Xml.Serialization;

    public class AppDownloadData {
        public string path;

        public int act;
    }
