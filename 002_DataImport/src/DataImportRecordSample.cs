using System;

namespace DataImport
{
/**
 * @brief Class for holding singe importing data information
 */
public class DataImportRecordSample
{
	
///////////////////////////////////////////////////////////////////////////////
/// Internal data ...
	
/// Altitude in meters
  double  	fAltitude;

/// Heart Reat Monitor value
  int		nHRM;

/// Cadence - rotations per minute
  int		nCadence;

/// Power in Watts
  int		nWatts;

/// Total distance in meters
  double	nDistance;
  
/// Power balance - left and right leg
  int		nPowerBalance;

/// Pedalling efficiency index
  int		nPedallingIndex;

/// Air pressure
  int		nAirPressure;

/// Temperature in Celzius degs
  int		nTemperature;

/// Speed in km/h (km per hour)
  double	fSpeed;

/// Timestamp
  System.DateTime	dtTime;

/// Torque
  double dTorq;

/// Calculated from the course, grade in percents
  double dGrade;

/// Calculated from the course, the elapsed time from the start
  double dTimeFromCourse;
		
/// GPS position
  Position posGPS;
		
///////////////////////////////////////////////////////////////////////////////
/// Interface ... 

  /// Constructor 
  public DataImportRecordSample()
  { 
	  // Creates the position so the latitude and longitude updates in UpdateFromRecordSample have
	  // an object to call; GPS must stay non-null for them. The time starts as DateTime.MinValue
	  // until set.
	  posGPS = new Position();
	  dtTime = new System.DateTime();
  }

  /// Slope
  public double Grade
  {
	  get 
	  { 
			// The getters here do not clip. Any value outside the range reads as 0 while the
			// setter keeps the raw value, so a grade of 95 reads 0, not 90.
			if ( (dGrade >= -90.0) && (dGrade <=  90.00) )
				return dGrade;
			else
				return 0.0;
      }
	  set
	  { 
			dGrade = value;
      }
  }

  /// Torq Power
  public double Torq
  {
	  get 
	  { 
			if ( (dTorq >=  0.0) && (dTorq <=  250.0) )
				return dTorq;
			else
				return 0.0;
      }
	  set
	  { 
			dTorq = value;
      }
  }

  /// Altitude
  public double Altitude
  {
        // Both bounds are exclusive, so -200 and 9000 themselves read as 0.
        get { if( (fAltitude > -200.00) && (fAltitude < 9000) ) return fAltitude; else return 0; }
        set { fAltitude = value; }
  }

  /// Heart Rate Monitor ( Bounds 0-254)
  public int HRM
  { 
       // The setter keeps any value; 300 is stored but reads as 0.
       get  { if( (nHRM >= 0) && (nHRM <= 254) ) return nHRM; else return 0; }
       set  { nHRM = value; }
  }

  ///Cadence (RPM) ( Bounds 0-254)
  public int Cadence
  {
      get  { if(  (nCadence >= 0) && (nCadence <= 254) ) return nCadence; else return 0; }
      // Only 0-250 is stored and anything else becomes 0, so the getter's 254 bound is not reached
      // through this setter.
      set  { if(  (value >= 0) && (value <= 250) ) nCadence = value; else nCadence = 0; }
  }
  

  ///Power in Watts ( Bounds 0- 3000 )
  public int Watts
  {
      get { if( (nWatts >= 0) && (nWatts <= 3000) ) return nWatts; else return 0; }
      // Out-of-range power is stored as 0 rather than clipped, so 3500 W reads back as 0.
      set { if( (value >= 0) && (value <= 3000) ) nWatts = value; else nWatts = 0; }
  }

  ///Total distance in meters
  public double Distance
  {
      get { if( (nDistance >= 0) && (nDistance <= 10000000) ) return nDistance; else return 0; }
      // Negative distance is stored as 0. Values above 10,000,000 m are kept but read back as 0.
      set { if(  value >= 0 ) nDistance = value; else nDistance = 0; }
  }

  ///Air pressure ( Bounds 0-10000 )
  public int AirPressure
  {
      get { if( (nAirPressure >= 0) && (nAirPressure <= 10000) ) return nAirPressure; else return 0; }
      set { nAirPressure = value; }
  }

