using System;

namespace DataImport.Garmin {
    /// <summary>
    /// Trida Aktivity nebo Cesty
    /// </summary>
    class TcxFaze {
        #region definice
        /// <summary>
        /// Typ faze Cesta nebo Aktivita
        /// </summary>
        public enum TypFaze{Course, Activity}
        #endregion

        #region promene
        #region privatni
        /// <summary>
        /// nastaveno na Datum a cas zacatku
        /// </summary>
        protected DateTime dtStartTime;
        /// <summary>
        /// Delka
        /// </summary>
        protected TimeSpan lenght;
        /// <summary>
        /// Jednotky
        /// </summary>
        protected float jednotek;
        #endregion

        #region Veitne
        /// <summary>
        /// Property pro jednotky
        /// </summary>
        public virtual float Jednotek {
            // This holds a unit value that no code here uses or sets.
            get { return jednotek; }
            set { jednotek = value; }
        }

        public virtual TimeSpan Lenght {
            get { return lenght; }
            set { lenght = value; }
        }
        public virtual DateTime StartTime {
            get { return dtStartTime; }
            set { dtStartTime = value; }
        }
        /// <summary>
        /// Typ clena - Aktivita nebo Cesta
        /// </summary>
        public virtual TypFaze Typfaze {
            get { return typ; }
            set { typ = value; }
        }
        #endregion
        #endregion

        #region Private
        /// <summary>
        /// Typ faze
        /// </summary>
        protected TypFaze typ = TypFaze.Activity;
        #endregion
    }
}
