using System;
using System.Collections.Generic;
using System.Linq;

namespace MarinePlotter
{
  /// <summary>
  /// Keeps the current CPA alarms keyed by MMSI and a queue of AIS targets waiting to be checked
  /// against the own GPS fix.
  /// </summary>
  public static class ClassCPA
  {
    /// <summary>
    /// Keyed by MMSI, so each target holds at most one alarm and a newer result replaces the older
    /// one.
    /// </summary>
    public static SortedDictionary<string, ClassCpaAlarm> alarms = new SortedDictionary<string, ClassCpaAlarm>();
    private static readonly SortedDictionary<string, ClassAisVesselData> targetList = new SortedDictionary<string, ClassAisVesselData>();
    /// <summary>
    /// Distances passed to GetNextCoordinate must be in km, because they are divided by this radius
    /// to give an angle in radians.
    /// </summary>
    private static readonly double meanRadius = 6371.0; // mean earth radius km
    /// <summary>
    /// Re-entry guard for Check, which is needed because DoPendingEvents inside the loop can lead
    /// back into AddTarget and Check.
    /// </summary>
    private static bool busyChecking = false;
    enum DIRECTION { eConverging, eDiverging, eNone};

    /// <summary>
    /// Adds, replaces or removes the alarm for one target. cpa is in metres and tcpa in minutes,
    /// and both are compared with the alarm form limits cast to uint.
    /// </summary>
    private static void CheckCpaLimits(ClassAisVesselData target, double cpa, double tcpa, double lat0, double lon0, double lat1, double lon1, double lat2, double lon2)
    {
      // When checked, both distance and time must be within their limits. When unchecked, either
      // one within its limit is enough.
      if (ClassForms.formAlarmCPA.checkBoxTandD.Checked)
      {
        if ((cpa <= (uint)ClassForms.formAlarmCPA.alarmDistance.Value) && (tcpa <= (uint)ClassForms.formAlarmCPA.AlarmTime.Value))
        {
          // A target slower than the minimum SOG returns early and keeps any alarm it already has.
          if (target.sog < (float)(float)ClassForms.formAlarmCPA.numericMinimumSOG.Value)
          {
            return;// not considered
          }
          ClassCpaAlarm alarm = new ClassCpaAlarm(target, cpa, tcpa, lat0, lon0, lat1, lon1, lat2, lon2);

          // change the alarm information if the MMSI is already on the alarm list
          // otherwise add it to the alarms
          if (alarms.ContainsKey(alarm.target.mmsi))
          {
            alarms[alarm.target.mmsi] = alarm;
          }
          else
          {
            alarms.Add(alarm.target.mmsi, alarm);
          }
        }
        else
        {
          // remove any existing alarm if no longer valid
          if (alarms.ContainsKey(target.mmsi))
          {
            alarms.Remove(target.mmsi);
          }
        }
      }
      else if ((cpa <= (uint)ClassForms.formAlarmCPA.alarmDistance.Value) || (tcpa <= (uint)ClassForms.formAlarmCPA.AlarmTime.Value))
      {
        if (target.sog < (float)(float)ClassForms.formAlarmCPA.numericMinimumSOG.Value)
        {
          return;// not considered
        }
        ClassCpaAlarm alarm = new ClassCpaAlarm(target, cpa, tcpa, lat0, lon0, lat1, lon1, lat2, lon2);

        // change the alarm information if the MMSI is already on the alarm list
        // otherwise add it to the alarms
        if (alarms.ContainsKey(alarm.target.mmsi))
        {
          alarms[alarm.target.mmsi] = alarm;
        }
        else
        {
          alarms.Add(alarm.target.mmsi, alarm);
        }

      }
      else
      {
        // remove any existing alarm if no longer valid
        if(alarms.ContainsKey(target.mmsi))
        {
          alarms.Remove(target.mmsi);
        }

      }
    }

    /// <summary>
    /// Only asks for a new overlay when there were alarms to remove, so resetting an empty list
    /// causes no redraw.
    /// </summary>
    public static void Reset()
    {
      bool refresh = alarms.Count > 0;
      ClearAlarms();
      if (refresh)
      {
        ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
      }
    }
    public static void ClearAlarms()
    {
      alarms.Clear();
    }

