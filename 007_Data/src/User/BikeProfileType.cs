using System.Windows.Forms;
using System.Xml.Serialization;
using Data;
using Data.NetTraining;
using Data.Track;

namespace Data.User
{
    /// <summary>
    /// Definice povolených typů v profilu
    /// </summary>
    public enum BikeProfileType
    {
        /// <summary>
        /// WS for Mountainbike
        /// </summary>
        MTB = 0,

        /// <summary>
        /// WS for Racebike
        /// </summary>
        Road = 1
    }
    
    /// <summary>
    /// Obecný profilu
    /// </summary>
    /// <param name="u"></param>
    public delegate void UserAction( User u );

    /// <summary>
    /// Trenárovací profil
    /// </summary>
    /// <param name="prof"></param>
    public delegate void TrainingProfileAction( TrainingProfile prof );
}
