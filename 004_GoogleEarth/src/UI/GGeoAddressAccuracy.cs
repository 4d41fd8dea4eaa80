/*
 * Enums describing how precise a geocoded address is and the status codes a geocoding reply
 * carries.
 */
using GEPlugin;
using System.Windows.Forms;
using System.Drawing;
using Training;
using GoogleEarth.GEObjects;

namespace GoogleEarth.UI
{
    /// <summary>
    /// Implicit values run from 0 for UnknownLocation to 9 for PremiseLevel, so a higher value
    /// means a more precise match.
    /// </summary>
    public enum GGeoAddressAccuracy
    {
        UnknownLocation,
        CountryLevel,
        Region,
        SubRegion,
        TownOrCity,
        PostCode,
        StreetLevel,
        InterSectionLevel,
        AddressLevel,
        PremiseLevel
    };

    /// <summary>
    /// Explicit values let a numeric status code be cast straight to a member; an unlisted number
    /// still casts but matches no named member.
    /// </summary>
    public enum GGeoStatusCode
    {
        G_GEO_SUCCESS = 200,
        G_GEO_BAD_REQUEST = 400,
        G_GEO_SERVER_ERROR = 500,
        G_GEO_MISSING_QUERY = 601,
        G_GEO_UNKNOWN_ADDRESS = 602,
        G_GEO_UNAVAILABLE_ADDRESS = 603,
        G_GEO_UNKNOWN_DIRECTIONS = 604,
        G_GEO_BAD_KEY = 610,
        G_GEO_TOO_MANY_QUERIES = 620,
        G_GEO_UNKNOWN_ERROR = 999
    };
}
