using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Data;

namespace Data.Track
{
    /// <summary>
    /// Pomocná metoda v delegátu
    /// </summary>
    /// <param name="p"></param>
    public delegate void AltitudePointAction( AltitudePoint p );

    /// <summary>
    /// Hodnota výšky bodu
    /// </summary>
    public sealed class AltitudePoint : TrackPoint, ICloneable
    {
        /// <summary>
        /// Maximální hodnota výšky - in meters 
        /// </summary>
        public const double MaxAltitude = 10000.0;

        /// <summary>
        /// Minimální hodnota - in meters
        /// </summary>
        public const double MinAltitude = -1000.0;

        #region PRIVATE DATA
        /// <summary>
        /// Time when record in recording mode was maked 
        /// </summary>
        private double recTime;

        /// <summary>
        /// Výška v daném bodě - in meters
        /// </summary>
        private double altitude;

        /// <summary>
        /// Značí to, že tento bod musí být při jakékoliv deformaci zachován
        /// </summary>
        private bool keyPoint = false;

        /// <summary>
        /// Výška bodu se nepřepočítává při přenosu na jiný DEM
        /// </summary>
        private bool lockedAlt = false;

        /// <summary>
        /// Vzdálenost bodu se nepřepočítává při přenosu na jiný DEM
        /// </summary>
        private bool lockedDist = false;

        /// <summary>
        /// Indikuje, že právě probíhá změna geometrie bodu
        /// </summary>
        private bool geoChanged = false;
        #endregion

        #region METHODS
        /// <summary>
        /// Vyvolá notifikaci o změně geometrie pro tento bod
        /// </summary>
        public void SetGeomteryChangeEvent()
        {
            // The flag is raised only for the duration of the notification, so handlers can read
            // GeometryChanging as true while they run.
            this.geoChanged = true;
            CallChangeGeometry();
            this.geoChanged = false;
        }

