/*
 * Context-menu handlers for editing MCG data on the chart: the coverage rectangle, nodes, chains,
 * the boundary polygon, soundings, points and lines. Each DropDownOpening handler hit-tests the
 * cursor when its menu opens, stores the hit in a selection field such as mcgSelectedNode,
 * mcgSelectedChain or mcgSelectedLine, and enables only the items that the selection supports. The
 * item handlers then act on those stored fields, or hit-test again at the mouse-down point
 * plotMouseBD, mark the data modified with SetModified and call ShouldRedraw. Data is reached
 * through the formMcgEditor getters, and handlers return early when a getter yields null. Mode
 * items such as Append, Insert and Move only change their check marks here, and the Uncheck
 * helpers keep the modes of a group apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form
	{

		/// <summary>
		/// Keeps the north, west and south edges of the current coverage and takes the new east
		/// edge from the longitude under the mouse-down X. The rectangle is built first and tested
		/// with Valid(). Only a valid rectangle replaces mcg.coverage and is pushed back to the
		/// editor's fields. A rejected one leaves the old coverage in place and shows its four
		/// values with six decimals in N,W,S,E order.
		/// </summary>
		private void MCG_CoverageMoveRight(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null || mcg.coverage == null) return;
			double north = mcg.coverage.North;
			double west = mcg.coverage.West;
			double south = mcg.coverage.South;
			double east = GetLonFromX(plotMouseBD.X);
			ClassRectangleLatLon r = new ClassRectangleLatLon(north, west, south, east, "");
			if (r.Valid())
			{
				mcg.coverage = r;
				ClassForms.formMcgEditor.SetCoverage(north, west, south, east);
				ShouldRedraw();
			}
			else
			{
				MessageBox.Show(this, string.Format("MCG_CoverageMoveRight: The new MCG coverage rectangle is invalid for ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E)", r.North, r.West, r.South, r.East), "Could not move the MCG coverage rectangle");
			}
		}


		/// <summary>
		/// Runs each time the node menu opens. It clears all move modes and any copied point, then
		/// hit-tests a node at plotMouse, the current cursor position. Delete and the four move
		/// modes need a node under the cursor.
		/// </summary>
		private void MCG_NodeDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			McgNodeUncheck();
			mcgSelectedPointCopy = null;
			// The selection here uses plotMouse, while MCG_NodeDelete hit-tests again at
			// plotMouseBD.
			mcgSelectedNode = SelectNode(plotMouse.X, plotMouse.Y);
			mcgNodeDelete.Enabled = (mcgSelectedNode != null);
			mcgNodeMove.Enabled = (mcgSelectedNode != null);
			mcgNodeMoveNS.Enabled = (mcgSelectedNode != null);
			mcgNodeMoveWE.Enabled = (mcgSelectedNode != null);
			mcgNodeMove45.Enabled = (mcgSelectedNode != null);
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
			{
				mcgNodeUndo.Enabled = false;
				mcgNodeUndo.Text = "&Undo";
			}
			else
			{
				// The undo item shows the pending undo count, for example "Undo 3". It stays
				// disabled and reads plain "Undo" when there is no data, no node under the cursor
				// or no undo step.
				if (mcgSelectedNode != null && mcg.Nodes.CanUndo())
				{
					mcgNodeUndo.Enabled = true;
					mcgNodeUndo.Text = "&Undo " + mcg.Nodes.UndoCount().ToString();
				}
				else
				{
					mcgNodeUndo.Enabled = false;
					mcgNodeUndo.Text = "&Undo";
				}
			}

		}


		/// <summary>
		/// Adds a node at the mouse-down position. It needs MCG data, a boundary and a node set,
		/// and the point must pass boundary.PointInPolygon with false as its third argument. When
		/// GetNode already returns a node for these coordinates, nothing is added and the data is
		/// not marked modified, so a repeated create at the same spot does nothing.
		/// </summary>
		private void MCG_NodeCreate(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null) return;

			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null) return;

			double latitude = GetLatFromY(plotMouseBD.Y);
			double longitude = GetLonFromX(plotMouseBD.X);

			if (!boundary.PointInPolygon(latitude, longitude, false)) return;

			ClassMcgNodes nodes = ClassForms.formMcgEditor.GetNodes();
			if (nodes == null) return;

			if (nodes.GetNode(latitude, longitude) == null)
			{
				nodes.AddNode(latitude, longitude, false);
				mcg.SetModified(true);
				ShouldRedraw();
			}
		}


		private void MCG_NodeDelete(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			// The node to delete is found again at the mouse-down point rather than taken from
			// mcgSelectedNode. A miss reports an error and changes nothing.
			ClassMcgNode node = SelectNode(plotMouseBD.X, plotMouseBD.Y);
			if (node == null)
			{
				MessageBox.Show(this, "Could not find the node!", "Could not delete the node");
				return;
			}

			ClassMcgNodes nodes = ClassForms.formMcgEditor.GetNodes();
			if (nodes == null)
			{
				MessageBox.Show(this, "Could not find any nodes!", "Could not delete the node");
				return;
			}

			// The node is removed from the ID map and the position map. The selection is cleared
			// afterwards so later handlers cannot act on the removed node.
			nodes.Remove(node);
			mcg.SetModified(true);
			ShouldRedraw();
			mcgSelectedNode = null;
		}


		/// <summary>
		/// This and the next three handlers only set their own check mark. McgNodeUncheck clears
		/// all four the next time the node menu opens, so a chosen move mode lasts until then.
		/// </summary>
		private void MCG_NodeMove(System.Object sender, EventArgs e)
		{
			mcgNodeMove.Checked = true;
		}


		private void MCG_NodeMoveNS(System.Object sender, EventArgs e)
		{
			mcgNodeMoveNS.Checked = true;
		}


		private void MCG_NodeMoveWE(System.Object sender, EventArgs e)
		{
			mcgNodeMoveWE.Checked = true;
		}


		private void MCG_NodeMove45(System.Object sender, EventArgs e)
		{
			mcgNodeMove45.Checked = true;
		}


		/// <summary>
		/// The menu text counts the undo steps of mcg.Nodes, while the undo here is asked of
		/// mcgSelectedNode. The plot is redrawn only when Undo reports that it changed something.
		/// </summary>
		private void MCG_NodeUndo(System.Object sender, EventArgs e)
		{
			if (mcgSelectedNode != null)
			{
				if (mcgSelectedNode.Undo())
					ShouldRedraw();
			}
		}


		private void McgNodeUncheck()
		{
			mcgNodeMove.Checked = false;
			mcgNodeMoveNS.Checked = false;
			mcgNodeMoveWE.Checked = false;
			mcgNodeMove45.Checked = false;
		}


		/// <summary>
		/// Hit-tests a chain at the mouse-down point. On a hit, that chain becomes mcgSelectedChain
		/// and the node of the chain under the cursor becomes mcgSelectedNode. On a miss, both
		/// fields keep their earlier values.
		/// </summary>
		private void MCG_ChainDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			mcgSelectedPointCopy = null;
			ClassMcgChain ch = SelectChain(plotMouseBD.X, plotMouseBD.Y);
			if (ch != null)
			{
				mcgSelectedChain = ch;
				mcgSelectedNode = ch.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
			}
			// From here on, the stored selection decides the items, so a chain chosen earlier
			// still drives them after a miss. Create is offered only when no chain is selected at
			// all. Insert and Remove also need a selected node, and Undo needs chain.CanUndo().
			ch = mcgSelectedChain;
			mcgChainCreate.Enabled = (ch == null);
			mcgChainAppend.Enabled = (ch != null);
			mcgChainInsert.Enabled = (ch != null && mcgSelectedNode != null);
			mcgChainRemove.Enabled = (ch != null && mcgSelectedNode != null);
			mcgChainDelete.Enabled = (ch != null);
			mcgChainUndo.Enabled = (ch != null && ch.CanUndo());
		}


		/// <summary>
		/// Creates a chain only when none lies under the mouse-down point. The new chain gets its
		/// first vertex at that position. The editor's chain count label and modified flag are
		/// updated, Append mode is left checked, and the chain is drawn at once.
		/// </summary>
		private void MCG_ChainCreate(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;

			McgChainUncheck();
			ClassMcgChains chains = ClassForms.formMcgEditor.GetChains();
			if (chains == null)
				return;

			ClassMcgChain chain = SelectChain(plotMouseBD.X, plotMouseBD.Y);
			if (chain == null)
			{
				// Create may return null, and then the count label, flags and selection are left
				// as they were.
				mcgSelectedChain = chains.Create();
				if (mcgSelectedChain == null)
					return;
				ClassForms.formMcgEditor.labelChains.Text = chains.list.Count.ToString();
				ClassForms.formMcgEditor.SetModified(true);

				double latitude = GetLatFromY(plotMouseBD.Y);
				double longitude = GetLonFromX(plotMouseBD.X);
				mcgSelectedChain.Add(latitude, longitude);
				mcgChainAppend.Checked = true;
				mcgSelectedChain.Draw();
				mcg.SetModified(true);
			}
		}


		/// <summary>
		/// Append and Insert exclude each other. Choosing Append clears Insert, and choosing Append
		/// again while it is checked turns it off.
		/// </summary>
		private void MCG_ChainAppend(System.Object sender, EventArgs e)
		{
			mcgChainInsert.Checked = false;
			mcgChainAppend.Checked = !mcgChainAppend.Checked;
		}


		/// <summary>
		/// Mirror of MCG_ChainAppend. Choosing Insert clears Append and toggles Insert.
		/// </summary>
		private void MCG_ChainInsert(System.Object sender, EventArgs e)
		{
			mcgChainAppend.Checked = false;
			mcgChainInsert.Checked = !mcgChainInsert.Checked;
		}


		/// <summary>
		/// Removes the node chosen when the chain menu opened from the selected chain's node list.
		/// Both modes are cleared first, and nothing changes unless a chain and a node are
		/// selected.
		/// </summary>
		private void MCG_ChainRemove(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgChainUncheck();
			if (mcgSelectedChain == null)
				return;
			if (mcgSelectedNode == null)
				return;
			mcgSelectedChain.Nodes.Remove(mcgSelectedNode);
			mcg.SetModified(true);
			ShouldRedraw();
		}


		/// <summary>
		/// Deletes the selected chain through chains.DeleteSelectedChain. It then refreshes the
		/// chain count label and marks both the MCG data and the editor form modified.
		/// </summary>
		private void MCG_ChainDelete(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgChainUncheck();
			ClassMcgChains chains = ClassForms.formMcgEditor.GetChains();
			if (chains == null)
				return;
			if (mcgSelectedChain == null)
				return;
			chains.DeleteSelectedChain(mcgSelectedChain);
			mcg.SetModified(true);
			ShouldRedraw();
			ClassForms.formMcgEditor.labelChains.Text = chains.list.Count().ToString();
			ClassForms.formMcgEditor.SetModified(true);
		}


		/// <summary>
		/// Clears both chain modes, then undoes one step on the selected chain. The plot is redrawn
		/// only when Undo returns true.
		/// </summary>
		private void MCG_ChainUndo(System.Object sender, EventArgs e)
		{
			McgChainUncheck();
			if (mcgSelectedChain == null)
				return;
			if (mcgSelectedChain.CanUndo())
			{
				if (mcgSelectedChain.Undo())
					ShouldRedraw();
			}
		}


		private void McgChainUncheck()
		{
			mcgChainAppend.Checked = false;
			mcgChainInsert.Checked = false;
		}


		/// <summary>
		/// Hit-tests a boundary node at the mouse-down point each time the boundary menu opens. A
		/// missing boundary object clears the modes, shows an error and logs Error0450. End needs
		/// boundary.CanClose(). Append is offered while the polygon is open or when a node is under
		/// the cursor. Insert needs a closed polygon and a node under the cursor. Remove needs only
		/// the node.
		/// </summary>
		private void MCG_BoundaryDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			mcgSelectedPointCopy = null;
			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null)
			{
				McgBoundaryUncheck();
				MessageBox.Show(this, "The \"boundary\" object is missing.", "An unexpected error occurred");
				ClassErrors.Write("Error0450", "FormMarinePlotter", ".MCG_BoundaryDropDownOpening: The \"boundary\" object is missing.");
				return;
			}
			mcgSelectedBoundaryNode = boundary.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
			mcgBoundaryEnd.Enabled = boundary.CanClose();
			mcgBoundaryAppend.Enabled = (!boundary.IsClosed() || mcgSelectedBoundaryNode != null);
			mcgBoundaryInsert.Enabled = (boundary.IsClosed() && mcgSelectedBoundaryNode != null);
			mcgBoundaryRemove.Enabled = (mcgSelectedBoundaryNode != null);
			// When Insert is not available, its check mark is also cleared so Insert mode does not
			// carry over past this menu. The undo text shows the pending count, for example "Undo
			// 2".
			if (mcgSelectedBoundaryNode == null || !boundary.IsClosed())
				mcgBoundaryInsert.Checked = false;
			mcgBoundaryUndo.Enabled = boundary.CanUndo();
			if (boundary.UndoCount() > 0)
				mcgBoundaryUndo.Text = "&Undo " + boundary.UndoCount().ToString();
			else
				mcgBoundaryUndo.Text = "&Undo";
		}


		/// <summary>
		/// Starts a new boundary. An empty boundary skips the checks. Otherwise the rebuild is
		/// refused while MCG nodes lie inside the current boundary, and the user must confirm it
		/// with Yes. The boundary is then cleared, its label is blanked, and Append mode is
		/// switched on so the user can place the turn points.
		/// </summary>
		private void MCG_BoundaryPolygon(System.Object sender, EventArgs e)
		{
			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null)
				return;
			if (boundary.Nodes.Count > 0)
			{
				// Clearing the boundary while nodes are inside it would leave those nodes without
				// an enclosing boundary, so the user is told to edit the existing one instead.
				if (boundary.mcg.Nodes.Inside(boundary))
				{
					MessageBox.Show(this, "The program cannot delete the current boundary to start a new boundary because nodes exist inside the current boundary.\r\n\r\nYou need to edit the existing boundary. You can move, add, or delete nodes. The new boundary must enclose all existing nodes.", "Cannot create a new polygon");
					return;
				}
				if (MessageBox.Show(this, "A boundary already exists.\r\n\r\nDo you want to re-create the boundary?", "Verify you want to re-create the boundary.", MessageBoxButtons.YesNo) == DialogResult.No)
					return;
			}
			MessageBox.Show(this, "Boundary node APPEND: Click the mouse left-button at the desired location of each turn point of the new boundary.\r\n\r\nTo close the polygon, open the boundary edit menu and select the \"End\" command.", "MCG boundary create");
			boundary.Clear();
			ClassForms.formMcgEditor.labelBoundary.Text = "";
			mcgBoundaryAppend.Enabled = true;
			mcgBoundaryAppend.Checked = true;
			mcgBoundaryInsert.Enabled = false;
		}


		/// <summary>
		/// The old state is read before McgBoundaryUncheck clears both modes, so the click toggles
		/// Append and leaves Insert off. For example, with Append checked a click turns both off,
		/// and with neither checked Append comes on.
		/// </summary>
		private void MCG_BoundaryAppend(System.Object sender, EventArgs e)
		{
			bool state = mcgBoundaryAppend.Checked;
			McgBoundaryUncheck();
			mcgBoundaryAppend.Checked = !state;
		}


		/// <summary>
		/// Same toggle as MCG_BoundaryAppend, applied to Insert.
		/// </summary>
		private void MCG_BoundaryInsert(System.Object sender, EventArgs e)
		{
			bool state = mcgBoundaryInsert.Checked;
			McgBoundaryUncheck();
			mcgBoundaryInsert.Checked = !state;
		}


		/// <summary>
		/// Finishes editing the boundary. Append, Insert and End are disabled in every case, and
		/// the path is closed only if CanClose() allows it. After the node count label is
		/// refreshed, the area from CalculateArea is checked; for example, -0.002 gives the
		/// clockwise-direction message and 5E-07 or 0 gives the too-small message. The polygon
		/// stays closed either way, because these messages only warn.
		/// </summary>
		private void MCG_BoundaryEnd(System.Object sender, EventArgs e)
		{
			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null)
				return;
			McgBoundaryUncheck();
			mcgBoundaryAppend.Enabled = false;
			mcgBoundaryInsert.Enabled = false;
			mcgBoundaryEnd.Enabled = false;
			if (boundary.CanClose())
				boundary.ClosePath();
			ShouldRedraw();
			ClassForms.formMcgEditor.labelBoundary.Text = boundary.Nodes.Count.ToString();
			double s = boundary.CalculateArea();
			if (s < 0)
			{
				MessageBox.Show(this, "The boundary area is less than or equal to zero.\r\n\r\nPlease enter the boundary points in a clockwise direction?", "The boundary is not valid");
			}
			else if (s < 1E-06f)
			{
				MessageBox.Show(this, "The boundary area is too small.\r\n\r\nThe minimum acceptable size is about 0.05 nm wide and high.", "The boundary is not valid");
			}
		}


		/// <summary>
		/// Removes the boundary node chosen when the menu opened, after clearing both modes. The
		/// data is marked modified and redrawn only when boundary.Remove returns true.
		/// </summary>
		private void MCG_BoundaryRemove(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgBoundaryUncheck();
			if (mcgSelectedBoundaryNode == null)
				return;
			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null)
				return;
			if (boundary.Remove(mcgSelectedBoundaryNode))
			{
				mcg.SetModified(true);
				ShouldRedraw();
			}
		}


		/// <summary>
		/// After one undo step the node count label is read again, because the undo can change how
		/// many nodes the boundary has.
		/// </summary>
		private void MCG_BoundaryUndo(System.Object sender, EventArgs e)
		{
			ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
			if (boundary == null)
				return;
			boundary.Undo();
			ClassForms.formMcgEditor.labelBoundary.Text = boundary.Nodes.Count.ToString();
			ShouldRedraw();
		}


		private void McgBoundaryUncheck()
		{
			mcgBoundaryAppend.Checked = false;
			mcgBoundaryInsert.Checked = false;
		}


		/// <summary>
		/// Create is always offered. Without a soundings object, every other item is disabled.
		/// Otherwise Modify, Delete and Copy need a sounding under the mouse-down point. Undo
		/// follows CanUndo and shows the pending count, and Paste follows CanPaste whatever the
		/// selection.
		/// </summary>
		private void MCG_SoundingDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
			mcgSoundingCreate.Enabled = true;
			if (soundings == null)
			{
				mcgSoundingModify.Enabled = false;
				mcgSoundingDelete.Enabled = false;
				mcgSoundingUndo.Enabled = false;
				mcgSoundingCopy.Enabled = false;
				mcgSoundingPaste.Enabled = false;
				return;
			}
			if (soundings.UndoCount() > 0)
			{
				mcgSoundingUndo.Text = "&Undo " + soundings.UndoCount().ToString();
			}
			else
			{
				mcgSoundingUndo.Text = "&Undo";
			}
			mcgSelectedSounding = SelectSounding(plotMouseBD.X, plotMouseBD.Y);
			mcgSoundingModify.Enabled = (mcgSelectedSounding != null);
			mcgSoundingDelete.Enabled = (mcgSelectedSounding != null);
			mcgSoundingUndo.Enabled = soundings.CanUndo();
			mcgSoundingCopy.Enabled = (mcgSelectedSounding != null);
			mcgSoundingPaste.Enabled = soundings.CanPaste();
		}


		/// <summary>
		/// Toggles sounding create mode on and off.
		/// </summary>
		private void MCG_SoundingCreate(object sender, EventArgs e)
		{
			mcgSoundingCreate.Checked = !mcgSoundingCreate.Checked;
		}


		/// <summary>
		/// Looks for a sounding in a 12 by 12 pixel box centred on the mouse-down point. For
		/// example, a click at (200,150) searches from pixel (194,144) to (206,156), with the
		/// corners converted to latitude and longitude. Create mode is turned off first, and a miss
		/// does nothing.
		/// </summary>
		private void MCG_SoundingModify(System.Object sender, EventArgs e)
		{
			mcgSoundingCreate.Checked = false;
			ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
			if (soundings == null)
				return;
			double s = GetLatFromY(plotMouseBD.Y - 6);
			double n = GetLatFromY(plotMouseBD.Y + 6);
			double w = GetLonFromX(plotMouseBD.X - 6);
			double east = GetLonFromX(plotMouseBD.X + 6);
			ClassMcgSounding sounding = soundings.FindSounding(s, w, n, east);
			if (sounding == null)
				return;
			McgSoundingModify(sounding);
		}


		private void MCG_SoundingDelete(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			mcgSoundingCreate.Checked = false;
			ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
			if (soundings == null)
			{
				// This early exit also clears bMouseMoveBusy, as the copy, paste and point-delete
				// handlers do on the same path.
				bMouseMoveBusy = false;
				return;
			}
			// Delete acts on the sounding selected in the 12-pixel box at the mouse-down point, as
			// Copy selects it. The count label and the modified flag change only when Delete
			// reports success.
			soundings.Select(GetLatFromY(plotMouseBD.Y - 6), GetLonFromX(plotMouseBD.X - 6), GetLatFromY(plotMouseBD.Y + 6), GetLonFromX(plotMouseBD.X + 6));
			if (soundings.Delete())
			{
				ClassForms.formMcgEditor.labelSoundings.Text = soundings.list.Count.ToString();
				mcg.SetModified(true);
				ShouldRedraw();
			}
		}


		/// <summary>
		/// Undoes one sounding step, then refreshes the count label from the list.
		/// </summary>
		private void MCG_SoundingUndo(System.Object sender, EventArgs e)
		{
			ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
			if (soundings == null)
				return;
			soundings.Undo();
			ClassForms.formMcgEditor.labelSoundings.Text = soundings.list.Count.ToString();
			ShouldRedraw();
		}


		/// <summary>
		/// Copies only while the editor's Soundings button is checked. The sounding is selected in
		/// the same 12-pixel box as Modify, and Copy runs only when Select reports a hit.
		/// </summary>
		private void MCG_SoundingCopy(object sender, EventArgs e)
		{
			mcgSoundingCreate.Checked = false;
			if (ClassForms.formMcgEditor.buttonSoundings.Checked)
			{
				ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
				if (soundings == null)
				{
					bMouseMoveBusy = false;
					return;
				}
				double s = GetLatFromY(plotMouseBD.Y - 6);
				double n = GetLatFromY(plotMouseBD.Y + 6);
				double w = GetLonFromX(plotMouseBD.X - 6);
				double east = GetLonFromX(plotMouseBD.X + 6);
				if (!soundings.Select(s, w, n, east))
					return;
				soundings.Copy();
			}
		}


		/// <summary>
		/// The paste position is the top-left corner of the 12-pixel box (X-6, Y-6), not the click
		/// point itself. On success, only the soundings are drawn and the data is marked modified.
		/// The count label is not refreshed here.
		/// </summary>
		private void MCG_SoundingPaste(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			mcgSoundingCreate.Checked = false;
			ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
			if (soundings == null)
			{
				bMouseMoveBusy = false;
				return;
			}
			double latitude = GetLatFromY(plotMouseBD.Y - 6);
			double longitude = GetLonFromX(plotMouseBD.X - 6);
			if (soundings.Paste(latitude, longitude))
			{
				DrawMcgSoundingsPoint();
				mcg.SetModified(true);
			}
		}


		/// <summary>
		/// Hit-tests a point at the current cursor, and on a miss tries the SelectPoint overload
		/// that takes the MCG data and true. With no point found, Modify and Delete are disabled,
		/// and Paste still depends only on whether a copy is held.
		/// </summary>
		private void MCG_PointDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			mcgPointCreate.Enabled = true;
			mcgSelectedPoint = SelectPoint(plotMouse.X, plotMouse.Y);
			if (mcgSelectedPoint == null)
			{
				ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
				if (mcg != null)
				{
					mcgSelectedPoint = SelectPoint(mcg, plotMouse.X, plotMouse.Y, true);
				}
			}
			if (mcgSelectedPoint == null)
			{
				mcgPointModify.Enabled = false;
				mcgPointDelete.Enabled = false;
				// A copied point can be pasted where there is no point yet.
				mcgPointPaste.Enabled = (mcgSelectedPointCopy != null);
				return;
			}
			mcgPointModify.Enabled = (mcgSelectedPoint != null);
			mcgPointDelete.Enabled = (mcgSelectedPoint != null);
			mcgPointCopy.Enabled = (mcgSelectedPoint != null);
			mcgPointPaste.Enabled = (mcgSelectedPointCopy != null);
		}


		/// <summary>
		/// Creates a point at the mouse-up position (plotMouseBU) only when it lies inside the
		/// boundary, tested with true as the third argument.
		/// </summary>
		private void MCG_PointCreate(System.Object sender, EventArgs e)
		{
			double latitude = GetLatFromY(plotMouseBU.Y);
			double longitude = GetLonFromX(plotMouseBU.X);
			ClassMcgFeaturePoints points = ClassForms.formMcgEditor.GetPoints();
			if (points == null)
				return;
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (!mcg.Boundary.PointInPolygon(latitude, longitude, true))
				return;
			McgPointCreate(points, latitude, longitude);
		}


		/// <summary>
		/// Acts on the point stored when the menu opened, after turning create mode off.
		/// </summary>
		private void MCG_PointModify(System.Object sender, EventArgs e)
		{
			mcgPointCreate.Checked = false;
			ClassMcgPoint point = mcgSelectedPoint;
			if (point != null)
				McgPointModify(point);
		}


		/// <summary>
		/// Deletes the point stored when the menu opened, then refreshes the point count label and
		/// redraws.
		/// </summary>
		private void MCG_PointDelete(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			mcgPointCreate.Checked = false;
			ClassMcgFeaturePoints points = ClassForms.formMcgEditor.GetPoints();
			if (points == null)
			{
				bMouseMoveBusy = false;
				return;
			}
			points.Delete(mcgSelectedPoint);
			ClassForms.formMcgEditor.labelPoints.Text = points.list.Count.ToString();
			mcg.SetModified(true);
			ShouldRedraw();
		}


		/// <summary>
		/// Toggles the Show check mark.
		/// </summary>
		private void MCG_PointShow(object sender, EventArgs e)
		{
			mcgPointShow.Checked = !mcgPointShow.Checked;
		}


		/// <summary>
		/// Stores a reference to the selected point, not a copy. Edits made to that point before
		/// pasting therefore show up in the pasted point.
		/// </summary>
		private void MCG_PointCopy(System.Object sender, EventArgs e)
		{
			mcgSelectedPointCopy = mcgSelectedPoint;
		}


		/// <summary>
		/// Pastes the copied point onto the node under the mouse-down point. When there is none, a
		/// new node is added there, with no boundary test. The new point takes the copy's acronym
		/// and symbol and is added to mcg.Points and drawn.
		/// </summary>
		private void MCG_PointPaste(System.Object sender, EventArgs e)
		{
			if (mcgSelectedPointCopy == null)
				return;
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;

			ClassMcgNode targetNode = SelectNode(plotMouseBD.X, plotMouseBD.Y);
			if (targetNode == null)
			{
				double latitude = GetLatFromY(plotMouseBD.Y);
				double longitude = GetLonFromX(plotMouseBD.X);
				targetNode = mcg.Nodes.AddNode(latitude, longitude, false);
				mcg.SetModified(true);
			}

			ClassMcgPoint point = new ClassMcgPoint(mcg);
			point.acronym = mcgSelectedPointCopy.acronym;
			point.symbol = mcgSelectedPointCopy.symbol;
			point.node = targetNode;

			// Each attribute is rebuilt as a new ClassAttribute with the same key and value, so
			// the pasted point does not share attribute objects with the source. Keys come out in
			// ascending order from the SortedDictionary.
			SortedDictionary<ushort, ClassAttribute> hash2 = mcgSelectedPointCopy.attributes;
			foreach (ushort key in hash2.Keys)
			{
				ClassAttribute pOrigin = hash2[key];
				ClassAttribute pCopy = new ClassAttribute(key, pOrigin.value);
				point.attributes.Add(key, pCopy);
			}

			mcg.Points.Add(point);
			mcg.SetModified(true);
			point.Draw();
		}


		/// <summary>
		/// Runs when the line menu opens and enables items from the stored line, chain and node
		/// selections rather than from a new hit-test on lines.
		/// </summary>
		private void MCG_LineDropDownOpening(System.Object sender, CancelEventArgs e)
		{
			mcgSelectedPointCopy = null;
			mcgLineCreate.Enabled = true;
			// The line selection comes from the stored field, not from the cursor position. Select
			// or Un-select is always offered.
			ClassMcgFeature line = mcgSelectedLine;
			mcgLineSelect.Enabled = true;
			mcgLineGoToChain.Enabled = (mcgChainReference != null);
			if (line == null)
			{
				mcgLineSelect.Text = "&Select line";
			}
			else
			{
				if (mcgSelectedLine == line)
				{
					mcgLineSelect.Text = "&Un-select line " + line.fid.ToString();
				}
				else
				{
					mcgLineSelect.Text = "&Select line " + line.fid.ToString();
				}
			}
			// With a line, a chain and a chain node all selected, only the chain-node append and
			// insert items and Append are enabled. Insert also needs a selected node. The later
			// assignments at the end of this block decide the final state of the chain-node items.
			if (mcgSelectedLine != null && mcgSelectedChain != null && mcgSelectedChainNode != null)
			{
				mcgLineAppendChainNode.Enabled = false;
				mcgLineInsertChainNode.Enabled = false;
				mcgLineModify.Enabled = false;
				mcgLineAppend.Enabled = true;
				mcgLineAppendChainNode.Enabled = true;
				mcgLineAppendNode.Enabled = false;
				mcgLineInsert.Enabled = (mcgSelectedNode != null);
				mcgLineInsertChainNode.Enabled = true;
				mcgLineInsertNode.Enabled = false;
				mcgLineRemove.Enabled = false;
				mcgLineDeleteLine.Enabled = false;
				mcgLineUndo.Enabled = false;
				mcgLineUndo.Text = "&Undo";
			}
			else
			{
				// The selections clear in a cascade. No line clears the chain, and no chain clears
				// the node. For example, with no line selected both mcgSelectedChain and
				// mcgSelectedNode end up null.
				if (mcgSelectedLine == null)
				{
					mcgLineAppendChainNode.Enabled = false;
					mcgLineInsertChainNode.Enabled = false;
					mcgSelectedChain = null;
				}
				if (mcgSelectedChain == null)
				{
					mcgLineAppendChainNode.Enabled = false;
					mcgLineInsertChainNode.Enabled = false;
					mcgSelectedNode = null;
				}
				if (mcgSelectedLine == null)
				{
					mcgLineModify.Enabled = false;
					mcgLineAppend.Enabled = false;
					mcgLineInsert.Enabled = false;
					mcgLineRemove.Enabled = false;
					mcgLineDeleteLine.Enabled = false;
					mcgLineUndo.Enabled = false;
					mcgLineUndo.Text = "&Undo";
				}
				else
				{
					// With a line selected, the node of that line under the mouse-down point is
					// chosen again. Remove needs that node or a chain, and Undo shows the line's
					// pending count.
					mcgSelectedNode = mcgSelectedLine.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
					mcgLineModify.Enabled = true;
					mcgLineAppend.Enabled = true;
					mcgLineAppendChainNode.Enabled = true;
					mcgLineAppendNode.Enabled = true;
					mcgLineInsert.Enabled = true;
					mcgLineInsertChainNode.Enabled = true;
					mcgLineInsertNode.Enabled = true;
					mcgLineRemove.Enabled = (mcgSelectedNode != null || mcgSelectedChain != null);
					mcgLineRemoveChain.Enabled = (mcgSelectedChain != null);
					mcgLineRemoveNode.Enabled = (mcgSelectedNode != null);
					mcgLineUndo.Enabled = mcgSelectedLine.CanUndo();
					mcgLineDeleteLine.Enabled = (mcgSelectedLine != null);
					if (mcgSelectedLine.UndoCount() > 0)
					{
						mcgLineUndo.Text = "&Undo " + mcgSelectedLine.UndoCount().ToString();
					}
					else
					{
						mcgLineUndo.Text = "&Undo";
					}
				}
			}
		}


		/// <summary>
		/// Toggles the line selection. With no line selected, it hit-tests at the mouse-down point,
		/// and a miss leaves nothing selected. With a line selected, any click clears it, wherever
		/// the cursor is.
		/// </summary>
		private void MCG_LineSelect(object sender, EventArgs e)
		{
			if (mcgSelectedLine == null)
			{
				mcgSelectedLine = SelectLine(plotMouseBD.X, plotMouseBD.Y);
			}
			else
			{
				mcgSelectedLine = null;
			}
		}


		/// <summary>
		/// Starts a line at the mouse-up point. If a node is there, the line starts from that node.
		/// Otherwise the point must lie inside the boundary, and the line starts from those
		/// coordinates through mcg.Lines, and only this path marks the data modified here.
		/// </summary>
		private void MCG_LineCreate(System.Object sender, EventArgs e)
		{
			McgLineClearChecks();
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			ClassMcgFeatureLines lines = ClassForms.formMcgEditor.GetLines();
			if (lines == null)
				return;
			if (ClassForms.formMcgEditor.GetNodes() == null)
				return;
			ClassMcgNode node = SelectNode(plotMouseBU.X, plotMouseBU.Y);
			if (node != null)
			{
				McgLineCreate(lines, node);
			}
			else
			{
				double latitude = GetLatFromY(plotMouseBU.Y);
				double longitude = GetLonFromX(plotMouseBU.X);
				if (!mcg.Boundary.PointInPolygon(latitude, longitude, true))
					return;
				McgLineCreate(mcg.Lines, latitude, longitude);
				mcg.SetModified(true);
			}
		}


		/// <summary>
		/// Opens the modify step for the selected line, passing the line's own MCG data and false.
		/// </summary>
		private void MCG_LineModify(System.Object sender, EventArgs e)
		{
			McgLineClearChecks();
			if (mcgSelectedLine == null)
				return;
			McgLineModify(mcgSelectedLine.mcg, mcgSelectedLine, false);
		}


		/// <summary>
		/// Picks the node of the selected line under the mouse-down point as mcgSelectedNode and
		/// toggles chain-node append mode. A miss leaves the mode and the selection unchanged.
		/// </summary>
		private void MCG_LineAppendChainNode(System.Object sender, EventArgs e)
		{
			McgLineClearChecks();
			mcgLineAppendNode.Checked = false;
			if (mcgSelectedLine == null)
				return;
			ClassMcgNode node = mcgSelectedLine.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
			if (node == null)
				return;
			mcgSelectedNode = node;
			mcgLineAppendChainNode.Checked = !mcgLineAppendChainNode.Checked;
		}


		/// <summary>
		/// Toggles plain node append mode and turns chain-node append off. It needs no selection.
		/// </summary>
		private void MCG_LineAppendNode(System.Object sender, EventArgs e)
		{
			McgLineClearChecks();
			mcgLineAppendChainNode.Checked = false;
			mcgLineAppendNode.Checked = !mcgLineAppendNode.Checked;
		}


		/// <summary>
		/// Same pattern as MCG_LineAppendChainNode, but toggles chain-node insert mode.
		/// </summary>
		private void MCG_LineInsertChainNode(object sender, EventArgs e)
		{
			McgLineClearChecks();
			mcgLineAppendNode.Checked = false;
			if (mcgSelectedLine == null)
				return;
			ClassMcgNode node = mcgSelectedLine.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
			if (node == null)
				return;
			mcgSelectedNode = node;
			mcgLineInsertChainNode.Checked = !mcgLineInsertChainNode.Checked;
		}


		/// <summary>
		/// Unlike plain append, insert needs a node of the selected line under the mouse-down
		/// point. That node becomes mcgSelectedNode before the mode toggles.
		/// </summary>
		private void MCG_LineInsertNode(object sender, EventArgs e)
		{
			McgLineClearChecks();
			mcgLineAppendChainNode.Checked = false;
			if (mcgSelectedLine == null)
				return;
			ClassMcgNode node = mcgSelectedLine.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
			if (node == null)
				return;
			mcgSelectedNode = node;
			mcgLineInsertNode.Checked = !mcgLineInsertNode.Checked;
		}


		/// <summary>
		/// Removes the selected chain from the selected line, and only when both are set.
		/// </summary>
		private void MCG_LineRemoveChain(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgLineClearChecks();
			if (mcgSelectedLine != null && mcgSelectedChain != null)
			{
				mcgSelectedLine.Remove(mcgSelectedChain);
				mcg.SetModified(true);
				ShouldRedraw();
			}
		}


		/// <summary>
		/// Removes the selected node from the selected line, and only when both are set.
		/// </summary>
		private void MCG_LineRemoveNode(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgLineClearChecks();
			if (mcgSelectedLine != null && mcgSelectedNode != null)
			{
				mcgSelectedLine.Remove(mcgSelectedNode);
				mcg.SetModified(true);
				ShouldRedraw();
			}
		}


		/// <summary>
		/// Deletes the selected line from the line set. The data is marked modified and redrawn
		/// only when Delete returns true.
		/// </summary>
		private void MCG_LineDeleteLine(System.Object sender, EventArgs e)
		{
			ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
			if (mcg == null)
				return;
			McgLineClearChecks();
			if (mcgSelectedLine != null)
			{
				ClassMcgFeatureLines lines = ClassForms.formMcgEditor.GetLines();
				if (lines != null && lines.Delete(mcgSelectedLine))
				{
					mcg.SetModified(true);
					ShouldRedraw();
				}
			}
		}


		/// <summary>
		/// Undoes one step on the selected line when it has one and redraws. This handler does not
		/// set the modified flag.
		/// </summary>
		private void MCG_LineUndo(System.Object sender, EventArgs e)
		{
			McgLineClearChecks();
			if (mcgSelectedLine != null)
			{
				if (mcgSelectedLine.CanUndo())
				{
					mcgSelectedLine.Undo();
					ShouldRedraw();
				}
			}
		}


		/// <summary>
		/// Disables the chain-node append and insert items and unchecks the plain node append and
		/// insert modes. Every line item handler calls it before acting.
		/// </summary>
		private void McgLineClearChecks()
		{
			mcgLineAppendChainNode.Enabled = false;
			mcgLineInsertChainNode.Enabled = false;
			mcgLineAppendNode.Checked = false;
			mcgLineInsertNode.Checked = false;
		}

	}

}