    /// <summary>
    /// Queues an AIS target for checking. A target already queued under the same MMSI is kept and
    /// the new data is dropped until it has been checked.
    /// </summary>
    public static void AddTarget(ClassAisVesselData data)
    {
      // return if the cpa alarms are not enabled
      if (!ClassForms.formAlarmCPA.IsEnabled())
      {
        return; // alarms not wanted
      }
      if (!ClassAIS.BEnabled)
      {
        return;// ais not enabled
      }

      if (ClassGPS.BEnabled)
      {
        // gps is enabled so we need to compare with our position
        // gps fix is lat/lon in degrees
        // ais target position is lat/lon in degrees
        double km = ClassMercatorProjection.GetDistance(ClassGPS.latFix, ClassGPS.lonFix, data.lat, data.lon);
        // GetDistance returns km and the scan radius is in metres. For example, 1.2 km becomes
        // 1200 m.
        if (km * 1000.0 > (double)ClassForms.formAlarmCPA.scanRadius.Value)
        {
          return;// outside scan radius
        }

        if (ClassForms.formAlarmCPA.IsEnabled())
        {
          // add the target to our list if it doesn't exist
          if (!targetList.ContainsKey(data.mmsi))
          {
            // The ContainsKey test happens outside the lock, so the lock covers only the
            // insertion.
            lock (targetList)
            {
              targetList.Add(data.mmsi, data);
            }
          }
          Check();
        }
      }
      else // gps not enabled, just add to target list
      {
        // add the target to our list if it doesn't exist
        if (!targetList.ContainsKey(data.mmsi))
        {
          lock (targetList)
          {
            targetList.Add(data.mmsi, data);
          }
        }
      }
    }

    public static int GetTargetCount()
    {
      return targetList.Count;
    }

    /// <summary>
    /// Moves the point along a great circle from lat1/lon1 on the given true course. Distance is in
    /// km and the angles are in degrees.
    /// </summary>
    public static void GetNextCoordinate(ref double lat1, ref double lon1, double course, double distance)
    {
      // all inputs/outputs are degrees
      double lat = lat1 * Math.PI / 180.0;
      double lon = lon1 * Math.PI / 180.0;
      double crs = course * Math.PI / 180.0;
      double d = distance / meanRadius; // Angular distance covered on earth’s surface

      double sind = Math.Sin(d);
      double cosd = Math.Cos(d);

      double sinlat1 = Math.Sin(lat);
      double coslat1 = Math.Cos(lat);

      double lat2 = Math.Asin(sinlat1 * cosd + coslat1 * sind * Math.Cos(crs));
      // The longitude is not wrapped back into the -180..180 range.
      double lon2 = lon + Math.Atan2(Math.Sin(crs) * sind * coslat1, cosd - sinlat1 * Math.Sin(lat2));

      // convert returned values back into degrees
      lat2 = lat2 * 180.0 / Math.PI;
      lon2 = lon2 * 180.0 / Math.PI;

      // update values using this one as a refererence
      lat1 = lat2;
      lon1 = lon2;
    }
    public static bool IsBusy()
    {
      return busyChecking;
    }

