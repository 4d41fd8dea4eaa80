namespace Data
{
    /// <summary>
    /// Definice známých typů zařízeí
    /// </summary>
    public enum DeviceBrands
    {
        /// <summary>
        /// Neznámé zařízení
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Elnerio
        /// </summary>
        elnerio,

        /// <summary>
        /// Daltania - zařízení je vyrobeno Daumem
        /// </summary>
        daltania,

        /// <summary>
        /// TalroDor - softwer pro PC 
        /// </summary>
        talrodor,

        /// <summary>
        /// Cyclus2 - pouze Software pro PC
        /// </summary>
        cyclus2,

        /// <summary>
        /// Garmin
        /// </summary>
        garmin,

        /// <summary>
        /// Polar
        /// </summary>
        polar,

        /// <summary>
        /// Suunto
        /// </summary>
        suunto,

        /// <summary>
        /// TrainingPeaks
        /// </summary>
        trainingpeaks,

        /// <summary>
        /// Other ANT device
        /// </summary>
        other_ant,

        /// <summary>
        /// Other file source
        /// </summary>
        other_file,

        /// <summary>
        /// GPX file
        /// </summary>
        file_gpx,

        /// <summary>
        /// KML file
        /// </summary>
        file_kml,

        /// <summary>
        /// Sony log
        /// </summary>
        sonylog,

        /// <summary>
        /// Suunto XML
        /// </summary>
        suuntoxml,
    };
}