  /// Power balance - left and right leg
  public int PowerBalance
  {
      get { return nPowerBalance; }
      set { nPowerBalance = value; }
  }


  /// Pedalling efficiency index
  public int PedallingIndex
  {
      get { return nPedallingIndex; }
      set { nPedallingIndex = value; }
  }


  /// Temperature - in Celzius degs
  public int Temperature
  {
      get { if( (nTemperature >= -100) && (nTemperature <= 100) ) return nTemperature; else return 0; }
      set { nTemperature = value; }
  }

  /// Speed in km/h (km per hour)
  public double Speed
  {
      // Speeds above 100 km/h read as 0.
      get { if( (fSpeed >= 0) && (fSpeed <= 100) ) return fSpeed; else return 0; }
      set { fSpeed = value; }
  }

/// GPS position
  public Position GPS
  {
      get { return posGPS; }
      set { posGPS = value; }
  }

  /// Timestamp
  public System.DateTime Time
  {
       get { return dtTime; }
       set { dtTime = value; }
  }

  /// Time distance from the course start
  public double TimeFromCourse
  {
        // Negative elapsed time reads as 0.
        get { if( dTimeFromCourse >= 0 ) return dTimeFromCourse;  else return 0; }
		set { dTimeFromCourse = value; } 
  }

    /// <summary>
    /// Copies one stored value into the matching property, so that property's range rules apply.
    /// Returns false and changes nothing for attribute types not listed. A later value of the same
    /// attribute overwrites an earlier one.
    /// </summary>
    public bool UpdateFromRecordSample(Data.Record.TrainingRecordSample sample, Data.Record.TrainingRecordSampleValue value)
    {
        switch (sample.RecordAtribute)
        {
        case Data.Record.RecordAtributeType.AirPresure:
            // Convert.ToInt32 rounds a fractional value to the nearest integer with halves to even
            // (2.5 gives 2, 3.5 gives 4). It throws OverflowException outside the int range; the
            // same holds for every integer attribute below.
            AirPressure = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Altitude:
            Altitude = value.RecordValue;
            break;

        case Data.Record.RecordAtributeType.Cadence:
            Cadence = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Dest:
            Distance = value.RecordValue;
            break;

        case Data.Record.RecordAtributeType.HeartRate:
            HRM = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Inclination:
            Grade = value.RecordValue;
            break;

        case Data.Record.RecordAtributeType.Longitude:
            GPS.SetPosition(value.RecordValue, GPS.Latitude);
            break;

        case Data.Record.RecordAtributeType.Latidude:
            GPS.SetPosition(GPS.Longitude, value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.LeftRightLegAspect:
            PowerBalance = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.PedalIndex:
            PedallingIndex = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Power:
            Watts = Convert.ToInt32(value.RecordValue);
            break;

        // The average fills cadence only when none is usable yet. Cadence reads 0 when unset, zero
        // or out of range, so a direct cadence value wins whatever order the two arrive in.
        case Data.Record.RecordAtributeType.RPM:
            if (Cadence == 0)
                Cadence = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Speed:
            Speed = value.RecordValue;
            break;

        case Data.Record.RecordAtributeType.Temperature:
            Temperature = Convert.ToInt32(value.RecordValue);
            break;

        case Data.Record.RecordAtributeType.Torq:
            Torq = value.RecordValue;
            break;

        default:
            return false;
        }

        return true;
    }
}


/** ---------------------------------------------------------------------------
 * Class Position
 * Holds GPS precise position of measuring         
 *
 * --------------------------------------------------------------------------
 */
public class Position
{
  double 	fLongitude;
  double 	fLatitude;
  
  public Position()
  {
	fLatitude = 0;
	fLongitude = 0;
  }
	
  public Position(  double fLon, double fLat)
  {
		fLatitude = 0;
		fLongitude = 0;
		SetPosition(fLon, fLat);
  }
	
  public void SetPosition(  double fLon, double fLat)
  {
		fLatitude = fLat;
		fLongitude = fLon;
  }
  
  public double Longitude 
  { 
       get  { return fLongitude; }
       set  { fLongitude = value; }
  }
  
  public double Latitude 
  { 
       get  { return fLatitude; }
       set  { fLatitude = value; }
  }

  } // class
 } // namespace
