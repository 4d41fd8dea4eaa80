/*
 * Enumerates sport types with fixed integer codes from 1 to 36, followed by an end marker.
 */
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Resources;

namespace Data 
{
    /// <summary>
    /// Definice typu sportu
    /// </summary>
    public enum Sport
    {
        /// <summary>
        /// No member has the value 0, so a default-initialised Sport is not a named sport.
        /// </summary>
        Unknown = 1,
        Cycling = 2,
        Running = 3,
        SkiRunning = 4,
        InLine = 5,
        Walking = 6,
        Hiking = 7,
        ErgoCycling = 8,
        ErgoRunning = 9,
        ErgoWalking = 10,
        Swimming = 11,
        Rowing = 12,
        Fitness = 13,
        Strengtheneding = 14,
        RollSkiing = 15,
        SportGames = 16,
        Spinning = 17,
        CycleCross = 18,
        Roadcycling = 19,
        MTBcycling = 20,
        Trackcycling = 21,
        CrossCountrySkiing_Freestyle = 22,
        CrossCountrySkiing_Classic = 23,
        Kolce_classic = 24,
        Downhillcycling = 25,
        Fourcrosscycling = 26,
        Rollerscycling = 27,
        Downhillskiing = 28,
        Snowboarding = 29,
        RunningOutdoor = 30,
        RunningIndoor = 31,
        Chuzeoutdoor = 32,
        Skating = 33,
        Iceskating = 34,
        VHTClimbing = 35,
        /// <summary>
        /// MAX_SPORT_ID is computed as Triathlon + 1 = 37, one past the highest sport code. A sport
        /// added after Triathlon without its own explicit number would also get 37 and clash with
        /// this marker.
        /// </summary>
        Triathlon = 36,
        // Koncová hodnota za posledním sportem

        MAX_SPORT_ID = Triathlon + 1
    };
}
