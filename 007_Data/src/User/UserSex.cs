using System.Windows.Forms;
using System.Xml.Serialization;
using Data;
using Data.NetTraining;
using Data.User;
using System.Security.Cryptography;
using Data.Record;

namespace Data.User
{
    /// <summary>
    /// Contains posible user sex classification
    /// </summary>
    public enum UserSex
    {
        /// <summary>
        /// User is man
        /// </summary>
        Male,

        /// <summary>
        /// User is woman 
        /// </summary>
        Female,

        /// <summary>
        /// Contains posible user sex classification - user not set his sex
        /// </summary>
        NotSet
    }
}
