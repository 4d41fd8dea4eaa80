/*
 * Asks the web service to create a ride on the server, sending the log number and the ride
 * serialized to a string. A handler built in the constructor is attached to the service's
 * completion event in Initialize and detached in Dispose. On completion a negative result is
 * treated as an error code. The codes for a bad geohash, a failed user update and a missing route
 * also set the matching flag. A non-negative result is the new server ID, written onto the ride.
 * Any exception marks the operation finished and failed, and it is passed to Program.ProgramError
 * instead of being rethrown.
 */
using System;
using Data.NetTraining.NetProfileRide;
using System.Xml.Serialization;

namespace NetSync.Operations
  {
  public class NetCreateNetRide : NetOperationLoged
    {
    /// <summary>
    /// Negative result codes the service can return, compared against result.Result in
    /// SuccessAction. Only -5, -6 and -7 set a flag; the others just fail the operation.
    /// </summary>
    private const int CreateNetRide_ERROR_LOG = -1;
    private const int CreateNetRide_ERROR_PARSE = -2;
    private const int CreateNetRide_ERROR_GENERAL = -3;
    private const int CreateNetRide_ERROR_DIFFERENTFORMAT = -4;
    private const int CreateNetRide_ERROR_ROUTENOTEXIST = -5;
    private const int CreateNetRide_ERROR_BADGEOHASH = -6;
    private const int CreateNetRide_ERROR_UPDATE_USERS_ACTIVE = -7;

    private const int CreateNetRide_ERROR_RIDE_NOT_EXIST = -8;

    NetProfileRide rideToCreate;

    /// <summary>
    /// Kept as a field so Dispose removes the same delegate instance that Initialize added.
    /// </summary>
    RENVEVIAService.CreateNetRideCompletedEventHandler hander;

    bool geoError = false;
    bool usrError = false;
    bool routeErr = false;

    /// <summary>
    /// says if error was csn occur if localisation and geo hash of any of tracekeys was different then server
    /// </summary>
    public bool GeoHashError
      {
      get { return geoError; }
      }

    /// <summary>
    /// says if route already exists
    /// </summary>
    public bool RouteExistError
      {
      get { return routeErr; }
      }

    /// <summary>
    /// says if users does not exsist (when offlineExsist check is active
    /// </summary>
    public bool UsrsUpdateError
      {
      get { return usrError; }
      }

    [XmlIgnore]
    public NetProfileRide Ride
      {
      get { return rideToCreate;}
      }

    public NetCreateNetRide(NetProfileRide ride)
      {
      hander = new NetSync.RENVEVIAService.CreateNetRideCompletedEventHandler(this.ResultProccessing); 
      rideToCreate = ride;
      }

    /// <summary>
    /// Chains with a null ride and throws unless NetSynchronization.SerializationActive is set.
    /// </summary>
    public NetCreateNetRide() : this(null)
      {
      if(!NetSynchronization.SerializationActive)
        throw new Exception("This ctor is only for serializer !!");
      }
  
    internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
      {
      base.Initialize(s);
      service.CreateNetRideCompleted += hander;
      }

    public override void Dispose()
      {
      base.Dispose();
  
      if (service != null)
        {
        service.CreateNetRideCompleted -= hander;
        service = null; //pozor na timeout
        }
      }
 
    public override bool HotOperation
      {
      get{return true;}
      }

    protected override void CallWebMethod()
      {
      try
        {

        // rideToCreate must be non-null here; a null ride throws and lands in the catch below.
        service.CreateNetRideAsync(logNumber,
                                    rideToCreate.SaveToString());
        }
      catch(Exception ex)
        {
        // Marks the operation finished and failed at once, with a general error text.
        attempt = 999;          
        error = true;
        finish = true;
        running = false;
        errorDescription = Resource.OperationErrorGeneral;
        Program.ProgramError(ex);
        } 
      }

    protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
      {
      try
        {
        NetSync.RENVEVIAService.CreateNetRideCompletedEventArgs result = (NetSync.RENVEVIAService.CreateNetRideCompletedEventArgs)e;
        // For example, a result of -6 sets GeoHashError, while -8 fails without setting any flag.
        if (result.Result < 0)
          {
          if (result.Result == CreateNetRide_ERROR_BADGEOHASH)
            geoError = true;

          if (result.Result == CreateNetRide_ERROR_UPDATE_USERS_ACTIVE)
            usrError = true;

          if (result.Result == CreateNetRide_ERROR_ROUTENOTEXIST)
            routeErr = true;

          attempt = 999;
          BadEndAction();
          }
        else
          {
          // Non-negative results are the created ride's ID, stored before the base success
          // handling runs.
          rideToCreate.ID = result.Result;
          base.SuccessAction(e);
          }
        }
      catch(Exception ex)
        {
        // Covers a failed cast of the event args and any exception from BadEndAction or the base
        // success handling.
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
