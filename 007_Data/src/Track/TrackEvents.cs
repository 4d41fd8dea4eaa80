using System;
using Data.Track;

namespace Data.Track
{
    /// <summary>
    /// Delegate pro událost nad stopou
    /// </summary>
    /// <param name="t">vrací trasu, nad kterou bylo provedeno danné požadavek</param>
    public delegate void TrackEvent( Track t );

    /// <summary>
    /// Delegate pro notifikaci o update TrackNetInfo
    /// </summary>
    /// <param name="t"></param>
    public delegate void TrackNetInfoAction( TrackNetInfo t );

    /// <summary>
    /// Pomocné GUI delegáty pro zachycení a ovładání trasy
    /// </summary>
    /// <param name="m"></param>
    public delegate void TrackNetManagerAction( TrackNetManager m );

    /// <summary>
    /// Delegate pro zachycení překopírování stopy jinou stopou
    /// </summary>
    /// <param name="oldTrack">Kopírovaná stopa</param>
    /// <param name="newtrack">Nová stopa</param>
    public delegate void TrackUpdateAction( Track oldTrack , Track newtrack );

    /// <summary>
    /// Delegate pro akci nad zajímavým bodem
    /// </summary>
    /// <param name="p"></param>
    public delegate void InterestingPointAction( InterestingPoint p );
}
