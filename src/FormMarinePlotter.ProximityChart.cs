/*
 * Keeps the proximity alarm state for chart features near the own-ship fix in
 * ClassGPS.latFix/lonFix. Each check method measures the distance from the fix to a feature's
 * position, multiplied by 1000, and compares it with the alarm radius. Per-feature
 * ClassAisVesselData records are held in tracking dictionaries: proximityPoints,
 * proximityLineCoordinates, proximityAreaCoordinates, proximityNcoLines and proximityNcoPoints.
 * Records that should alarm are also put in proximityEncAlarmDataList. A record is marked Skip
 * when the distance grows, and Depth, ENC or VerticalClearance when it alarms. It is dropped from
 * both collections once it is beyond the radius. Point keys are matched by exact lat/lon equality,
 * so the lookup helpers must hand back the stored key instance for later dictionary calls to hit.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
        #region    Proximity Chart Objects

        #region ClearProximityChartObjects
        /// <summary>
        /// When GPS is off, empties the tracking collections and the alarm list. Otherwise it
        /// re-measures each NCO line already tracked in proximityNcoLines against the radius and
        /// prunes or demotes its record. It never adds an entry.
        /// </summary>
        private void ClearProximityChartObjects()
        {
            // The whole body runs under a lock on the alarm list object, so it is serialized with
            // any other code that locks that same list.
            lock (proximityEncAlarmDataList)
            {
                // Clear the old lists.
                if (!ClassGPS.BEnabled)
                {
                    // With GPS disabled there is no usable own position, so every tracked
                    // collection is emptied. The method returns before latFix/lonFix are read.
                    this.proximityEncAlarmDataList.Clear();
                    this.proximityAisAlarmDataList.Clear();

                    this.proximityLineCoordinates.Clear();
                    this.proximityAreaCoordinates.Clear();

                    this.proximityNcoLines.Clear();

                    this.proximityPoints.Clear();
                    return;
                }

                // The radius is compared directly with distances in meters below. A minDistance of
                // 620 against a radius of 500 counts as out of range.
                UInt32 radius = ClassForms.formAlarmProximity.Radius;
                float depth = (float)ClassForms.formAlarmDepth.numericMinSafe.Value;
                try
                {
                    // NCO lines are only re-evaluated while tilesNcoDraw is checked. Otherwise the
                    // lock is simply released.
                    if (tilesNcoDraw.Checked)
                    {
                        float minDistance = float.MaxValue;
                        double ownLat = ClassGPS.latFix;
                        double ownLon = ClassGPS.lonFix;
                        // The map scale is truncated to int and gates each line by its min..max
                        // band. For example, a line with min 5000 and max 50000 is skipped at
                        // scale 100000.
                        int scale = (int)this.MP.GetScale();
                        foreach (var line in this.NCO.LineList)
                        {
                            if (scale < line.min || scale > line.max) { continue; }
                            // Only lines that some other path has already registered are checked
                            // here. Unregistered lines are passed over.
                            if (!proximityNcoLines.ContainsKey(line)) { continue; }
                            float separation;
                            ClassCoordinate coordinate1;
                            ClassCoordinate coordinate2 = line.Coordinates[0];
                            ClassCoordinate intercept = new ClassCoordinate();
                            // The reset makes each line's closest approach independent of the
                            // previous line's result.
                            minDistance = float.MaxValue;
                            // Walks consecutive vertex pairs: coordinate1 is the previous vertex
                            // and coordinate2 the current one. The perpendicular foot on a segment
                            // is only tried when that segment's start vertex beats the best
                            // distance so far.
                            for (int j = 1; j < line.Coordinates.Count; j++)
                            {
                                coordinate1 = coordinate2;
                                // Resets the intercept to NaN before each call, so a foot computed
                                // for an earlier segment can't leak into this one.
                                intercept.lat = double.NaN;
                                intercept.lon = double.NaN;
                                coordinate2 = line.Coordinates[j];
                                // Example: best so far is 400 m and this start vertex is 300 m
                                // away, so minDistance becomes 300. If the segment then yields a
                                // foot 120 m away, minDistance drops to 120.
                                separation = 1000f * (float)ClassMercatorProjection.GetDistance(ownLat, ownLon, coordinate1.lat, coordinate1.lon);  // Distance in meters.
                                if (minDistance > separation)
                                {
                                    minDistance = separation;
                                    // The call takes longitude before latitude. It writes the foot
                                    // into intercept through the ref parameters, and the foot is
                                    // only measured when the call returns true.
                                    if (ClassMercatorProjection.PointToSegmentIntercept(ownLon, ownLat, coordinate1.lon, coordinate1.lat, coordinate2.lon, coordinate2.lat, ref intercept.lon, ref intercept.lat))
                                    {
                                        separation = 1000f * (float)ClassMercatorProjection.GetDistance(ownLat, ownLon, intercept.lat, intercept.lon);  // Distance in meters.
                                        if (minDistance > separation)
                                        {
                                            minDistance = separation;
                                        }
                                    }
                                }
                            }
                            ClassAisVesselData alarmData = proximityNcoLines[line];
                            // A line now beyond the radius is removed from both the alarm list and
                            // the tracking map. Otherwise a line farther than its recorded
                            // separation, or one carrying a VerticalClearance alarm, is demoted to
                            // Skip. Separation is not updated here. Example with radius 500 and
                            // stored separation 200: 250 gives Skip, 600 gives removal.
                            if (minDistance > radius)
                            {
                                proximityEncAlarmDataList.Remove(alarmData);
                                proximityNcoLines.Remove(line);
                            }
                            else if (minDistance > alarmData.separation)
                            {
                                alarmData.alarmType = ClassAIS.AlarmType.Skip;
                            }
                            else if (alarmData.alarmType == ClassAIS.AlarmType.VerticalClearance)
                            {
                                alarmData.alarmType = ClassAIS.AlarmType.Skip;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged with its stack trace. Leaving the lock block
                    // releases the lock either way.
                    ClassErrors.Write("Error0196", "FormMarinePlotter", string.Format(".CheckProximityChartObjects ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                }
            }
        }
        #endregion  ClearProximityChartObjects
        #endregion  Proximity Chart Objects


        #region MCG Soundings
        /// <summary>
        /// Get the unique point.  If it doesn't exist one will be constructed. 
        /// </summary>
        private ClassPointData GetPointData(double lat, double lon, UInt32 fid, float depth, ClassMcgData mcg)
        {
            // Linear search over the proximityPoints keys, using exact double equality on lat and
            // lon. Returning the stored instance lets callers' ContainsKey and indexer calls reach
            // the existing entry instead of missing on a new object.
            ClassPointData data = null;
            foreach (ClassPointData point in this.proximityPoints.Keys)
            {
                if ((point.lat == lat) && (point.lon == lon))
                {
                    data = point;
                    break;
                }
            }
            // A newly built key is not stored here. The caller adds it to proximityPoints once the
            // point is in range.
            if (data == null)
            {
                var objectAcronym = "SOUNDG";
                ClassObject obj = ClassObjects.aDictionary[objectAcronym];
                // The feature id supplies rcid, while rcnm and objl both take the SOUNDG object
                // code.
                ClassFRID frid = new ClassFRID { rcnm = obj.code, rcid = fid, objl = obj.code };
                data = new ClassPointData(mcg.GetChartName(), frid, lat, lon, depth);
                // The item acronym later becomes the alarm record's name through key.item.acronym.
                data.item = new ClassSymbolTableItem(objectAcronym, objectAcronym, "", "", "", "", "", "", "");   // Minimum needed for point checking.
                data.lat = lat;
                data.lon = lon;
            }
            return data;
        }

        /// <summary>
        /// Checks every sounding of one MCG dataset. Soundings shallower than safeDepth and within
        /// the radius get a Depth alarm unless the distance is growing. Soundings outside the
        /// radius drop their tracking entry and alarm.
        /// </summary>
        private void CheckProximityMcgSounding(UInt32 alarmRadius, float safeDepth, ClassMcgData mcg)
        {
            // This tests the global MCG list, not the soundings of the mcg passed in.
            if (ClassMCG.McgList.Count == 0) { return; }
            if (busyCheckProximityMcgSounding) { return; }

            busyCheckProximityMcgSounding = true;
            ClassAisVesselData alarmData;
            double ownLat = ClassGPS.latFix;
            double ownLon = ClassGPS.lonFix;
            try
            {
                foreach (var point in mcg.Soundings.list)
                {
                    if (this.bTerminate) { busyCheckProximityMcgSounding = false;  return; }
                    // With the depth alarm form disabled, every sounding is passed over, but the
                    // loop still runs to the end.
                    if (!ClassForms.formAlarmDepth.IsEnabled()) { continue; }
                    var depth = point.depth;
                    // Only soundings shallower than the limit matter. With safeDepth 5, a 3.2
                    // sounding is checked and a 7.0 one is skipped.
                    if (depth >= safeDepth) { continue; }

                    // Construct or retrieve a unique data point for keeping track of alarm data.
                    var key = GetPointData(point.node.lat, point.node.lon, point.fid, point.depth, point.mcg);

                    // This can't be calculated earlier because the GPS Lat/Lon changes.
                    float distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, point.node.lat, point.node.lon));  // Distance in meters.
                    // Out of range: the point's record is marked Skip, delisted and untracked, and
                    // its last distance is stored. The sweep below then demotes any listed record
                    // now beyond the radius, or any Depth record no longer shallower than
                    // safeDepth, such as after the limit is lowered.
                    if (distance > alarmRadius)
                    {
                        if (this.proximityPoints.ContainsKey(key))
                        {
                            alarmData = this.proximityPoints[key];        // The alarm data.
                            this.proximityPoints.Remove(key);             // Remove the data point.
                            if (alarmData != null)
                            {
                                alarmData.alarmType = ClassAIS.AlarmType.Skip;
                                this.proximityEncAlarmDataList.Remove(alarmData);               // Remove from list if it was previously added.
                                alarmData.separation = distance;
                            }
                        }
                        // Cleanup any a data within the safety contour that isn't currently considered an alarm.
                        foreach (var data in this.proximityEncAlarmDataList)
                        {
                            distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, data.lat, data.lon));  // Distance in meters.
                            if (distance > alarmRadius || (data.alarmType == ClassAIS.AlarmType.Depth && data.depth >= safeDepth))
                            {
                                data.alarmType = ClassAIS.AlarmType.Skip;
                            }
                        }
                        continue;   // not in range
                    }

                    // The entry may hold a null value, because CheckProximityMcgPoint stores null
                    // placeholders in the same dictionary. A record is created in that case.
                    if (this.proximityPoints.ContainsKey(key))
                    {
                        alarmData = this.proximityPoints[key];
                        if (alarmData == null)
                        {
                            alarmData = new ClassAisVesselData();
                            alarmData.name = key.item == null ? "" : key.item.acronym;
                            alarmData.separation = distance;
                            this.proximityPoints[key] = alarmData;
                        }
                    }
                    else
                    {
                        alarmData = new ClassAisVesselData();
                        alarmData.name = key.item == null ? "" : key.item.acronym;
                        alarmData.separation = distance;
                        this.proximityPoints.Add(key, alarmData);
                    }

                    // Determine if the lines data should be added or removed.
                    if (alarmData.separation > alarmRadius)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Skip;
                        if (this.proximityEncAlarmDataList.Contains(alarmData))
                            this.proximityEncAlarmDataList.Remove(alarmData);
                    }
                    else if (distance > alarmData.separation)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Skip;
                    }
                    else if (distance <= alarmData.separation && ClassForms.formAlarmDepth.checkBoxSOUNDG.Checked)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Depth;
                        alarmData.depth = depth;
                        alarmData.minimumSeparation = alarmRadius;
                        alarmData.separation = distance;
                        // featureData points at the key so the alarm display can reach the
                        // sounding's point data.
                        alarmData.featureData = key;   // needed to display additional information when alarmed.
                        alarmData.lat = key.lat;
                        alarmData.lon = key.lon;
                        if (!this.proximityEncAlarmDataList.Contains(alarmData))
                            this.proximityEncAlarmDataList.Add(alarmData);
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0197", "FormMarinePlotter", string.Format(".CheckProximityChartObjects ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            busyCheckProximityMcgSounding = false;
        }
        #endregion  MCG Soundings


        #region MCG Points
        /// <summary>
        /// Checks MCG point features classed as above or below water, sharing proximityPoints with
        /// the sounding check. A below-water point alarms on depth, using the key's known depth; an
        /// unknown UWTROC depth is taken as 0. An above-water point alarms as ENC. Range handling
        /// and the three-way decision match the sounding check.
        /// </summary>
        private void CheckProximityMcgPoint(UInt32 alarmRadius, float safeDepth, ClassMcgData mcg)
        {
            if (ClassMCG.McgList.Count == 0) { return; }
            ClassAisVesselData alarmData;
            double ownLat = ClassGPS.latFix;
            double ownLon = ClassGPS.lonFix;
            // This is declared outside the loop and reset for each point, so a new key starts with
            // an unknown depth.
            float depth = float.MaxValue;  // depth initialized to max until a depth is known
            try
            {
                foreach (var point in mcg.Points.list)
                {
                    if (this.bTerminate) { return; }
                    // Resetting depth per point stops one point's depth from being carried into
                    // the next.
                    depth = float.MaxValue;  // depth unknown until set for this point
                    bool isAboveWater = this.IsAboveWater(point.acronym);
                    bool isBelowWater = this.IsBelowWater(point.acronym);
                    // Features that are neither above nor below water take no part in proximity
                    // alarms.
                    if (!isBelowWater && !isAboveWater) { continue; }
                    ClassPointData key = null;
                    // Same exact lat/lon search as GetPointData. A key found here may have been
                    // created for a sounding at the same position and can carry that sounding's
                    // depth.
                    foreach (var dataPoint in this.proximityPoints.Keys)
                    {
                        if ((dataPoint.lat == point.node.lat) && (dataPoint.lon == point.node.lon))
                        {
                            key = dataPoint;
                            break;
                        }
                    }
                    if (key == null)
                    {
                        ClassObject obj = ClassObjects.aDictionary[point.acronym];
                        ClassFRID frid = new ClassFRID { rcnm = obj.code, rcid = point.fid, objl = obj.code };
                        key = new ClassPointData(point.mcg.GetChartName(), frid, point.node.lat, point.node.lon, depth);
                        key.item = new ClassSymbolTableItem(point.acronym, point.acronym, "", "", "", "", "", "", "");   // Minimum needed for point checking.
                        key.lat = point.node.lat;
                        key.lon = point.node.lon;
                    }

                    if (isBelowWater)
                    {
                        if (!ClassForms.formAlarmDepth.IsEnabled()) { continue; }   // Dynamic alarm disable feature
                        // A depth below float.MaxValue counts as known: a depth at or deeper than
                        // safeDepth skips the point, and a shallower one is used. An unknown depth
                        // is set to 0 for UWTROC, which puts it under any positive safeDepth. Any
                        // other acronym with an unknown depth is skipped.
                        if (key.depth < float.MaxValue)
                        {
                            if (key.depth >= safeDepth) { continue; }   // Already considered safe.
                            depth = key.depth;
                        }
                        else if (point.acronym == "UWTROC")
                        {
                            depth = 0.0f;   // Assume dangerous.
                        }
                        else { continue; }  // Can't handle the report.
                    }
                    // A feature that is both above and below water must pass both the depth checks
                    // and this proximity-form check.
                    if (isAboveWater && !ClassForms.formAlarmProximity.IsEnabled()) { continue; }  // Dynamic alarm disable feature

                    // This can't be calculated earlier because the GPS Lat/Lon changes.
                    float distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, key.lat, key.lon));  // Distance in meters.
                    // Same out-of-range handling and listed-alarm sweep as the sounding check.
                    if (distance > alarmRadius)
                    {
                        if (this.proximityPoints.ContainsKey(key))
                        {
                            alarmData = this.proximityPoints[key];        // The alarm data.
                            this.proximityPoints.Remove(key);             // Remove the data point.
                            if (alarmData != null)
                            {
                                alarmData.alarmType = ClassAIS.AlarmType.Skip;
                                this.proximityEncAlarmDataList.Remove(alarmData);               // Remove from list if it was previously added.
                                alarmData.separation = distance;
                            }
                        }
                        // Cleanup any a danger within the safety contour that isn't currently considered an alarm.
                        foreach (var data in this.proximityEncAlarmDataList)
                        {
                            distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, data.lat, data.lon));  // Distance in meters.
                            if (distance > alarmRadius || (data.alarmType == ClassAIS.AlarmType.Depth && data.depth >= safeDepth))
                            {
                                data.alarmType = ClassAIS.AlarmType.Skip;
                            }
                        }
                        continue;   // not in range
                    }

                    // Stores a null placeholder first. The block that follows then swaps it for a
                    // new record holding the current distance.
                    if (!this.proximityPoints.ContainsKey(key))
                    {
                        this.proximityPoints.Add(key, null);
                    }
                    if (this.proximityPoints.ContainsKey(key))
                    {
                        alarmData = this.proximityPoints[key];
                        if (alarmData == null)
                        {
                            alarmData = new ClassAisVesselData();
                            alarmData.name = key.item == null ? "" : key.item.acronym;
                            alarmData.separation = distance;
                            this.proximityPoints[key] = alarmData;
                        }
                    }
                    else
                    {
                        alarmData = new ClassAisVesselData();
                        alarmData.name = key.item == null ? "" : key.item.acronym;
                        alarmData.separation = distance;
                        this.proximityPoints.Add(key, alarmData);
                    }

                    // Determine if the lines data should be added or removed.
                    if (alarmData.separation > alarmRadius)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Skip;
                        if (this.proximityEncAlarmDataList.Contains(alarmData))
                            this.proximityEncAlarmDataList.Remove(alarmData);
                    }
                    else if (distance > alarmData.separation)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Skip;
                    }
                    else if (distance <= alarmData.separation)
                    {
                        if (isBelowWater)
                        {
                            if (!ClassForms.formAlarmDepth.checkBoxSOUNDG.Checked) { continue; }
                            alarmData.alarmType = ClassAIS.AlarmType.Depth;
                            alarmData.depth = depth;
                        }
                        else
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.ENC;
                        }
                        alarmData.minimumSeparation = alarmRadius;
                        alarmData.separation = distance;
                        alarmData.featureData = key;   // needed to display additional information when alarmed.
                        alarmData.lat = key.lat;
                        alarmData.lon = key.lon;
                        if (!this.proximityEncAlarmDataList.Contains(alarmData))
                            this.proximityEncAlarmDataList.Add(alarmData);
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0198", "FormMarinePlotter", string.Format(".CheckProximityChartObjects ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }
        #endregion  MCG Points

        #region MCG Lines
        /// <summary>
        /// Tracks each in-range node of the MCG line features in proximityLineCoordinates. Across
        /// all lines it keeps one candidate, the nearest qualifying node. Below-water lines take
        /// their contour depth from VALDCO and need DEPCNT. After the loops, only the candidate is
        /// (re)listed once the final checks pass.
        /// </summary>
        private void CheckProximityMcgLine(UInt32 alarmRadius, float safeDepth, ClassMcgData mcg)
        {
            if (ClassMCG.McgList.Count == 0) { return; }
            ClassAisVesselData alarmData;
            double ownLat = ClassGPS.latFix;
            double ownLon = ClassGPS.lonFix;
            // minDistance and the candidate span all lines of the dataset. So the nearest node of
            // any line wins, not one per line.
            float minDistance = float.MaxValue;
            float contour = float.MaxValue;
            float distance;
            ClassAisVesselData minDistanceAlarmData = null;
            bool isAboveWater;
            bool isBelowWater;
            foreach (var line in mcg.Lines.list)
            {
                if (this.bTerminate) { return; }
                isAboveWater = this.IsAboveWater(line.acronym);
                isBelowWater = this.IsBelowWater(line.acronym);
                if (!isBelowWater && !isAboveWater) { continue; }
                foreach (ClassMcgNode node in line.GetNodeList())
                {
                    distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, node.lat, node.lon));  // Distance in meters.
                    ClassCoordinate key = FindInProximityLineCoordinates(node.lat, node.lon);
                    if (key == null)
                    {
                        key = new ClassCoordinate(node.lat, node.lon);
                    }
                    // A tracked node now out of range is delisted and untracked, and break stops
                    // checking the rest of that line in this call. An untracked node out of range
                    // is just passed over. Example with radius 500: a tracked node at 600 m ends
                    // the line's scan.
                    if (distance > alarmRadius)
                    {
                        if (this.proximityLineCoordinates.ContainsKey(key))
                        {
                            alarmData = this.proximityLineCoordinates[key];
                            this.proximityEncAlarmDataList.Remove(alarmData);
                            this.proximityLineCoordinates.Remove(key);
                            break;  // The node is out of range, exit the loop.
                        }
                        continue;   // The node is out of range, continue with the next node.
                    }
                    if (isAboveWater && !ClassForms.formAlarmProximity.IsEnabled()) { continue; }  // Dynamic alarm disable feature
                    if (isBelowWater)
                    {
                        // With DEPCNT unticked, below-water line nodes are not considered.
                        if (!ClassForms.formAlarmDepth.checkBoxDEPCNT.Checked) { continue; }
                        string depth = "";
                        foreach (ushort attribute in line.attributes.Keys)
                        {
                            ClassAttribute attr = line.attributes[attribute];
                            if (attr.acronym == "VALDCO")
                            {
                                depth = attr.value;
                                break;
                            }
                        }
                        if (string.IsNullOrWhiteSpace(depth)) { continue; }
                        try
                        {
                            // InvariantCulture makes "2.5" parse the same under any locale. A bad
                            // value logs an error and skips only this node, so it is logged again
                            // on each call.
                            contour = float.Parse(depth, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0199", "FormMarinePlotter", string.Format(".CheckProximityMcgLine ... {0}", ex.Message));
                            continue;
                        }
                        // A contour at or deeper than safeDepth, or a disabled depth alarm, skips
                        // the node.
                        if (!ClassForms.formAlarmDepth.IsEnabled() || contour >= safeDepth) { continue; }   // Dynamic alarm disable feature
                    }

                    // This can't be calculated earlier because the GPS Lat/Lon changes
                    if (this.proximityLineCoordinates.ContainsKey(key))
                    {
                        alarmData = this.proximityLineCoordinates[key];
                        if (distance > alarmData.separation)
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.Skip;
                            this.proximityEncAlarmDataList.Remove(alarmData);
                            alarmData.separation = distance;
                            continue;   // The separation increased; don't keep it around.
                        }
                        alarmData.separation = distance;
                    }
                    else
                    {
                        // A new node record takes its alarm type from the line's classification.
                        // Below-water records carry the parsed contour as depth.
                        alarmData = new ClassAisVesselData();
                        alarmData.minimumSeparation = alarmRadius;
                        alarmData.separation = distance;
                        alarmData.name = line.acronym;
                        alarmData.featureData = line;   // needed to display additional information when alarmed.
                        alarmData.lat = key.lat;
                        alarmData.lon = key.lon;
                        if (isAboveWater)
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.ENC;
                        }
                        else if (isBelowWater)
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.Depth;
                            alarmData.depth = contour;
                        }
                        this.proximityLineCoordinates.Add(key, alarmData);
                    }

                    // Check to see if the lat/lon is a candidate for the alarm.
                    if (!isBelowWater && !isAboveWater) { alarmData.alarmType = ClassAIS.AlarmType.Skip; continue; }
                    else if (distance >= minDistance) { continue; }

                    // The candidate's featureData, position and alarm type are refreshed from this
                    // line and node.
                    minDistance = distance;
                    minDistanceAlarmData = alarmData;
                    minDistanceAlarmData.featureData = line;   // needed to display additional information when alarmed.
                    minDistanceAlarmData.lat = key.lat;
                    minDistanceAlarmData.lon = key.lon;

                    if (isAboveWater)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.ENC;
                    }
                    else if (isBelowWater)
                    {
                        alarmData.alarmType = ClassAIS.AlarmType.Depth;
                        alarmData.depth = contour;
                    }
                }   // node
            }   // line
            // No node qualified anywhere, so nothing is added. Records listed by earlier calls
            // stay listed until their node leaves the radius or moves away.
            if (minDistanceAlarmData == null) { return; }

            // Measures the distance to the winning node again from the same own position and
            // compares it with its stored separation.
            distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, minDistanceAlarmData.lat, minDistanceAlarmData.lon));  // Distance in meters.
            if (distance > minDistanceAlarmData.separation)
            {
                minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Skip;
                this.proximityEncAlarmDataList.Remove(minDistanceAlarmData);
                minDistanceAlarmData.separation = distance;
                return;   // The separation increased; don't keep it around.
            }
            minDistanceAlarmData.separation = distance;

            // Only add the data if it's in the safe contour or is too close.
            isAboveWater = this.IsAboveWater(minDistanceAlarmData.name);
            isBelowWater = this.IsBelowWater(minDistanceAlarmData.name);
            if (!isBelowWater && !isAboveWater) { return; }
            // A below-water candidate needs the depth alarm enabled and a contour shallower than
            // safeDepth, and an above-water one needs the proximity form enabled.
            if (isBelowWater) { if (!ClassForms.formAlarmDepth.IsEnabled() || minDistanceAlarmData.depth >= safeDepth) { return; } }    // Dynamic alarm disable feature
            if (isAboveWater && !ClassForms.formAlarmProximity.IsEnabled()) { return; }                                                // Dynamic alarm disable feature

            // Determine if the CNT data should be added or removed.
            if (isBelowWater)
            {
                // A below-water candidate keeps the Depth type it was given in the loop. It is
                // listed only if DEPCNT is ticked.
                if (!ClassForms.formAlarmDepth.checkBoxDEPCNT.Checked)
                {
                    minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Skip;
                    return;
                }
                if (!this.proximityEncAlarmDataList.Contains(minDistanceAlarmData))
                    this.proximityEncAlarmDataList.Add(minDistanceAlarmData);
                return;
            }
        
            // Must be above water
            minDistanceAlarmData.alarmType = ClassAIS.AlarmType.ENC;
            if (!this.proximityEncAlarmDataList.Contains(minDistanceAlarmData))
                this.proximityEncAlarmDataList.Add(minDistanceAlarmData);
        }

        #endregion  MCG Lines

        #region MCG Areas
        /// <summary>
        /// First tests whether the own position is inside an area. An above-water area, or a
        /// below-water one with DRVAL1 under safeDepth and DEPARE ticked, becomes the candidate at
        /// separation 0 and ends the scan. Otherwise each in-range area node is tracked in
        /// proximityAreaCoordinates and the nearest becomes the candidate, which is then listed as
        /// a Depth or ENC alarm.
        /// </summary>
        private void CheckProximityMcgArea(UInt32 alarmRadius, float safeDepth, ClassMcgData mcg)
        {
            if (mcg.Areas.list.Count == 0) { return; }
            double ownLat = ClassGPS.latFix;
            double ownLon = ClassGPS.lonFix;
            float minDistance = float.MaxValue;
            float depth = float.MaxValue;
            float distance;
            ClassAisVesselData minDistanceAlarmData = null;
            bool isAboveWater;
            bool isBelowWater;
            foreach (var area in mcg.Areas.list)
            {
                if (this.bTerminate) { return; }
                // Containment is tested against the live fix, not the ownLat/ownLon copies, though
                // both are read from the same fields.
                if (area.Contains(ClassGPS.latFix, ClassGPS.lonFix))
                {
                    isAboveWater = this.IsAboveWater(area.acronym);
                    isBelowWater = this.IsBelowWater(area.acronym);
                    if (isAboveWater)
                    {
                        // Separation 0 marks being inside the area. The break skips all remaining
                        // areas and node checks.
                        minDistance = 0.0f;
                        minDistanceAlarmData = new ClassAisVesselData();
                        minDistanceAlarmData.lat = ClassGPS.latFix;
                        minDistanceAlarmData.lon = ClassGPS.lonFix;
                        minDistanceAlarmData.name = area.acronym;
                        minDistanceAlarmData.featureData = area;   // needed to display additional information when alarmed.
                        minDistanceAlarmData.separation = 0.0f;
                        break;  // Midway into a danger area; abandon all other checks.
                    }
                    if (isBelowWater)
                    {
                        // DRVAL1 is looked up by its attribute code, cast to UInt16 to match the
                        // attribute dictionary keys.
                        UInt16 DRVALkey = (UInt16)(ClassAttributes.GetCode("DRVAL1"));
                        if (area.attributes.ContainsKey(DRVALkey))
                        {
                            ClassAttribute attr = area.attributes[DRVALkey];
                            try
                            {
                                depth = float.Parse(attr.value, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error0200", "FormMarinePlotter", string.Format(".CheckProximityMcgArea ... invalid depth '{0}': {1}", attr.value, ex.Message));
                                // An unparsable DRVAL1 skips this whole area, including its node
                                // checks.
                                continue;   // Not a valid measurement. Skip.
                            }
                        }
                        if (depth < safeDepth)
                        {
                            if (!ClassForms.formAlarmDepth.checkBoxDEPARE.Checked) { continue; }
                            minDistance = 0.0f;
                            minDistanceAlarmData = new ClassAisVesselData();
                            minDistanceAlarmData.lat = ClassGPS.latFix;
                            minDistanceAlarmData.lon = ClassGPS.lonFix;
                            minDistanceAlarmData.name = area.acronym;
                            minDistanceAlarmData.featureData = area;   // needed to display additional information when alarmed.
                            minDistanceAlarmData.separation = 0.0f;
                            minDistanceAlarmData.depth = depth;
                            break;  // Midway into a danger area; abandon all other checks.
                        }
                    }
                }
                foreach (ClassMcgNode node in area.GetNodeList())
                {
                    distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, node.lat, node.lon));  // Distance in meters.
                    ClassAisVesselData alarmData;
                    // Removes the matching tracked coordinate while enumerating Keys. The break
                    // right after is needed because continuing an enumeration after changing the
                    // dictionary would throw InvalidOperationException.
                    if (distance > alarmRadius)
                    {
                        foreach (ClassCoordinate key in this.proximityAreaCoordinates.Keys)
                        {
                            if ((key.lat == node.lat) && (key.lon == node.lon))
                            {
                                alarmData = this.proximityAreaCoordinates[key];
                                this.proximityEncAlarmDataList.Remove(alarmData);
                                this.proximityAreaCoordinates.Remove(key);
                                break;
                            }
                        }
                        continue;   // The node is out of range, continue with the next node.
                    }

                    // Finds or creates the key by exact lat/lon match. A new key is stored with a
                    // null value, which is filled in below.
                    ClassCoordinate area_key = null;
                    foreach (ClassCoordinate key in this.proximityAreaCoordinates.Keys)
                    {
                        if ((key.lat == node.lat) && (key.lon == node.lon))
                        {
                            area_key = key;
                            break;
                        }
                    }
                    if (area_key == null)
                    {
                        area_key = new ClassCoordinate(node.lat, node.lon);
                        this.proximityAreaCoordinates.Add(area_key, null);
                    }

                    // The distance is measured again from the key's position, so the radius check
                    // uses the stored coordinate.
                    distance = 1000f * (float)ClassMercatorProjection.GetDistance(ownLat, ownLon, area_key.lat, area_key.lon);  // Distance in meters.
                    if (distance > alarmRadius)
                    {
                        if (this.proximityAreaCoordinates.ContainsKey(area_key))
                        {
                            alarmData = this.proximityAreaCoordinates[area_key];
                            this.proximityEncAlarmDataList.Remove(alarmData);
                            this.proximityAreaCoordinates.Remove(area_key);
                        }
                        continue;   // The node is out of range, continue with the next node.
                    }
                    // The node is in range.
                    // The Alarm data entry could be null.
                    if (this.proximityAreaCoordinates.ContainsKey(area_key))
                    {
                        alarmData = this.proximityAreaCoordinates[area_key];
                        // A null placeholder is replaced by a fresh record naming this area.
                        if (alarmData == null)
                        {
                            alarmData = new ClassAisVesselData();
                            alarmData.separation = distance;
                            alarmData.name = area.acronym;
                            alarmData.featureData = area;   // needed to display additional information when alarmed.
                            alarmData.lat = area_key.lat;
                            alarmData.lon = area_key.lon;
                            this.proximityAreaCoordinates[area_key] = alarmData;
                        }
                        // Example: stored 250 m, now 270 m gives Skip and separation 270, and the
                        // node is not a candidate this call.
                        if (distance > alarmData.separation)
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.Skip;
                            alarmData.separation = distance;
                            continue;   // The separation increased; don't keep it around.
                        }
                        alarmData.separation = distance;
                    }
                    else
                    {
                        alarmData = new ClassAisVesselData();
                        alarmData.separation = distance;
                        alarmData.name = area.acronym;
                        alarmData.featureData = area;   // needed to display additional information when alarmed.
                        alarmData.lat = area_key.lat;
                        alarmData.lon = area_key.lon;
                        this.proximityAreaCoordinates.Add(area_key, alarmData);
                    }

                    // Check to see if the lat/lon is a candidate for the alarm.
                    if ((minDistanceAlarmData != null) && (distance > minDistanceAlarmData.separation)) { minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Skip; continue; }
                    else if (distance >= minDistance) { continue; }   // The next node is father away, keep the first encountered.

                    minDistance = distance;
                    minDistanceAlarmData = alarmData;
                    minDistanceAlarmData.separation = distance;
                    minDistanceAlarmData.featureData = area;   // needed to display additional information when alarmed.
                    minDistanceAlarmData.lat = area_key.lat;
                    minDistanceAlarmData.lon = area_key.lon;
                }   // node
            }   // area
            // No area contained the fix and no node qualified, so nothing is added.
            if (minDistanceAlarmData == null) { return; }

            // Remove any entries that don't meet the alarm limit in separation.
            if (minDistanceAlarmData.separation > alarmRadius)
            {
                minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Skip;
                return; // All data has been removed already; see "alarmed point" check.
            }
            // Only add the data if it's in the safe contour or is too close.
            isAboveWater = this.IsAboveWater(minDistanceAlarmData.name);
            isBelowWater = this.IsBelowWater(minDistanceAlarmData.name);
            if (isAboveWater && !ClassForms.formAlarmProximity.IsEnabled()) { return; }                        // Dynamic alarm disable feature
            if (isBelowWater && !ClassForms.formAlarmDepth.IsEnabled()) { return; }                          // Dynamic alarm disable feature

            // Determine if the DEPARE data should be added or removed.
            if (isBelowWater || isAboveWater)
            {
                if (isBelowWater)
                {
                    if (!ClassForms.formAlarmDepth.checkBoxDEPARE.Checked) { return; }
                    // Every featureData assigned in this method is an area object, so the cast
                    // holds.
                    ClassMcgArea area = (ClassMcgArea)minDistanceAlarmData.featureData;
                    UInt16 DRVALkey = (UInt16)(ClassAttributes.GetCode("DRVAL1"));
                    if (area.attributes.ContainsKey(DRVALkey))
                    {
                        ClassAttribute attr = area.attributes[DRVALkey];
                        try
                        {
                            // The depth is re-read from the candidate's own area, so the Depth
                            // alarm reports that area's DRVAL1.
                            minDistanceAlarmData.depth = float.Parse(attr.value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0201", "FormMarinePlotter", string.Format(".CheckProximityMcgArea ... invalid depth '{0}': {1}", attr.value, ex.Message));
                            return;   // Not a valid measurement. Skip.
                        }
                    }
                    // A candidate at or deeper than safeDepth is not listed.
                    if (minDistanceAlarmData.depth >= safeDepth) { return; }   // Dynamic alarm disable feature
                    minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Depth;
                }
                else if (isAboveWater)
                    minDistanceAlarmData.alarmType = ClassAIS.AlarmType.ENC;
                // minimumSeparation records the radius in force when the record was listed.
                minDistanceAlarmData.minimumSeparation = alarmRadius;
                if (!this.proximityEncAlarmDataList.Contains(minDistanceAlarmData))
                    this.proximityEncAlarmDataList.Add(minDistanceAlarmData);
            }
            else
                minDistanceAlarmData.alarmType = ClassAIS.AlarmType.Skip;
        }
        #endregion  MCG Areas


        #region NCO Soundings

        /// <summary>
        /// Returns the stored proximityPoints key at this exact lat/lon, or builds an unstored
        /// SOUNDG key labelled "NCO Sounding" with the given depth. It returns null after logging
        /// any exception, and callers treat null as "skip".
        /// </summary>
        private ClassPointData GetNcoSoundingPointData(double lat, double lon, float depth)
        {
            try
            {
                foreach (ClassPointData dataPoint in this.proximityPoints.Keys)
                {
                    if ((dataPoint.lat == lat) && (dataPoint.lon == lon))
                    {
                        return dataPoint;
                    }
                }
                ClassObject obj = ClassObjects.FindObject("SOUNDG");
                ClassFRID frid = new ClassFRID { objl = obj.code, rcnm = 100, prim = 1, grup = 2 };
                // rcid is filled from the new FRID's own hash code, after its other fields have
                // been set.
                frid.rcid = (uint)frid.GetHashCode();
                // The initializer sets frid, the SOUNDG item and lat/lon again after the
                // constructor has run.
                return new ClassPointData("NCO Sounding", frid, lat, lon, depth) { frid = frid, item = new ClassSymbolTableItem("SOUNDG", "SOUNDG", "", "", "", "", "", "", ""), lat = lat, lon = lon };
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0202", "FormMarinePlotter", string.Format(".GetNcoPointData ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// Same lookup as GetNcoSoundingPointData. The new key built here has depth 0 and a POINT
        /// item instead of SOUNDG.
        /// </summary>
        private ClassPointData GetNcoPointData(double lat, double lon)
        {
            try
            {
                foreach (ClassPointData dataPoint in this.proximityPoints.Keys)
                {
                    if ((dataPoint.lat == lat) && (dataPoint.lon == lon))
                    {
                        return dataPoint;
                    }
                }
                ClassObject obj = ClassObjects.FindObject("SOUNDG");
                ClassFRID frid = new ClassFRID { objl = obj.code, rcnm = 100, prim = 1, grup = 2 };
                frid.rcid = (uint)frid.GetHashCode();
                return new ClassPointData("NCO Sounding", frid, lat, lon, 0.0f) { frid = frid, item = new ClassSymbolTableItem("POINT", "POINT", "", "", "", "", "", "", ""), lat = lat, lon = lon };
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0203", "FormMarinePlotter", string.Format(".GetNcoPointData ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// Evaluates a single NCO sounding per call. It is gated by the map scale band, the depth
        /// alarm form and safeDepth. Tracking, out-of-range removal and the Skip/Depth decision
        /// follow the MCG sounding check, but each branch returns instead of continuing.
        /// </summary>
        private void CheckProximityNcoSounding(UInt32 alarmRadius, float safeDepth, ClassNcoSounding data, float minDistance)
        {
            if (NCO.SoundingList.Count == 0) { return; }
            ClassAisVesselData alarmData;
            double ownLat = ClassGPS.latFix;
            double ownLon = ClassGPS.lonFix;
            float distance;
            float depth;
            int scale = (int)this.MP.GetScale();
            try
            {
                if (this.bTerminate) { return; }
                // Soundings outside their min..max scale band are ignored. For example, min 2000
                // and max 20000 excludes scale 25000.
                if (scale < data.min || data.max < scale) { return; }
                if (!ClassForms.formAlarmDepth.IsEnabled()) { return; }
                depth = data.depth;
                if (depth >= safeDepth) { return; }

                // Construct or retrieve a unique data point for keeping track of alarm data.
                var key = GetNcoSoundingPointData(data.lat, data.lon, data.depth);
                // A null key means the helper logged an exception. The sounding is skipped for
                // this call.
                if (key == null) { return; }

                // This can't be calculated earlier because the GPS Lat/Lon changes.
                distance = (float)(1000d * ClassMercatorProjection.GetDistance(ownLat, ownLon, data.lat, data.lon));  // Distance in meters.
                // Out of range: the record is demoted, delisted and untracked, and its last
                // distance is kept on the detached record.
                if (distance > alarmRadius)
                {
                    if (this.proximityPoints.ContainsKey(key))
                    {
                        alarmData = this.proximityPoints[key];        // The alarm data.
                        this.proximityPoints.Remove(key);             // Remove the data point.
                        if (alarmData != null)
                        {
                            alarmData.alarmType = ClassAIS.AlarmType.Skip;
                            this.proximityEncAlarmDataList.Remove(alarmData);               // Remove from list if it was previously added.
                            alarmData.separation = distance;
                        }
                    }
                    return;
                }

                if (this.proximityPoints.ContainsKey(key))
                {
                    alarmData = this.proximityPoints[key];
                    if (alarmData == null)
                    {
                        alarmData = new ClassAisVesselData();
                        alarmData.name = key.item == null ? "" : key.item.acronym;
                        alarmData.separation = distance;
                        this.proximityPoints[key] = alarmData;
                    }
                }
                else
                {
                    alarmData = new ClassAisVesselData();
                    alarmData.name = key.item == null ? "" : key.item.acronym;
                    alarmData.separation = distance;
                    this.proximityPoints.Add(key, alarmData);
                }

                // Determine if the lines data should be added or removed.
                if (alarmData.separation > alarmRadius)
                {
                    alarmData.alarmType = ClassAIS.AlarmType.Skip;
                    if (this.proximityEncAlarmDataList.Contains(alarmData))
                        this.proximityEncAlarmDataList.Remove(alarmData);
                    return;
                }
                else if (distance > alarmData.separation)
                {
                    alarmData.alarmType = ClassAIS.AlarmType.Skip;
                    return;
                }
                else if (distance <= alarmData.separation)
                {
                    if (!ClassForms.formAlarmDepth.checkBoxSOUNDG.Checked) { return; }
                    alarmData.alarmType = ClassAIS.AlarmType.Depth;
                    alarmData.depth = depth;
                    alarmData.minimumSeparation = alarmRadius;
                    alarmData.separation = distance;
                    alarmData.featureData = key;   // needed to display additional information when alarmed.
                    alarmData.lat = key.lat;
                    alarmData.lon = key.lon;
                    if (!this.proximityEncAlarmDataList.Contains(alarmData))
                        this.proximityEncAlarmDataList.Add(alarmData);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0204", "FormMarinePlotter", string.Format(".CheckProximityChartObjects ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }
        #endregion  NCO Soundings


        #region NCO Points
        /// <summary>
        /// Evaluates one NCO point using a distance the caller has already computed. Records are
        /// tracked in proximityNcoPoints by object identity. Depending on the acronym's above or
        /// below water class, the point alarms as ENC, as Depth from GetDepthValue, or as
        /// VerticalClearance from VERCLR.
        /// </summary>
        private void CheckProximityNcoPoint(UInt32 alarmRadius, float safeDepth, ClassNcoPoint data, float minDistance)
        {
            if (NCO.PointList.Count == 0) { return; }
            if (!ClassForms.formAlarmProximity.IsEnabled()) { return; } // Dynamic alarm disable feature
            // Beyond the radius the method returns at once, leaving any existing record as it is.
            if (minDistance > alarmRadius) { return; }
            if (this.bTerminate) { return; }

            var isAboveWater = this.IsAboveWater(data.acronym);
            var isBelowWater = this.IsBelowWater(data.acronym);

            // A null key means the helper logged an exception, and the point is skipped.
            ClassPointData key = GetNcoPointData(data.PdLat, data.PdLon);
            if (key == null) { return; }        // Error.
            ClassAisVesselData alarmData = null;

            // ReferenceEquals means only the same ClassNcoPoint instance counts as a match. An
            // equal-valued copy would get a new record.
            foreach (ClassNcoPoint alarmPoint in proximityNcoPoints.Keys)
            {
                if (ReferenceEquals(alarmPoint, data))
                {
                    alarmData = proximityNcoPoints[data];
                    break;
                }
            }
            // For a known point whose distance grew, the record is demoted to Skip and its
            // separation updated. Example: stored 150, now 180 gives Skip; a later 170 passes,
            // since the stored value is now 180.
            if (alarmData == null)
            {
                alarmData = new ClassAisVesselData();
                alarmData.name = data.acronym;
                alarmData.featureData = data;
                proximityNcoPoints.Add(data, alarmData);
            }
            else if (minDistance > alarmData.separation)
            {
                alarmData.alarmType = ClassAIS.AlarmType.Skip;
                alarmData.separation = minDistance;
                return;
            }
            alarmData.minimumSeparation = alarmRadius;
            alarmData.separation = minDistance;
            alarmData.lat = data.PdLat;
            alarmData.lon = data.PdLon;
            // An acronym classed as neither above nor below water is still listed, as an ENC
            // alarm.
            if (!isBelowWater && !isAboveWater)
            {
                alarmData.alarmType = ClassAIS.AlarmType.ENC;
                if (!this.proximityEncAlarmDataList.Contains(alarmData))
                    this.proximityEncAlarmDataList.Add(alarmData);
            }
            else if (isBelowWater)
            {
                // Only add the data if it's in the safe contour or is too close.
                float depth;
                try
                {
                    // A depth that GetDepthValue can't produce is logged and skips the point. A
                    // depth at or deeper than safeDepth updates the record without listing it.
                    depth = data.GetDepthValue();
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0205", "FormMarinePlotter", string.Format(".CheckProximityNcoPoint ... {0}", ex.Message));
                    return;   // Not a valid measurement. Skip.
                }
                if (depth < safeDepth)
                {
                    alarmData.depth = depth;
                    alarmData.alarmType = ClassAIS.AlarmType.Depth;
                    if (!this.proximityEncAlarmDataList.Contains(alarmData))
                        this.proximityEncAlarmDataList.Add(alarmData);
                }
            }
            else if (isAboveWater)
            {
                // With the vertical clearance check on, the first VERCLR attribute decides the
                // outcome and the method returns. A blank value gives an ENC alarm. With
                // SafeVerticalClearance 20, "15.5" gives a VerticalClearance alarm with verclr
                // 15.5, while "25" leaves the record unlisted.
                if (ClassForms.formAlarmProximity.checkBoxVerticalClearance.Checked)
                {
                    float verticalClearance = (float)ClassForms.formAlarmProximity.SafeVerticalClearance.Value;
                    float value;
                    foreach (ClassAttribute att in data.Attributes)
                    {
                        if (att.acronym == "VERCLR")
                        {
                            if (string.IsNullOrWhiteSpace(att.value))
                            {
                                alarmData.alarmType = ClassAIS.AlarmType.ENC;
                                if (!this.proximityEncAlarmDataList.Contains(alarmData))
                                    this.proximityEncAlarmDataList.Add(alarmData);
                                return;
                            }
                            try
                            {
                                value = float.Parse(att.value, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error0206", "FormMarinePlotter", string.Format(".CheckProximityNcoPoint ... above (verclr) {0}\r\n{1}", att.value, ex.Message));
                                return;   // Not a valid measurement. Skip.
                            }
                            if (value < verticalClearance)
                            {
                                alarmData.verclr = value;
                                alarmData.alarmType = ClassAIS.AlarmType.VerticalClearance;
                                if (!this.proximityEncAlarmDataList.Contains(alarmData))
                                    this.proximityEncAlarmDataList.Add(alarmData);
                            }
                            return;
                        }
                    }
                }
                // Reached when the clearance check is off or no VERCLR attribute exists, in which
                // case the point is listed as a plain ENC alarm.
                alarmData.alarmType = ClassAIS.AlarmType.ENC;
                if (!this.proximityEncAlarmDataList.Contains(alarmData))
                    this.proximityEncAlarmDataList.Add(alarmData);
            }
        }
        #endregion  NCO Points
    }   // class
}   // namespace
