/*
 * Turns a loaded TCX XML document into a list of TcxFaze objects. Each Activity element becomes an
 * Activity with laps, tracks and track points, and each Course element becomes a Course with laps,
 * tracks and course points. MakeParsing walks the XML by hand and compares child names
 * case-insensitively through ToUpper, and a namespace prefix counts as part of the compared name.
 * Numbers go through ParseDouble, which accepts comma or dot decimals, and integers through
 * Convert, with most unreadable values replaced by zero or a fixed fallback. After a phase is
 * read, its Lenght is the summed lap time and its StartTime comes from its first lap.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DataImport.Garmin {
    /// <summary>
    /// Trida, ktera rozparsuje .tcx soubory
    /// </summary>
    class TcxParser
    {
        /// <summary>
        /// Returns all Activity phases first, in document order, then all Course phases.
        /// GetElementsByTagName searches the whole document, so these elements are found at any
        /// depth. dHeight and dVal are scratch outputs shared by every ParseDouble call, and each
        /// call overwrites them.
        /// </summary>
        public List<TcxFaze> MakeParsing(XmlDocument doc) {
            // The try covers the whole walk. A missing required attribute, such as Sport on
            // Activity or StartTime on Lap, or a Creator without child nodes, throws on the way
            // and ends the parse in the catch at the bottom, with no list returned.
            try {
                double dHeight = 0.0;
                double dVal = 0.0;
                List<TcxFaze> fazes = new List<TcxFaze>();
                XmlNodeList elements;
                elements = doc.GetElementsByTagName("Activity");
                if (elements != null) {
                    foreach (XmlNode node in elements) {
                        Activity act = new Activity();
                        // SetSport maps only the exact strings Biking and Running, and any other
                        // value, such as Other, is stored as Running. When the attribute is absent
                        // the indexer gives null, so reading Value throws and the whole parse
                        // fails.
                        act.SetSport(node.Attributes["Sport"].Value);
                        foreach (XmlNode app in node.ChildNodes) {
                            // Only element children are matched, so comments and whitespace text
                            // nodes pass through every test unchanged. The tests are separate ifs,
                            // but the names differ, so at most one of them fires for a given
                            // child.
                            if (app.Name.ToUpper() == "ID" && app.NodeType == XmlNodeType.Element) {
                                try {
                                    DateTime dtVal;
                                    // If the text does not parse, Id keeps the default DateTime
                                    // the Activity was created with. With a trailing Z, TryParse's
                                    // default styles convert the value to local time before it is
                                    // stored.
                                    if (DateTime.TryParse(app.InnerText, out dtVal)) {
                                        act.Id = dtVal;
                                    }
                                } catch {
                                    act.Id = DateTime.Now;
                                }
                            }
                            if (app.Name.ToUpper() == "NOTES" && app.NodeType == XmlNodeType.Element) {
                                act.Notes = app.InnerText;
                            }
                            if (app.Name.ToUpper() == "CREATOR" && app.NodeType == XmlNodeType.Element) {
                                // Author is the text of Creator's first child node, whatever that
                                // node is called. If Creator has no children, FirstChild is null,
                                // the access throws and the parse fails.
                                act.Author = app.FirstChild.InnerText;
                            }
                            // Each Lap element becomes one ActivityLap, appended to act.laps in
                            // document order. That order decides which lap supplies the activity's
                            // StartTime below.
                            if (app.Name.ToUpper() == "LAP" && app.NodeType == XmlNodeType.Element) {
                                ActivityLap lap = new ActivityLap();
                                DateTime dtStartTime;
                                // StartTime is required here. A missing attribute throws on Value.
                                // A value that does not parse leaves the lap with its initial
                                // StartTime.
                                if (DateTime.TryParse(app.Attributes["StartTime"].Value, out dtStartTime)) {
                                    lap.StartTime = dtStartTime;
                                }
                                // Lap children are matched the same way as the activity's. If a
                                // field element appears twice, the later one overwrites the
                                // earlier value.
                                foreach (XmlNode apps in app.ChildNodes) { 
                                    if(apps.Name.ToUpper() == "TOTALTIMESECONDS" && apps.NodeType == XmlNodeType.Element){
                                        // Fields read with ParseDouble fall back to 0.0 when the
                                        // text is not a number. A lap with an unreadable
                                        // TotalTimeSeconds therefore adds nothing to the activity
                                        // length summed below.
                                        if (ParseDouble(apps.InnerText, out dVal)) {
                                            lap.TotalTimeSeconds = dVal;
                                        } else {
                                            lap.TotalTimeSeconds = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "DISTANCEMETERS" && apps.NodeType == XmlNodeType.Element){
                                        if (ParseDouble(apps.InnerText, out dVal)) {
                                            lap.DistanceMeters = dVal;
                                        } else {
                                            lap.DistanceMeters = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "MAXIMUMSPEED" && apps.NodeType == XmlNodeType.Element){
                                        if (ParseDouble(apps.InnerText, out dVal)) {
                                            lap.MaximumSpeed = dVal;
                                        } else {
                                            lap.MaximumSpeed = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "CALORIES" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // Convert.ToInt32 accepts only whole-number text. A
                                            // value such as 12.5, or an empty element, throws and
                                            // is stored as 0.
                                            lap.Calories = Convert.ToInt32(apps.InnerText);
                                        } catch {
                                            lap.Calories = 0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "CADENCE" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // AvgCadence is read with ToInt16, so a value beyond
                                            // the Int16 range overflows, is caught, and becomes 0.
                                            lap.AvgCadence = Convert.ToInt16(apps.InnerText);
                                        } catch {
                                            lap.AvgCadence = 0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "AVERAGEHEARTRATEBPM" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // The heart rate sits in a child element, so the
                                            // number is taken from the first child node's text. If
                                            // that child is missing, FirstChild is null, the
                                            // access throws and the catch stores 0.
                                            lap.AvgHeartRateBpm = Convert.ToInt32(apps.FirstChild.InnerText);
                                        } catch {
                                            lap.AvgHeartRateBpm = 0;
                                        }
                                    }
                                    if (apps.Name.ToUpper() == "MAXIMUMHEARTRATEBPM" && apps.NodeType == XmlNodeType.Element) {
                                        try {
                                            lap.MaxHeartRateBpm = Convert.ToInt32(apps.FirstChild.InnerText);
                                        } catch {
                                            lap.MaxHeartRateBpm = 0;
                                        }
                                    }
                                    if (apps.Name.ToUpper() == "NOTES" && apps.NodeType == XmlNodeType.Element) {
                                        lap.Notes = apps.InnerText;
                                    }
                                    // Each Track element inside a lap becomes its own TcxTrack
                                    // appended to lap.track, so one lap can hold several tracks.
                                    // Activity track points are kept as read, without the all-zero
                                    // filter that course points go through, and the track's
                                    // StartTime is not set here.
                                    if(apps.Name.ToUpper() == "TRACK" && apps.NodeType == XmlNodeType.Element){
                                        TcxTrack track = new TcxTrack();
                                        foreach (XmlNode apptracks in apps.ChildNodes) {
                                            // Each Trackpoint element creates a fresh TrackPoint,
                                            // whose fields keep their initial values unless a
                                            // matching child is found.
                                            if(apptracks.Name.ToUpper() == "TRACKPOINT" && apptracks.NodeType == XmlNodeType.Element){
                                                TrackPoint tp = new TrackPoint();
                                                foreach (XmlNode apptrack in apptracks.ChildNodes) {
                                                    if(apptrack.Name.ToUpper() == "TIME" && apptrack.NodeType == XmlNodeType.Element){
                                                        try {
                                                            DateTime dt;
                                                            // Only the time of day is kept, and the date is
                                                            // replaced by year 1, January 1. A point read as
                                                            // 10:15:30.250 is stored as that time on the first
                                                            // day of the calendar. A failed parse leaves Time
                                                            // unchanged.
                                                            if (DateTime.TryParse(apptrack.InnerText, out dt)) {
                                                                tp.Time = new DateTime(1, 1, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                                                            }
                                                        } catch {
                                                            // Fallback used when reading the time throws. The
                                                            // text must contain both a four-digit-year date and
                                                            // an hh:mm:ss time followed by three fraction
                                                            // digits. The dot in the second pattern matches any
                                                            // single character.
                                                            System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex(@"\d\d\d\d-\d\d-\d\d");
                                                            System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(@"\d\d:\d\d:\d\d.\d\d\d");
                                                            System.Text.RegularExpressions.Match m1 = r1.Match(apptrack.InnerText);
                                                            System.Text.RegularExpressions.Match m2 = r2.Match(apptrack.InnerText);
                                                            if (m1.Success && m2.Success) {
                                                                // The matched time is cut at fixed offsets. For
                                                                // 10:15:30.250, Substring(0,2) gives 10 hours, (3,2)
                                                                // 15 minutes, (6,2) 30 seconds and (9,3) 250
                                                                // milliseconds. An out-of-range part, such as hour
                                                                // 25, makes the constructor throw inside this catch,
                                                                // and that ends the whole parse.
                                                                tp.Time = new DateTime(
                                                                    1,
                                                                    1,
                                                                    1,
                                                                    int.Parse(m2.Value.Substring(0, 2)),
                                                                    int.Parse(m2.Value.Substring(3, 2)),
                                                                    int.Parse(m2.Value.Substring(6, 2)),
                                                                    int.Parse(m2.Value.Substring(9, 3)));
                                                            } else {
                                                                // Without both matches the point gets the current
                                                                // date and time, unlike the other paths, which keep
                                                                // only a time of day.
                                                                tp.Time = DateTime.Now;
                                                            }
                                                        }
                                                    }
                                                    // Latitude and longitude start at 0.0, so a Position
                                                    // missing either child yields 0.0 for that
                                                    // coordinate. If a coordinate appears twice, the
                                                    // later one is used.
                                                    if(apptrack.Name.ToUpper() == "POSITION" && apptrack.NodeType == XmlNodeType.Element){
                                                        double latitude = 0.0;
                                                        double longitude = 0.0;
                                                        foreach (XmlNode apptp in apptrack.ChildNodes) {
                                                            if(apptp.Name.ToUpper() == "LATITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element){
                                                                if (!ParseDouble(apptp.InnerText, out latitude)) {
                                                                    latitude = 0.0;
                                                                }
                                                            }
                                                            if(apptp.Name.ToUpper() == "LONGITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element){
                                                                if (!ParseDouble(apptp.InnerText, out longitude)) {
                                                                    longitude = 0.0;
                                                                }
                                                            }
                                                        }
                                                        // SetPosition takes longitude first and latitude
                                                        // second, the reverse of how the values are named
                                                        // when read.
                                                        tp.SetPosition(longitude, latitude);
                                                    }
                                                    // Activity point altitude and distance fall back to
                                                    // 0.0 on non-numeric text, so a stored 0.0 can mean
                                                    // either a real zero or unreadable input.
                                                    if(apptrack.Name.ToUpper() == "ALTITUDEMETERS" && apptrack.NodeType == XmlNodeType.Element){
                                                        if (ParseDouble(apptrack.InnerText, out dVal)) {
                                                            tp.AltitudeMeters = dVal;
                                                        } else {
                                                            tp.AltitudeMeters = 0.0;
                                                        }
                                                    }
                                                    if(apptrack.Name.ToUpper() == "DISTANCEMETERS" && apptrack.NodeType == XmlNodeType.Element){
                                                        if (ParseDouble(apptrack.InnerText, out dVal)) {
                                                            tp.DistanceMeters = dVal;
                                                        } else {
                                                            tp.DistanceMeters = 0.0;
                                                        }
                                                    }
                                                    if(apptrack.Name.ToUpper() == "HEARTRATEBPM" && apptrack.NodeType == XmlNodeType.Element){
                                                        try {
                                                            // HeartRateBpm wraps its number in a child element,
                                                            // read through ChildNodes[0]. An empty element gives
                                                            // a null node, the access throws and 0 is stored.
                                                            tp.HeartRateBpm = Convert.ToInt32(apptrack.ChildNodes[0].InnerText);
                                                        } catch {
                                                            tp.HeartRateBpm = 0;
                                                        }
                                                    }
                                                    // This value can be replaced by a cadence inside
                                                    // Extensions. Whichever of the two comes later in
                                                    // the Trackpoint is the one kept.
                                                    if(apptrack.Name.ToUpper() == "CADENCE" && apptrack.NodeType == XmlNodeType.Element){
                                                        try {
                                                            tp.Cadence = Convert.ToInt32(apptrack.InnerText);
                                                        } catch {
                                                            tp.Cadence = 0;
                                                        }
                                                    }
                                                    if(apptrack.Name.ToUpper() == "SENSORSTATE" && apptrack.NodeType == XmlNodeType.Element){
                                                        try {
                                                            // The comparison is exact and case-sensitive. Only
                                                            // Present maps to Present, and present, Absent or
                                                            // any other text maps to Absent.
                                                            switch (apptrack.InnerText) {
                                                                case "Present":
                                                                    tp.SensorState = TrackPoint.sensorStateEnum.Present;
                                                                    break;
                                                                default:
                                                                    tp.SensorState = TrackPoint.sensorStateEnum.Absent;
                                                                    break;
                                                            }
                                                        } catch {
                                                            tp.SensorState = TrackPoint.sensorStateEnum.Absent;
                                                        }
                                                    }
                                                    // Extension data is read two levels down: first
                                                    // Extensions, then a child named
                                                    // ActivityTrackPointExtension, TPX or ns3:TPX in any
                                                    // letter case, then that child's Speed, Watts and
                                                    // cadence elements. The prefix is part of the
                                                    // compared name, so the same elements under any
                                                    // other prefix are skipped.
                                                    if (apptrack.Name.ToUpper() == "EXTENSIONS" && apptrack.NodeType == XmlNodeType.Element) {
                                                        foreach (XmlNode apptrext in apptrack.ChildNodes) {
                                                            if(apptrext.Name.ToUpper() == "ACTIVITYTRACKPOINTEXTENSION" || apptrext.Name.ToUpper() == "NS3:TPX" || apptrext.Name.ToUpper() == "TPX"){
                                                                if(apptrext.NodeType == XmlNodeType.Element){
                                                                    foreach (XmlNode apptext in apptrext.ChildNodes) {
                                                                        // Only the names listed in these tests are compared.
                                                                        // Other extension children, including text nodes
                                                                        // named #text, match none of them and are ignored.
                                                                        if (apptext.Name.ToUpper() == "SPEED" || apptext.Name.ToUpper() == "NS3:SPEED") {
                                                                            if (apptrack.NodeType == XmlNodeType.Element) {
                                                                                if (ParseDouble(apptext.InnerText, out dVal)) {
                                                                                    // The value is multiplied by 3.6, the factor from
                                                                                    // metres per second to kilometres per hour, so 5.0
                                                                                    // becomes 18.0. Non-numeric text gives 0.0.
                                                                                    tp.Speed = (dVal * 3.6);
                                                                                } else {
                                                                                    tp.Speed = 0.0;
                                                                                }
                                                                            }
                                                                        }
                                                                        if (apptext.Name.ToUpper() == "WATTS" || apptext.Name.ToUpper() == "NS3:WATTS") {
                                                                            if (apptrack.NodeType == XmlNodeType.Element) {
                                                                                if (ParseDouble(apptext.InnerText, out dVal)) {
                                                                                    tp.Watts = dVal;
                                                                                } else {
                                                                                    tp.Watts = 0.0;
                                                                                }
                                                                            }
                                                                        }
                                                                        // RunCadence and Cadence are both accepted, with or
                                                                        // without the ns3 prefix. The value overwrites
                                                                        // tp.Cadence, so it replaces a plain Cadence read
                                                                        // earlier in the same Trackpoint.
                                                                        if (apptext.Name.ToUpper() == "RUNCADENCE" || apptext.Name.ToUpper() == "CADENCE" || apptext.Name.ToUpper() == "NS3:RUNCADENCE" || apptext.Name.ToUpper() == "NS3:CADENCE") {
                                                                            if (apptrack.NodeType == XmlNodeType.Element) {
                                                                                try {
                                                                                    tp.Cadence = Convert.ToInt32(apptext.InnerText);
                                                                                } catch {
                                                                                    tp.Cadence = 0;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Every activity Trackpoint is added, even one whose
                                                // children were all missing or unreadable.
                                                track.tracks.Add(tp);
                                            }
                                        }
                                        lap.track.Add(track);
                                    }    
                                }
                                // The lap is appended only after all its children, including
                                // nested tracks, have been read.
                                act.laps.Add(lap);
                            }
                        }
                        //spocitani konce Aktivity
                        double dCellapsedTimeSeconds = 0.0;
                        // The activity's length is the sum of its laps' TotalTimeSeconds, and
                        // unreadable values count as 0.
                        for (int i = 0; i < act.laps.Count; i++) {
                            dCellapsedTimeSeconds += act.laps[i].TotalTimeSeconds;
                        }
                        // The cast truncates before the TimeSpan is built. Laps of 600.7 and 300.6
                        // seconds sum to 901.3, which becomes 901 seconds, or 15 minutes 1 second.
                        act.Lenght = new TimeSpan(0, 0, (int)dCellapsedTimeSeconds);
                        // With no laps, the activity keeps its initial StartTime and gets a zero
                        // length. Otherwise StartTime is the first lap's StartTime in document
                        // order, with its date, even if a later lap starts earlier.
                        if (act.laps.Count > 0) {
                            act.StartTime = act.laps[0].StartTime;
                        }
                        fazes.Add(act);
                    }
                }
                // Courses are collected in a second pass, so every Activity comes before every
                // Course in the returned list, whatever their order in the file.
                elements = doc.GetElementsByTagName("Course");
                if (elements != null) {
                    foreach(XmlNode node in elements){
                        Course cou = new Course();
                        foreach (XmlNode app in node.ChildNodes) {
                            if(app.Name.ToUpper() == "NAME" && app.NodeType == XmlNodeType.Element){
                                try {
                                    cou.Name = app.InnerText;
                                } catch {
                                    cou.Name = "";
                                }
                            }
                            // Course laps are read like activity laps but take no StartTime
                            // attribute, and add begin and end positions, altitudes and intensity.
                            // They hold no track points; course tracks are siblings of the laps
                            // and go into cou.tracks.
                            if(app.Name.ToUpper() == "LAP" && app.NodeType == XmlNodeType.Element){
                                CourseLap lap = new CourseLap();
                                foreach (XmlNode apps in app.ChildNodes) {
                                    if (apps.Name.ToUpper() == "TOTALTIMESECONDS" && apps.NodeType == XmlNodeType.Element) {
                                        if(ParseDouble(apps.InnerText, out dVal)){
                                            lap.TotalTimeSeconds = dVal;
                                        } else {
                                            lap.TotalTimeSeconds = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "DISTANCEMETERS" && apps.NodeType == XmlNodeType.Element){
                                        if(ParseDouble(apps.InnerText, out dVal)){
                                            lap.DistanceMeters = dVal;
                                        } else {
                                            lap.DistanceMeters = 0.0;
                                        }
                                    }
                                    // Begin and end positions are copied into new Position
                                    // objects. A coordinate that is missing or not a number ends
                                    // up as 0.0.
                                    if(apps.Name.ToUpper() == "BEGINPOSITION" && apps.NodeType == XmlNodeType.Element){
                                        double latitude = 0.0;
                                        double longitude = 0.0;
                                        foreach (XmlNode apptp in apps.ChildNodes) {
                                            if (apptp.Name.ToUpper() == "LATITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element) {
                                                if (!ParseDouble(apptp.InnerText, out latitude)) {
                                                    latitude = 0.0;
                                                }
                                            }
                                            if (apptp.Name.ToUpper() == "LONGITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element) {
                                                if (!ParseDouble(apptp.InnerText, out longitude)) {
                                                    longitude = 0.0;
                                                }
                                            }
                                        }
                                        Position pos = new Position();
                                        pos.LatitudeDegress = latitude;
                                        pos.LongitudeDegress = longitude;
                                        lap.SetBeginPosition(pos);
                                    }
                                    if(apps.Name.ToUpper() == "ENDPOSITION" && apps.NodeType == XmlNodeType.Element){
                                        double latitude = 0.0;
                                        double longitude = 0.0;
                                        foreach (XmlNode apptp in apps.ChildNodes) {
                                            if (apptp.Name.ToUpper() == "LATITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element) {
                                                if (!ParseDouble(apptp.InnerText, out latitude)) {
                                                    latitude = 0.0;
                                                }
                                            }
                                            if (apptp.Name.ToUpper() == "LONGITUDEDEGREES" && apptp.NodeType == XmlNodeType.Element) {
                                                if (!ParseDouble(apptp.InnerText, out longitude)) {
                                                    longitude = 0.0;
                                                }
                                            }
                                        }
                                        Position pos = new Position();
                                        pos.LatitudeDegress = latitude;
                                        pos.LongitudeDegress = longitude;
                                        lap.SetEndPosition(pos);
                                    }
                                    // Begin and end altitudes fall back to 0.0 on non-numeric
                                    // text, the same way as lap time and distance.
                                    if(apps.Name.ToUpper() == "BEGINALTITUDEMETERS" && apps.NodeType == XmlNodeType.Element){
                                        if(ParseDouble(apps.InnerText, out dVal)){
                                            lap.BeginAltitudeMeters = dVal;
                                        } else {
                                            lap.BeginAltitudeMeters = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "ENDALTITUDEMETERS" && apps.NodeType == XmlNodeType.Element){
                                        if(ParseDouble(apps.InnerText, out dVal)){
                                            lap.EndAltitudeMeters = dVal;
                                        } else {
                                            lap.EndAltitudeMeters = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "AVERAGEHEARTRATEBPM" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // As with activity laps, the heart-rate number is the
                                            // text of the first child node. A missing child or
                                            // non-integer text leaves 0.
                                            lap.AvgHeartRateBpm = Convert.ToInt32(apps.ChildNodes[0].InnerText);
                                        } catch {
                                            lap.AvgHeartRateBpm = 0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "MAXIMUMHEARTRATEBPM" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            lap.MaxHeartRateBpm = Convert.ToInt32(apps.ChildNodes[0].InnerText);
                                        } catch {
                                            lap.MaxHeartRateBpm = 0;
                                        }
                                    }
                                    // Intensity compares exact, case-sensitive text. Active maps
                                    // to Active, and every other value, including an empty
                                    // element, maps to Resting.
                                    if(apps.Name.ToUpper() == "INTENSITY" && apps.NodeType == XmlNodeType.Element){
                                        try{
                                            switch(apps.InnerText){
                                                case "Active":
                                                    lap.Intensity = CourseLap.intensityEnum.Active;
                                                    break;
                                                default:
                                                    lap.Intensity = CourseLap.intensityEnum.Resting;
                                                    break;
                                            }
                                        } catch{
                                            lap.Intensity = CourseLap.intensityEnum.Resting;
                                            break;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "CADENCE" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // Cadence is limited to the Int16 range, so larger
                                            // values or non-integer text give 0.
                                            lap.AvgCadence = Convert.ToInt16(apps.InnerText);
                                        } catch {
                                            lap.AvgCadence = 0;
                                        }
                                    }
                                }
                                // Every Lap element is appended in document order, even if none of
                                // its children matched.
                                cou.laps.Add(lap);
                            }
                            // A course Track is read directly from the Course element, not from a
                            // lap. Each one adds a TcxTrack to cou.tracks, even if the filter
                            // below drops all its points.
                            if(app.Name.ToUpper() == "TRACK" && app.NodeType == XmlNodeType.Element){
                                TcxTrack track = new TcxTrack();
                                foreach (XmlNode apps in app.ChildNodes) {
                                    if(apps.Name.ToUpper() == "TRACKPOINT" && apps.NodeType == XmlNodeType.Element){
                                        TrackPoint tp = new TrackPoint();
                                        foreach(XmlNode apptp in apps.ChildNodes){
                                            if (apptp.Name.ToUpper() == "TIME" && apptp.NodeType == XmlNodeType.Element) {
                                                try {
                                                    DateTime dt;
                                                    // As in activity tracks, Time keeps only the time of
                                                    // day, and a failed parse leaves it unchanged.
                                                    if (DateTime.TryParse(apptp.InnerText, out dt)) {
                                                        tp.Time = new DateTime(1, 1, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                                                    }
                                                    // While no point has yet been kept, every Time sets
                                                    // track.StartTime, using the full parsed value with
                                                    // its date. A point dropped by the filter below can
                                                    // leave its time there until a later point
                                                    // overwrites it, so the final value normally comes
                                                    // from the first kept point. If TryParse failed, dt
                                                    // is DateTime.MinValue and that value is stored.
                                                    if (track.tracks.Count == 0) {
                                                        track.StartTime = dt;
                                                    }
                                                } catch {
                                                    System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex(@"\d\d\d\d-\d\d-\d\d");
                                                    System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(@"\d\d:\d\d:\d\d.\d\d\d");
                                                    System.Text.RegularExpressions.Match m1 = r1.Match(apptp.InnerText);
                                                    System.Text.RegularExpressions.Match m2 = r2.Match(apptp.InnerText);
                                                    if (m1.Success && m2.Success) {
                                                        tp.Time = new DateTime(
                                                            1,
                                                            1,
                                                            1,
                                                            int.Parse(m2.Value.Substring(0, 2)),
                                                            int.Parse(m2.Value.Substring(3, 2)),
                                                            int.Parse(m2.Value.Substring(6, 2)),
                                                            int.Parse(m2.Value.Substring(9, 3)));
                                                    } else {
                                                        // Without both matches the time becomes the current
                                                        // moment. If no point has been kept yet, that moment
                                                        // also becomes StartTime below.
                                                        tp.Time = DateTime.Now;
                                                    }
                                                    if (track.tracks.Count == 0) {
                                                        // In this fallback StartTime takes the point's Time,
                                                        // which carries the year-1 date when the patterns
                                                        // matched.
                                                        track.StartTime = tp.Time;
                                                    }
                                                }
                                            }
                                            if(apptp.Name.ToUpper() == "POSITION" && apptp.NodeType == XmlNodeType.Element){
                                                double latitude = 0.0;
                                                double longitude = 0.0;
                                                foreach (XmlNode apppos in apptp.ChildNodes) {
                                                    if (apppos.Name.ToUpper() == "LATITUDEDEGREES" && apppos.NodeType == XmlNodeType.Element) {
                                                        if (!ParseDouble(apppos.InnerText, out latitude)) {
                                                            latitude = 0.0;
                                                        }
                                                    }
                                                    if (apppos.Name.ToUpper() == "LONGITUDEDEGREES" && apppos.NodeType == XmlNodeType.Element) {
                                                        if (!ParseDouble(apppos.InnerText, out longitude)) {
                                                            longitude = 0.0;
                                                        }
                                                    }
                                                }
                                                tp.SetPosition(longitude, latitude);
                                            }
                                            // Unlike activity points, unreadable altitude or
                                            // distance leaves the field at its initial value
                                            // instead of assigning 0.0, because the parse is part
                                            // of the condition.
                                            if (apptp.Name.ToUpper() == "ALTITUDEMETERS" && apptp.NodeType == XmlNodeType.Element && ParseDouble(apptp.InnerText, out dHeight)) {
                                                tp.AltitudeMeters = dHeight;
                                            }
                                            if (apptp.Name.ToUpper() == "DISTANCEMETERS" && apptp.NodeType == XmlNodeType.Element && ParseDouble(apptp.InnerText, out dVal)) {
                                                tp.DistanceMeters = dVal;
                                            }
                                            if (apptp.Name.ToUpper() == "HEARTRATEBPM" && apptp.NodeType == XmlNodeType.Element) {
                                                try {
                                                    tp.HeartRateBpm = Convert.ToInt32(apptp.ChildNodes[0].InnerText);
                                                } catch {
                                                    tp.HeartRateBpm = 0;
                                                }
                                            }
                                            if (apptp.Name.ToUpper() == "CADENCE" && apptp.NodeType == XmlNodeType.Element) {
                                                try {
                                                    tp.Cadence = Convert.ToInt32(apptp.InnerText);
                                                } catch {
                                                    tp.Cadence = 0;
                                                }
                                            }
                                            if(apptp.Name.ToUpper() == "SENSORSTATE" && apptp.NodeType == XmlNodeType.Element){
                                                try {
                                                    switch (apptp.InnerText) {
                                                        case "Present":
                                                            tp.SensorState = TrackPoint.sensorStateEnum.Present;
                                                            break;
                                                        default:
                                                            tp.SensorState = TrackPoint.sensorStateEnum.Absent;
                                                            break;
                                                    }
                                                } catch {
                                                    tp.SensorState = TrackPoint.sensorStateEnum.Absent;
                                                }
                                            }
                                            if (apptp.Name.ToUpper() == "EXTENSIONS" && apptp.NodeType == XmlNodeType.Element) {
                                                // Course extensions are searched at the same level
                                                // as activity extensions: the points are looked
                                                // for in the children of Extensions.
                                                foreach (XmlNode appparent in new XmlNode[] { apptp }) {
                                                    foreach (XmlNode appchild in appparent.ChildNodes) {
                                                        if (appchild.Name.ToUpper() == "ACTIVITYTRACKPOINTEXTENSION" || appchild.Name.ToUpper() == "NS3:TPX" || appchild.Name.ToUpper() == "TPX") {
                                                            if (appchild.NodeType == XmlNodeType.Element) {
                                                                foreach (XmlNode apptr in appchild.ChildNodes) {
                                                                    if (apptr.Name.ToUpper() == "SPEED" || apptr.Name.ToUpper() =="NS3:SPEED") {
                                                                        if (apptp.NodeType == XmlNodeType.Element) {
                                                                            if (ParseDouble(apptr.InnerText, out dVal)) {
                                                                                tp.Speed = (dVal * 3.6);
                                                                            } else {
                                                                                tp.Speed = 0.0;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (apptr.Name.ToUpper() == "WATTS" || apptr.Name.ToUpper() == "NS3:WATTS") {
                                                                        if (apptp.NodeType == XmlNodeType.Element) {
                                                                            if (ParseDouble(apptr.InnerText, out dVal)) {
                                                                                tp.Watts = dVal;
                                                                            } else {
                                                                                tp.Watts = 0.0;
                                                                            }
                                                                        }
                                                                    }
                                                                    // The cadence rule matches the activity branch:
                                                                    // whichever of the plain Cadence child and the
                                                                    // extension cadence comes later in the Trackpoint is
                                                                    // kept.
                                                                    if (apptr.Name.ToUpper() == "RUNCADENCE" || apptr.Name.ToUpper() == "CADENCE" || apptr.Name.ToUpper() == "NS3:RUNCADENCE" || apptr.Name.ToUpper() == "NS3:CADENCE") {
                                                                        if (apptp.NodeType == XmlNodeType.Element) {
                                                                            try {
                                                                                tp.Cadence = Convert.ToInt32(apptr.InnerText);
                                                                            } catch {
                                                                                tp.Cadence = 0;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            
                                        }
                                        // Course points whose position, altitude, distance,
                                        // cadence, heart rate and speed are all zero are dropped.
                                        if (tp.GetPosition().LatitudeDegress != 0.0 || tp.GetPosition().LongitudeDegress != 0.0 || tp.AltitudeMeters != 0.0 || tp.DistanceMeters != 0.0 || tp.Cadence != 0 || tp.HeartRateBpm != 0 || tp.Speed != 0.0) {
                                            // A point that carries only Time, Watts or SensorState
                                            // fails the test above and is not added. It may still
                                            // have set track.StartTime, because Time was read
                                            // first.
                                            track.tracks.Add(tp);
                                        }
                                    }
                                }
                                cou.tracks.Add(track);
                            }
                            if(app.Name.ToUpper() == "NOTES" && app.NodeType == XmlNodeType.Element){
                                cou.Notes = app.InnerText;
                            }
                            // Each CoursePoint element becomes one CoursePoint appended to
                            // cou.coursepoints. Fields with no matching child keep their initial
                            // values.
                            if(app.Name.ToUpper() == "COURSEPOINT" && app.NodeType == XmlNodeType.Element){
                                CoursePoint cp = new CoursePoint();
                                foreach (XmlNode apps in app.ChildNodes) {
                                    if (apps.Name.ToUpper() == "NAME" && apps.NodeType == XmlNodeType.Element) {
                                        cp.Name = apps.InnerText;
                                    }
                                    if(apps.Name.ToUpper() == "TIME" && apps.NodeType == XmlNodeType.Element){
                                        DateTime dt;
                                        if (DateTime.TryParse(apps.InnerText, out dt)) {
                                            // Like track points, course points keep only the time
                                            // of day, and unparseable text leaves Time as it was.
                                            cp.Time = new DateTime(1, 1, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "POSITION" && apps.NodeType == XmlNodeType.Element){
                                        double latitude = 0.0;
                                        double longitude = 0.0;
                                        foreach (XmlNode apppos in apps.ChildNodes) {
                                            try {
                                                if (apppos.Name.ToUpper() == "LATITUDEDEGREES" && apppos.NodeType == XmlNodeType.Element) {
                                                    if (!ParseDouble(apppos.InnerText, out latitude)) {
                                                        latitude = 0.0;
                                                    }
                                                }
                                            } catch {
                                                latitude = 0.0;
                                            }
                                            try {
                                                if (apppos.Name.ToUpper() == "LONGITUDEDEGREES" && apppos.NodeType == XmlNodeType.Element) {
                                                    if (!ParseDouble(apppos.InnerText, out longitude)) {
                                                        longitude = 0.0;
                                                    }
                                                }
                                            } catch {
                                                longitude = 0.0;
                                            }
                                        }
                                        // SetPosition again takes longitude before latitude.
                                        cp.SetPosition(longitude, latitude);
                                    }
                                    if(apps.Name.ToUpper() == "ALTITUDEMETERS" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // A non-numeric altitude leaves AltitudeMeters
                                            // unchanged. The catch assigns 0.0 only if the parse
                                            // itself throws.
                                            if(ParseDouble(apps.InnerText, out dHeight)){
                                                cp.AltitudeMeters = dHeight;
                                            }
                                        } catch {
                                            cp.AltitudeMeters = 0.0;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "POINTTYPE" && apps.NodeType == XmlNodeType.Element){
                                        try {
                                            // SetPointType interprets the text. If it throws, the
                                            // point is given the Generic type.
                                            cp.SetPointType(apps.InnerText);
                                        } catch {
                                            cp.PointType = CoursePoint.CoursePointType.Generic;
                                        }
                                    }
                                    if(apps.Name.ToUpper() == "NOTES" && apps.NodeType == XmlNodeType.Element){
                                        cp.Notes = apps.InnerText;
                                    }
                                }
                                cou.coursepoints.Add(cp);
                            }
                            if(app.Name.ToUpper() == "CREATOR" && app.NodeType == XmlNodeType.Element){
                                // Author is the text of Creator's first child node. A Creator
                                // without children gives a null node, the access throws, and the
                                // parse fails.
                                cou.Author = app.ChildNodes[0].InnerText;
                            }
                        }
                        //SPOCITANI KONCE COURSE
                        double dCellapsedTimeSeconds = 0.0;
                        // Course length and start are derived exactly as for activities: the
                        // summed lap seconds, truncated to whole seconds.
                        for (int i = 0; i < cou.laps.Count; i++) {
                            dCellapsedTimeSeconds += cou.laps[i].TotalTimeSeconds;
                        }
                        cou.Lenght = new TimeSpan(0, 0, (int)dCellapsedTimeSeconds);
                        if (cou.laps.Count > 0) {
                            // Course laps get no StartTime from this parser, so this copies
                            // whatever StartTime a new CourseLap holds, not a time read from the
                            // file.
                            cou.StartTime = cou.laps[0].StartTime;
                        }
                        fazes.Add(cou);
                    }
                }
                return fazes;
            } catch {
                // Every failure that reaches here, from a missing attribute to an out-of-range
                // time, is replaced by one Exception with the GarminResources.ErrorDuringParsing
                // message. The original exception is not attached, and no partial list is
                // returned.
                throw new Exception(GarminResources.ErrorDuringParsing);
            }
        }
        /// <summary>
        /// Commas are first turned into dots and the text is parsed with the invariant culture, so
        /// both 12,5 and 12.5 give 12.5. NumberStyles.Number allows surrounding white space, a sign
        /// and a decimal point, but no exponent, so 1e3 fails this first step.
        /// </summary>
        protected bool ParseDouble(string value, out double dRet) {
            value = value.Replace(",", ".");
            if (!double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dRet)) {
                // The second attempt turns dots into commas and parses with the current culture
                // and the default Float and AllowThousands styles. These styles accept an
                // exponent, so 1e3 gives 1000 here. The result of this attempt is returned as is,
                // and on failure dRet is 0.
                value = value.Replace(".", ",");
                return double.TryParse(value, out dRet);
            }
            return true;
        }
    }
}