        /// <summary>
        /// Vrací true - pokud byla zvolena změna pro tento bod
        /// </summary>
        [XmlIgnore]
        public bool GeometryChanging
        {
            get
            {
                return geoChanged;
            }
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Čas záznamu 
        /// </summary>
        [XmlIgnore]
        public double RecordTime
        {
            get
            {
                return this.recTime;
            }
            set
            {
                this.recTime = value;
            }
        }

        /// <summary>
        /// Výška v daném bodě 
        /// </summary>
        [XmlAttribute( AttributeName = "Alt" )]
        public double Altitude
        {
            get
            {
                return this.altitude;
            }
            set
            {
                this.altitude = value;
                // Setting altitude raises only the general change notification, not the geometry
                // one, but handlers still see GeometryChanging as true.
                geoChanged = true;
                CallChange();
                geoChanged = false;
            }
        }

        /// <summary>
        /// Značí to, že tento bod se nepřepočítává při přenosu na jiný DEM
        /// </summary>
        [XmlAttribute( "LockAlt" )]
        public bool AltitudeLocked
        {
            get
            {
                return this.lockedAlt;
            }
            set
            {
                this.lockedAlt = value;
                CallChange();
            }
        }

        /// <summary>
        /// Značí to, že tento bod se nepřepočítává při přenosu na jiný DEM
        /// </summary>
        [XmlAttribute( "LockDest" )]
        public bool DistanceLocked
        {
            get
            {
                return this.lockedDist;
            }
            set
            {
                this.lockedDist = value;
                CallChange();
            }
        }

        /// <summary>
        /// Značí to, že tento bod musí být při jakékoliv deformaci posazen
        /// </summary>
        [XmlAttribute( AttributeName = "Key" )]
        public bool KeyPoint
        {
            get
            {
                return this.keyPoint;
            }
            set
            {
                // Assigning the same value returns early, so no notification is raised.
                if (this.keyPoint == value) return;

                this.keyPoint = value;
                // Only turning a point into a key point counts as a geometry change; clearing the
                // flag raises just the general change.
                if (keyPoint)
                {
                    this.geoChanged = true;
                    CallChangeGeometry();
                    CallChange();
                    this.geoChanged = false;
                }
                else CallChange();
            }
        }

        /// <summary>
        /// Zemepisná šířka
        /// </summary>
        [XmlAttribute( AttributeName = "Lat" )]
        public override double Latitude
        {
            set
            {
                // Unlike the Altitude setter, latitude raises both the general and the geometry
                // notifications.
                this.geoChanged = true;
                this.latitude = value;
                this.CallChange();
                this.CallChangeGeometry();
                this.geoChanged = false;
            }
            get
            {
                return latitude;
            }
        }

        /// <summary>
        /// Nastaví lat, lon a výšku najednou a vyvolá změnu geometrie na stopě
        /// </summary>
        /// <param name="lat">lat</param>
        /// <param name="lon">lon</param>
        /// <param name="alt">alt [m]</param>
        public void SetLanLon( double lat , double lon, double alt )
        {
            // Fields are written directly so that one pair of notifications fires after all three
            // values are set, instead of one pair per property.
            this.latitude = lat;
            this.longitude = lon;
            this.altitude = alt;
            this.geoChanged = true;
            this.CallChange();
            this.CallChangeGeometry();
            this.geoChanged = false;
        }

        /// <summary>
        /// Nastaví souřadnice bodu [deg]
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        public override void SetLatLon( double lat , double lon )
        {
            this.latitude = lat;
            this.longitude = lon;
            this.geoChanged = true;
            CallChange();
            CallChangeGeometry();
            geoChanged = false;

        }

        /// <summary>
        /// Zeměpisná délka
        /// </summary>
        [XmlAttribute( AttributeName = "Lng" )]
        public override double Longitude
        {
            set
            {
                this.longitude = value;
                this.geoChanged = true;
                CallChange();
                CallChangeGeometry();
                this.geoChanged = false;
            }
            get
            {
                return longitude;
            }
        }
        #endregion 

        #region STATIC METHODS
        /* Implements polishing according to some rules
         */
        public static void Polish( List<AltitudePoint> list )
        {
            // A null or empty list is left untouched.
            if (list == null || list.Count <= 0) return;
            // Sorting comes first so that the first element holds the lowest distance used as the
            // new zero and equal distances end up adjacent.
            list.Sort();

            /* 1) posune všechny body tak, aby první bod ležel na nule, odstraní body
                 * mimo povolený rozsah vzdálenosti a omezí výšku na povolené meze
                 */
            double firstDist = list[0].Distance;
            int i = 0;
            AltitudePoint p;
            while (i < list.Count)
            {
                p = list[i];
                // Every point is shifted by the first distance, e.g. distances 500, 700, 900
                // become 0, 200, 400.
                p.Distance -= firstDist;
                if (p.Distance < 0.0 || p.Distance > MaxDistance)
                {
                    // Removed points are not counted, so the index stays put and the next element
                    // is checked at the same position.
                    list.RemoveAt( i );
                    continue;
                }

                // Out-of-range altitudes are clamped rather than dropped, e.g. 12000 becomes 10000
                // and -1500 becomes -1000.
                if (p.Altitude < MinAltitude) p.Altitude = MinAltitude;
                else if (p.Altitude > MaxAltitude) p.Altitude = MaxAltitude;

                i++;
            }


            /* 2) Vymazava duplicitní hodnoty se stejnou vzdáleností - 
                 * z bodů se stejnou vzdáleností zůstane jeden.
                 * Tady se pocita prumer.
                 */
            double sumAlt = 0.0;
            int n = 0;

            i = 0;
            while (i < list.Count)
            {
                // All but the last point of a run of equal distances are removed while their
                // altitudes are summed.
                if (i < list.Count - 1 && list[i].Distance == list[i + 1].Distance)
                {
                    sumAlt += list[i].Altitude;
                    n++;
                    list.RemoveAt( i );
                    continue;
                }
                else if (n > 0)
                {
                    // The survivor gets the mean of the whole run, e.g. altitudes 100, 110, 120 at
                    // one distance leave one point at 110.
                    list[i].Altitude = (list[i].Altitude + sumAlt) / (n + 1);
                    sumAlt = 0.0;
                    n = 0;
                }

                i++;
            }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Vytvoří bod ve výšce a vzdálenosti 0
        /// </summary>
        public AltitudePoint()
            :
            base()
        {
        }

        /// <summary>
        /// Vytvoří bod ve výšce altitude a vzdálenosti distance
        /// </summary>
        /// <param name="distance">distance [m]</param>
        /// <param name="altitude">altitude[m]</param>
        public AltitudePoint( double distance , double altitude )
            :
            base( distance )
        {
            // The field is written directly, so constructing a point raises no change
            // notification.
            this.altitude = altitude;
        }
        #endregion

        #region ICloneable members
        /// <summary>
        /// Udělá kopii obejektu
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Record time and the transient geometry flag are not copied into the clone.
            AltitudePoint p = new AltitudePoint( this.distance , this.altitude );
            p.latitude = this.latitude;
            p.longitude = this.longitude;
            p.keyPoint = this.keyPoint;
            p.lockedAlt = this.lockedAlt;
            p.lockedDist = this.lockedDist;
            return p;
        }
        #endregion

        /// <summary>
        /// Zaokroňuje nadmořskou výšku na dva desetiných míst
        /// </summary>
        public void RoundAltitude()
        {
            // Two decimals match the precision used by the geometry hash.
            this.altitude = Math.Round( this.altitude , 2 );
        }
    }
}
