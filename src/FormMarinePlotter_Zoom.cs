using System;
using System.Drawing;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
		/// <summary>
		/// Display waypoint GOTO
		/// </summary>
		public void DisplayGoto()
		{
			// Both ends of the leg are needed to build the rectangle; with either missing nothing
			// is pushed or drawn.
			if (ClassWaypoints.PriorWaypoint == null)
			{
				return;
			}
			if (ClassWaypoints.NextWaypoint == null)
			{
				return;
			}

			// The current view is saved before any change so the zoom Pop button can return to it.
			PushCurrentView();

			// The box takes the larger latitude as north and the smaller longitude as east, so a
			// leg from 10.0,20.0 to 12.0,18.0 gives north 12.0, east 18.0, south 10.0, west 20.0.
			double northLat = Math.Max(ClassWaypoints.PriorWaypoint.lat, ClassWaypoints.NextWaypoint.lat);
			double eastLon = Math.Min(ClassWaypoints.PriorWaypoint.lon, ClassWaypoints.NextWaypoint.lon);
			double southLat = Math.Min(ClassWaypoints.PriorWaypoint.lat, ClassWaypoints.NextWaypoint.lat);
			double westLon = Math.Max(ClassWaypoints.PriorWaypoint.lon, ClassWaypoints.NextWaypoint.lon);

			ClassRectangleLatLon r = new ClassRectangleLatLon(northLat, eastLon, southLat, westLon, string.Empty);

			// The rectangle check may reject the box; the view was already pushed, so the stack
			// keeps an entry even when the chart does not move.
			if (!ClassRectangles.IsValidRectangle(r, "ChkPnt30")) { return; }

			FitToView(r);
		}

		/// <summary>
		/// Display a waypoint with the default scale.
		/// </summary>
		/// <param name="wp"></param>
		public void DisplayWaypoint(ClassWaypoint wp)
		{
            if (wp == null) { return; }
			PushCurrentView();
			double lat = wp.lat;	// get waypoint center
			double lon = wp.lon;
			float scale = ClassForms.formAutoScaling.scaleWaypoint;	// get waypoint default scale

			// Center is set before scale so the waypoint stays in the middle when the scale
			// changes.
			SetCenter(lat, lon, true);	// center on waypoint
			SetPlotScale(scale, true);	// set default scale for waypoint
		}

		/// <summary>
		/// Display Vessel Anchorage / Placemark
		/// </summary>
		public void DisplayAnchorage()
		{
            Display_Anchorage(null, null);
		}

		/// <summary>
		/// Display Vessel icon
		/// </summary>
		public void DisplayVessel()
		{
            Display_Vessel(null, null);
		}

		#region Chart Sequence Methods

		private void Display_ChartSequence(object sender, EventArgs e)
        {
			using FormChartDisplaySequenceType f = new FormChartDisplaySequenceType();
			f.ShowDialog(this);
        }

        #endregion
		#region Zoom Data Methods

		/// <summary>
		/// Push the current visible view onto the Zooom view Stack
		/// Updates the Plot "Clear" and "Pop" button properties
		/// </summary>
		public void PushCurrentView()
		{
			System.Drawing.Bitmap b = ClassBitmaps.GetMasterClone();	// get a clone of the master display bitmap
			Bitmap o = ClassBitmaps.GetOverlayClone();		// get a clone of the overlay bitmap
			// Only a null overlay clone aborts the push; a null master clone is still stored, and
			// the Clear and Pop buttons stay as they were.
			if (o == null) { return; }
			zoomStack.Push(new ClassZoomData(b, o, MP.GetScale(), MP.GetCenterLat(), MP.GetCenterLon()));
			// Once any view is on the stack, both Clear and Pop become usable.
			plotButtonZoomClear.Enabled = true;
			plotButtonZoomPop.Enabled = true;
		}

		#endregion
	}
}
