/*
 * Defines the data shared about riders in a networked training or race session and how race riders
 * are ranked against each other. NetProfileRider is an abstract, XML-serializable holder of
 * general and live values. The XmlInclude attributes let XmlSerializer write and read both derived
 * types behind a base reference. NetProfileRacerSorter ranks race riders, and
 * GenerateRaceNumberImage draws a race number over a marker image.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Xml;

namespace Data.NetTraining.NetProfileRide {
    /// <summary>
    /// Sorter is used to specify the sorting of racers in live race
    /// </summary>
    public class NetProfileRacerSorter : IComparer<NetProfileRider> {

        /// <summary>
        /// Ranking order: finished riders come first by ascending RideTime, then running riders by
        /// descending Distance. Every other status follows, grouped by its enum value, and riders
        /// within one such status are ordered by ascending RaceNumber.
        /// </summary>
        public int Compare(NetProfileRider _a, NetProfileRider _b) {
            // Both arguments are read through the NetProfileRaceRider type, which carries the
            // Status used below; the base class shown here has no Status.
            NetProfileRaceRider a = _a as NetProfileRaceRider;
            NetProfileRaceRider b = _b as NetProfileRaceRider;

            // both finished -> sort by time
            if (a.Status == NetProfileRaceRiderStatus.finished && b.Status == NetProfileRaceRiderStatus.finished) {
                // Lower RideTime ranks higher: 3600 against 3700 returns a negative value, so the
                // 3600 rider comes first.
                return a.RideTime.CompareTo(b.RideTime);
            } else if (a.Status == NetProfileRaceRiderStatus.finished) {
                return -1;
            } else if (b.Status == NetProfileRaceRiderStatus.finished) {
                return 1;
            }

            // compare statuses
            if (a.Status != b.Status) {
                // Once neither rider has finished, a running rider outranks any other status
                // regardless of enum order.
                if (a.Status == NetProfileRaceRiderStatus.running) {
                    return -1;
                } else if (b.Status == NetProfileRaceRiderStatus.running) {
                    return 1;
                }
                // Neither status is finished or running, so the underlying enum numbers decide and
                // the declaration order of NetProfileRaceRiderStatus matters.
                return ((int)a.Status).CompareTo((int)b.Status);
            }

            // if statuses are same
            if (a.Status == NetProfileRaceRiderStatus.running) {
                // Negating the comparison puts the longer distance first: 5000 against 4000 gives
                // 1, negated to -1, so the 5000 m rider leads.
                return a.Distance.CompareTo(b.Distance) * -1;
            } else {
                return a.RaceNumber.CompareTo(b.RaceNumber);
            }
        }
    }

    /// <summary>
    /// This is hierarchy of training app. in which we are located.
    /// </summary>
    [XmlInclude(typeof(NetProfileTrainingRider))]
    [XmlInclude(typeof(NetProfileRaceRider))]
    public abstract class NetProfileRider {
        //// general data
        private string username;
        int countryCode;
        private int gid;
        //// live training data
        private double distance;
        private int cadence, heartrate, wat;
        private double ridetime;
        private string devName;
        private string message;
        private double speed;

        //// live race data
        private byte[] imgageData;
        private int raceNumber;

        /// <summary>
        /// Race number to be visible on picture marker and inside picures.
        /// </summary>
        [XmlElement]
        public int RaceNumber {
            get { return raceNumber; }
            set { raceNumber = value; }
        }

        [XmlElement]
        public string UserMessage {
            set { message = value; }
            get { return message; }
        }

        [XmlElement]
        public string DeviceName {
            get { return devName; }
            set { devName = value; }
        }

        [XmlElement]
        public int CountryCode {
            get { return countryCode; }
            set { countryCode = value; }
        }

        [XmlElement]
        public double RideTime {
            get { return ridetime; }
            set { ridetime = value; }
        }

        [XmlElement]
        public int GID {
            get { return gid; }
            set { gid = value; }
        }

        [XmlElement]
        public int Power {
            get { return wat; }
            set { wat = value; }
        }

        [XmlElement]
        public int HeartRate {
            get { return heartrate; }
            set { heartrate = value; }
        }

        [XmlElement]
        public int Cadence {
            get { return cadence; }
            set { cadence = value; }
        }

        [XmlElement]
        public string UserName {
            get { return username; }
            set { username = value; }
        }
        [XmlElement]
        public double Speed {
            set { speed = value; }
            get { return speed; }
        }

        /// <summary>
        /// Distance in meters.
        /// </summary>
        [XmlElement]
        public double Distance {
            get { return distance; }
            set { distance = value; }
        }

        /// <summary>
        /// Data of image of racer. Used to send sample to channels.
        /// </summary>
        [XmlElement]
        public byte[] ImageData {
            get { return imgageData; }
            set { imgageData = value; }
        }


        /// <summary>
        /// This uility function add bitmap with race number on top of supplied background.
        /// Use it only in live race on gui side.
        /// </summary>
        public static Image GenerateRaceNumberImage(Image background, int raceNumber) {
            // The number is drawn on a clone, so the returned image is a new object owned by the
            // caller.
            Image img_race_number = (Image)background.Clone();
            Graphics g = Graphics.FromImage(img_race_number);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The text box spans the full width and the height minus 5 pixels, so the centred
            // number sits slightly above the vertical middle.
            RectangleF rc = new RectangleF(0, 0, img_race_number.Width, img_race_number.Height - 5);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // Font size shrinks with digit count so the number fits: 7 is drawn at 34 pt, 42 at 26
            // pt and 123 at 22 pt. Any value under 10, negatives included, takes the largest size.
            if (raceNumber < 10) {
                g.DrawString(raceNumber.ToString(), new Font("Arial", 34, FontStyle.Bold), Brushes.Black, rc, format); ;
            } else if (raceNumber < 100) {
                g.DrawString(raceNumber.ToString(), new Font("Arial", 26, FontStyle.Bold), Brushes.Black, rc, format);
            } else {
                g.DrawString(raceNumber.ToString(), new Font("Arial", 22, FontStyle.Bold), Brushes.Black, rc, format);
            }
            g.Dispose();
            // The supplied background is disposed here, so callers must not use it after this
            // call.
            background.Dispose();
            return img_race_number;
        }
    }

    /// <summary>
    /// Training variant of the rider; it adds only RealDistance to the shared fields.
    /// </summary>
    public class NetProfileTrainingRider : NetProfileRider {
        double realDistance;

        [XmlElement]
        public double RealDistance {
            get { return realDistance; }
            set { realDistance = value; }
        }
    }
}
