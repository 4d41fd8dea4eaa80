using System;
using System.ComponentModel;

namespace NetSync.Operations
  {
  /// <summary>
  /// Estimates the server clock from one round trip; the result is kept in static fields, so every
  /// instance shares the last successful sync.
  /// </summary>
  public class NetGetServerTime : NetOperation
    {
    #region Private data
    private static bool timeExpire = false;
    private static DateTime serverTime = DateTime.MinValue;
    private static DateTime serverTimeLocalTimeStamp = DateTime.MinValue;
    RENVEVIAService.GetServerTimeUTCCompletedEventHandler handler;
    DateTime syncStarted = DateTime.MinValue;
    #endregion


    /// <summary>
    /// clear last sync informations
    /// </summary>
    public static void ClearSync()
      {
      // Resets IsSyncComplete to false; timeExpire is left as it was.
      serverTime = DateTime.MinValue;
      serverTimeLocalTimeStamp = DateTime.MinValue;
      }

    /// <summary>
    /// check if the sync was already asynchnously complete
    /// </summary>
    public static bool IsSyncComplete
      {
      get { return serverTime != DateTime.MinValue; }
      }

    /// <summary>
    /// check if the sync threw the timeout
    /// if true - synchronization was taking too mutch time and was discarded
    /// </summary>
    public static bool SyncTimeout
      {
      get{return timeExpire;}
      }

    /// <summary>
    /// get Time at the time server in UTC, corrected with the sync - the place where it is uspect to call 
    /// Time in UTC format is udeful as an input to
    /// the server calls
    /// </summary>
    public static DateTime ServerTimeUTC
      {
        get
        {
        // Elapsed local time since the midpoint stamp is added to the server value. Before any
        // sync both stamps are MinValue, so the result is only meaningful once IsSyncComplete is
        // true.
        TimeSpan from = DateTime.Now.Subtract(serverTimeLocalTimeStamp);
        DateTime corected = serverTime.Add(from);
        // ToUniversalTime converts only when the server value's Kind is not already Utc.
        return corected.ToUniversalTime();
        }
      }

    /// <summary>
    /// the stamp of the time on the server - the time server has when the synchronization completed - warn 
    /// this is not the current time of server and you have to add time passed from the LocalTimeStamp 
    /// to get it
    /// </summary>
    public static DateTime ServerTimeStamp
      {
      get{return serverTime;}
      }

    /// <summary>
    /// the stamp of the time on the local machine (or time for which we are being updated
    /// </summary>
    public static DateTime LocalTimeStamp
      {
      get { return serverTimeLocalTimeStamp; }
      }


    public NetGetServerTime()
      {
      handler = new NetSync.RENVEVIAService.GetServerTimeUTCCompletedEventHandler(ResultProccessing);
      }

    public override void Dispose()
      {
      base.Dispose();
  
      if (service != null)
        {
        service.GetServerTimeUTCCompleted -= handler;
        service = null; //pozor na timeout
        }
      } 

    internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
      {
      base.Initialize(s);
      service.GetServerTimeUTCCompleted += handler;
      }

    protected override void CallWebMethod()
      {
        service.GetServerTimeUTCAsync();  
        // Taken after the async call is issued, so any time spent starting the request is not
        // counted in the round trip.
        syncStarted = DateTime.Now;
      }

    protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
      {
      try
        {
        NetSync.RENVEVIAService.GetServerTimeUTCCompletedEventArgs result = (NetSync.RENVEVIAService.GetServerTimeUTCCompletedEventArgs)e;
        TimeSpan spend = DateTime.Now.Subtract(syncStarted);

        // A round trip over 10 seconds is discarded: the midpoint estimate would be too uncertain.
        // The previous server time, if any, stays in place.
        if (spend.TotalSeconds > 10) //long round trip to server 
          {
          timeExpire = true;
          }
        else
          {
          // Assumes the server answered halfway through the round trip. Example: a 4 s round trip
          // stamps the server time at syncStarted + 2 s.
          double halpWay = spend.TotalSeconds / 2;
          serverTimeLocalTimeStamp = syncStarted.AddSeconds(halpWay);
          serverTime = result.Result;
          } 
        base.SuccessAction(e);
        }
      catch(Exception ex)
        {
        // An attempt count of 999 stops further retries; the operation ends as failed.
        attempt = 999;          
        error = true;
        finish = true;
        running = false;
        errorDescription = Resource.OperationErrorGeneral;
        Program.ProgramError(ex);
        }
 
      }

    }
  }
