using System.Collections.Generic;

namespace DataImport.Garmin {
    class Course : TcxFaze {
        #region privatni promene
        /// <summary>
        /// Jmeno Cesty
        /// </summary>
        private string szName = "";
        /// <summary>
        /// Poznámky k Cestě
        /// </summary>
        private string szNotes = "";
        /// <summary>
        /// Autor cesty
        /// </summary>
        private string szAuthor = "";
        #endregion

        #region promene
        /// <summary>
        /// Jednotlivé úseky trasy
        /// </summary>
        public List<CourseLap> laps = new List<CourseLap>();
        /// <summary>
        /// Jednotlivé pozice
        /// </summary>
        public List<TcxTrack> tracks = new List<TcxTrack>();
        /// <summary>
        /// Seznam významných míst
        /// </summary>
        public List<CoursePoint> coursepoints = new List<CoursePoint>();
        #endregion

        /// <summary>
        /// Inicializace
        /// </summary>
        public Course() {
            // The derived constructor sets the type, because the base field defaults to Activity.
            Typfaze = TypFaze.Course;
        }

        #region veitne
        /// <summary>
        /// Jmeno cesty
        /// </summary>
        public string Name {
            get { return szName; }
            set { szName = value; }
        }
        /// <summary>
        /// Poznámky k cestě
        /// </summary>
        public string Notes {
            get { return szNotes; }
            set { szNotes = value; }
        }
        /// <summary>
        /// Autor
        /// </summary>
        public string Author {
            get { return szAuthor; }
            set { szAuthor = value; }
        }
        #endregion
    }
}
