/*
 * Holds one available application update: its identifier, description, version, byte size and
 * whether it is critical. The five-argument constructor sets these once and they are exposed
 * read-only. NetApplicationUpdater reads UpdateID to request segments, Version to name the
 * temporary install file and Size to decide when the download is complete.
 */
using System;

namespace NetSync {

    /// <summary>
    /// Class will be send as a part of SingleUpdateList into SingleUser - it will contain information about new update
    /// </summary>
    public class ApplicationUpdateInfo {
        private string desctiption = null;
        public int UpdateID {
            get {
                return updateID;
            }
        }
        public string Description {
            get {
                return desctiption;
            } 
        }
        
        private int version = -1; //will contain version of the update - install file should be stored with this as a name
        public int Version {
            get {
                return version;
            }
        }

        private long size = 0;
        public long Size { 
            get {
                return size;
            }
        }
        private bool critical = false;
        public bool Critical {
            get {
                return critical;
            }
        }

        private int updateID = -1;

        /// <summary>
        /// Leaves the defaults: a null description, a version and ID of -1, a size of 0 and not
        /// critical.
        /// </summary>
        public ApplicationUpdateInfo() {}

        public ApplicationUpdateInfo(string _desc,int _Version,long _size,bool _critical,int _id) {
            this.desctiption = _desc;
            this.version = _Version;
            this.size = _size;
            this.critical = _critical;
            this.updateID = _id;
        }
    }
}
