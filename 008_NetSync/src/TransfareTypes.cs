namespace NetSync
{
    /// <summary>
    /// Direction of a route transfer.
    /// </summary>
    public enum TransfareDirection
    {
        download,
        upload,
        Download = download
    }

    /// <summary>
    /// Kind of a route file; the values are those of NetSync.Operations.TrackFilePartType.
    /// </summary>
    public enum TransfarePartType
    {
        image,
        sound,
        video
    }
}