    /// <summary>
    /// Empties the target queue one target at a time. Each target is stepped forward in time until
    /// the distance stops shrinking, and the closest point found is passed to CheckCpaLimits.
    /// </summary>
    public static void Check()
    {
      if ((targetList.Count == 0) || (!ClassGPS.BEnabled) || (!ClassAIS.BEnabled))
      {
        return;
      }

      if (!ClassForms.formAlarmCPA.IsEnabled())
      {
        return; // not enabled
      }

      // An early return while busy leaves the queue as it is, and the running loop picks up any
      // newly added targets.
      if (busyChecking)
      {
        Console.WriteLine("Target list count {0} busy", targetList.Count);
        return; // we're busy
      }

      busyChecking = true;
      if (targetList.Count > 1)
      {
        Console.WriteLine("Target list count {0} start", targetList.Count);
      }

      // scan range
      double scanRange = ClassForms.formAlarmCPA.GetScanRadius();

      // check every vessel in the list
      while (targetList.Count > 0)
      {
        ClassForms.formMarinePlotter.DoPendingEvents();

        // get the vessel to check from the list
        ClassAisVesselData target = null;
        lock (targetList)
        {
          // Targets are taken in MMSI key order, not the order they arrived in, and each one is
          // removed before it is processed.
          string key = targetList.Keys.First();
          target = targetList[key];
          // remove this target from the list
          targetList.Remove(key);
        }
        if (target == null)
        {
          continue;
        }

        // gps fix is lat/lon in degrees
        // ais target position is lat/lon in degrees
        double lat0 = ClassGPS.latFix;
        double lon0 = ClassGPS.lonFix;
        double kmdist = ClassMercatorProjection.GetDistance(lat0, lon0, target.lat, target.lon);
        if (kmdist * 1000.0 > scanRange)
        {
          continue;// outside scan radius
        }

        // cpa core algorithm

        double mySOG = ClassGPS.GetSOG();
        double myCOG = ClassGPS.GetCOG();
        double targetSOG = target.sog;
        double targetCOG = target.cog;
        double alarmTime = ClassForms.formAlarmCPA.GetAlarmTime();
        bool limitsChecked = false;

        // if both vessels are stationary, can't produce a cpa alarm
        if ((mySOG != 0.0) || (targetSOG != 0.0))
        {
          // speeds are in Knots
          // calculate speed in km per minute
          // 1 nautical mile is 1.852 km
          // therefore SOG knots is SOG * 1.852 km / hour (60 minutes)
          float timeSlice = 1.0F / 60.0F;// one minute in hours
          // but we want a minimum time slice of totalTime/100.0;
          float timeStep = (float)(alarmTime / (double)timeSlice);
          while (timeStep > 100.0F)
          {
            timeSlice *= 2.0F;
            timeStep = (float)(alarmTime / (double)timeSlice);
          }
          // Despite the names, these values are km per minute. For example, 10 kn gives 10 × 1.852
          // / 60 ≈ 0.309 km/min.
          double metersPerMinuteMy = mySOG * 1.852 / 60.0;
          double metersPerMinuteTarget = targetSOG * 1.852 / 60.0;
          // calculations based on the speed per minute

          double distanceMy = metersPerMinuteMy * timeSlice;
          double distanceTarget = metersPerMinuteTarget * timeSlice;

          double cpakm = kmdist;// distance between vessels in km

          // new coordinates and positions
          double lat1 = lat0;
          double lon1 = lon0;
          double lat2 = target.lat;
          double lon2 = target.lon;

          // new coordinates and positions
          double lat1first = lat1;
          double lon1first = lon1;
          double lat2first = lat2;
          double lon2first = lon2;

          // rotation of target vessel
          // rot is -127 .. +127 degrees per minute
          double rotationTargetDegreesPerTimerTickTarget = 0.0;
          if (ClassForms.formAisFilter.checkBoxCROT.Checked)
          {
            // CROT EXPERIMENTAL
            if ((target.rot != 0) && (target.rot != -128) && (Math.Abs(target.rot) != 127))
            {
              // CROT estimate target rotation and estimate how COG will change in CPA time steps (initial guess)
              // 120 degrees per minute = 2 degrees per second = 2 degrees per 0.5 seconds
              rotationTargetDegreesPerTimerTickTarget = (float)Math.Sqrt(Math.Abs(target.rot));
              // A rate of turn of 100 gives sqrt(100) / (2π) ≈ 1.59 degrees per minute, which is
              // then scaled by the step length.
              rotationTargetDegreesPerTimerTickTarget /= 2.0 * Math.PI;
              rotationTargetDegreesPerTimerTickTarget *= (double)timeSlice;  // for time slice
                                                                             // add sign back in
              if (target.rot < 0)
              {
                rotationTargetDegreesPerTimerTickTarget = -rotationTargetDegreesPerTimerTickTarget;
              }
            }
          }


          // rotation of own vessel
          double rotationDegreesPerTimerTickMy = ClassGPS.rot;
          // CROT EXPERIMENTAL
          if (ClassForms.formVesselSettings.checkBoxCROT.Checked)
          {
            if (rotationDegreesPerTimerTickMy != 0.0)
            {
              // CROT estimate target rotation and estimate how COG will change in CPA time steps (initial guess)
              // 120 degrees per minute = 2 degrees per second = 2 degrees per 0.5 seconds
              rotationDegreesPerTimerTickMy = Math.Sign(ClassGPS.rot) * (float)Math.Sqrt(Math.Abs(ClassGPS.rot));
              rotationDegreesPerTimerTickMy /= 2.0 * Math.PI;
              rotationDegreesPerTimerTickMy *= (double)timeSlice;  // for time slice
            }
          }

          // direction is not yet known
          DIRECTION direction = DIRECTION.eNone;

          // timeslice is a fraction of a minute which gives a required number of steps for the alarmTime
          for (float time = 0.0F; time < alarmTime; time += timeSlice)
          {
            ClassForms.formMarinePlotter.DoPendingEvents();
            // do this in increments of timeSlice minutes
            if (rotationTargetDegreesPerTimerTickTarget != 0.0)
            {
              targetCOG += rotationTargetDegreesPerTimerTickTarget;
              if (targetCOG > 360.0)
              {
                targetCOG -= 360.0;
              }
              else if (targetCOG < 0.0)
              {
                targetCOG += 360.0;
              }
            }

            // CROT EXPERIMENTAL
            if (rotationDegreesPerTimerTickMy != 0.0)
            {
              myCOG += rotationDegreesPerTimerTickMy;
              if (myCOG > 360.0)
              {
                myCOG -= 360.0;
              }
              else if (myCOG < 0.0)
              {
                myCOG += 360.0;
              }
            }
            // shift my position in a straight line by distanceMy at myCOG
            if ((mySOG > 0.0) && (distanceMy > 0.0))
            {
              GetNextCoordinate(ref lat1, ref lon1, myCOG, distanceMy);
            }
            // shift the other position in a straight line by distanceTarget at targetCOG
            if ((target.sog > 0F) && (distanceTarget > 0.0))
            {
              GetNextCoordinate(ref lat2, ref lon2, targetCOG, distanceTarget);
            }

            // get the new distance between the shifted positions
            double newkmDist = ClassMercatorProjection.GetDistance(lat1, lon1, lat2, lon2);
            // The first step that increases the distance after a converging step marks the
            // previous step as the CPA. Two increasing steps in a row with no convergence mean the
            // vessels are diverging, and the loop stops.
            if (newkmDist > cpakm)
            {
              // distance is increasing
              if (direction == DIRECTION.eConverging)
              {
                // the vessels were converging, so the previous step was the cpa
                newkmDist = cpakm;
                lat1 = lat1first;
                lon1 = lon1first;
                lat2 = lat2first;
                lon2 = lon2first;
                // if the new distance minus the ais range is less than the cpa
                // then the ais trasmitter may be inside the range of our radar
                double myCPAdistance = 1000.0 * ClassMercatorProjection.GetDistance(lat0, lon0, lat1, lon1);
                double targetCPAdistance = 1000.0 * ClassMercatorProjection.GetDistance(target.lat, target.lon, lat2, lon2);

                // This continue moves on to the next time step. The pair is already marked as
                // converging, so any later increase comes back here.
                if ((myCPAdistance > scanRange) && (targetCPAdistance > scanRange))
                {
                  // last resort to quell "ghost cpa"
                  continue;
                }
                double distanceM = 1000.0 * newkmDist;
                double timeMin = 0.0;
                if (metersPerMinuteMy > 0.0)
                {
                  // Time to CPA is the own track length in nautical miles divided by SOG in knots,
                  // giving hours. For example, 3704 m at 6 kn is 2 nm / 6 = 0.333 h, which becomes
                  // 20 min at line 395.
                  timeMin = ((myCPAdistance / 1852.0) / mySOG);
                }
                else if (metersPerMinuteTarget > 0.0)
                {
                  timeMin = ((targetCPAdistance / 1852.0) / targetSOG);
                }
                timeMin *= 60.0;

                // check if the alarm is within limits
                CheckCpaLimits(target, distanceM, timeMin, lat0, lon0, lat1, lon1, lat2, lon2);
                limitsChecked = true;
                break;
              }

              // The first increase is saved as the new reference distance so that a second
              // increase ends the search.
              cpakm = newkmDist;
              if (direction == DIRECTION.eDiverging)
              {
                break;
              }
              direction = DIRECTION.eDiverging;
            }
            else
            {
              // distance is decreasing
              // this should approach a cpa
              direction = DIRECTION.eConverging;

              // save the distance and positions for this (converging) time
              cpakm = newkmDist;
              lat1first = lat1;
              lon1first = lon1;
              lat2first = lat2;
              lon2first = lon2;
            }
          }
        }
        if (!limitsChecked)
        {
          alarms.Remove(target.mmsi);
        }
      }

      // Every path that sets busyChecking to true reaches this line, because there are no early
      // returns after it is set, but an exception in the loop would leave it true.
      busyChecking = false;
    }

  }
}
