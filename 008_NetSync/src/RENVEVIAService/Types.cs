//------------------------------------------------------------------------------
// The data types of the RENVEVIAService web service proxy (the maker's SOAP web service),
// in the form wsdl.exe generates them: the members the callers of NetSync read.
//------------------------------------------------------------------------------

namespace NetSync.RENVEVIAService {
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CertificateResult {
        public int ReturnCode;
        public int LogID;
        public string minGeVersion;
        public int PCRunningDays;
        public DateTime ExpireDate;
        public int ActualVersion;
        public string UpdateInfo;
        public long UpdateSize;
        public bool CriticalUpate;
        public int UpdateID;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum PriceDistribution {
        HOME,
        PROFI,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ExtendingInfoResult {
        public bool TestLicence;
        public float Price6_czk;
        public float Price6_eur;
        public float Price12_czk;
        public float Price12_eur;
        public float Price24_czk;
        public float Price24_eur;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DownloadRecordDataResult {
        [XmlElement(DataType = "base64Binary")]
        public byte[] data;
        public long totalSize;
        public int returnCode;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UploadRecordDataResult {
        public int returnCode;
        public int returnID;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SetTrackDataResult {
        public int TrackID;
        public int TrackCurVersion;
        public int CountryID;
        public int returnCode;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class GetRoutesListResult {
        public int resultCode;
        public int segmentPos;
        public int segmentCount;
        [XmlElement(DataType = "base64Binary")]
        public byte[] data;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class FindUsersResult {
        public int GID;
        public string UserName;
        public string FirstName;
        public string LastName;
        public string Team;
        public string City;
        public string Country;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class GetTrackFilePartResult {
        public int ResultCode;
        public long TotalSize;
        public long TrackSize;
        [XmlElement(DataType = "base64Binary")]
        public byte[] Data;
    }
}
