using System;

namespace MarinePlotter
{
	//
	//--------------------------------------------------------------------------
	///	<summary>
	///
	///	Purpose:	A simple rectangle to represent an area of the earth.
	///
	///	Updated:	03-26-17
	///
	///	Dependencies:
	///
	///		-	None
	///
	///	Revisions:
	///		
	///		-	03-26-17    Moved from MarinePlotter to MarinePlotterTests.ClassCoordinateTest.cs
	///		                Then copied back here but added Height, Width, FilePath, South, East,
	///		                Valid().
	///		
	///	</summary>
	//--------------------------------------------------------------------------
	//
	public class ClassRectangleLatLon
	{
		private	bool	selected;

		public	string	FilePath = "";
		private	double	dHeight = double.NaN;
		private double dWidth = double.NaN;
		/// <summary>
		/// dX is the west edge and dY the north edge. Width stays positive and Height negative, so
		/// East is dX + dWidth and South is dY + dHeight.
		/// </summary>
		private	double	dX = double.NaN;
		private double dY = double.NaN;

		public ClassRectangleLatLon()
		{
			dX = double.NaN;
			dY = double.NaN;
			dWidth = double.NaN;
			dHeight = double.NaN;
		}

		public ClassRectangleLatLon(double north, double west, double south, double east, string filepath = "")
		{
			Initialize(north, west, south, east, filepath);
		}

		public double Width
		{
			get
			{
				return dWidth;
			}
		}

		public double Height
		{
			get
			{
				return dHeight;
			}
		}

		public double North
		{
			get
			{
				return dY;
			}
		}

		public double South
		{
			get
			{
				// Height is negative, so this lies below North: north 40 with height -2 gives
				// south 38.
				return ClassCoordinate.SetPrecision(dY + dHeight);
			}
		}

		public double West
		{
			get
			{
				return dX;
			}
		}

		public double East
		{
			get
			{
				return ClassCoordinate.SetPrecision(dX + dWidth);
			}
		}

		/// <summary>
		/// Swaps north and south if they are reversed and shifts longitudes near -180..180. Height
		/// is stored as minus the north-south span.
		/// </summary>
		public void Initialize(double north, double west, double south, double east,
										string filepath = "")
		{
			north = ClassCoordinate.SetPrecision(north);
			south = ClassCoordinate.SetPrecision(south);
			west = ClassCoordinate.SetPrecision(west);
			east = ClassCoordinate.SetPrecision(east);
			FilePath = filepath;

			//	Make certain north is actually above (larger than) south.

			if (north < south)
			{
				double temp = north;
				north = south;
				south = temp;
			}

			//	Convert longitudes to -180-180 range.

			if (east < -180)
			{
				// C# % keeps the sign of the left operand, so -400 % 360 is -40. The loop below
				// then brings it into range.
				if (east < -360)
				{
					east %= 360;
					west %= 360;
				}
				// Both edges move together so the span is kept: west -200, east -190 become 160,
				// 170.
				while (east < -180)
				{
					west += 360;
					east += 360;
				}
			}

			if (west > 180)
			{
				if (west > 360)
				{
					west %= 360;
					east %= 360;
				}
				while (west > 180)
				{
					west -= 360;
					east -= 360;
				}
			}

			//	Make certain east is actually right of (larger than) west.

			if (east < west)
			{
				double temp = east;
				east = west;
				west = temp;
			}

			dY = ClassCoordinate.SetPrecision(north);
			dX = ClassCoordinate.SetPrecision(west);

			// West and east are in order here, so Width is positive.
			double	x = Math.Abs(east - west);

			x = ClassCoordinate.SetPrecision(x);

			//	For now I do not want to allow height to become positive since things
			//	are measured from north.  If things are measured from the south then
			//	it is fine for height to become positive.

			double	y = north - south;
			y = ClassCoordinate.SetPrecision(y);
			// Height is measured down from North, so it is forced to be negative or zero.
			if (y > 0)
			{
				y = -y;
			}

			dWidth  = ClassCoordinate.SetPrecision(x);
			dHeight = ClassCoordinate.SetPrecision(y);
		}

