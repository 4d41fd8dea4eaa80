namespace NetSync.Operations
{
    /// <summary>
    /// Kind of a route file sent to or asked from the service (the int sent as partType).
    /// </summary>
    public enum TrackFilePartType
    {
        image,
        sound,
        video
    }

    /// <summary>
    /// Result of one segment of a route file download: the service's return code (0 and below),
    /// or a local failure. The second names are those the program's dialogs use.
    /// </summary>
    public enum NetGetTrackFilePartResultType
    {
        SUCCESS = 0,
        LOGERROR = -1,
        ServerReadError = -2,
        ServerReadException = -3,
        ServerStoreError = -4,
        ServerStoreException = -5,
        TrackDoesNotExist = -6,
        TRACK_LOCKED = -7,
        TRACK_DEACTIVATED = -8,
        GENERAL_ERROR = -99,
        LOCAL_SAVE_ERROR = -100,

        ServerLogError = LOGERROR,
        LockError = TRACK_LOCKED,
        ServerNotActivated = TRACK_DEACTIVATED,
        LocalSaveError = LOCAL_SAVE_ERROR
    }

    /// <summary>
    /// Result of one segment of a route file upload: the service's return code, or a local
    /// failure. The second names are those the program's dialogs use.
    /// </summary>
    public enum NetSetTrackFilePartResultType
    {
        SUCCESS = 0,
        SUCCESS_NEXT_FILES_NEED = 1,
        SUCCESS_COMPLETED = 2,
        ERROR_LOG = -1,
        WriteFileError = -2,
        NetTrackNotExist = -3,
        NetLockWasReleased = -4,
        NetServerNotActivated = -5,
        ERROR_GENERAL = -6,
        ERROR_CONNECTION = -99,
        ERROR_LOCALFILESTORE = -100,

        LogError = ERROR_LOG,
        Error = ERROR_GENERAL,
        ConnectionError = ERROR_CONNECTION,
        LocalSaveProblem = ERROR_LOCALFILESTORE
    }

    /// <summary>
    /// Result of stopping a route upload on the service.
    /// </summary>
    public enum NetTerminateTrackUploadResultType
    {
        SUCCESS = 0,
        ERROR_LOG = -1,
        ERROR_TRACK_NOT_EXIST = -2,
        ERROR_COMMUNICATION = -99
    }

    /// <summary>
    /// Result of asking the service for a route's data.
    /// </summary>
    public enum NetGetTrackDataResult
    {
        success = 0,
        log = -1,
        notexist = -2,
        locked = -3,
        deactivated = -4,
        parse = -5,
        communication = -99
    }
}
