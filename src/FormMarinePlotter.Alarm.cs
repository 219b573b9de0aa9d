/*
 * Raises navigation alarms. It checks chart point, line, area and NCO line features, and AIS
 * targets, against a circle around the GPS fix, announces proximity and CPA alarms, watches anchor
 * drag and cross-track limits, and formats the fix for the navigation bar. The Check methods share
 * dictionaries keyed by feature or coordinate. Their ClassAisVesselData entries also sit in
 * proximityEncAlarmDataList or proximityAisAlarmDataList. Each entry keeps its last separation, so
 * a later call can mark a receding target as Skip rather than delete it; ActivateProximityAlarm
 * ignores Skip entries. Distances from GetDistance are scaled by 1000 before they are compared
 * with the alarm radius.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
    /*
     * This is the alarm part of the FormMarinePlotter class. 
    */

    public partial class FormMarinePlotter : Form
    {
        #region Check Alarms

        /// <summary>
        /// Updates the alarm entry for one NCO line, given the closest distance minDistance already
        /// found at coordinate c. The entry is created on first sight and kept in
        /// proximityNcoLines. When minDistance exceeds the separation recorded last time, the line
        /// is receding: it is marked Skip and the new distance is stored. Otherwise the entry is
        /// classified. Features that count as neither above nor below water give a generic ENC
        /// alarm. Shallow below-water ones give a Depth alarm, and above-water ones with a low
        /// VERCLR give a VerticalClearance alarm.
        /// </summary>
        private void CheckProximityNcoLine(uint alarmRadius, float safeDepth, ClassNcoLine data, float minDistance, ClassCoordinate c)
        {
            if (bTerminate) return;

            // Nothing beyond the radius is tracked here; such a line keeps whatever entry and
            // alarmType it already had.
            if (minDistance > alarmRadius) return;

            ClassAisVesselData encData = null;
            // Finds the existing entry by comparing each key with ==.
            foreach (ClassNcoLine ncoLine in proximityNcoLines.Keys)
            {
                if (ncoLine == data)
                {
                    encData = proximityNcoLines[data];
                    break;
                }
            }
            if (encData == null)
            {
                encData = new ClassAisVesselData
                {
                    name = data.acronym,
                    featureData = data
                };
                proximityNcoLines.Add(data, encData);
            }
            else
            {
                // Moving away: the larger distance is stored so the next call compares against it.
                // Example: with 300 recorded, 320 now gives Skip and records 320; a later 310 is
                // closer than that, so the line is evaluated again.
                if (minDistance > encData.separation)
                {
                    encData.alarmType = ClassAIS.AlarmType.Skip;
                    encData.separation = minDistance;
                    return;
                }
            }
            encData.minimumSeparation = alarmRadius;
            encData.separation = minDistance;
            encData.lat = c.lat;
            encData.lon = c.lon;

            bool bAbove = IsAboveWater(data.acronym);
            bool bBelow = IsBelowWater(data.acronym);

            // With depth contours switched off, a below-water feature is handled as an above-water
            // one if it is also above water, or as a generic ENC alarm otherwise.
            if (!ClassForms.formAlarmDepth.checkBoxDEPCNT.Checked) bBelow = false;

            /* Ignore categories not selected. */
            if (!bBelow && !bAbove)
            {
                encData.alarmType = ClassAIS.AlarmType.ENC;
                if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
                return;
            }
            /* Check depth contours */
            if (bBelow)
            {
                float value;
                // A failing depth read is logged and leaves the entry in the dictionary without
                // changing its alarmType.
                try
                {
                    value = data.GetDepthValue();
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0207", GetType().Name,
                        string.Format(".CheckProximityNcoLine ... {0}", e.Message));
                    return;
                }
                // Only contours shallower than safeDepth alarm: with safeDepth 5, a contour at 3
                // becomes a Depth alarm, while one at 5 or 10 returns without being listed.
                if (value >= safeDepth) return;
                encData.depth = value;
                encData.alarmType = ClassAIS.AlarmType.Depth;
                if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
            }
            /* Check vertical clearance */
            else
            {
                // Vertical clearance is checked only when that option is ticked, and the first
                // VERCLR attribute decides the result. Without one, or with the option off, the
                // code after this loop reports a generic ENC alarm.
                if (bAbove && ClassForms.formAlarmProximity.checkBoxVerticalClearance.Checked)
                {
                    float threshold = (float)ClassForms.formAlarmProximity.SafeVerticalClearance.Value;
                    foreach (ClassAttribute attribute in data.Attributes)
                    {
                        if (attribute.acronym != "VERCLR") continue;
                        // A blank clearance cannot be compared, so the feature is reported as a
                        // generic ENC alarm.
                        if (string.IsNullOrWhiteSpace(attribute.value))
                        {
                            encData.alarmType = ClassAIS.AlarmType.ENC;
                            if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
                            return;
                        }
                        float value;
                        try
                        {
                            // Invariant culture means a '.' decimal separator is expected whatever
                            // the system locale; a parse failure is logged and the line is not
                            // listed.
                            value = float.Parse(attribute.value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error0208", GetType().Name,
                                string.Format(".CheckProximityNcoLine ... above (verclr) {0}\r\n{1}", attribute.value,
                                    e.Message));
                            return;
                        }
                        /* Ignore heights above water */
                        if (value >= threshold) return;
                        // Reached only when the clearance is under the threshold, for example 12
                        // against a set clearance of 15; a value of 15 or more has already
                        // returned.
                        encData.verclr = value;
                        encData.alarmType = ClassAIS.AlarmType.VerticalClearance;
                        if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
                        return;
                    }
                }
                /* Unable to evaluate ... report it */
                encData.alarmType = ClassAIS.AlarmType.ENC;
                if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
                return;
            }

        }

        /// <summary>
        /// Scans the chart's point features against the current fix. Each point within alarmRadius
        /// gets an entry in proximityPoints, which is shared with proximityEncAlarmDataList. A
        /// point found outside the radius has its entry removed from both. It then triggers a pass
        /// that marks out-of-range or no-longer-shallow list entries as Skip. Any exception ends
        /// the scan and is logged with its stack trace.
        /// </summary>
        private void CheckProximityEncPoint(uint alarmRadius, float safeDepth, ClassEncData data)
        {
            if (data.PointDisplayList.Count == 0) return;

            // The fix is read once, so every point in this pass is measured from the same
            // position.
            double ownShipLat = ClassGPS.latFix;
            double ownShipLon = ClassGPS.lonFix;

            try
            {
                // Holds the current point's depth. It is written only for below-water points,
                // which are also the only ones that read it.
                float depth = float.MaxValue;
                ClassAisVesselData encData;
                float distance;
                foreach (ClassPointData point in data.PointDisplayList)
                {
                    if (bTerminate) return;
                    if (point.item == null) continue;

                    bool bAbove = IsAboveWater(point.item.acronym);
                    bool bBelow = IsBelowWater(point.item.acronym);

                    /* Check depth contours */
                    if (bBelow)
                    {
                        // Below-water points pass only when the depth alarm is enabled and their
                        // depth is under safeDepth. The assignment keeps that depth for the Depth
                        // alarm set further down.
                        if (!ClassForms.formAlarmDepth.IsEnabled()) continue;

                        if ( (depth = point.depth)  >= safeDepth) continue;
                    }
                    // Above-water points need the proximity alarm enabled, and a point that is
                    // neither above nor below water is skipped.
                    if (bAbove && !ClassForms.formAlarmProximity.IsEnabled()) continue;

                    /* Check if the point is within the alarm radius */
                    if (!bBelow && !bAbove) continue;
                    distance = (float)(1.0e3 * ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon, point.lat, point.lon));
                    if (distance > alarmRadius)
                    {
                        /* If it is not, remove it from both lists */
                        if (proximityPoints.ContainsKey(point))
                        {
                            // The entry is dropped from both collections, so a point that comes
                            // back into range later gets a fresh entry.
                            encData = proximityPoints[point];
                            encData.alarmType = ClassAIS.AlarmType.Skip;
                            proximityEncAlarmDataList.Remove(encData);
                            proximityPoints.Remove(point);
                            encData.separation = distance;
                        }
                        /* Now deal with all other points in the list */
                        foreach (ClassAisVesselData data1 in proximityEncAlarmDataList)
                        {
                            // Rechecks every listed entry, including those from lines and areas,
                            // against the current fix. Entries are only marked Skip here, since
                            // removing items from a List while enumerating it throws.
                            distance = (float)(1.0e3 * ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon, data1.lat, data1.lon));
                            if (distance > alarmRadius || (data1.alarmType == ClassAIS.AlarmType.Depth && data1.depth >= safeDepth))
                                data1.alarmType = ClassAIS.AlarmType.Skip;
                        }
                        continue;
                    }

                    /* This point is currently within the alarm distance */
                    if (proximityPoints.ContainsKey(point))
                    {
                        encData = proximityPoints[point];
                    }
                    else
                    {
                        // A new entry starts with the measured distance, so both distance tests
                        // below pass on first sight.
                        encData = new ClassAisVesselData
                        {
                            name = point.item == null ? "" : point.item.acronym,
                            separation = distance
                        };
                        proximityPoints.Add(point, encData);
                    }
                    /* Check if the separation distance is outside the alarm distance */
                    if (encData.separation > alarmRadius)
                    {
                        // An entry whose recorded separation is still beyond the radius is
                        // withdrawn from the alarm list.
                        encData.alarmType = ClassAIS.AlarmType.Skip;
                        if (proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Remove(encData);
                        continue;
                    }
                    /* Check if this point is further away then the existing point, if so, do nothing at this point */
                    if (distance > encData.separation)
                    {
                        // Farther than the closest distance recorded: Skip without updating
                        // separation, so the point stays quiet until the ship comes back within
                        // that distance. Example: with 300 recorded, 350 is skipped, and a later
                        // 280 sets the alarm again and records 280.
                        encData.alarmType = ClassAIS.AlarmType.Skip;
                        continue;
                    }
                    /* One last check; if point is below the waterline but we're not alarming on shallows, ignore it */
                    if (bBelow)
                    {
                        // A below-water point alarms only when soundings are selected; otherwise
                        // the entry is left as it was.
                        if (!ClassForms.formAlarmDepth.checkBoxSOUNDG.Checked) continue;
                        encData.alarmType = ClassAIS.AlarmType.Depth;
                        encData.depth = depth;
                    }
                    else encData.alarmType = ClassAIS.AlarmType.ENC;
                    /* Add/update the encData */
                    encData.minimumSeparation = alarmRadius;
                    encData.separation = distance;
                    encData.featureData = point;
                    encData.lat = point.lat;
                    encData.lon = point.lon;
                    // The Contains test keeps a point that alarms on successive calls from being
                    // listed twice.
                    if (!proximityEncAlarmDataList.Contains(encData)) proximityEncAlarmDataList.Add(encData);
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0209", GetType().Name,
                    string.Format(".CheckProximityEncPoint ... {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Asks PointToSegmentIntercept for an intercept point on each segment of the chart's line
        /// features and keeps one candidate: the closest intercept within alarmRadius. Intercepts
        /// are stored in proximityLineCoordinates, keyed by coordinate. Only the final candidate is
        /// classified and added to proximityEncAlarmDataList: as a Depth alarm for a shallow
        /// below-water line, or as an ENC alarm for an above-water one.
        /// </summary>
        private void CheckProximityEncLine(uint alarmRadius, float safeDepth, ClassEncData data)
        {

            if (data.LineDisplayList.Count == 0) return;
            ClassAisVesselData closest_encData;
            double ownShipLat = ClassGPS.latFix;
            double ownShipLon = ClassGPS.lonFix;
            float depth = float.MaxValue;
            // Tracks the current closest candidate across all lines and segments; it stays null
            // when no segment qualifies.
            ClassAisVesselData encData = null;
            foreach (ClassLineData line in data.LineDisplayList)
            {
                if (bTerminate) return;

                /* Zero start point */
                ClassCoordinate cstart;
                ClassCoordinate cend = line.lineVector.List[0];
                ClassCoordinate cintercept;
                // Each vertex after the first ends a segment. A line with no vertices throws at
                // List[0].
                for (int i = 1; i < line.lineVector.List.Count; i++)
                {
                    cstart = cend;
                    // Each segment gets an intercept of its own (NaN until projected), as a stored
                    // one is a dictionary key and must not change.
                    cintercept = new ClassCoordinate();
                    cend = line.lineVector.List[i];
                    // A segment for which PointToSegmentIntercept returns false is ignored.
                    if (!ClassMercatorProjection.PointToSegmentIntercept(ownShipLon, ownShipLat, cstart.lon,
                            cstart.lat, cend.lon, cend.lat, ref cintercept.lon, ref cintercept.lat)) continue;
                    /* Find the separation from ownship */
                    float distance = (float)(1.0e3 * ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon, cintercept.lat, cintercept.lon));
                    /* Check if the intercept is already in the dictionary */
                    if (proximityLineCoordinates.ContainsKey(cintercept))
                    {
                        // Whether a fresh intercept object matches a stored key depends on
                        // ClassCoordinate's equality. A match that is farther away than last time
                        // is marked Skip and its distance stored.
                        ClassAisVesselData data2 = proximityLineCoordinates[cintercept];
                        if (distance > data2.separation)
                        {
                            /* The coordinate exists. It is a further point. Leave it alone. */
                            data2.alarmType = ClassAIS.AlarmType.Skip;
                            data2.separation = distance;
                            continue;
                        }
                        data2.separation = distance;
                    }
                    /* Determine whether the intercept is outside the alarm distance */
                    if (distance > alarmRadius)
                    {
                        /* The intercept is outside the circular alarm zone. Delete it from the encounter list. This was made
                         * as a separate pass as deleting items from the alarm list caused an enumeration error. 
                         */
                        List<ClassCoordinate> ckeys = new List<ClassCoordinate>();
                        // Copying the keys first lets the loop below remove from the dictionary
                        // while iterating over the copy.
                        foreach (ClassCoordinate ckey in proximityLineCoordinates.Keys) ckeys.Add(ckey);

                        foreach (ClassCoordinate ckey1 in ckeys)
                        {
                            // First sweep: drops entries whose stored coordinate now lies outside
                            // the radius from the fix.
                            if (!(1.0e3 * ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon,ckey1.lat, ckey1.lon) > alarmRadius) ||
                                !proximityLineCoordinates.ContainsKey(ckey1)) continue;
                            ClassAisVesselData data5 = proximityLineCoordinates[ckey1];
                            proximityEncAlarmDataList.Remove(data5);
                            proximityLineCoordinates.Remove(ckey1);
                        }

                        ckeys.Clear();
                        foreach (ClassCoordinate ckey in proximityLineCoordinates.Keys) ckeys.Add(ckey);
                        foreach (ClassCoordinate ckey1 in ckeys)
                        {
                            if (!proximityLineCoordinates.ContainsKey(ckey1)) continue;
                            // Second sweep: drops entries whose recorded separation exceeds the
                            // radius. This loop writes the method-level encData, which the
                            // closest-candidate test further on compares against.
                            encData = proximityLineCoordinates[ckey1];
                            if (!(encData.separation > alarmRadius)) continue;
                            proximityEncAlarmDataList.Remove(encData);
                            proximityLineCoordinates.Remove(ckey1);
                        }
                        continue;
                    }

                    ClassAisVesselData data3 = null;
                    /* This is a new intercept coordinate. Check if this intercept is already in the dictionary */
                    if (proximityLineCoordinates.ContainsKey(cintercept))
                    {
                        data3 = proximityLineCoordinates[cintercept];
                        if (distance > data3.separation)
                        {
                            data3.alarmType = ClassAIS.AlarmType.Skip;
                            data3.separation = distance;
                            continue;
                        }
                        data3.separation = distance;
                    }
                    else
                    {
                        data3 = new ClassAisVesselData()
                        {
                            name = line.item.acronym,
                            featureData = line,
                            separation = distance,
                            lat = cintercept.lat,
                            lon = cintercept.lon
                        };
                        proximityLineCoordinates.Add(cintercept, data3);
                    }

                    bool bAbove = IsAboveWater(line.item.acronym);
                    bool bBelow = IsBelowWater(line.item.acronym);
                    /* Ignore symbols not being evaluated */
                    if (!bBelow && !bAbove)
                    {
                        // Features neither above nor below water are not evaluated; their entry is
                        // kept but marked Skip.
                        if (data3 != null)
                        {
                            data3.alarmType = ClassAIS.AlarmType.Skip;
                        }
                        continue;
                    }
                    /* Check if outside currently closest intercept coordinate */
                    if (encData != null && distance > encData.separation)
                    {
                        // A candidate farther away than the current closest is ignored, and the
                        // current closest is marked Skip at this point; its alarmType is set again
                        // at the end if it remains the closest.
                        encData.alarmType = ClassAIS.AlarmType.Skip;
                        continue;
                    }
                    /* Decide whether to include the point */
                    if (bBelow)
                    {
                        /* At the waterline, we need to check for isolated danger. Right now, we'll flag
                         * all depth curves. It gives us more NtM, but gets rid of uninformed ownship.
                         */
                        if (!ClassForms.formAlarmDepth.checkBoxDEPCNT.Checked) continue;
                        try
                        {
                            // Depth contours need DEPCNT ticked and a readable depth under
                            // safeDepth. A blank value, a value at or above safeDepth, or a parse
                            // error (which is logged) drops the segment.
                            string value = line.frid.GetDepthValue(1);
                            if (string.IsNullOrWhiteSpace( value )) continue;

                            if (float.Parse(value, CultureInfo.InvariantCulture) >= safeDepth) continue;
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error0210", GetType().Name,
                                string.Format(".CheckProximityEncLine ... {0}", e.Message));
                            continue;
                        }
                    }

                    /* We have a new closest device. Prepare the dataset for closest */
                    encData = closest_encData = data3;
                    closest_encData.featureData = line;
                    closest_encData.separation = distance;
                    closest_encData.lat = cintercept.lat;
                    closest_encData.lon = cintercept.lon;
                }
            }

            /* Finished with the intercept candidate checks */
            if (encData == null) return;

            /* get rid of old - should never happen, but ... */
            if (encData.separation > alarmRadius)
            {
                encData.alarmType = ClassAIS.AlarmType.Skip;
                return;
            }
            /* Update the alarm items */
            ClassLineData temp = (ClassLineData) encData.featureData;
            // The final candidate is classified by its own line feature. featureData is cast back
            // to ClassLineData because only line objects are stored here.
            bool bAbove1 = IsAboveWater(temp.item.acronym);
            bool bBelow1 = IsBelowWater(temp.item.acronym);
            if (bBelow1)
            {
                // Below-water lines alarm only when the depth alarm is enabled and the depth is
                // under safeDepth. GetDepthValue returns float.MaxValue for a blank or unreadable
                // depth, so such lines do not alarm.
                if (!ClassForms.formAlarmDepth.IsEnabled() || (depth = GetDepthValue(temp.frid)) >= safeDepth) return;
            }
            if (bAbove1 && !ClassForms.formAlarmProximity.IsEnabled()) return;
            if (!bBelow1 && !bAbove1)
            {
                encData.alarmType = ClassAIS.AlarmType.Skip;
                return;
            }

            if (bBelow1)
            {
                encData.alarmType = ClassAIS.AlarmType.Depth;
                encData.depth = depth;
            }
            else encData.alarmType = ClassAIS.AlarmType.ENC;

            encData.minimumSeparation = alarmRadius;
            // The entry may already be listed from an earlier call; its fields are updated in
            // place either way.
            if (proximityEncAlarmDataList.Contains(encData)) return;

            proximityEncAlarmDataList.Add(encData);
        }

        /// <summary>
        /// Checks one layer of area features, AreaDisplayList[i], against the fix. If the fix is
        /// inside an above-water area, that area becomes the result at separation 0 and the scan
        /// stops. The same happens inside a below-water area shallower than safeDepth when depth
        /// areas are selected. Otherwise each area's vertices are measured, and the nearest vertex
        /// within alarmRadius becomes the candidate. The distance to an area is therefore the
        /// distance to its nearest vertex, not to its edges.
        /// </summary>
        private void CheckProximityEncArea(uint alarmRadius, float safeDepth, ClassEncData data, int i)
        {

            if (data.AreaDisplayList[i].Count == 0) return;
            double ownShipLat = ClassGPS.latFix;
            double ownShipLon = ClassGPS.lonFix;
            // depth_new1 holds the depth of the last area read; separation_new is the smallest
            // vertex distance accepted so far.
            float depth_new1 = float.MaxValue;
            float separation_new = float.MaxValue;
            List<ClassAreaData> areaDisplayList = data.AreaDisplayList[i];
            {
                ClassAisVesselData encData = null;
                foreach (ClassAreaData area in areaDisplayList)
                {
                    if (bTerminate) return;
                    if (area.item != null)
                    {
                        if (area.Contains(ClassGPS.latFix, ClassGPS.lonFix))
                        {
                            bool bAbove = IsAboveWater(area.item.acronym);
                            bool bBelow = IsBelowWater(area.item.acronym);
                            if (bAbove)
                            {
                                // Inside an above-water area the alarm position is the fix itself,
                                // and the break ends the scan over all remaining areas.
                                encData = new ClassAisVesselData
                                {
                                    lat = ClassGPS.latFix,
                                    lon = ClassGPS.lonFix,
                                    name = area.item.acronym,
                                    featureData = area,
                                    separation = 0.0f
                                };
                                break;
                            }

                            if (bBelow)
                            {
                                // Inside a below-water area with depth areas unticked, continue
                                // moves on to the next area, so this area's vertices are not
                                // measured either.
                                if (!ClassForms.formAlarmDepth.checkBoxDEPARE.Checked) continue;
                                // A depth at or above safeDepth, including the float.MaxValue
                                // given for a missing depth, falls through to the vertex scan
                                // below.
                                if ((depth_new1 = GetDepthValue(area.frid)) < safeDepth)
                                {
                                    encData = new ClassAisVesselData
                                    {
                                        lat = ClassGPS.latFix,
                                        lon = ClassGPS.lonFix,
                                        name = area.item.acronym,
                                        featureData = area,
                                        separation = 0.0f
                                    };
                                    break;
                                }
                            }
                        }
                        /* For all others, calculate the separation and save the closest one */
                        foreach (ClassCoordinate v in area.areaVector.List)
                        {
                            float separation = (float) (1.0e3 *
                                                        ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon,
                                                            v.lat, v.lon));
                            // A vertex outside the radius loses any entry it had, in both
                            // collections.
                            if (separation > (double) alarmRadius)
                            {
                                if (proximityAreaCoordinates.ContainsKey(v))
                                {
                                    ClassAisVesselData data2 = proximityAreaCoordinates[v];
                                    proximityEncAlarmDataList.Remove(data2);
                                    proximityAreaCoordinates.Remove(v);
                                }
                            }
                            else
                            {
                                ClassAisVesselData setValue;
                                if (proximityAreaCoordinates.ContainsKey(v))
                                {
                                    setValue = proximityAreaCoordinates[v];
                                    // A vertex farther away than last time is marked Skip and its
                                    // distance stored; it cannot become the candidate on this
                                    // call.
                                    if (separation > setValue.separation)
                                    {
                                        setValue.alarmType = ClassAIS.AlarmType.Skip;
                                        setValue.separation = separation;
                                        continue;
                                    }

                                    setValue.separation = separation;
                                }
                                else
                                {
                                    setValue = new ClassAisVesselData
                                    {
                                        name = area.item.acronym,
                                        featureData = area,
                                        separation = separation,
                                        lat = v.lat,
                                        lon = v.lon
                                    };
                                    proximityAreaCoordinates.Add(v, setValue);
                                }

                                bool bAbove = IsAboveWater(area.item.acronym);
                                bool bBelow = IsBelowWater(area.item.acronym);

                                if (!bBelow && !bAbove)
                                {
                                    // Unclassified features keep their entry but are never chosen.
                                    setValue.alarmType = ClassAIS.AlarmType.Skip;
                                }
                                else if (encData != null && separation > encData.separation)
                                {
                                    // A vertex farther away than the current candidate marks that
                                    // candidate Skip; the candidate itself stays chosen.
                                    encData.alarmType = ClassAIS.AlarmType.Skip;
                                }
                                else if (separation < (double) separation_new)
                                {
                                    // Nearest so far: within a 500 radius, vertices at 400 and
                                    // then 250 leave the 250 vertex as the candidate.
                                    separation_new = separation;
                                    encData = setValue;
                                    encData.featureData = area;
                                    encData.separation = separation;
                                    encData.lat = v.lat;
                                    encData.lon = v.lon;
                                }
                            }
                        }
                    }
                }

                if (encData == null)
                    return;
                // A candidate beyond the radius is marked Skip and not listed.
                if ((double) encData.separation > alarmRadius)
                {
                    encData.alarmType = ClassAIS.AlarmType.Skip;
                    return;
                }

                bool bAbove1 = IsAboveWater(encData.name);
                bool bBelow1 = IsBelowWater(encData.name);
                if (bAbove1 && !ClassForms.formAlarmProximity.IsEnabled())
                    return;
                if (bBelow1)
                {
                    // The depth is that of the area the entry belongs to.
                    if (!ClassForms.formAlarmDepth.IsEnabled() || (double) (depth_new1 = GetDepthValue(((ClassAreaData) encData.featureData).frid)) >= (double) safeDepth)
                        return;
                }

                if (bAbove1 || bBelow1)
                {
                    // Depth areas must be selected for both above-water and below-water area
                    // alarms.
                    if (!ClassForms.formAlarmDepth.checkBoxDEPARE.Checked)
                        return;
                    if (bBelow1)
                    {
                        encData.alarmType = ClassAIS.AlarmType.Depth;
                        encData.depth = depth_new1;
                    }
                    else
                        encData.alarmType = ClassAIS.AlarmType.ENC;

                    encData.minimumSeparation = alarmRadius;

                    // An entry that is already listed is updated in place.
                    if (proximityEncAlarmDataList.Contains(encData))
                        return;

                    proximityEncAlarmDataList.Add(encData);
                }
                else
                    encData.alarmType = ClassAIS.AlarmType.Skip;
            }
        }

        /// <summary>
        /// Scans the AIS targets returned within alarmRadius of the fix. A target can alarm if it
        /// moves at least at the minimum SOG and is closer than either the radius or its own
        /// minimum separation from the AIS filter. It becomes an AIS alarm while closing in and is
        /// marked Skip while receding. Other targets get None. Returns true only when GetAisInRange
        /// returns false; every other path returns false.
        /// </summary>
        private bool CheckAisProximity()
        {
            if (!ClassForms.formAlarmProximity.IsEnabled()) return false;
            if (!ClassGPS.BEnabled || !ClassAIS.BEnabled) return false;
            uint alarmRadius = ClassForms.formAlarmProximity.Radius;
            List<ClassAisVesselData> plist = new List<ClassAisVesselData>();
            double ownShipLat = ClassGPS.latFix;
            double ownShipLon = ClassGPS.lonFix;
            if (!ClassAIS.GetAisInRange(ref plist, ownShipLat, ownShipLon, alarmRadius)) return true;
            float separation = float.MaxValue;
            try
            {
                for (int i = 0; i < plist.Count; i++)
                {
                    if (bTerminate) return false;
                    ClassAisVesselData data = plist[i];
                    // Latitude 91 or longitude 181 lie outside the valid ranges and mark an AIS
                    // position as not available, so such targets are skipped.
                    if (data.lat == 91.0 || data.lon == 181.0)
                    {
                        data.alarmType = ClassAIS.AlarmType.Skip;
                        continue;
                    }

                    if (data.sog >= (double) (float) ClassForms.formAlarmProximity.numericMinimumSOG.Value)
                    {
                        separation = (float) (1000.0 * ClassMercatorProjection.GetDistance(ownShipLat, ownShipLon, data.lat, data.lon));
                        // Example: with radius 1000 and filter separation 0, a target at 800 with
                        // 900 recorded becomes an AIS alarm and records 800. At 850 on the next
                        // scan it is marked Skip and records 850.
                        uint iSep = ClassForms.formAisFilter.GetMinimumSeparation(data);
                        if ((double) separation < alarmRadius || separation < iSep)
                        {
                            if ((double) separation <= data.separation)
                            {
                                data.alarmType = ClassAIS.AlarmType.AIS;
                                data.separation = separation;
                                if (proximityAisAlarmDataList.Contains(data))
                                    continue;
                                proximityAisAlarmDataList.Add(data);
                                continue;
                            }

                            data.alarmType = ClassAIS.AlarmType.Skip;
                            data.separation = separation;
                            continue;
                        }
                    }

                    // Slow or distant targets drop to None. For a target that failed the SOG test,
                    // separation still holds the distance of the last target measured, or
                    // float.MaxValue if none was measured.
                    data.alarmType = ClassAIS.AlarmType.None;
                    data.separation = separation;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0211", GetType().Name,
                    string.Format(".CheckAisProximity ... {0}", ex.Message));
            }
            return false;
        }

        /// <summary>
        /// Turns a FRID depth string into a number. It returns float.MaxValue for a blank or
        /// unparsable value, so an unknown depth is never shallower than safeDepth.
        /// </summary>
        private float GetDepthValue(ClassFRID frid)
        {

            string value;
            if (string.IsNullOrWhiteSpace(value = frid.GetDepthValue(1).Trim())) return float.MaxValue;
            float depth1;
            try
            {
                depth1 = float.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return float.MaxValue;
            }

            return depth1;
        }

        /* This always adds and updates the message queue and event manager regardless of forms
         * displayed
         */
        private void ActivateProximityAlarm(string message, ClassAisVesselData data)
        {
            // Entries marked Skip produce no popup, no announcement and no log line.
            if (data.alarmType == ClassAIS.AlarmType.Skip) return;

            /* This adds the marquee message to the plotter and plotter subthread.
             * The plotting propagates to subthread.
             */
            if (!AlarmsSilenced()) ShowPopupAlarm(message);

            // Line breaks become commas so the announcement and the log get a single line; the
            // popup above received the original text.
            message = message.Replace("\r\n", ", ");
            if (!AlarmsSilenced())
            {
                // Depth alarms go through the depth alarm form, and every other type goes through
                // the proximity form.
                if (data.alarmType == ClassAIS.AlarmType.Depth)
                    ClassForms.formAlarmDepth.AnnounceAlarm(message);
                else
                    ClassForms.formAlarmProximity.AnnounceAlarm(message);
            }
            /* This adds the message to the gps and message logs */
            ClassForms.formGpsLog.LogMessage(message);
        }

        public void ShowPopupAlarm(string message)
        {
            // With message display off, the popup is hidden whatever the alarm state.
            if (!menuMessageDisplay.Checked)
            {
                ClassForms.formAlarmPopup.Hide();
                return;
            }
            /* The test is to hide the Marquee and Popup versions if not visible */
            if (AlarmsSilenced())
            {
                // While alarms are silenced, the popup text is refreshed only if the popup is
                // already showing; it is not opened.
                if (ClassForms.formAlarmPopup.Visible)
                    ClassForms.formAlarmPopup.Show(message);
            }
            else
                ClassForms.formAlarmPopup.Show(message);
        }

        public void ActivateCpaAlarm(ClassCpaAlarm alarm, int count = 0)
        {
            string distance;
            // Dividing by 1852, the metres in a nautical mile: 2778 gives '1.5 nautical miles',
            // exactly 1852 gives '1 nautical mile', and 1500 falls through to '1.5 kilometers'.
            double miles = alarm.distance / 1852.0;
            if (miles > 1.0)
                distance = $"{miles:F1} nautical miles";
            else if (miles == 1.0)
                distance = "1 nautical mile";
            else
            {
                double kilometers = alarm.distance / 1000.0;
                if (kilometers > 1.0)
                    distance = $"{kilometers:F1} kilometers";
                else if (kilometers == 1.0)
                    distance = "1 kilometer";
                else
                {
                    int meters = (int)alarm.distance;
                    // Metres are rounded down to a multiple of ten, so 47 m shows as "40 meters".
                    distance = meters > 1 ? $"{10 * (meters / 10)} meters" : meters == 1 ? "1 meter" : "0 meters";
                }
            }

            string time;
            // Time wording: 1.5 minutes gives 'less than 2 minutes'. 0.75 minutes is 45 seconds,
            // rounded down to 40, so 'less than 40 seconds'. Exactly 1 minute gives 'less than 60
            // seconds'. 3.7 minutes truncates to 'less than 3 minutes'.
            if (1f < alarm.minutes && alarm.minutes < 2.0)
                time = "less than 2 minutes";
            else if (alarm.minutes <= 1.0)
            {
                int i = 10 * ((int)(alarm.minutes * 60f) / 10);
                time = i < 10 ? "less than 10 seconds" : $"less than {i} seconds";
            }
            else
                time = $"less than {(int)alarm.minutes} minutes";

            string str;
            str = "Closest Point of Approach\r\n";
            // The target count appears only when more than one alarm is pending.
            str += count > 1 ? $" for {count} targets" : "";
            str += $" is {distance} in {time}";
            ShowPopupAlarm(str);
            var s = str.Replace("\r\n", ", ");
            // The popup is still updated and the log still written while alarms are silenced; only
            // AnnounceAlarm is skipped.
            if (!AlarmsSilenced()) ClassForms.formAlarmCPA.AnnounceAlarm(s);
            ClassForms.formGpsLog.LogMessage(s);
        }

        private bool CheckAnchorAlarm()
        {
            // No alarm until GPS is on, the anchor alarm is enabled and more than 10 fixes have
            // been received.
            if (!ClassGPS.BEnabled || !ClassForms.formAlarmAnchor.IsEnabled() || ClassForms.formGPS.GetFixCount() <= 10u) return bAlarmAnchor = false;

            double radius = (double)ClassForms.formAlarmAnchor.numericUpDown.Value;
            double anchorLat = ClassForms.formAlarmAnchor.lat;
            double anchorLon = ClassForms.formAlarmAnchor.lon;
            double shipLat = ClassGPS.latFix;
            double shipLon = ClassGPS.lonFix;
            // The alarm is on when the fix is farther from the stored anchor point than the radius
            // set on the form.
            double distance = Math.Abs(1000.0 * ClassMercatorProjection.GetDistance(anchorLat, anchorLon, shipLat, shipLon));
            bAlarmAnchor = radius < (double)distance;
            double angle = ClassMercatorProjection.GetBearing(shipLat, shipLon, anchorLat, anchorLon);

            // double.Equals treats NaN as equal to NaN, unlike ==, so this test catches an
            // undefined bearing, which clears the alarm.
            if (angle.Equals(double.NaN))
            {
                return bAlarmAnchor = false;
            }

            // The ship is drawn pointing at the anchor, and COG is set to that bearing rounded to
            // the nearest degree: 123.6 becomes 124.
            SetShipOrientation((int)(angle + 0.5));
            ClassGPS.SetCOG(((int)(angle + 0.5)).ToString("F0", CultureInfo.InvariantCulture));
            return bAlarmAnchor;
        }

        private bool CheckCrossTrackAlarm()
        {

            // The cross-track alarm needs GPS on, the alarm enabled and a next waypoint; otherwise
            // the flag is cleared.
            if (ClassGPS.BEnabled && ClassForms.formAlarmCrossTrack.IsEnabled())
            {
                if (ClassWaypoints.NextWaypoint == null)
                {
                    bAlarmCrossTrack = false;
                    return false;
                }

                // The error is stored on ClassWaypoints and then passed to Steer below.
                ClassWaypoints.crossTrackError = (float)GetCrossTrackDistance(ClassGPS.latFix, ClassGPS.lonFix);

                /* Fudge for building a route while ownship is sitting at dock */
                if (ClassGPS.bSimulating && ClassWaypoints.NextWaypoint != null)
                {
                    // In simulation, the simulated course is pointed at the next waypoint on every
                    // check.
                    double heading =
                        ClassMercatorProjection.GetBearing(ClassGPS.latFix, ClassGPS.lonFix, ClassWaypoints.NextWaypoint.lat,
                            ClassWaypoints.NextWaypoint.lon);
                    ClassForms.formGpsSimulator.SetCourse(heading);
                }

                if (ClassForms.formAlarmCrossTrack.IsEnabled())
                {
                    // The corridor half width is three quarters of the waypoint arrival radius: a
                    // radius of 200 gives 150, so an error of 160 raises the alarm.
                    double nm = ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius();
                    double cta_half_width = 3.0 * nm / 4.0;
                    // The cross-track error is truncated to an int before steering.
                    Steer((int)ClassWaypoints.crossTrackError);
                    double prior_lat = ClassWaypoints.PriorWaypoint.lat;
                    double prior_lon = ClassWaypoints.PriorWaypoint.lon;
                    double next_lat = ClassWaypoints.NextWaypoint.lat;
                    double next_lon = ClassWaypoints.NextWaypoint.lon;
                    // The allowed distance from either waypoint is the leg length plus the arrival
                    // radius divided by 1000. Being farther than that from the prior waypoint or
                    // from the next one raises the alarm.
                    double start_distance = Math.Abs(ClassMercatorProjection.GetDistance(prior_lat, prior_lon, next_lat, next_lon) + nm / 1000.0);
                    double distance = Math.Abs(ClassMercatorProjection.GetDistance(prior_lat, prior_lon, ClassGPS.latFix, ClassGPS.lonFix));
                    if (start_distance < distance) return bAlarmCrossTrack = true;
                    distance = Math.Abs(ClassMercatorProjection.GetDistance(next_lat, next_lon, ClassGPS.latFix, ClassGPS.lonFix));
                    if (start_distance < distance) return bAlarmCrossTrack = true;
                    if (cta_half_width <= Math.Abs(ClassWaypoints.crossTrackError)) return bAlarmCrossTrack = true;
                    return bAlarmCrossTrack = false;
                }

                bAlarmCrossTrack = false;
            }
            else
                bAlarmCrossTrack = false;

            return bAlarmCrossTrack;
        }

        /// <summary>
        /// For each CPA alarm, draws a course line from the target to (lat2, lon2), a course line
        /// from (lat0, lon0) to (lat1, lon1), and an alarm line joining (lat1, lon1) to (lat2,
        /// lon2). The alarm rectangle grows around own ship, the target and the alarm line. It then
        /// announces one alarm with the total count and draws the rectangle, so each call announces
        /// and logs again while alarms exist.
        /// </summary>
        private void DrawCpaAlarms(Graphics g)
        {
            /* ownship to CPA time location */
            /* location ai to projected ai position */
            /* alarm position to ownship time position */
            if (ClassCPA.alarms.Count == 0)
                return;
            if (!ClassAIS.BEnabled)
                return;
            if (!ClassForms.formAlarmCPA.IsEnabled())
                return;
            foreach (string key in ClassCPA.alarms.Keys)
            {
                ClassCpaAlarm alarm = ClassCPA.alarms[key];
                float xfromLon = GetXfromLon(alarm.target.lon);
                float yfromLat = (float)GetYfromLat(alarm.target.lat);
                float x2 = GetXfromLon(alarm.lon2);
                float y2 = (float)GetYfromLat(alarm.lat2);
                g.DrawLine(penCpaCourse, xfromLon, yfromLat, x2, y2);
                xfromLon = GetXfromLon(alarm.lon0);
                yfromLat = (float)GetYfromLat(alarm.lat0);
                float xfromLon1 = GetXfromLon(alarm.lon1);
                float yfromLat1 = (float)GetYfromLat(alarm.lat1);
                g.DrawLine(penCpaCourse, xfromLon, yfromLat, xfromLon1, yfromLat1);
                g.DrawLine(penCpaAlarm, xfromLon1, yfromLat1, x2, y2);
                UpdateAlarmRectangle(ClassGPS.latFix, ClassGPS.lonFix, alarm.target.lat, alarm.target.lon);
                UpdateAlarmRectangle(alarm.lat1, alarm.lon1, alarm.lat2, alarm.lon2);
            }

            ClassCpaAlarm alarm1 = null;
            if (ClassCPA.alarms.Count != 0)
            {
                if (ClassCPA.alarms.Count > 1)
                {
                    // An alarm is picked only when both its minutes and its distance are below the
                    // last pick. Example: A at 5 minutes and 800, then B at 3 minutes and 900,
                    // leaves A, because B's distance is larger.
                    float val1 = float.MaxValue;
                    double val2 = float.MaxValue;
                    foreach (string key in ClassCPA.alarms.Keys)
                    {
                        ClassCpaAlarm alarm2 = ClassCPA.alarms[key];
                        float minutes = alarm2.minutes;
                        double distance = alarm2.distance;
                        if (val1 > (double)minutes && val2 > distance)
                        {
                            val2 = distance;
                            val1 = minutes;
                            alarm1 = alarm2;
                        }
                    }
                }
                else
                    alarm1 = ClassCPA.alarms[ClassCPA.alarms.Keys.First()];
                // alarm1 stays null only if no alarm beat the initial maximum values.
                if (alarm1 != null)
                    ActivateCpaAlarm(alarm1, ClassCPA.alarms.Count);
                DrawAlarmRectangle(g);
            }
        }

        public void ClearPriorDistance()
        {
            // Reset to double.MaxValue so that the first distance compared with it afterwards is
            // smaller.
            priorDistance = double.MaxValue;
        }

        public void SetGpsLat(double lat)
        {
            // Nothing is shown while the navigation bar is hidden. Calls from another thread are
            // posted to the UI thread with BeginInvoke and return at once.
            if (navBar.Visible == false) return;
            if (navBar.InvokeRequired)
            {
                SetGpsLatDelegate d = SetGpsLat;
                try
                {
                    BeginInvoke(d, lat);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0212", GetType().Name,
                        string.Format(".SetGpsLat: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            string h;
            string latTip;
            string v = "N";
            if (lat < 0.0) v = "S";
            // The text is split at the decimal point: the whole degrees before it, and the
            // fraction, kept with its '.', converted to minutes. A whole number such as 45 has no
            // '.', nor does an exponent form such as 1E-05, so the label is left blank.
            var s = Math.Abs(lat).ToString(CultureInfo.InvariantCulture);

            if (string.IsNullOrWhiteSpace(s) || string.IsNullOrWhiteSpace(v))
            {
                navBarLat.Text = "";
                return;
            }
            int k = s.IndexOf('.');
            if (k < 0)
            {
                navBarLat.Text = "";
                return;
            }
            string deg = s.Substring(0, k);
            string min = s.Substring(k);

            double angle = 0;
            try
            {
                angle = double.Parse(deg, CultureInfo.InvariantCulture);
            }
            catch (Exception z)
            {
                Console.WriteLine("SetGpsLat [deg {0}] {1}", deg, z.Message);
            }

            double a = 0;
            try
            {
                a = double.Parse(min, CultureInfo.InvariantCulture);
            }
            catch (Exception z)
            {
                Console.WriteLine("SetGpsLat [min {0}] {1}", min, z.Message);
            }
            // Example: -12.5125 gives the label 'S 12º 30.750'', the tooltip value 12.5125 and
            // seconds of (30.75 - 30) × 60 = 45.00.
            a *= 60.0;
            min = a.ToString("F3", CultureInfo.InvariantCulture);
            latTip = (angle + a / 60.0).ToString("F4", CultureInfo.InvariantCulture);

            // Seconds are formatted with the current culture, unlike the other values.
            h = $"{((a - (int)a) * 60.0):F2}";

            navBarLat.Text = $"{v} {deg}º {min}'";
            navBarLat.ToolTipText = $"Latitude\r\n{latTip}º\r\n{deg}º {min}'\r\n{deg}º {(int)a}' {h}''";
        }

        /// <summary>
        /// Formats longitude the same way as SetGpsLat but with E/W: -71.25 gives 'W 71º 15.000''.
        /// </summary>
        public void SetGpsLon(double lon)
        {
            if (navBar.Visible == false) return;
            if (navBar.InvokeRequired)
            {
                SetGpsLonDelegate d = SetGpsLon;
                try
                {
                    BeginInvoke(d, lon);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0213", GetType().Name,
                        string.Format(".SetGpsLon: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            string h;
            string lonTip;
            string v = "E";
            if (lon < 0.0) v = "W";
            var s = Math.Abs(lon).ToString(CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(s) || string.IsNullOrWhiteSpace(v))
            {
                navBarLon.Text = "";
                return;
            }
            int k = s.IndexOf('.');
            if (k < 0)
            {
                navBarLon.Text = "";
                return;
            }
            string deg = s.Substring(0, k);
            string min = s.Substring(k);

            double angle = 0;
            try
            {
                angle = double.Parse(deg, CultureInfo.InvariantCulture);
            }
            catch (Exception z)
            {
                Console.WriteLine("SetGpsLon [deg {0}] {1}", deg, z.Message);
            }

            double a = 0;
            try
            {
                a = double.Parse(min, CultureInfo.InvariantCulture);
            }
            catch (Exception z)
            {
                Console.WriteLine("SetGpsLon [min {0}] {1}", min, z.Message);
            }
            a *= 60.0;
            min = a.ToString("F3", CultureInfo.InvariantCulture);

            lonTip = (angle + a / 60.0).ToString("F4", CultureInfo.InvariantCulture);

            h = $"{((a - (int)a) * 60.0):F2}";

            navBarLon.Text = $"{v} {deg}º {min}'";
            navBarLon.ToolTipText = $"Longitude\r\n{lonTip}º\r\n{deg}º {min}'\r\n{deg}º {(int)a}' {h}''";
        }
        #endregion Check Alarms
    }
}
