/*
 * Smooths the altitude profile of a Track and reports slope and climb statistics for the result.
 * Three median filters walk the points in windows, sized by point count or by distance, and take
 * the middle altitude of each window (the lower of the two middle ones when the count is even).
 * They either keep only the window ends or refit every point toward that median. OptimalizeAuto
 * resamples altitude on an even distance grid, limits the grade between grid points and maps the
 * grid back onto the original distances, while BezierOptimalize replaces each distance segment
 * with a Bézier curve. Statistics come back through out parameters, and CheckAndFixBeginOfRoute
 * fills a zero-altitude start in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Data.Track {
    public static class SmoothTool {
        public const double MAXIMUM_ALLOWED_SLOPE = 25;

        private const int AVG_FILTER_WIN_SIZE = 5;

        /// <summary>
        /// Median filter over fixed windows of nNumPoints points, with consecutive windows sharing
        /// their boundary point. Returns a new Track, or null when the track is null or empty or
        /// when any step throws; in those cases every statistic is 0.
        /// </summary>
        public static Track MedianByNumberPoints(int nNumPoints, Track track, bool bDeletePoints, out double dMaxSlope, out double dMinSlope,
            out double dAvgSlope, out double dTotalAsc, out double dTotalDesc) {
            try {
                // Every out parameter is assigned before the first early return, as C# requires
                // for the null paths below.
                dTotalAsc = 0;
                dTotalDesc = 0;
                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;
                double dAvgSlope_sum = 0;
                int pos = 0;
                int j = 0;
                AltitudePoint pt = null;
                List<AltitudePoint> aPts = new List<AltitudePoint>();

                if (track == null)
                    return null;

                List<AltitudePoint> tr = track.AltitudePoints;
                double maxSlope = Double.MinValue,
                    minSlope = Double.MaxValue,
                    dZp = 0, dZn = 0;

                if (tr == null)
                    return null;
                if (tr.Count == 0)
                    return null;

                // Skips leading points whose latitude or longitude is exactly 0. If every point is
                // skipped, j equals tr.Count, the indexer below throws and the catch returns null.
                bool flag = true;
                int ii = 0;
                while (flag) {
                    if (j < tr.Count) {
                        if (tr[j].Latitude == 0 || tr[j].Longitude == 0) {
                            j++;
                            ii++;
                        } else {
                            flag = false;
                        }
                    } else {
                        flag = false;
                    }
                }

                // The first usable point is copied unchanged and becomes the anchor from which the
                // first window's slope is measured.
                pt = new AltitudePoint();
                pt.Altitude = tr[j].Altitude;
                pt.Distance = tr[j].Distance;
                pt.Longitude = tr[j].Longitude;
                pt.Latitude = tr[j].Latitude;
                pt.AltitudeLocked = true;
                aPts.Add(pt);
                flag = true;
                double startZ = 0, endZ = 0, tmpZ = 0, slope = 0, dist = 0, size = nNumPoints;
                while (flag) {
                    //// altitude
                    if (tr.Count > j + nNumPoints) {
                        size = nNumPoints;
                    } else {
                        size = tr.Count - j;
                        flag = false;
                    }

                    // The median pool holds the size - 1 altitudes after the window start, because
                    // that start point already belongs to the previous output. A window of size 1
                    // leaves the pool empty, the median index becomes -1 and the method ends in
                    // the catch.
                    double[] data = new double[(int)size - 1];
                    int i = 0;
                    endZ = 0;
                    for (int index = j + 1; index < j + (int)size; index++) {
                        data[i++] = tr[index].Altitude;
                    }
                    Array.Sort(data);
                    // Odd counts take the exact middle value and even counts the lower of the two
                    // middle values: 5 sorted values give index 2, and 4 values give index 1.
                    if (((int)size - 1) % 2 == 1) {
                        endZ = data[(int)(size - 1 + 1) / 2 - 1];
                    } else {
                        endZ = data[(int)(size - 1) / 2 - 1];
                    }

                    // With bDeletePoints, each window collapses to a single point at its last raw
                    // position carrying the median altitude. The output then holds the anchor plus
                    // one point per window.
                    if (bDeletePoints) {
                        pt = new AltitudePoint();
                        pt.Altitude = endZ;
                        pt.Distance = tr[j + (int)size - 1].Distance;
                        pt.Longitude = tr[j + (int)size - 1].Longitude;
                        pt.Latitude = tr[j + (int)size - 1].Latitude;
                        pt.AltitudeLocked = true;
                        aPts.Add(pt);

                        // Ascent sums positive steps into dZp and descent sums negative steps into
                        // dZn, so the reported total descent is zero or negative.
                        tmpZ = aPts[pos + 1].Altitude - aPts[pos].Altitude;
                        if (tmpZ > 0)
                            dZp += tmpZ;
                        else
                            dZn += tmpZ;

                        slope = Utils.GetSlopeValue(aPts[pos].Distance, aPts[pos + 1].Distance, aPts[pos].Altitude, aPts[pos + 1].Altitude);
                        // The first window seeds min and max. Every window adds slope times
                        // segment length to the weighted sum.
                        if (pos == 0) {
                            minSlope = slope;
                            maxSlope = slope;
                            dAvgSlope_sum += slope * (aPts[pos + 1].Distance - aPts[pos].Distance);
                        } else {
                            minSlope = minSlope > slope ? slope : minSlope;
                            maxSlope = maxSlope < slope ? slope : maxSlope;
                            dAvgSlope_sum += slope * (aPts[pos + 1].Distance - aPts[pos].Distance);
                        }

                        pos++;
                        j += (int)size - 1;
                    } else {
                        // Without bDeletePoints every raw point is kept. The window slope runs
                        // from the anchor's smoothed altitude to the median endZ. Each point's
                        // altitude comes from Utils.GetAltitudeValue_baseOnSlope, fed its own and
                        // previous distance, the window length, both window-end altitudes and the
                        // previous output altitude. aPts[pos + k] therefore always matches tr[j +
                        // k].
                        slope = Utils.GetSlopeValue(tr[j].Distance, tr[j + (int)size - 1].Distance, aPts[pos].Altitude, endZ);
                        startZ = tr[j].Altitude;
                        dist = tr[j + (int)size - 1].Distance - tr[j].Distance;
                        i = 1;
                        for (; i < size; i++) {
                            pt = new AltitudePoint();
                            pt.Altitude = Utils.GetAltitudeValue_baseOnSlope(tr[j + i - 1].Distance, tr[j + i].Distance,
                                dist, aPts[pos].Altitude, endZ, aPts[pos + i - 1].Altitude);
                            pt.Distance = tr[j + i].Distance;

                            pt.Longitude = tr[j + i].Longitude;
                            pt.Latitude = tr[j + i].Latitude;
                            pt.AltitudeLocked = true;
                            aPts.Add(pt);
                        }

                        // Climb here is measured from the raw altitude tr[j].Altitude to the
                        // median, not from the smoothed anchor used for the slope.
                        if (endZ - startZ > 0)
                            dZp += endZ - startZ;
                        else
                            dZn += endZ - startZ;
                        if (pos == 0) {
                            minSlope = slope;
                            maxSlope = slope;
                            dAvgSlope_sum += slope * dist;
                        } else {
                            minSlope = minSlope > slope ? slope : minSlope;
                            maxSlope = maxSlope < slope ? slope : maxSlope;
                            dAvgSlope_sum += slope * dist;
                        }

                        // Both cursors move to the window's last point, which starts the next
                        // window; pos moves by exactly the number of points just added.
                        pos += (int)size - 1;
                        j += (int)size - 1;
                    }
                }

                // The distance-weighted slope sum is divided by the last output point's distance.
                // For example, slope 2 over 100 and slope 4 over 300 sum to 1400, and a final
                // distance of 400 gives an average of 3.5.
                dAvgSlope = dAvgSlope_sum / aPts[aPts.Count - 1].Distance;
                dTotalAsc = dZp;
                dTotalDesc = dZn;
                dMaxSlope = maxSlope;
                dMinSlope = minSlope;

                Track opt = new Track(aPts);
                return opt;
            } catch {
                dTotalAsc = 0;
                dTotalDesc = 0;

                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;

                return null;
            }
        }

        /// <summary>
        /// Same median filter as MedianByNumberPoints, except that each window extends until a
        /// point lies at least dDistance beyond its start, so window sizes follow the point
        /// spacing. Averages, climb totals and failure handling match that method.
        /// </summary>
        public static Track MedianByDistance(double dDistance, Track track, bool bDeletePoints, out double dMaxSlope, out double dMinSlope,
            out double dAvgSlope, out double dTotalAsc, out double dTotalDesc) {
            try {
                dTotalAsc = 0;
                dTotalDesc = 0;
                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;
                int pos = 0;
                int j = 0;
                AltitudePoint pt = null;
                List<AltitudePoint> aPts = new List<AltitudePoint>();

                if (track == null)
                    return null;

                List<AltitudePoint> tr = track.AltitudePoints;
                double maxSlope = Double.MinValue,
                    minSlope = Double.MaxValue,
                    dZp = 0, dZn = 0;

                if (tr == null)
                    return null;
                if (tr.Count == 0)
                    return null;

                bool flag = true;
                int ii = 0;
                while (flag) {
                    if (j < tr.Count) {
                        if (tr[j].Latitude == 0 || tr[j].Longitude == 0) {
                            j++;
                            ii++;
                        } else {
                            flag = false;
                        }
                    } else {
                        flag = false;
                    }
                }

                pt = new AltitudePoint();
                pt.Altitude = tr[j].Altitude;
                pt.Distance = tr[j].Distance;
                pt.Longitude = tr[j].Longitude;
                pt.Latitude = tr[j].Latitude;
                pt.AltitudeLocked = true;
                aPts.Add(pt);
                flag = true;
                double startZ = 0, endZ = 0, tmpZ = 0, slope = 0, distBegin = 0, distEnd = 0, avgSlope = 0;
                int size = 0;

                int l;
                while (flag) {
                    // l stops at the first point at least dDistance past tr[j]; that point is
                    // excluded, so the window is tr[j..l-1]. With dDistance 100 and distances 0,
                    // 40, 80, 120, 160, the first window is 0-80 (l = 3). The next window starts
                    // at 80 and runs to the end, because no point reaches 180.
                    distBegin = tr[j].Distance;
                    for (l = j + 1; l < tr.Count; l++) {
                        if (tr[l].Distance - distBegin >= dDistance)
                            break;
                    }

                    //// altitude
                    if (l < tr.Count) {
                        size = l - j;
                    } else {
                        size = tr.Count - j;
                        flag = false;
                    }

                    // Windows of two or more points are filtered as in MedianByNumberPoints, with
                    // the same two modes, median index and cursor steps.
                    if (size > 1) {
                        double[] data = new double[size - 1];
                        int i = 0;
                        endZ = 0;
                        for (int index = j + 1; index < j + size; index++) {
                            data[i++] = tr[index].Altitude;
                        }
                        Array.Sort(data);
                        if (((int)size - 1) % 2 == 1) {
                            endZ = data[(int)(size - 1 + 1) / 2 - 1];
                        } else {
                            endZ = data[(int)(size - 1) / 2 - 1];
                        }

                        if (bDeletePoints) {
                            pt = new AltitudePoint();
                            pt.Altitude = endZ;
                            pt.Distance = tr[j + (int)size - 1].Distance;
                            pt.Longitude = tr[j + (int)size - 1].Longitude;
                            pt.Latitude = tr[j + (int)size - 1].Latitude;
                            pt.AltitudeLocked = true;
                            aPts.Add(pt);

                            tmpZ = aPts[pos + 1].Altitude - aPts[pos].Altitude;
                            if (tmpZ > 0)
                                dZp += tmpZ;
                            else
                                dZn += tmpZ;

                            slope = Utils.GetSlopeValue(aPts[pos].Distance, aPts[pos + 1].Distance, aPts[pos].Altitude, aPts[pos + 1].Altitude);
                            if (pos == 0) {
                                minSlope = slope;
                                maxSlope = slope;
                                avgSlope += slope * (aPts[pos + 1].Distance - aPts[pos].Distance);
                            } else {
                                minSlope = minSlope > slope ? slope : minSlope;
                                maxSlope = maxSlope < slope ? slope : maxSlope;
                                avgSlope += slope * (aPts[pos + 1].Distance - aPts[pos].Distance);
                            }

                            pos++;
                            j += (int)size - 1;
                        } else {
                            slope = Utils.GetSlopeValue(tr[j].Distance, tr[j + (int)size - 1].Distance, aPts[pos].Altitude, endZ);
                            startZ = tr[j].Altitude;
                            distEnd = tr[j + (int)size - 1].Distance - tr[j].Distance;
                            i = 1;
                            for (; i < size; i++) {
                                pt = new AltitudePoint();
                                pt.Altitude = Utils.GetAltitudeValue_baseOnSlope(tr[j + i - 1].Distance, tr[j + i].Distance,
                                    distEnd, aPts[pos].Altitude, endZ, aPts[pos + i - 1].Altitude);
                                pt.Distance = tr[j + i].Distance;
                                pt.Longitude = tr[j + i].Longitude;
                                pt.Latitude = tr[j + i].Latitude;
                                pt.AltitudeLocked = true;
                                aPts.Add(pt);
                            }

                            if (endZ - startZ > 0)
                                dZp += endZ - startZ;
                            else
                                dZn += endZ - startZ;
                            if (pos == 0) {
                                minSlope = slope;
                                maxSlope = slope;
                                avgSlope += slope * distEnd;
                            } else {
                                minSlope = minSlope > slope ? slope : minSlope;
                                maxSlope = maxSlope < slope ? slope : maxSlope;
                                avgSlope += slope * distEnd;
                            }

                            pos += (int)size - 1;
                            j += (int)size - 1;
                        }
                    } else if (size > 0) {
                        if (flag) {
                            j++;
                            pos++;
                            pt = new AltitudePoint();
                            pt.Altitude = tr[j].Altitude;
                            pt.Distance = tr[j].Distance;
                            pt.Longitude = tr[j].Longitude;
                            pt.Latitude = tr[j].Latitude;
                            pt.AltitudeLocked = true;
                            aPts.Add(pt);
                            tmpZ = aPts[pos].Altitude - aPts[pos - 1].Altitude;
                            if (tmpZ > 0)
                                dZp += tmpZ;
                            else
                                dZn += tmpZ;
                            slope = Utils.GetSlopeValue(aPts[pos - 1].Distance, aPts[pos].Distance, aPts[pos - 1].Altitude, aPts[pos].Altitude);
                            // minSlope and maxSlope start at opposite extremes, so this step
                            // updates them correctly even when it is the first segment.
                            minSlope = minSlope > slope ? slope : minSlope;
                            maxSlope = maxSlope < slope ? slope : maxSlope;
                            avgSlope += slope * (aPts[pos].Distance - aPts[pos - 1].Distance);
                        }
                    }
                }

                dTotalAsc = dZp;
                dTotalDesc = dZn;
                dMaxSlope = maxSlope;
                dMinSlope = minSlope;
                // Distance-weighted mean slope, computed as in MedianByNumberPoints.
                dAvgSlope = avgSlope / aPts[aPts.Count - 1].Distance;

                Track opt = new Track(aPts);
                return opt;
            } catch (Exception) {
                dTotalAsc = 0;
                dTotalDesc = 0;

                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;

                return null;
            }
        }

        /// <summary>
        /// Variant of MedianByDistance that differs in two ways. The average slope is a running
        /// pairwise mean instead of a distance-weighted one, and min, max and average are seeded by
        /// the first segment of either kind.
        /// </summary>
        public static Track MedianByDistanceWithCurving(double dDistance, Track track, bool bDeletePoints, out double dMaxSlope, out double dMinSlope,
            out double dAvgSlope, out double dTotalAsc, out double dTotalDesc) {
            try {
                dTotalAsc = 0;
                dTotalDesc = 0;
                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;
                int pos = 0;
                int j = 0;
                AltitudePoint pt = null;
                List<AltitudePoint> aPts = new List<AltitudePoint>();

                if (track == null)
                    return null;

                List<AltitudePoint> tr = track.AltitudePoints;
                double maxSlope = 0,
                    minSlope = 0,
                    avgSlope = 0.0,
                    dZp = 0, dZn = 0;

                if (tr == null)
                    return null;
                if (tr.Count == 0)
                    return null;

                bool flag = true;
                int ii = 0;
                while (flag) {
                    if (j < tr.Count) {
                        if (tr[j].Latitude == 0 || tr[j].Longitude == 0) {
                            j++;
                            ii++;
                        } else {
                            flag = false;
                        }
                    } else {
                        flag = false;
                    }
                }

                pt = new AltitudePoint();
                pt.Altitude = tr[j].Altitude;
                pt.Distance = tr[j].Distance;
                pt.Longitude = tr[j].Longitude;
                pt.Latitude = tr[j].Latitude;
                pt.AltitudeLocked = true;
                aPts.Add(pt);
                flag = true;
                double startZ = 0, endZ = 0, tmpZ = 0, slope = 0, distBegin = 0, distEnd = 0;
                int size = 0;

                int l;
                while (flag) {
                    distBegin = tr[j].Distance;
                    for (l = j + 1; l < tr.Count; l++) {
                        if (tr[l].Distance - distBegin >= dDistance)
                            break;
                    }

                    //// altitude
                    if (l < tr.Count) {
                        size = l - j;
                    } else {
                        size = tr.Count - j;
                        flag = false;
                    }

                    if (size > 1) {
                        double[] data = new double[size - 1];
                        int i = 0;
                        endZ = 0;
                        for (int index = j + 1; index < j + size; index++) {
                            data[i++] = tr[index].Altitude;
                        }
                        Array.Sort(data);
                        if (((int)size - 1) % 2 == 1) {
                            endZ = data[(int)(size - 1 + 1) / 2 - 1];
                        } else {
                            endZ = data[(int)(size - 1) / 2 - 1];
                        }

                        if (bDeletePoints) {
                            pt = new AltitudePoint();
                            pt.Altitude = endZ;
                            pt.Distance = tr[j + (int)size - 1].Distance;
                            pt.Longitude = tr[j + (int)size - 1].Longitude;
                            pt.Latitude = tr[j + (int)size - 1].Latitude;
                            pt.AltitudeLocked = true;
                            aPts.Add(pt);

                            tmpZ = aPts[pos + 1].Altitude - aPts[pos].Altitude;
                            if (tmpZ > 0)
                                dZp += tmpZ;
                            else
                                dZn += tmpZ;

                            slope = Utils.GetSlopeValue(aPts[pos].Distance, aPts[pos + 1].Distance, aPts[pos].Altitude, aPts[pos + 1].Altitude);
                            if (pos == 0) {
                                minSlope = slope;
                                maxSlope = slope;
                                avgSlope = slope;
                            } else {
                                minSlope = minSlope > slope ? slope : minSlope;
                                maxSlope = maxSlope < slope ? slope : maxSlope;
                                // Each new slope takes half the weight of the average, so later
                                // windows dominate: slopes 2, 4 and 6 give 2, then 3, then 4.5.
                                avgSlope = (avgSlope + slope) / 2.0;
                            }
                            pos++;
                            j += (int)size - 1;
                        } else {
                            slope = Utils.GetSlopeValue(tr[j].Distance, tr[j + (int)size - 1].Distance, aPts[pos].Altitude, endZ);
                            startZ = tr[j].Altitude;
                            distEnd = tr[j + (int)size - 1].Distance - tr[j].Distance;
                            i = 1;
                            for (; i < size; i++) {
                                pt = new AltitudePoint();
                                pt.Altitude = Utils.GetAltitudeValue_baseOnSlope(tr[j + i - 1].Distance, tr[j + i].Distance,
                                    distEnd, aPts[pos].Altitude, endZ, aPts[pos + i - 1].Altitude);
                                pt.Distance = tr[j + i].Distance;
                                pt.Longitude = tr[j + i].Longitude;
                                pt.Latitude = tr[j + i].Latitude;
                                pt.AltitudeLocked = true;
                                aPts.Add(pt);
                            }

                            if (endZ - startZ > 0)
                                dZp += endZ - startZ;
                            else
                                dZn += endZ - startZ;
                            if (pos == 0) {
                                minSlope = slope;
                                maxSlope = slope;
                                avgSlope = slope;
                            } else {
                                minSlope = minSlope > slope ? slope : minSlope;
                                maxSlope = maxSlope < slope ? slope : maxSlope;
                                avgSlope = (avgSlope + slope) / 2.0;
                            }
                            pos += (int)size - 1;
                            j += (int)size - 1;
                        }
                    } else if (size > 0) {
                        if (flag) {
                            j++;
                            pos++;
                            pt = new AltitudePoint();
                            pt.Altitude = tr[j].Altitude;
                            pt.Distance = tr[j].Distance;
                            pt.Longitude = tr[j].Longitude;
                            pt.Latitude = tr[j].Latitude;
                            pt.AltitudeLocked = true;
                            aPts.Add(pt);
                            tmpZ = aPts[pos].Altitude - aPts[pos - 1].Altitude;
                            if (tmpZ > 0)
                                dZp += tmpZ;
                            else
                                dZn += tmpZ;
                            slope = Utils.GetSlopeValue(aPts[pos - 1].Distance, aPts[pos].Distance, aPts[pos - 1].Altitude, aPts[pos].Altitude);
                            // After the increment, pos is 1 only for the first output segment, so
                            // a single-point first step seeds the statistics as pos == 0 does
                            // above.
                            if (pos == 1) {
                                minSlope = slope;
                                maxSlope = slope;
                                avgSlope = slope;
                            } else {
                                minSlope = minSlope > slope ? slope : minSlope;
                                maxSlope = maxSlope < slope ? slope : maxSlope;
                                avgSlope = (avgSlope + slope) / 2.0;
                            }
                        }
                    }
                }

                dTotalAsc = dZp;
                dTotalDesc = dZn;
                dMaxSlope = maxSlope;
                dMinSlope = minSlope;
                // The running mean is returned as is, without dividing by track distance.
                dAvgSlope = avgSlope;

                Track opt = new Track(aPts);
                return opt;
            } catch (Exception) {
                dTotalAsc = 0;
                dTotalDesc = 0;

                dMaxSlope = 0;
                dMinSlope = 0;
                dAvgSlope = 0;

                return null;
            }
        }

        /// <summary>
        /// Use default grade and interpolation size values.
        /// </summary>
        /// <param name="track">Track to smooth.</param>
        /// <param name="dMaxSlope"></param>
        /// <param name="dMinSlope"></param>
        /// <param name="dAvgSlope"></param>
        /// <param name="dTotalAsc"></param>
        /// <param name="dTotalDesc"></param>
        /// <returns></returns>
        public static Track OptimalizeAuto(Track track, out double dMaxSlope, out double dMinSlope,
            out double dAvgSlope, out double dTotalAsc, out double dTotalDesc) {
            return OptimalizeAuto(track, 0.25, 50, out dMaxSlope, out dMinSlope,
            out dAvgSlope, out dTotalAsc, out dTotalDesc);
        }
        
        /// <summary>
        /// Linear interpolates elevation given a certain maximum allowed grade over a given distance (interpolationSize). 
        /// </summary>
        /// <param name="track"></param>
        /// <param name="maxGrade"></param>
        /// <param name="interpolationSize"></param>
        /// <param name="dMaxSlope"></param>
        /// <param name="dMinSlope"></param>
        /// <param name="dAvgSlope"></param>
        /// <param name="dTotalAsc"></param>
        /// <param name="dTotalDesc"></param>
        /// <returns></returns>
        public static Track OptimalizeAuto(Track track, double maxGrade, int interpolationSize, out double dMaxSlope, out double dMinSlope,
            out double dAvgSlope, out double dTotalAsc, out double dTotalDesc) {
            // Works in three passes. First, altitude is interpolated onto grid points every
            // interpolationSize of distance. Second, grid points whose grade from the last
            // accepted point exceeds maxGrade are straightened. Third, each original point's
            // altitude is read back off that grid. The copied points get the new altitudes and are
            // returned in a new Track.
            double intSize = interpolationSize;
            List<AltitudePoint> aPts = new List<AltitudePoint>();

            // Only the first of consecutive points with equal distance is kept, so no
            // interpolation below divides by a zero distance step.
            foreach (AltitudePoint p in track.AltitudePoints) {
                if (aPts.Count == 0 || p.Distance != aPts[aPts.Count - 1].Distance) {
                    aPts.Add(((AltitudePoint)p.Clone()));
                }
            }

            // One grid point per interpolationSize from 0, plus two, so the grid reaches past the
            // last distance. A last distance of 1030 with size 50 gives 22 points from 0 to 1050,
            // and every original point then has grid points on both sides.
            int pointCount = (int)(aPts[aPts.Count - 1].Distance / intSize) + 2;
            PointF[] points = new PointF[pointCount]; // Add points at begin and end.
            int pos = 0;

            double lastGpsDist = 0;
            double altFirstPoint = aPts[0].Altitude;
            double alt2;

            #region Generate points
            for (int i = 0; i < pointCount; i++) {
                double dist = intSize * i;

                // Advances past every original point at or before the grid distance and remembers
                // the last one passed as the left end of the interpolation. At dist 0 with a first
                // point beyond 0, the loop is skipped and alpha is 0, so the grid starts at the
                // first altitude.
                while (aPts[pos].Distance <= dist) {
                    altFirstPoint = aPts[pos].Altitude;
                    lastGpsDist = aPts[pos].Distance;
                    pos++;
                    // When no original point lies beyond this grid distance, the remaining grid
                    // points are extrapolated along the line through the last two points, which
                    // needs at least two kept points; the outer loop then stops too.
                    if (pos == aPts.Count) {
                        //If this is last known point then calc linearly from last but one known to last known point.
                        double slope = (aPts[aPts.Count - 2].Altitude - aPts[aPts.Count - 1].Altitude) / (aPts[aPts.Count - 2].Distance - aPts[aPts.Count - 1].Distance);
                        for (int k = i; k < pointCount; k++) {
                            double deltaAlt = (intSize * k - aPts[aPts.Count - 1].Distance) * slope;
                            points[k].X = (float)(intSize * k);
                            points[k].Y = (float)(aPts[aPts.Count - 1].Altitude + deltaAlt);
                        }
                        break;
                    }
                }
                if (pos == aPts.Count) {
                    break;
                }
                // Linear interpolation between the last passed point and the next one: a passed
                // point (100, 200), a next point (150, 210) and grid distance 120 give alpha 0.4
                // and altitude 204.
                double alpha = (dist - lastGpsDist) / (aPts[pos].Distance - lastGpsDist);
                alt2 = altFirstPoint + alpha * (aPts[pos].Altitude - altFirstPoint);
                points[i].X = (float)dist;
                points[i].Y = (float)alt2;
            }
            #endregion Generate points

            #region Keep grade restriction
            int firstPoint = 0;

            // firstPoint is the last accepted grid point. A point is accepted once its grade from
            // firstPoint is within |maxGrade|, and the points skipped in between are laid on the
            // straight line to it. With spacing 50, maxGrade 0.25 and altitudes 100, 120, 105, the
            // 120 point is skipped (grade 0.4), 105 passes (0.05) and the skipped point becomes
            // 102.5. Points after the last acceptance stay unchanged.
            for (int i = 1; i < points.Length; i++) {
                double grade = (points[i].Y - points[firstPoint].Y) / (points[i].X - points[firstPoint].X);
                //Check grade.
                if (!(Math.Abs(grade) > Math.Abs(maxGrade))) {
                    // Interpolate linearly over the points skipped because of too steep grade.
                    for (int j = firstPoint + 1; j < i; j++) {
                        points[j].Y = (float)(points[firstPoint].Y + ((double)(j - firstPoint) / (double)(i - firstPoint) * (points[i].Y - points[firstPoint].Y)));
                    }
                    firstPoint = i;
                }
            }
            #endregion Keep gradde restrictions

            #region Match original values on Y axis

            // Max and min start at opposite extremes so the first measured segment sets both.
            dMaxSlope = Double.MinValue;
            dMinSlope = Double.MaxValue;
            dTotalAsc = dTotalDesc = 0;

            int j1;
            double dY1, dY2, dX1, dX2, alt, prevDis = 0, prevAlt = 0, grad, avg_sum = 0;

            bool first = true;
            foreach (AltitudePoint p in aPts) {
                // Each original distance falls between grid points j1 and j1 + 1, and its new
                // altitude is read linearly from them; distance 120 with size 50 uses the grid
                // points at 100 and 150.
                j1 = (int)(p.Distance / intSize);
                dY1 = points[j1].Y;
                dY2 = points[j1 + 1].Y;
                dX1 = points[j1].X;
                dX2 = points[j1 + 1].X;
                alt = dY1 + (dY2 - dY1) * (p.Distance - dX1) / (dX2 - dX1);
                if (first == true) {
                    first = false;
                } else {
                    grad = Utils.GetSlopeValue(prevDis, p.Distance, prevAlt, alt);
                    avg_sum += grad * (p.Distance - prevDis);

                    dMaxSlope = Math.Max(dMaxSlope, grad);
                    dMinSlope = Math.Min(dMinSlope, grad);
                    // Unlike the median filters, descent here accumulates as a positive amount.
                    if (prevAlt > alt)
                        dTotalDesc += (prevAlt - alt);
                    else
                        dTotalAsc += (alt - prevAlt);

                }
                prevDis = p.Distance;
                prevAlt = alt;

                p.Altitude = alt;
            }
            // Distance-weighted mean of the segment slopes, divided by the last point's distance.
            dAvgSlope = avg_sum / aPts[aPts.Count - 1].Distance;
            #endregion Match original values on Y axis

            Track track2 = new Track(aPts);
            return track2;
        }

        /// <summary>
        /// Smoothes track with Bezier Optimalization
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="track"></param>
        public static Track BezierOptimalize(double dist, Track track) {
            // Cuts the track into segments that each reach at least dist past their start, with
            // consecutive segments sharing their boundary point. Each segment of three or more
            // points is replaced by a Bézier curve whose control values are the segment's
            // altitudes. Output points are clones of the input points with only Altitude replaced.
            List<AltitudePoint> segment = new List<AltitudePoint>();
            List<AltitudePoint> new_alts = new List<AltitudePoint>();
            double dNextDist = 0;
            double dLastDist = 0;

            // iterate through track altitude point except last one
            for (int i = 0; i < track.AltitudePoints.Count; ) {

                i--; // because of taking altitude point without increasing i
                // last point uses before next 'dist' is reached
                dLastDist = track.AltitudePoints[i+1].Distance;

                // take points which are distant from the first one by more than 'dist'
                do {
                    // Collects points until one lies at least dist beyond the segment start or the
                    // track ends; progress relies on dist being greater than zero.
                    i++;
                    if (i == track.AltitudePoints.Count)
                        break;
                    dNextDist = track.AltitudePoints[i].Distance;
                    segment.Add(track.AltitudePoints[i]);
                }
                while (!(dNextDist - dLastDist >= dist));

                // in case there is less then 3 points we don't have to 
                // calculate any bezier curving
                if (segment.Count <= 2) {
                    // Segments of one or two points are copied without curving. After the first
                    // segment, the shared start point is skipped because the previous segment
                    // already added it, so a final segment holding only the repeated last point
                    // adds nothing.
                    for (int k = new_alts.Count > 0 ? 1 : 0; k < segment.Count; k++) {
                        new_alts.Add((AltitudePoint)segment[k].Clone());
                    }
                    segment.Clear();
                    continue;
                }

                double t = 0;
                // Curved segments use the same skip: the first evaluated point is dropped when
                // earlier output exists.
                bool bFirstPoint_alreadyAdded = new_alts.Count > 0;
                foreach (AltitudePoint point in segment) {
                    // t runs from 0 at the segment start to 1 at its end in proportion to
                    // distance, so the curve keeps both end altitudes.
                    t = (point.Distance - segment[0].Distance) / (segment[segment.Count - 1].Distance - segment[0].Distance);

                    int n = segment.Count - 1;
                    double[] berns = new double[segment.Count];

                    for (int j = 0; j < segment.Count; j++) {
                        double Pi = segment[j].Altitude;
                        // Each term weights altitude P_j by
                        // fact(n)/(fact(j)·fact(n−j))·t^j·(1−t)^(n−j), which is the Bernstein
                        // form, and val2 sums the terms into the curve value at t. For altitudes
                        // 100, 130, 110 at t = 0.5, the weights are 0.25, 0.5 and 0.25, giving
                        // 117.5.
                        berns[j] = (double)Utils.fact(n) / (Utils.fact(j) * Utils.fact(n - j)) * (float)(Math.Pow(t, j) * Math.Pow(1 - t, n - j))
                            * Pi;
                    }

                    double val2 = 0;
                    foreach (double o in berns) {
                        double d = (double)o;
                        val2 += d;
                    }

                    AltitudePoint alti2 = (AltitudePoint)point.Clone();
                    alti2.Altitude = val2;

                    if (!bFirstPoint_alreadyAdded) {
                        new_alts.Add(alti2);
                    } else {
                        bFirstPoint_alreadyAdded = false;
                    }
                }


                segment.Clear();
            }

            Track bezier_track = new Track(new_alts);

            return bezier_track;
        }

        /// <summary>
        /// Fills a run of zero altitudes at the start of the track with the first non-zero
        /// altitude, editing the points in place. Returns true only when something changed. A null
        /// or empty track, a non-zero first altitude, an all-zero track or a negative first
        /// non-zero altitude all return false.
        /// </summary>
        public static bool CheckAndFixBeginOfRoute(ref Track track) {
            if (track == null || track.AltitudePoints.Count == 0)
                return false;

            if (track.AltitudePoints[0].Altitude == 0) {

                double dZ = 0;
                int pos = 0;
                // The loop body is empty: each step reads the altitude at pos and then advances
                // pos, so on exit pos - 1 is the index of the first non-zero altitude. Altitudes
                // 0, 0, 250 leave dZ = 250 and pos = 3, and indices 0 and 1 are then set to 250.
                for (; dZ == 0 && pos < track.AltitudePoints.Count; dZ = track.AltitudePoints[pos].Altitude, pos++) ;

                if (dZ > 0) {
                    for (int i = 0; i < pos - 1; i++)
                        track.AltitudePoints[i].Altitude = dZ;

                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
