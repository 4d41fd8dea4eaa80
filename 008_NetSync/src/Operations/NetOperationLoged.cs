namespace NetSync.Operations
{
    /// <summary>
    /// Operation with Log number for sending before acumulated data
    /// </summary>
    public abstract class NetOperationLoged : NetSync.NetOperation
    {

        /// <summary>
        /// int.MinValue marks that no synchronization existed when the operation was constructed.
        /// </summary>
        protected int logNumber = int.MinValue;

        /// <summary>
        /// Base constructor
        /// </summary>
        public NetOperationLoged()
        {
            // The log number is taken at construction and is not serialized (XmlIgnore). A
            // deserialized operation therefore takes the log number current when it is reloaded.
            if (NetSynchronization.CurrentSynchronization != null)
                logNumber = NetSynchronization.CurrentSynchronization.LogNumber;
        }


        /// <summary>
        /// Gets or sets log  number for data comms
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int LogNumber
        {
            get
            {
                return logNumber;
            }
            set
            {
                logNumber = value;
            }
        }

    }
}
