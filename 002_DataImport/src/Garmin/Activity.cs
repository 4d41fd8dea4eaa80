using System;
using System.Collections.Generic;

namespace DataImport.Garmin {
    /// <summary>
    /// Pocitani nebo Aktivita
    /// </summary>
    class Activity : TcxFaze {
        #region definice
        #endregion

        #region promene
        #region privatni
        /// <summary>
        /// Cinnost - Kolo nebo Behani
        /// </summary>
        private Sport_t tSport = Sport_t.Biking;

        /// <summary>
        /// Datum a cas zacatku
        /// </summary>
        private DateTime dtId = new DateTime();

        /// <summary>
        /// Poznamky k cinnosti
        /// </summary>
        private string szNotes = "";
        #endregion


        #region veitne
        /// <summary>
        /// Jednotlive Laps(casove useky)
        /// </summary>
        public List<ActivityLap> laps = new List<ActivityLap>();
        #endregion
        #endregion


        #region Private
        /// <summary>
        /// Autor, podle zarizeni
        /// </summary>
        private string szAuthor = "";
        #endregion


        #region Konstruktory
        /// <summary>
        /// Inicializace
        /// </summary>
        public Activity() {
            Typfaze = TypFaze.Activity;
        }
        #endregion

        #region Verejne
        /// <summary>
        /// Property - Definuje jakou cinnost akativita predstavuje
        /// </summary>
        public Sport_t Sport {
            get { return tSport; }
            set { tSport = value; }
        }
        /// <summary>
        /// Nastavi v enumu, co vstup oznacuje.
        /// </summary>
        /// <param name="szSport"></param>
        public void SetSport(string szSport) {
            // The comparison is exact and case-sensitive. Anything other than "Biking" or
            // "Running", including "Other", is treated as Running.
            if (szSport == "Biking") {
                tSport = Sport_t.Biking;
            } else if (szSport == "Running") {
                tSport = Sport_t.Running;
            } else {
                tSport = Sport_t.Running;
            }
        }
        /// <summary>
        /// Vrati v String co cinnos oznacuje
        /// </summary>
        /// <returns></returns>
        public string GetSport() {
            // Because of that mapping, the returned text is always either "Biking" or "Running",
            // so a sport such as "Other" from the file is not preserved.
            switch (tSport) {
                case Sport_t.Biking:
                    return "Biking";
                case Sport_t.Running:
                    return "Running";
                default:
                    return "Running";
            }
        }
        /// <summary>
        /// Přidáno kvůli TCXv2
        /// 
        /// Datum a cas zacatku
        /// </summary>
        public DateTime Id {
            // This holds the activity's Id element parsed as a date and time. It is kept
            // separately from StartTime, which comes from the first lap.
            get { return dtId; }
            set { dtId = value; }
        }

        /// <summary>
        /// Posnamky k cinnosti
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
