/*
 * Holds one position record as distance, latitude and longitude, each serialized by XmlSerializer
 * as an XML attribute of the element.
 */
using System.Xml.Serialization;
namespace Video.RLV
{
    /// <summary>
    /// Each property only stores and returns its backing field, with no range checks.
    /// </summary>
    public class position {
        double _distance;
        double _lat;
        double _lon;

        [System.Xml.Serialization.XmlAttribute()]
        public double distance {
            get {
                return this._distance;
            }
            set {
                this._distance = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public double lat {
            get {
                return this._lat;
            }
            set {
                this._lat = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public double lon {
            get {
                return this._lon;
            }
            set {
                this._lon = value;
            }
        }
    }
}
