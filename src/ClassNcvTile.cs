/*
 * Holds one map tile's chart data and moves it between memory, a binary tile file and the screen.
 * Positions are nodes on a 256 by 256 byte grid inside the tile, indexed both by ID and by "x,y"
 * text, and every area, line, point and sounding refers to nodes by ID, so nodes must be known
 * before the other sections are resolved. FileSave writes a header, one token-tagged section per
 * non-empty collection and an end token; FileOpen reads tokens in a loop and hands each to its
 * reader. VectorizeBitmap turns a black-and-white tile image into horizontal fill runs for an
 * area, and the Draw methods paint features in priority order while polling a shared stop flag.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using Ionic.Zip;
using MarinePlotter.Properties;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.Devices;
using Point = System.Drawing.Point;
namespace MarinePlotter
{
	public class ClassNcvTile
	{
		/// <summary>
		/// Section tokens: each section of a tile file starts with one of these bytes, and the
		/// readers compare against the same values, so changing one makes existing files
		/// unreadable. Attributes appear only nested inside area, line and point records, never as
		/// a top-level section, so FileOpen treats a bare tokenAttributes as an invalid token.
		/// </summary>
		private const byte tokenAttributes = 10;

		private const byte tokenNodes = 20;

		private const byte tokenAreas = 30;

		private const byte tokenLines = 40;

		private const byte tokenPoints = 50;

		private const byte tokenSoundings = 60;

		/// <summary>
		/// tokenEND ends the section loop in FileOpen; a file without it makes ReadByte run past
		/// the end of the stream, which FileOpen logs and reports as a failure.
		/// </summary>
		private const byte tokenEND = 255;

		/// <summary>
		/// Set by AddNode, AddToNodeLists, AddSounding, VectorizeBitmap, SetAreaFilled and
		/// SetModified, and cleared only by a successful FileSave(string).
		/// </summary>
		private bool bModified;

		/// <summary>
		/// Static, so one stop request reaches every tile. ShouldTerminate sets it, each Draw
		/// method clears it when it begins drawing, and the loops check it after DoPendingEvents
		/// has let the window process input.
		/// </summary>
		private static bool bTerminate;

		/// <summary>
		/// The fixed 256 by 256 pixel region locked in VectorizeBitmap; a smaller bitmap makes
		/// LockBits throw, which is logged and returns false.
		/// </summary>
		private System.Drawing.Rectangle bitmapRectangle = new System.Drawing.Rectangle(0, 0, 256, 256);

		/// <summary>
		/// Holds the same node objects as NodesByID, keyed by the text "x,y", e.g. "12,200", so a
		/// grid position can be looked up without scanning.
		/// </summary>
		public SortedDictionary<string, ClassNcvNode> NodesByXY = new SortedDictionary<string, ClassNcvNode>();

		/// <summary>
		/// Sorted by ID, which fixes the order nodes are written to file and listed by GetNodeList
		/// and GetTextRepresentation.
		/// </summary>
		public SortedDictionary<ushort, ClassNcvNode> NodesByID = new SortedDictionary<ushort, ClassNcvNode>();

		public List<ClassNcvArea> Areas = new List<ClassNcvArea>();

		public List<ClassNcvLine> Lines = new List<ClassNcvLine>();

		public List<ClassNcvPoint> Points = new List<ClassNcvPoint>();

		public List<ClassNcvSounding> Soundings = new List<ClassNcvSounding>();

		/// <summary>
		/// Tile column, row and zoom level, -1 until the three-argument constructor,
		/// SetTilePosition or ReadHeader sets them. They decide the file path, the header field
		/// sizes and the world position of every node.
		/// </summary>
		private int tpx = -1;

		private int tpy = -1;

		private int tpz = -1;

		public ClassNcvTile()
		{
		}

		/// <summary>
		/// The coordinates are stored exactly as given, with no range applied.
		/// </summary>
		public ClassNcvTile(int x, int y, int z)
		{
			if (x >= 0 && y >= 0)
			{
			}
			tpx = x;
			tpy = y;
			tpz = z;
		}

		/// <summary>
		/// Returns the node count plus 5, so an empty tile hands out 5 and a tile of 10 nodes hands
		/// out 15; IDs 1 to 4 are the ones AddToNodeLists gives the corner nodes. Once the count
		/// reaches 65531 the sum passes 65535, so it logs and returns 0.
		/// </summary>
		public ushort GetNextNodeID()
		{
			int num = GetNodeCount() + 5;
			if (num > 65535)
			{
				ClassNcvLog.Write(string.Format("ClassNcvTile.GetNextNodeID ... The next node will exceed the tile {0} node limit.", (ushort)65535));
				return 0;
			}
			return (ushort)num;
		}

		/// <summary>
		/// Each index gets the node only when its key is new: a node whose ID is already present is
		/// still added by position if that spot is free, and the reverse, so the two indexes can
		/// hold different sets. Unless an exception is logged, the tile is marked modified even
		/// when neither index changed.
		/// </summary>
		public void AddNode(ClassNcvNode node)
		{
			try
			{
				if (!NodesByID.ContainsKey(node.nid))
				{
					NodesByID.Add(node.nid, node);
				}
				string key = $"{node.x},{node.y}";
				if (!NodesByXY.ContainsKey(key))
				{
					NodesByXY.Add(key, node);
				}
				SetModified();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.AddNode ... {0}, {1}", node.nid, ex2.Message));
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Position lookup through the "x,y" key; returns null when no node sits there.
		/// </summary>
		public ClassNcvNode GetNode(byte x, byte y)
		{
			string key = $"{x},{y}";
			if (NodesByXY.ContainsKey(key))
			{
				return NodesByXY[key];
			}
			return null;
		}

		/// <summary>
		/// ID lookup; returns null for an ID not in this tile, which the readers use to drop or
		/// reject references.
		/// </summary>
		public ClassNcvNode GetNode(ushort nid)
		{
			if (NodesByID.ContainsKey(nid))
			{
				return NodesByID[nid];
			}
			return null;
		}

		public int GetNodeCount()
		{
			return NodesByID.Count;
		}

		/// <summary>
		/// Paints the working pixel array onto the bitmap for the preview form: a white background
		/// first, then each of the 65536 pixels as a 1 by 1 rectangle. The four common colors reuse
		/// brushes created once, while any other color gets a brush made and disposed for that one
		/// pixel.
		/// </summary>
		private void DrawNcvTileArray(Bitmap bmpCopy, Color[,] array)
		{
			using (Brush redBrush = new SolidBrush(Color.Red))
			using (Brush whiteBrush = new SolidBrush(Color.White))
			using (Brush blackBrush = new SolidBrush(Color.Black))
			using (Brush greenBrush = new SolidBrush(Color.Green))
			using (Graphics graph1 = ClassDisplay.GetGraphics(bmpCopy))
			{
				graph1.FillRectangle(Brushes.White, 0, 0, 256, 256);
				for (int y = 0; y <= 255; y++)
				{
					for (int x = 0; x <= 255; x++)
					{
						Color c = array[x, y];
						if (c == Color.Red)
						{
							graph1.FillRectangle(redBrush, x, y, 1, 1);
							continue;
						}
						if (c == Color.White)
						{
							graph1.FillRectangle(whiteBrush, x, y, 1, 1);
							continue;
						}
						if (c == Color.Black)
						{
							graph1.FillRectangle(blackBrush, x, y, 1, 1);
							continue;
						}
						if (c == Color.Green)
						{
							graph1.FillRectangle(greenBrush, x, y, 1, 1);
							continue;
						}
						Brush customBrush = new SolidBrush(c);
						graph1.FillRectangle(customBrush, x, y, 1, 1);
						customBrush.Dispose();
					}
				}
			}
			if (ClassForms.formNcvTileCache.formTileBitmap != null)
			{
				ClassForms.formNcvTileCache.formTileBitmap.Refresh();
			}
		}

		/// <summary>
		/// Draws each fill run of the area in red over the preview bitmap. A run of length 1 is
		/// drawn as the single pixel at its node, a longer run as a line from the node to length
		/// pixels right, e.g. node (10,40) with length 4 ends at (14,40). Runs whose node ID is not
		/// in this tile are skipped.
		/// </summary>
		private void NcvDrawAreaFillLines(Bitmap bmpCopy, ClassNcvArea area)
		{
			try
			{
				foreach (ClassNcvAreaFillVector fillLine in area.fillVectors)
				{
					if (!NodesByID.ContainsKey(fillLine.nid))
					{
						continue;
					}
					ClassNcvNode node = NodesByID[fillLine.nid];
					List<Point> pointList = new List<Point>();
					if (fillLine.length == 1)
					{
						pointList.Add(new Point(node.x, node.y));
						DrawAreaVector(bmpCopy, pointList);
					}
					else
					{
						pointList.Add(new Point(node.x, node.y));
						pointList.Add(new Point(node.x + fillLine.length, node.y));
						DrawAreaVector(bmpCopy, pointList);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvArea.NcvDrawAreaFillVectors ... {0}", ex2.Message));
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Copies the point list into an array for GDI+, then draws one point as a single red pixel
		/// or several as a connected red polyline; returns false only for an empty list.
		/// </summary>
		private static bool DrawAreaVector(Bitmap bmpCopy, List<Point> pointList)
		{
			if (pointList.Count == 0)
			{
				return false;
			}
			Point[] vector = new Point[pointList.Count];
			int i = 0;
			do
			{
				vector[i] = pointList[i];
				i++;
			}
			while (i <= pointList.Count - 1);
			using (Graphics graph1 = ClassDisplay.GetGraphics(bmpCopy))
			{
				if (vector.Length == 1)
				{
					graph1.FillRectangle(Brushes.Red, vector[0].X, vector[0].Y, 1, 1);
				}
				else
				{
					graph1.DrawLines(Pens.Red, vector);
				}
			}
			if (ClassForms.formNcvTileCache.formTileBitmap != null)
			{
				ClassForms.formNcvTileCache.formTileBitmap.Refresh();
			}
			return true;
		}

		/// <summary>
		/// Round-trips a world position through the byte grid, so the result is snapped down to the
		/// grid step of this tile that contains it (see CompressNode).
		/// </summary>
		public ClassCoordinate GetTileCoordinateFromWorldCoordinate(double lat, double lon)
		{
			ClassNcvBytePair pair = CompressNode(lat, lon);
			return DecompressNode(pair.X, pair.Y);
		}

		/// <summary>
		/// Header layout: magic string and version string, each length-prefixed by BinaryWriter,
		/// then the zoom as a byte, then x and y sized by zoom: one byte each below 9, two bytes
		/// from 9 to 16, four from 17 up. ReadHeader uses the same thresholds; if they differ every
		/// later byte is misread.
		/// </summary>
		private bool WriteHeader(BinaryWriter w, string pathname)
		{
			try
			{
				w.Write(ClassNcvTiles.MajicNumber);
				w.Write(ClassNcvTiles.Version);
				w.Write((byte)tpz);
				if (tpz < 9)
				{
					w.Write((byte)tpx);
					w.Write((byte)tpy);
				}
				else if (tpz < 17)
				{
					w.Write((ushort)tpx);
					w.Write((ushort)tpy);
				}
				else
				{
					w.Write((uint)tpx);
					w.Write((uint)tpy);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.WriteHeader ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Node section: token, ushort count, then per node its ushort ID and its x and y, in
		/// ascending ID order.
		/// </summary>
		private bool WriteNodes(BinaryWriter w, string pathname)
		{
			ushort count = (ushort)GetNodeCount();
			if (count > 65535)
			{
				ClassNcvLog.Write(string.Format("ClassNcvTiles.WriteNodes ... Node count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
				return false;
			}
			try
			{
				w.Write(tokenNodes);
				w.Write(count);
				foreach (ushort nodeID in NodesByID.Keys)
				{
					// Called per node so the window stays responsive during long saves; the same
					// call appears in the other write loops.
					ClassForms.formMarinePlotter.DoPendingEvents();
					ClassNcvNode node = NodesByID[nodeID];
					w.Write(node.nid);
					w.Write(node.x);
					w.Write(node.y);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.WriteNodes ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Attribute block nested in each feature record: token, ushort count, then per attribute
		/// its ushort code and its trimmed value as a length-prefixed string. Always returns true;
		/// write errors reach the caller's handler as exceptions.
		/// </summary>
		private bool WriteAttributes(BinaryWriter w, SortedDictionary<ushort, ClassAttribute> attributes, string pathname)
		{
			string.IsNullOrWhiteSpace(pathname);
			w.Write(tokenAttributes);
			w.Write((ushort)attributes.Count);
			foreach (ushort aid in attributes.Keys)
			{
				ClassForms.formMarinePlotter.DoPendingEvents();
				ClassAttribute attribute = attributes[aid];
				w.Write((ushort)attribute.code);
				w.Write(attribute.value.Trim());
			}
			return true;
		}

		/// <summary>
		/// Area section. Areas that are unfilled and have neither fill runs nor perimeters are
		/// first removed from the tile's own list, and only then is the count written, so the count
		/// matches the records that follow. Records go out grouped by drawing priority, not in list
		/// order.
		/// </summary>
		private bool WriteAreas(BinaryWriter w, string pathname)
		{
			try
			{
				int i;
				for (i = 0; i <= Areas.Count - 1; i++)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					ClassNcvArea area = Areas[i];
					if (area.filled || area.fillVectors.Count != 0 || area.perimeters.Count != 0)
					{
						continue;
					}
					// Stepping i back keeps the area that has shifted into slot i from being
					// skipped.
					Areas.Remove(area);
					i--;
				}
				ushort count = (ushort)Areas.Count;
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.WriteAreas ... Node count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				ClassForms.formMarinePlotter.DoPendingEvents();
				w.Write(tokenAreas);
				w.Write(count);
				// Priority keys compare as strings, so "10" sorts before "9"; an area with no
				// priority is grouped under "99". Acronyms containing DEPARE are treated as DEPARE
				// both here and for the object code written below.
				SortedDictionary<string, List<ClassNcvArea>> prioritySortedAreaDictionary = new SortedDictionary<string, List<ClassNcvArea>>();
				foreach (ClassNcvArea area2 in Areas)
				{
					string objectAcronym = area2.acronym;
					if (objectAcronym.Contains("DEPARE"))
					{
						objectAcronym = "DEPARE";
					}
					string key = ClassSymbolTables.GetItemPriority(objectAcronym, "AREA");
					if (string.IsNullOrWhiteSpace(key))
					{
						key = "99";
					}
					List<ClassNcvArea> areaList;
					if (prioritySortedAreaDictionary.ContainsKey(key))
					{
						areaList = prioritySortedAreaDictionary[key];
						areaList.Add(area2);
					}
					else
					{
						areaList = new List<ClassNcvArea>();
						prioritySortedAreaDictionary.Add(key, areaList);
						areaList.Add(area2);
					}
				}
				foreach (string priorityKey in prioritySortedAreaDictionary.Keys)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					foreach (ClassNcvArea area3 in prioritySortedAreaDictionary[priorityKey])
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						string objectAcronym2 = area3.acronym;
						if (objectAcronym2.Contains("DEPARE"))
						{
							objectAcronym2 = "DEPARE";
						}
						// An acronym with no object entry aborts the whole save with false;
						// FileSave() then deletes the partial file.
						ClassObject obj1 = ClassObjects.FindObject(objectAcronym2);
						if (obj1 == null)
						{
							ClassNcvLog.Write(string.Format("ClassNcvTile.Save ... invalid area acronym {0}", objectAcronym2));
							return false;
						}
						// Area record: ushort object code, fid (read back as a four-byte unsigned
						// value), attribute block, perimeters, the filled flag and, only when not
						// filled, the fill runs.
						w.Write((ushort)obj1.code);
						w.Write(area3.fid);
						WriteAttributes(w, area3.attributes, pathname);
						// Empty perimeters are dropped from the area before their count is
						// written; after a removal the i-- and i++ cancel out, so the element
						// moved into slot i is checked next.
						i = 0;
						while (i <= area3.perimeters.Count - 1)
						{
							if (area3.perimeters[i].Count == 0)
							{
								area3.perimeters.RemoveAt(i);
								i--;
							}
							i++;
						}
						w.Write((ushort)area3.perimeters.Count);
						foreach (List<ClassNcvNode> perimeter in area3.perimeters)
						{
							w.Write((ushort)perimeter.Count);
							foreach (ClassNcvNode node in perimeter)
							{
								ClassForms.formMarinePlotter.DoPendingEvents();
								// Every perimeter node must exist in this tile; a single missing
								// node fails the save.
								if (GetNode(node.nid) == null)
								{
									ClassNcvLog.Write(string.Format("ClassNcvTile.WriteAreas ... invalid vector node {0} in area {1}\r\nFile: {2}", node.nid, area3.fid, pathname));
									return false;
								}
								w.Write(node.nid);
							}
						}
						// A filled area is written without fill runs, since it covers the whole
						// tile.
						w.Write(area3.filled);
						if (area3.filled)
						{
							continue;
						}
						w.Write((ushort)area3.fillVectors.Count);
						foreach (ClassNcvAreaFillVector vector in area3.fillVectors)
						{
							ClassForms.formMarinePlotter.DoPendingEvents();
							if (GetNode(vector.nid) == null)
							{
								ClassNcvLog.Write(string.Format("ClassNcvTile.WriteAreas ... invalid fillVector node {0} in area {1}\r\nFile: {2}", vector.nid, area3.fid, pathname));
								return false;
							}
							// Each run is written as its length byte followed by its node ID, the
							// same order ReadAreas reads them.
							w.Write(vector.length);
							w.Write(vector.nid);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.WriteAreas ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Line section: token, ushort count, then per line its object code, fid, attribute block,
		/// ushort vector count and, per vector, a ushort node count and the node IDs. Node IDs are
		/// not checked here; ReadLines drops any that do not resolve.
		/// </summary>
		private bool WriteLines(BinaryWriter w, string pathname)
		{
			ushort count = (ushort)Lines.Count;
			if (count > 65535)
			{
				ClassNcvLog.Write(string.Format("ClassNcvTiles.WriteLines ... Node count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
				return false;
			}
			try
			{
				w.Write(tokenLines);
				w.Write(count);
				foreach (ClassNcvLine line in Lines)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					string objectAcronym = line.acronym;
					ClassObject obj = ClassObjects.FindObject(objectAcronym);
					if (obj == null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.WriteLines ... invalid area acronym {0}", objectAcronym));
						return false;
					}
					w.Write((ushort)obj.code);
					w.Write(line.fid);
					WriteAttributes(w, line.attributes, pathname);
					w.Write((ushort)line.vectors.Count);
					foreach (List<ClassNcvNode> vector in line.vectors)
					{
						w.Write((ushort)vector.Count);
						foreach (ClassNcvNode node in vector)
						{
							w.Write(node.nid);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.WriteLines ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Point section: token, count, then per point its object code, fid, node ID and attribute
		/// block, with the node ID ahead of the attributes.
		/// </summary>
		private bool WritePoints(BinaryWriter w, string pathname)
		{
			ushort count = (ushort)Points.Count;
			if (count > 65535)
			{
				ClassNcvLog.Write(string.Format("ClassNcvTiles.WritePoints ... Node count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
				return false;
			}
			try
			{
				w.Write(tokenPoints);
				w.Write(count);
				foreach (ClassNcvPoint point in Points)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					string objectAcronym = point.acronym;
					ClassObject obj = ClassObjects.FindObject(objectAcronym);
					if (obj == null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.WriteLines ... invalid area acronym {0}", objectAcronym));
						return false;
					}
					w.Write((ushort)obj.code);
					w.Write(point.fid);
					w.Write(point.node.nid);
					WriteAttributes(w, point.attributes, pathname);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.WritePoints ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sounding section: token, count, then per sounding its node ID and ten times its depth as
		/// an int, truncated toward zero; 12.34 is stored as 123 and read back as 12.3.
		/// </summary>
		private bool WriteSoundings(BinaryWriter w, string pathname)
		{
			ushort count = (ushort)Soundings.Count;
			if (count > 65535)
			{
				ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadSoundings ... Sounding count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
				return false;
			}
			try
			{
				w.Write(tokenSoundings);
				w.Write(count);
				foreach (ClassNcvSounding sounding in Soundings)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					w.Write(sounding.node.nid);
					w.Write((int)(10f * sounding.depth));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.FileSave Soundings ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the closing token that stops FileOpen's section loop.
		/// </summary>
		private bool WritetokenEND(BinaryWriter w, string pathname)
		{
			try
			{
				w.Write(tokenEND);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.FileSave End NVC ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks the magic and version strings, then overwrites this tile's zoom, x and y from the
		/// file using the same size thresholds as WriteHeader. A four-byte x or y above
		/// int.MaxValue comes back negative through the unchecked cast.
		/// </summary>
		private bool ReadHeader(BinaryReader r, string pathname)
		{
			string expectedMajicNumber = ClassNcvTiles.MajicNumber;
			string expectedVersion = ClassNcvTiles.Version;
			try
			{
				if (r.ReadString() != expectedMajicNumber)
				{
					return InvalidRead(string.Format("Majic number not {0} in\r\n{1}", expectedMajicNumber, pathname));
				}
				if (r.ReadString() != expectedVersion)
				{
					return InvalidRead(string.Format("Version not {0} in\r\n{1}", expectedVersion, pathname));
				}
				tpz = r.ReadByte();
				if (tpz < 9)
				{
					tpx = r.ReadByte();
					tpy = r.ReadByte();
				}
				else if (tpz < 17)
				{
					tpx = r.ReadUInt16();
					tpy = r.ReadUInt16();
				}
				else
				{
					tpx = unchecked((int)r.ReadUInt32());
					tpy = unchecked((int)r.ReadUInt32());
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.FileSave Header ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the node section into both indexes. A node whose position or ID is already known,
		/// whether from earlier in this file or already in the tile, fails the whole read, so
		/// FileOpen needs a tile that holds no nodes yet.
		/// </summary>
		private bool ReadNodes(BinaryReader r, string pathname)
		{
			try
			{
				ushort count = r.ReadUInt16();
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadNodes ... Node count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				for (int i = 0; i < count; i++)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					ushort nid = r.ReadUInt16();
					byte x = r.ReadByte();
					byte y = r.ReadByte();
					ClassNcvNode node;
					if ((node = GetNode(x, y)) != null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadNode[1] ... node {0} already defined in\r\n{1}", node.nid, pathname));
						return false;
					}
					if ((node = GetNode(nid)) != null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadNode[2] ... node {0} already defined in\r\n{1}", node.nid, pathname));
						return false;
					}
					node = new ClassNcvNode(nid, x, y);
					AddNode(node);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.ReadNodes Nodes ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads one attribute block after checking its start token; a wrong token returns false
		/// and ends the load. An exception inside the block, such as a repeated code that makes Add
		/// throw, is only logged and true is still returned.
		/// </summary>
		private bool ReadAttributes(BinaryReader r, SortedDictionary<ushort, ClassAttribute> attributes, string pathname)
		{
			byte token = r.ReadByte();
			if (token != tokenAttributes)
			{
				return InvalidRead(string.Format("Attributes start token {0}, expected {1} in\r\n{2}", token, tokenAttributes, pathname));
			}
			try
			{
				ushort count = r.ReadUInt16();
				for (int i = 0; i < count; i++)
				{
					ushort key = r.ReadUInt16();
					string value = r.ReadString();
					attributes.Add(key, new ClassAttribute(key, value.Trim()));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadAttributes ... {0}", ex2.Message));
				ProjectData.ClearProjectError();
			}
			return true;
		}

		/// <summary>
		/// Reads the area section in the layout WriteAreas produces. Node IDs that do not resolve
		/// are logged and skipped, and errors inside the perimeter or fill part are logged while
		/// the area is still added; attribute failures and errors outside those parts end the read
		/// with false.
		/// </summary>
		private bool ReadAreas(BinaryReader r, string pathname)
		{
			try
			{
				ushort count = r.ReadUInt16();
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadAreas ... Area count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				for (uint i = 0u; i < count; i++)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					ushort objectCode = r.ReadUInt16();
					uint fid = r.ReadUInt32();
					ClassObject obj = ClassObjects.FindObject(objectCode);
					// The acronym comes from the object table by code, not from the file.
					ClassNcvArea area = new ClassNcvArea(this, fid, obj.acronym);
					if (!ReadAttributes(r, area.attributes, pathname))
					{
						return false;
					}
					try
					{
						ushort perimeterCount = r.ReadUInt16();
						for (int m = 0; m < perimeterCount; m++)
						{
							ushort nodeCount = r.ReadUInt16();
							List<ClassNcvNode> betweenNodes = new List<ClassNcvNode>();
							for (int k = 0; k < nodeCount; k++)
							{
								ushort nid = r.ReadUInt16();
								ClassNcvNode node;
								if ((node = GetNode(nid)) == null)
								{
									ClassNcvLog.Write(string.Format("ClassNcvTile.ReadAreas ... invalid node {0} in area {1}", nid, fid));
									continue;
								}
								betweenNodes.Add(node);
							}
							area.perimeters.Add(betweenNodes);
						}
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Exception ex2 = ex;
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadAreas ... area perimeter in area {0}, {1}", fid, ex2.Message));
						ProjectData.ClearProjectError();
					}
					try
					{
						// For a filled area no fill-run count follows in the stream.
						area.filled = r.ReadBoolean();
						if (!area.filled)
						{
							ushort vectorCount = r.ReadUInt16();
							for (int m = 0; m < vectorCount; m++)
							{
								byte length = r.ReadByte();
								ushort vid = r.ReadUInt16();
								ClassNcvNode node2;
								if ((node2 = GetNode(vid)) == null)
								{
									ClassNcvLog.Write(string.Format("ClassNcvTile.ReadAreas ... invalid node {0} in area {1}", vid, fid));
								}
								else
								{
									area.fillVectors.Add(new ClassNcvAreaFillVector(node2.nid, length));
								}
							}
						}
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						Exception ex4 = ex3;
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadAreas ... area Vectors in area {0}, {1}", fid, ex4.Message));
						ProjectData.ClearProjectError();
					}
					Areas.Add(area);
				}
			}
			catch (Exception ex5)
			{
				ProjectData.SetProjectError(ex5);
				Exception ex6 = ex5;
				ClassNcvLog.Write(string.Format("ClassNcvTile.ReadAreas ... {0} in\r\n{1}", ex6.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the line section. Unknown node IDs are dropped, vectors left empty are not kept
		/// and a line with no remaining vector is not added, while an unknown object code fails the
		/// read.
		/// </summary>
		private bool ReadLines(BinaryReader r, string pathname)
		{
			try
			{
				ushort count = r.ReadUInt16();
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadLines ... Lines count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				for (uint i = 0u; i < count; i++)
				{
					ushort objectCode = r.ReadUInt16();
					uint fid = r.ReadUInt32();
					ClassObject obj = ClassObjects.FindObject(objectCode);
					if (obj == null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadLines ... line fid {0}, invalid object code {1}\r\nFile: {2}", fid, objectCode, pathname));
						return false;
					}
					string objectAcronym = obj.acronym;
					ClassNcvLine line = new ClassNcvLine(this, fid, objectAcronym);
					if (!ReadAttributes(r, line.attributes, pathname))
					{
						return false;
					}
					ushort vectorCount = r.ReadUInt16();
					for (int k = 0; k < vectorCount; k++)
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						List<ClassNcvNode> nodes = new List<ClassNcvNode>();
						ushort nodeCount = r.ReadUInt16();
						for (int j = 0; j < nodeCount; j++)
						{
							ClassForms.formMarinePlotter.DoPendingEvents();
							ushort nid = r.ReadUInt16();
							ClassNcvNode node;
							if ((node = GetNode(nid)) != null)
							{
								nodes.Add(node);
							}
						}
						if (nodes.Count > 0)
						{
							line.vectors.Add(nodes);
						}
					}
					if (line.vectors.Count > 0)
					{
						Lines.Add(line);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.ReadLines ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the point section. The attribute block is consumed before the node check, so a
		/// point whose node is unknown is skipped without losing the stream position.
		/// </summary>
		private bool ReadPoints(BinaryReader r, string pathname)
		{
			try
			{
				ushort count = r.ReadUInt16();
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadPoints ... Points count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				for (uint i = 0u; i < count; i++)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					ushort objectCode = r.ReadUInt16();
					uint fid = r.ReadUInt32();
					ClassObject obj = ClassObjects.FindObject(objectCode);
					if (obj == null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadLines ... line fid {0}, invalid object code {1}\r\nFile: {2}", fid, objectCode, pathname));
						return false;
					}
					string objectAcronym = obj.acronym;
					ushort nid = r.ReadUInt16();
					ClassNcvPoint point = new ClassNcvPoint(this, fid, objectAcronym);
					if (!ReadAttributes(r, point.attributes, pathname))
					{
						return false;
					}
					ClassNcvNode node;
					if ((node = GetNode(nid)) == null)
					{
						ClassNcvLog.Write(string.Format("ClassNcvTile.ReadPoints ... Point node {0} undefined in\r\n{1}", nid, pathname));
						continue;
					}
					point.node = node;
					Points.Add(point);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.ReadPoints ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the sounding section, dividing each stored int by ten. The first sounding for a
		/// node wins: later ones with the same node ID are read and ignored, and one whose node is
		/// unknown is logged and skipped.
		/// </summary>
		private bool ReadSoundings(BinaryReader r, string pathname)
		{
			try
			{
				ushort count = r.ReadUInt16();
				if (count > 65535)
				{
					ClassNcvLog.Write(string.Format("ClassNcvTiles.ReadSoundings ... Sounding count {0} exceeds {1} limit per tile in\r\n\r\n{2}", count, (ushort)65535, pathname));
					return false;
				}
				for (int i = 0; i < count; i++)
				{
					ushort nid = r.ReadUInt16();
					float depth = r.ReadInt32() / 10f;
					ClassNcvSounding sounding = GetSounding(nid);
					if (sounding == null)
					{
						ClassNcvNode node;
						if ((node = GetNode(nid)) == null)
						{
							ClassNcvLog.Write(string.Format("ClassNcvTile.ReadSounding ... node {0} is undefined in {1}", nid, pathname));
							continue;
						}
						sounding = new ClassNcvSounding(this, node.nid, depth);
						if (!Soundings.Contains(sounding))
						{
							Soundings.Add(sounding);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTile.ReadSoundings ... {0} in\r\n{1}", ex2.Message, pathname));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Maps a grid position back to the world: each byte is a fraction of the tile in 1/255
		/// steps added to the tile index, so nodeX 255 gives tpx + 1, the start of the next tile,
		/// and edge nodes of neighboring tiles coincide. ClassTiles converts the result at this
		/// tile's zoom.
		/// </summary>
		public ClassCoordinate DecompressNode(byte nodeX, byte nodeY)
		{
			double dx = tpx + nodeX / 255.0;
			double dy = tpy + nodeY / 255.0;
			return ClassTiles.TileToWorldPos(dx, dy, tpz);
		}

		/// <summary>
		/// Converts a world position to fractional tile coordinates at this tile's zoom, keeps only
		/// the fraction and scales it to 0..255, truncating: a tile X of 10.5 gives 127, which
		/// DecompressNode turns back into 10.498. The whole tile index is dropped, so a point in
		/// another tile gets the offset it has there.
		/// </summary>
		public ClassNcvBytePair CompressNode(double lat, double lon)
		{
			ClassTilePosition pos = ClassTiles.WorldToTilePos(lat, lon, GetTileZ(), false);
			byte bx = (byte)(255.0 * (pos.X - (int)pos.X));
			byte by = (byte)(255.0 * (pos.Y - (int)pos.Y));
			return new ClassNcvBytePair(bx, by);
		}

		/// <summary>
		/// Logs the message and returns false, so a reader can fail in a single return statement.
		/// </summary>
		private bool InvalidRead(string text)
		{
			ClassNcvLog.Write(string.Format("ClassNcvTile.InvalidRead at {0}", text));
			return false;
		}

		public ushort GetLineCount(uint fid)
		{
			return (ushort)Lines.Count;
		}

		/// <summary>
		/// Linear search of the soundings by node ID; returns null when there is none.
		/// </summary>
		public ClassNcvSounding GetSounding(ushort sid)
		{
			foreach (ClassNcvSounding sounding in Soundings)
			{
				if (sounding.node.nid == sid)
				{
					return sounding;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds grid point (px, py) to a node list being built and returns the node used, or null
		/// when the point lies more than one pixel outside the tile. Values of -1 and 256 are
		/// clamped to 0 and 255, so an outline stepping one pixel past an edge lands on that edge.
		/// </summary>
		public ClassNcvNode AddToNodeLists(List<ClassNcvNode> nodeList, int px, int py)
		{
			if (px > 256)
			{
				return null;
			}
			if (py > 256)
			{
				return null;
			}
			if (px < -1)
			{
				return null;
			}
			if (py < -1)
			{
				return null;
			}
			if (px > 255)
			{
				px = 255;
			}
			if (py > 255)
			{
				py = 255;
			}
			if (px < 0)
			{
				px = 0;
			}
			if (py < 0)
			{
				py = 0;
			}
			byte x = (byte)px;
			byte y = (byte)py;
			ClassNcvNode newNode = GetNode(x, y);
			if (newNode == null)
			{
				ushort number;
				// A new corner node gets a fixed ID: 1 for (0,0), 2 for (255,0), 3 for (255,255)
				// and 4 for (0,255); any other new node takes the next ID from GetNextNodeID.
				if (x == 0 && y == 0)
				{
					number = 1;
				}
				else if (x == byte.MaxValue && y == 0)
				{
					number = 2;
				}
				else if (x == byte.MaxValue && y == byte.MaxValue)
				{
					number = 3;
				}
				else if (x == 0 && y == byte.MaxValue)
				{
					number = 4;
				}
				else
				{
					number = GetNextNodeID();
				}
				newNode = new ClassNcvNode(number, x, y);
				AddNode(newNode);
			}
			int endx = nodeList.Count;
			// An immediate repeat of the last node is returned without being added again.
			if (endx > 0 && newNode == nodeList[endx - 1])
			{
				return newNode;
			}
			// When the step into the new node equals the step between the previous two nodes, the
			// middle node is dropped. Traced: list (10,5),(11,5) plus (12,5) gives steps 1,0 and
			// 1,0, so (11,5) goes and the list becomes (10,5),(12,5); adding (13,5) then gives
			// steps 2,0 and 1,0, which differ, so it stays. A dropped node remains in the tile's
			// indexes.
			if (endx > 1)
			{
				int dx1 = nodeList[endx - 1].x - nodeList[endx - 2].x;
				int dy1 = nodeList[endx - 1].y - nodeList[endx - 2].y;
				int dx2 = newNode.x - nodeList[endx - 1].x;
				int dy2 = newNode.y - nodeList[endx - 1].y;
				if (dx1 == dx2 && dy1 == dy2)
				{
					nodeList.RemoveAt(endx - 1);
				}
			}
			nodeList.Add(newNode);
			SetModified();
			return newNode;
		}

		/// <summary>
		/// Returns the nodes in ascending ID order as a new list, so callers can change the list
		/// without touching the indexes.
		/// </summary>
		public List<ClassNcvNode> GetNodeList()
		{
			List<ClassNcvNode> nodeList = new List<ClassNcvNode>();
			foreach (ushort nid in NodesByID.Keys)
			{
				nodeList.Add(NodesByID[nid]);
			}
			return nodeList;
		}

		/// <summary>
		/// Records a depth at a grid position, creating the node if needed. When the position
		/// already has a sounding only a smaller depth replaces it: 5.0 with 4.2 offered becomes
		/// 4.2, while 6.0 offered leaves 5.0. Returns true in every case.
		/// </summary>
		public bool AddSounding(byte x, byte y, float depth)
		{
			ClassNcvNode node1 = GetNode(x, y);
			if (node1 == null)
			{
				node1 = new ClassNcvNode(GetNextNodeID(), x, y);
				AddNode(node1);
			}
			ClassNcvSounding sounding1 = GetSounding(node1.nid);
			if (sounding1 == null)
			{
				Soundings.Add(new ClassNcvSounding(this, node1.nid, depth));
				bModified = true;
				return true;
			}
			if (!(depth < sounding1.depth))
			{
				return true;
			}
			sounding1.depth = depth;
			bModified = true;
			return true;
		}

		public void SetModified()
		{
			bModified = true;
		}

		public bool GetModified()
		{
			return bModified;
		}

		/// <summary>
		/// Opens this tile's own file, found from its position; false when the file does not exist
		/// or any step fails.
		/// </summary>
		public bool FileOpen()
		{
			string pathname = "";
			try
			{
				pathname = ClassNcvTiles.GetNcvTilePath(tpx, tpy, tpz);
				if (!File.Exists(pathname))
				{
					return false;
				}
				return FileOpen(pathname);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTiles.FileOpen ... failed.\r\nTile: {0}\r\nError: {1}", pathname, ex2.Message));
				ProjectData.ClearProjectError();
			}
			return false;
		}

		/// <summary>
		/// Reads the header, then loops over section tokens until tokenEND, passing each to its
		/// reader; a reader failure or unknown token returns false at once. Sections are handled in
		/// file order, and areas, lines, points and soundings resolve node IDs through the indexes,
		/// so the node section has to come first, as FileSave writes it. Data read before a failure
		/// stays in the tile.
		/// </summary>
		public bool FileOpen(string pathname)
		{
			if (!File.Exists(pathname))
			{
				return false;
			}
			byte objectType = 0;
			try
			{
				// The file is opened read-only with FileShare.Read, so other readers can open it
				// at the same time.
				using (BinaryReader r = new BinaryReader(File.Open(pathname, FileMode.Open, FileAccess.Read, FileShare.Read)))
				{
					if (!ReadHeader(r, pathname))
					{
						return false;
					}
					while ((objectType = r.ReadByte()) != tokenEND)
					{
						switch (objectType)
						{
						case tokenNodes:
							if (!ReadNodes(r, pathname))
							{
								return false;
							}
							break;
						case tokenAreas:
							if (!ReadAreas(r, pathname))
							{
								return false;
							}
							break;
						case tokenLines:
							if (!ReadLines(r, pathname))
							{
								return false;
							}
							break;
						case tokenPoints:
							if (!ReadPoints(r, pathname))
							{
								return false;
							}
							break;
						case tokenSoundings:
							if (!ReadSoundings(r, pathname))
							{
								return false;
							}
							break;
						default:
							ClassNcvLog.Write(string.Format("ClassNcvTiles.FileOpen ... The file is bad or corrupted.\r\nFile: {0}\r\nError: Invalid object token {1}", pathname, objectType));
							return false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ClassNcvLog.Write(string.Format("ClassNcvTiles.FileOpen\r\nFile: {0}\r\nError: {1}", pathname, ex2.Message));
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Saves to this tile's own path. Any existing file is deleted first and the tile written
		/// fresh; if writing fails, the partial file is deleted too. A tile with nothing in it is
		/// refused by FileSave(string), so its old file is removed and false returned.
		/// </summary>
		public bool FileSave()
		{
			string pathname = ClassNcvTiles.GetNcvTilePath(tpx, tpy, tpz);
			string folderName = pathname;
			int pos = folderName.LastIndexOf('\\');
			if (pos > -1)
			{
				// Strings.Mid is 1-based and takes pos characters, which is everything before the
				// last backslash: for "tiles\12\5\7.ncv" pos is 10 and the folder is "tiles\12\5".
				folderName = Strings.Mid(folderName, 1, pos);
			}
			if (!Directory.Exists(folderName))
			{
				try
				{
					Directory.CreateDirectory(folderName);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception ex2 = ex;
					ClassNcvLog.Write(string.Format("ClassNcvTiles.FileSave[1] ... CreateDirectory:\r\nFolder: {0}\r\nError: {1}", folderName, ex2.Message));
					ProjectData.ClearProjectError();
					return false;
				}
			}
			if (File.Exists(pathname))
			{
				try
				{
					File.Delete(pathname);
				}
				catch (Exception ex3)
				{
					ProjectData.SetProjectError(ex3);
					Exception ex4 = ex3;
					ClassNcvLog.Write(string.Format("ClassNcvTile.FileSave[2] ... \r\nFile: {0}\r\nError: {1}", pathname, ex4.Message));
					ProjectData.ClearProjectError();
					return false;
				}
			}
			if (FileSave(pathname))
			{
				return true;
			}
			if (File.Exists(pathname))
			{
				try
				{
					File.Delete(pathname);
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					Exception ex6 = ex5;
					ClassNcvLog.Write(string.Format("ClassNcvTile.FileSave[3] ... Could not delete the bad file\r\nFile: {0}\r\nError: {1}", pathname, ex6.Message));
					ProjectData.ClearProjectError();
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the tile to the given path, refusing a tile with no nodes and no features. An
		/// empty collection gets no section at all, so a reader sees only the tokens present,
		/// followed by tokenEND. The modified flag is cleared only when every section was written.
		/// </summary>
		public bool FileSave(string pathname)
		{
			if (Areas.Count == 0 && Lines.Count == 0 && Points.Count == 0 && Soundings.Count == 0 && GetNodeCount() == 0)
			{
				ClassErrors.Write("Error1777", "ClassNcvTiles", string.Format(".FileSave[4] ... Could not write the file\r\nFile: {0}\r\nError: Tile does not contain Areas, Line, Points, Soundings, or Nodes.", pathname));
				return false;
			}
			string folderName = pathname;
			int pos = folderName.LastIndexOf('\\');
			if (pos > -1)
			{
				folderName = Strings.Mid(folderName, 1, pos);
			}
			if (!Directory.Exists(folderName))
			{
				try
				{
					Directory.CreateDirectory(folderName);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception ex2 = ex;
					ClassNcvLog.Write(string.Format("ClassNcvTiles.FileSave[4] ... could not create the tile folder\r\nFolder: {0}\r\nError: {1}", folderName, ex2.Message));
					ProjectData.ClearProjectError();
					return false;
				}
			}
			try
			{
				// FileMode.Create truncates an existing file at this path, and the nodes section
				// is written before any section that refers to node IDs.
				using (BinaryWriter w = new BinaryWriter(File.Open(pathname, FileMode.Create, FileAccess.Write, FileShare.Read)))
				{
					if (!WriteHeader(w, pathname))
					{
						return false;
					}
					if (NodesByID.Count > 0 && !WriteNodes(w, pathname))
					{
						return false;
					}
					if (Areas.Count > 0 && !WriteAreas(w, pathname))
					{
						return false;
					}
					if (Lines.Count > 0 && !WriteLines(w, pathname))
					{
						return false;
					}
					if (Points.Count > 0 && !WritePoints(w, pathname))
					{
						return false;
					}
					if (Soundings.Count > 0 && !WriteSoundings(w, pathname))
					{
						return false;
					}
					if (!WritetokenEND(w, pathname))
					{
						return false;
					}
				}
			}
			catch (Exception ex3)
			{
				ProjectData.SetProjectError(ex3);
				Exception ex4 = ex3;
				ClassNcvLog.Write(string.Format("ClassNcvTiles.FileSave[5] ... could not save the tile\r\nFile: {0}\r\nError: {1}", pathname, ex4.Message));
				ProjectData.ClearProjectError();
				return false;
			}
			bModified = false;
			return true;
		}

		public void SetTilePosition(int x, int y, int z)
		{
			tpx = x;
			tpy = y;
			tpz = z;
		}

		/// <summary>
		/// Fractional tile coordinates are truncated to the tile index, e.g. 10.7 becomes tile 10.
		/// </summary>
		public void SetTilePosition(ClassTilePosition tp, int level)
		{
			tpx = (int)tp.X;
			tpy = (int)tp.Y;
			tpz = level;
		}

		public ClassTilePosition GetTilePosition()
		{
			return new ClassTilePosition(tpx, tpy);
		}

		public int GetTileZ()
		{
			return tpz;
		}

		public int GetTileX()
		{
			return tpx;
		}

		public int GetTileY()
		{
			return tpy;
		}

		/// <summary>
		/// Builds a readable dump of the tile: path, position, each node with its grid position,
		/// each feature's fid and acronym, and each sounding with one decimal.
		/// </summary>
		public string GetTextRepresentation()
		{
			string text = ClassNcvTiles.GetNcvTilePath(tpx, tpy, tpz) + "\r\n";
			text += string.Format("Tile position {0},{1};\r\nLevel {2}\r\n", tpx, tpy, tpz);
			text += "\r\n";
			text += string.Format("Nodes {0}\r\n", GetNodeCount());
			foreach (ushort nid in NodesByID.Keys)
			{
				ClassNcvNode node = NodesByID[nid];
				text += string.Format("n {0} ({1},{2})\r\n", node.nid, node.x, node.y);
			}
			text += "\r\n";
			text += string.Format("Areas {0}\r\n", Areas.Count);
			foreach (ClassNcvArea area in Areas)
			{
				text += string.Format("a {0} {1}\r\n", area.fid, area.acronym);
			}
			text += "\r\n";
			text += string.Format("Lines {0}\r\n", Lines.Count);
			foreach (ClassNcvLine line in Lines)
			{
				text += string.Format("l {0} {1}\r\n", line.fid, line.acronym);
			}
			text += "\r\n";
			text += string.Format("Points {0}\r\n", Points.Count);
			foreach (ClassNcvPoint point in Points)
			{
				text += string.Format("p {0} {1}\r\n", point.fid, point.acronym);
			}
			text += "\r\n";
			text += string.Format("Soundings {0}\r\n", Soundings.Count);
			foreach (ClassNcvSounding sounding in Soundings)
			{
				text += string.Format("s {0} {1:F1} meters\r\n", sounding.node.nid, sounding.depth);
			}
			return text + "\r\nEND.";
		}

		public string GetPathname()
		{
			return ClassNcvTiles.GetNcvTilePath(tpx, tpy, tpz);
		}

		public static void ShouldTerminate(bool value)
		{
			bTerminate = value;
		}

		/// <summary>
		/// These lookups scan the lists and match on both acronym and fid, so the same fid under
		/// another acronym counts as a different feature.
		/// </summary>
		public bool AreaExists(string acronym, uint id)
		{
			foreach (ClassNcvArea area in Areas)
			{
				if (area.acronym == acronym && id == area.fid)
				{
					return true;
				}
			}
			return false;
		}

		public bool LineExists(string acronym, uint id)
		{
			foreach (ClassNcvLine line in Lines)
			{
				if (line.acronym == acronym && id == line.fid)
				{
					return true;
				}
			}
			return false;
		}

		public bool PointExists(string acronym, uint id)
		{
			foreach (ClassNcvPoint point in Points)
			{
				if (point.acronym == acronym && id == point.fid)
				{
					return true;
				}
			}
			return false;
		}

		public bool SoundingExists(uint id)
		{
			foreach (ClassNcvSounding sounding in Soundings)
			{
				if (id == sounding.node.nid)
				{
					return true;
				}
			}
			return false;
		}

		public ClassNcvArea GetArea(string acronym, uint fid)
		{
			foreach (ClassNcvArea area in Areas)
			{
				if (area.acronym == acronym && fid == area.fid)
				{
					return area;
				}
			}
			return null;
		}

		public ClassNcvLine GetLine(string acronym, uint id)
		{
			foreach (ClassNcvLine line in Lines)
			{
				if (line.acronym == acronym && id == line.fid)
				{
					return line;
				}
			}
			return null;
		}

		/// <summary>
		/// Draws the tile's areas when its 256 pixel square at offset (x, y) overlaps the w by h
		/// view; with x = -300 the right edge sits at -44, so nothing is drawn. Fills are drawn
		/// first for all areas in priority order, then all perimeters, so no fill covers an
		/// outline.
		/// </summary>
		public void DrawAreas(System.Drawing.Graphics g, int x, int y, int w, int h)
		{
			if (x + 256 >= 0 && w >= x && y + 256 >= 0 && h >= y)
			{
				// Clearing the shared flag here discards a stop request made before drawing
				// starts; only one made during a DoPendingEvents call below stops this draw.
				bTerminate = false;
				SortedDictionary<string, List<ClassNcvArea>> prioritySortedAreaDictionary = new SortedDictionary<string, List<ClassNcvArea>>();
				foreach (ClassNcvArea area2 in Areas)
				{
					string key = ClassSymbolTables.GetItemPriority(area2.acronym, "AREA");
					if (prioritySortedAreaDictionary.ContainsKey(key))
					{
						prioritySortedAreaDictionary[key].Add(area2);
						continue;
					}
					List<ClassNcvArea> list = new List<ClassNcvArea>
					{
						area2
					};
					prioritySortedAreaDictionary.Add(key, list);
				}
				foreach (string key2 in prioritySortedAreaDictionary.Keys)
				{
					foreach (ClassNcvArea area3 in prioritySortedAreaDictionary[key2])
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (bTerminate)
						{
							return;
						}
						if (ClassObjects.IsVisible(area3.acronym))
						{
							area3.Draw(g, x, y, w, h, false);
						}
					}
				}
				foreach (string key3 in prioritySortedAreaDictionary.Keys)
				{
					foreach (ClassNcvArea area4 in prioritySortedAreaDictionary[key3])
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (bTerminate)
						{
							return;
						}
						if (ClassObjects.IsVisible(area4.acronym))
						{
							area4.DrawPerimeter(g, x, y, w, h);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws visible lines grouped by line priority, in string order of the priority keys, with
		/// the same overlap test and stop flag as DrawAreas.
		/// </summary>
		public void DrawLines(System.Drawing.Graphics g, int x, int y, int w, int h)
		{
			if (x + 256 >= 0 && w >= x && y + 256 >= 0 && h >= y)
			{
				bTerminate = false;
				SortedDictionary<string, List<ClassNcvLine>> prioritySortedLineDictionary = new SortedDictionary<string, List<ClassNcvLine>>();
				foreach (ClassNcvLine line2 in Lines)
				{
					string key = ClassSymbolTables.GetItemPriority(line2.acronym, "LINE");
					if (prioritySortedLineDictionary.ContainsKey(key))
					{
						prioritySortedLineDictionary[key].Add(line2);
						continue;
					}
					List<ClassNcvLine> list = new List<ClassNcvLine>
					{
						line2
					};
					prioritySortedLineDictionary.Add(key, list);
				}
				foreach (string key2 in prioritySortedLineDictionary.Keys)
				{
					foreach (ClassNcvLine line3 in prioritySortedLineDictionary[key2])
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (bTerminate)
						{
							return;
						}
						if (ClassObjects.IsVisible(line3.acronym))
						{
							line3.Draw(g, x, y, w, h, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws visible points in list order with no priority grouping; a stop request ends the
		/// loop.
		/// </summary>
		public void DrawPoints(System.Drawing.Graphics g, int x, int y, int w, int h)
		{
			if (x + 256 >= 0 && w >= x && y + 256 >= 0 && h >= y)
			{
				bTerminate = false;
				foreach (ClassNcvPoint point in Points)
				{
					ClassForms.formMarinePlotter.DoPendingEvents();
					if (bTerminate)
					{
						break;
					}
					if (ClassObjects.IsVisible(point.acronym))
					{
						point.Draw(g, x, y, w, h, false);
					}
				}
			}
		}

		/// <summary>
		/// Soundings that the depth filter rejects are skipped; drawing stops at once if soundings
		/// are switched off.
		/// </summary>
		public void DrawSoundings(System.Drawing.Graphics g, int x, int y, int w, int h)
		{
			// Same overlap test as the other Draw methods; the whole loop is skipped when the
			// SOUNDG object is hidden.
			if (x + 256 >= 0 && w >= x && y + 256 >= 0 && h >= y)
			{
				bTerminate = false;
				if (ClassObjects.IsVisible("SOUNDG"))
				{
					foreach (ClassNcvSounding sounding in Soundings)
					{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (bTerminate)
						{
							break;
						}
						if (!ClassDisplay.bDrawSoundings)
						{
							break;
						}
						if (!ClassForms.formObjectDisplayFilter.CanDraw(sounding.depth))
						{
							continue;
						}
						else
						{
							sounding.Draw(g, x, y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a 256 by 256 bitmap into fill runs for the given area. Pure white pixels count as
		/// white, and any other color counts as black. An all-white tile returns true and adds
		/// nothing. An all-black tile marks the area filled.
		/// </summary>
		public bool VectorizeBitmap(Bitmap tileBmp, ClassNcvArea area)
		{
			if (bTerminate)
			{
				return false;
			}
			// With no script loaded, the test-bitmap menu checked and a test path set, the image
			// at that path replaces the one passed in, so the area is built from the test image.
			if (ClassForms.formNcvTileCache.ncvScript.IsEmpty() && ClassForms.formNcvTileCache.menuMakeTilesFromTestBitmap.Checked && !string.IsNullOrWhiteSpace(ClassForms.formNcvTileCache.TestBitmapPathname))
			{
				string pathname = ClassForms.formNcvTileCache.TestBitmapPathname;
				if (string.IsNullOrWhiteSpace(pathname) || !File.Exists(pathname))
				{
					return false;
				}
				try
				{
					tileBmp = (Bitmap)Image.FromFile(pathname);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception ex2 = ex;
					MessageBox.Show(ClassForms.formMarinePlotter, string.Format("Bitmap:\r\n\r\n{0}\r\n\r\n{1}", pathname, ex2.Message), "Could not open the test bitmap");
					ProjectData.ClearProjectError();
					return false;
				}
				if (area == null)
				{
					return false;
				}
			}
			// The working copy is what the preview form shows and what the drawing helpers paint
			// on; the caller's bitmap is not drawn on.
			Bitmap bmp = new Bitmap(tileBmp);
			if (bmp == null)
			{
				return false;
			}
			if (ClassForms.formNcvTileCache.formTileBitmap != null)
			{
				ClassForms.formNcvTileCache.formTileBitmap.tileImage.Image = bmp;
				ClassForms.formNcvTileCache.formTileBitmap.tileImage.Refresh();
			}
			bool isBlackTile = true;
			bool isWhiteTile = true;
			Color[,] array = new Color[256, 256];
			int x = 0;
			int y = 0;
			BitmapData bmpData = default(BitmapData);
			try
			{
				// At 24 bits per pixel a 256 pixel row is 768 bytes, already a multiple of four,
				// so rows carry no padding and x wraps to the next row exactly every 768 bytes.
				// Bytes come in blue, green, red order.
				bmpData = bmp.LockBits(bitmapRectangle, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				IntPtr ptr = bmpData.Scan0;
				int bytes = Math.Abs(bmpData.Stride) * bmp.Height;
				byte[] rgbValues = new byte[bytes];
				Marshal.Copy(ptr, rgbValues, 0, bytes);
				int i = 0;
				while (i < bytes)
				{
					byte b;
					byte g;
					byte r;
					try
					{
						b = rgbValues[i++];
						g = rgbValues[i++];
						r = rgbValues[i++];
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						Exception ex4 = ex3;
						ClassNcvLog.Write(string.Format("ClassNcvTile.VectorizeBitmap ... create array at {0}i of {1} bytes\r\nError: {2}", i, bytes, ex4.Message));
						ProjectData.ClearProjectError();
						bmp.UnlockBits(bmpData);
						return false;
					}
					// Only a pixel with all three channels at 255 counts as white; (254,255,255),
					// for example, counts as black.
					if (b != byte.MaxValue || g != byte.MaxValue || r != byte.MaxValue)
					{
						array[x, y] = Color.Black;
						isWhiteTile = false;
					}
					else
					{
						array[x, y] = Color.White;
						isBlackTile = false;
					}
					if (++x >= 256)
					{
						x = 0;
						y++;
					}
				}
				bmp.UnlockBits(bmpData);
			}
			catch (Exception ex5)
			{
				ProjectData.SetProjectError(ex5);
				Exception ex6 = ex5;
				ClassNcvLog.Write(string.Format("ClassNcvTile.VectorizeBitmap at create working array ... {0}", ex6.Message));
				ProjectData.ClearProjectError();
				return false;
			}
			// The all-white test comes first, and only a tile with no white pixel at all is marked
			// filled without building runs.
			if (isWhiteTile)
			{
				return true;
			}
			if (isBlackTile)
			{
				SetAreaFilled(area);
				return true;
			}
			if (ClassForms.formNcvTileCache.formTileBitmap != null)
			{
				DrawNcvTileArray(bmp, array);
				ClassForms.formNcvTileCache.formTileBitmap.Refresh();
			}
			// Scans rows from the bottom (y 255) to the top and each row left to right, turning
			// every stretch of black pixels into one fill run anchored at its first pixel.
			for (y = 255; y >= 0; y += -1)
			{
				ClassForms.formMarinePlotter.DoPendingEvents();
				if (bTerminate)
				{
					return false;
				}
				x = 0;
				while (true)
				{
					int startx = -1;
					int endx = -1;
					while (x <= 255)
					{
						if (bTerminate)
						{
							return false;
						}
						// startx is the first black pixel at or after x; when none is left the row
						// is done.
						if (array[x, y] == Color.Black)
						{
							startx = x;
							break;
						}
						x++;
					}
					if (startx < 0)
					{
						break;
					}
					x = startx + 1;
					while (x <= 255)
					{
						if (bTerminate)
						{
							return false;
						}
						// endx is the pixel before the next white one, or 255 when black reaches
						// the end of the row.
						if (array[x, y] == Color.White)
						{
							endx = x - 1;
							break;
						}
						x++;
					}
					if (endx < 0)
					{
						endx = 255;
					}
					// A run reuses any node already at its start position, including a perimeter
					// node.
					ClassNcvNode node = GetNode((byte)startx, (byte)y);
					if (node == null)
					{
						ushort nid = GetNextNodeID();
						node = new ClassNcvNode(nid, (byte)startx, (byte)y);
						AddNode(node);
					}
					// The stored length is endx minus startx: black pixels 10 to 14 give a run of
					// length 4 at node (10, y), and a single black pixel gives length 1.
					if (startx != endx)
					{
						byte length = (byte)(endx - startx);
						area.fillVectors.Add(new ClassNcvAreaFillVector(node.nid, length));
					}
					else
					{
						area.fillVectors.Add(new ClassNcvAreaFillVector(node.nid, 1));
					}
					bModified = true;
					// Scanning resumes right after the run; endx 255 makes x 256, so the next
					// search finds nothing and the row ends.
					x = endx + 1;
				}
			}
			if (ClassForms.formNcvTileCache.formTileBitmap != null && area.fillVectors.Count > 0)
			{
				NcvDrawAreaFillLines(bmp, area);
				ClassForms.formNcvTileCache.formTileBitmap.Refresh();
			}
			// The area joins the tile only when it got at least one run; otherwise it is only
			// reported on the console.
			if (area.fillVectors.Count > 0)
			{
				if (!Areas.Contains(area))
				{
					Areas.Add(area);
				}
			}
			else
			{
				Console.WriteLine("Area is empty at tile {0}\\{1}\\{2}.ncv", tpz, tpx, tpy);
			}
			return true;
		}

		/// <summary>
		/// Marks the area as covering the whole tile, adds it to the tile's list once and marks the
		/// tile modified; a filled area is saved without fill runs.
		/// </summary>
		public void SetAreaFilled(ClassNcvArea area)
		{
			area.filled = true;
			if (!Areas.Contains(area))
			{
				Areas.Add(area);
			}
			bModified = true;
		}
	}
}
