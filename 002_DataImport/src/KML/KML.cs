using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace DataImport.KML
{
    /// <summary>
    /// Reads the lines of a KML file: every LineString (and the outer ring of a LinearRing)
    /// becomes one entry of "LINES", a Hashtable whose "COORDINATES" lists the points, each a
    /// Hashtable of the text of "LNG", "LAT" and "ALT" as the file writes them.
    /// </summary>
    public class KML
    {
        public Hashtable KMLDecode(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);

            List<Hashtable> lines = new List<Hashtable>();
            foreach (XmlNode node in doc.GetElementsByTagName("coordinates", "*"))
            {
                string parent = node.ParentNode == null ? "" : node.ParentNode.LocalName;
                if (parent != "LineString" && parent != "LinearRing")
                {
                    continue;
                }

                List<Hashtable> coordinates = new List<Hashtable>();
                // Tuples "lon,lat[,alt]" are separated by white space.
                foreach (string tuple in node.InnerText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = tuple.Split(',');
                    if (parts.Length < 2)
                    {
                        continue;
                    }
                    Hashtable point = new Hashtable();
                    point["LNG"] = parts[0];
                    point["LAT"] = parts[1];
                    coordinates.Add(point);
                }

                Hashtable line = new Hashtable();
                line["COORDINATES"] = coordinates;
                lines.Add(line);
            }

            Hashtable result = new Hashtable();
            result["LINES"] = lines;
            return result;
        }
    }
}