		/// <summary>
		/// A null other counts as different. Any NaN edge also makes this true, because NaN != NaN.
		/// </summary>
		public bool Different(ClassRectangleLatLon other)
		{
			if (other == null)		return true;
			if (North != other.North)	return true;
			if (West  != other.West)	return true;
			if (South != other.South)	return true;
			if (East  != other.East)	return true;
			return false;
		}

		public bool Valid()
		{
			if (Empty())	return false;
			if (double.IsInfinity(dWidth) || double.IsNaN(dWidth) || dWidth == 0)	return false;
			if (double.IsInfinity(dHeight) || double.IsNaN(dHeight) || dHeight == 0)	return false;

			if (North > 90 || North < -90)	return false;
			if (South > 90 || South < -90)	return false;
			// Longitudes up to ±270 are accepted here, not just ±180.
			if (West < -270 || West > 270)	return false;
			if (East < -270 || East > 270)	return false;

			if (North <= South)	return false;
			if (East <= West)	return false;

			return true;
		}

		public bool Empty()
		{
			// Equals treats NaN as equal to NaN, unlike ==, so this detects unset fields.
			return	dY.Equals(double.NaN) ||
					dX.Equals(double.NaN) ||
					dWidth.Equals(double.NaN) ||
					dHeight.Equals(double.NaN) ||
					dWidth == 0 ||
					dHeight == 0;
		}

		public	bool	Selected
		{
			get
			{
				return	selected;
			}
			set
			{
				selected = value;
			}
		}

		//	Returns the latitude and longitude of the center of the rectangle.
		public void GetCenter(ref double lat, ref double lon)
		{
			if (!Valid())
			{
				throw new Exception(string.Format("Could not return the center\r\nInvalid rectangle ({0}, {1}, {2}, {3})\r\n",
											dX, dY, dWidth, dHeight));
			}

			// Plain average of the edges: north 40, south 38 gives lat 39.
			lat = (North + South) / 2;
			lon = (West + East) / 2;
		}

		public double GetArea()
		{
			try
			{
				// Width is measured along the north edge and height along the west edge. Any
				// failure is logged and gives an area of 0.
				double width = ClassMercatorProjection.GetDistance(North, West, North, East) / 1.852;
				double height = ClassMercatorProjection.GetDistance(North, West, South, West) / 1.852;

				return	(double)Math.Abs(width * height);
			}
			catch (Exception e)
			{
				ClassErrors.Write("Error0602", "ClassRectangleLatLon", string.Format(".GetArea NW ({0:F6},{1:F5}) to SE ({2:F6},{3:F6})\r\n{4}",
												North, West, South, East, e.Message));
				return 0;
			}
		}

		public bool Contains(double lat, double lon)
		{
			// Points on an edge count as inside.
			if (lat > North)	return false;
			if (lat < South)	return false;
			if (lon < West)	return false;
			if (lon > East)	return false;

			return true;
		}

		//	Does this rectangle overlap the given rectangle

		public bool Contains(ClassRectangleLatLon R)
		{
			// Strict comparisons, so rectangles that only share an edge do not overlap. A null R
			// throws.
			if (R.North <= South)	return false;
			if (R.South >= North)	return false;
			if (R.West  >= East)	return false;
			if (R.East  <= West)	return false;

			return true;
		}

		/// <summary>
		/// Only the corner moves. Width and Height are unchanged, so South and East shift by the
		/// same amounts.
		/// </summary>
		public	void	Offset(double lat, double lon)
		{
			dY += lat;
			dX += lon;
		}

		#region Error handling

		/// <summary>
		/// Always returns false, so a caller can write return Error(...).
		/// </summary>
		public bool Error(string className, string methodName, string message)
		{
			ClassErrors.Write("Error0603", "ClassRectangleLatLon", string.Format(".{0}.{1} ... {2}",
									className, methodName, message));

			return false;
		}

		public bool Error(string className, string methodName, Exception e)
		{
			Console.WriteLine("Message {0}, Type {1}, Source {2}, Site {3}\r\n{4}",
							e.Message, e.GetType(), e.Source, e.TargetSite, e.StackTrace);

			ClassErrors.Write("Error0604", "ClassRectangleLatLon", string.Format(".{0}.{1} ... {2}",
												className, methodName, e.ToString()));
			return false;
		}

		#endregion Error handling

	}
}
