/*
 * Shows the NCO points found at one click as a checked list. The caller adds each point with
 * AddItem before showing the dialog, then after OK reads the checked points with GetItems, which
 * maps list rows back to points by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lists the NCO points found at one click; the checked ones are returned.
    /// </summary>
    public class FormNcoList : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelList;
        private CheckedListBox checkedListBox;
        private Button buttonOkay;
        private Button buttonCancel;

        /// <summary>
        /// Row i of checkedListBox shows items[i]; points must be added only through AddItem to
        /// keep the two in step.
        /// </summary>
        private readonly List<ClassNcoPoint> items = new List<ClassNcoPoint>();

        public FormNcoList()
        {
            InitializeComponent();
        }

        public void AddItem(ClassNcoPoint point)
        {
            items.Add(point);
            // An unknown acronym leaves the title blank.
            ClassObject o = ClassObjects.FindObject(point.acronym);
            // The invariant culture keeps a dot as the decimal sign, and coordinates show six
            // decimals.
            checkedListBox.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1}  {2:F6}, {3:F6}  levels {4} to {5}",
                point.acronym, o == null ? "" : o.title, point.PdLat, point.PdLon, point.min, point.max));
        }

        /// <summary>
        /// The checked points, in list order.
        /// </summary>
        public List<ClassNcoPoint> GetItems()
        {
            List<ClassNcoPoint> list = new List<ClassNcoPoint>();
            // CheckedIndices ascend, so the points come back in list order.
            foreach (int i in checkedListBox.CheckedIndices)
            {
                list.Add(items[i]);
            }
            return list;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            labelList = new Label();
            checkedListBox = new CheckedListBox();
            buttonOkay = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            //
            // labelList
            //
            labelList.AutoSize = true;
            labelList.Location = new Point(8, 8);
            labelList.Name = "labelList";
            labelList.Size = new Size(121, 13);
            labelList.TabIndex = 0;
            labelList.Text = "Check the &NCO points:";
            //
            // checkedListBox
            //
            checkedListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBox.CheckOnClick = true;
            checkedListBox.HorizontalScrollbar = true;
            checkedListBox.Location = new Point(8, 26);
            checkedListBox.Name = "checkedListBox";
            checkedListBox.Size = new Size(376, 154);
            checkedListBox.TabIndex = 1;
            toolTip.SetToolTip(checkedListBox, "The points at the clicked location.");
            //
            // buttonOkay
            //
            buttonOkay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOkay.DialogResult = DialogResult.OK;
            buttonOkay.Location = new Point(228, 190);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 2;
            buttonOkay.Text = "&OK";
            buttonOkay.UseVisualStyleBackColor = true;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(309, 190);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // FormNcoList
            //
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(392, 221);
            Controls.Add(labelList);
            Controls.Add(checkedListBox);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            MinimizeBox = false;
            MaximizeBox = false;
            Name = "FormNcoList";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "NCO points";
            toolTip.SetToolTip(this, "Press F1 for Help");
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
