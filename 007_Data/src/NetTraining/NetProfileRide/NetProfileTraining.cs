/*
 * Declares NetProfileTraining as a NetProfileRide with no added members.
 */
using System.Net.Json;
using System.Xml.Serialization;
using Data.Record;


namespace Data.NetTraining.NetProfileRide
{
    public class NetProfileTraining : NetProfileRide
    {
        

    }
}
