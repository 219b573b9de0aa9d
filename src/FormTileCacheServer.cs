/*
 * Provides a resizable dialog for a tile source's download format and server list; its owner fills
 * labelSource and the public text boxes and reads them back. Only the window location and size are
 * stored: LoadFormSettings restores them at construction, and FormFinalClose saves them, except on
 * a client, before closing. Closing with a blank format asks whether tiles are needed and stays
 * open on Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

namespace MarinePlotter
{
    public class FormTileCacheServer : System.Windows.Forms.Form
    {
		protected sealed class Settings : ClassSettings
		{
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
			public Point FormLocation {
				get { return ((Point)(this["FormLocation"])); }
				set { this["FormLocation"] = value; }
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("430, 245")]
			public Size FormSize
			{
				get { return ((Size)(this["FormSize"])); }
				set { this["FormSize"] = value; }
			}
		}

		private IContainer components;
		private ToolTip toolTip;
		private System.Diagnostics.Process helpViewerProcess;
		private Label label2;
		private Label label4;
		private TextBox textBox3;
		public Label labelSource;
		public TextBox textBoxFormat;
		private Label label1;
		private Label label3;
		public TextBox textBoxServers;
		private Button buttonOkay;
		private Button buttonCancel;

		protected FormTileCacheServer.Settings formSettings = new FormTileCacheServer.Settings();

		public FormTileCacheServer()
        {
            InitializeComponent();

            Owner = ClassForms.formTileCacheAttribution;

            LoadFormSettings();
        }

		private void TextBox_FormatChanged(object sender, EventArgs e)
		{

		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();

			Size formSize = formSettings.FormSize;
			// GetValidFormLocation takes the size by reference, so the size applied next is
			// whatever it leaves there, not always the stored one.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
			Size     = formSize;
		}

		private void SaveFormSettings()
		{
			// never save position from client, just use host position
			if (ClassForms.formMarinePlotter.ThisIsClient())
				return;

			// Returning to the normal state first makes Location and Size the normal window bounds
			// rather than those of a minimized or maximized window.
			WindowState			 = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize     = Size;

			formSettings.Save();
		}

		private void Form_Load(object sender, EventArgs e)
		{
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// prompt on close if no tile server sources defined
			if (String.IsNullOrWhiteSpace(textBoxFormat.Text))
			{
				// Yes cancels the close so the user can fill in the format; No lets it continue,
				// including a close started by FormFinalClose.
				if (MessageBox.Show(this,
									"If you need to download these image tiles,\r\nyou need to specify the number of servers\r\nand the download file command format.\r\n\r\nDo you need to download these image tiles?",
									"Tile server download format undefined",
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) == DialogResult.Yes)
				{
				  e.Cancel = true;
				  return;
				}
			}

			ClassHelp.Close(this, "");
		}

		public void FormFinalClose() // force close
		{
			SaveFormSettings();
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Equal MinimumSize and MaximumSize heights of 235 let the user resize only the width,
		/// from 465 to 1024. The Okay and Cancel buttons carry dialog results, so in a modal show
		/// they end it through Form_Closing.
		/// </summary>
		private void InitializeComponent()
		{
			this.Padding = new Padding(2);
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTileCacheServer));
			this.toolTip = new ToolTip(this.components);
			this.textBoxServers = new TextBox();
			this.helpViewerProcess = new System.Diagnostics.Process();
			this.textBoxFormat = new TextBox();
			this.label2 = new Label();
			this.textBox3 = new TextBox();
			this.label4 = new Label();
			this.labelSource = new Label();
			this.label1 = new Label();
			this.label3 = new Label();
			this.buttonOkay = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// textBoxServers
			// 
			this.textBoxServers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxServers.Location = new Point(175, 95);
			this.textBoxServers.Name = "textBoxServers";
			this.textBoxServers.Size = new Size(264, 20);
			this.textBoxServers.TabIndex = 6;
			this.textBoxServers.Text = "1.2.3.4";
			this.toolTip.SetToolTip(this.textBoxServers, "Server list \"s1,s2,s3,...,sn\" \r\nor blank for 1-server.");
			// 
			// helpViewerProcess
			// 
			this.helpViewerProcess.StartInfo.Domain = "";
			this.helpViewerProcess.StartInfo.LoadUserProfile = false;
			this.helpViewerProcess.StartInfo.Password = null;
			this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
			this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
			this.helpViewerProcess.StartInfo.UserName = "";
			this.helpViewerProcess.SynchronizingObject = this;
			// 
			// textBoxFormat
			// 
			this.textBoxFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxFormat.Location = new Point(8, 70);
			this.textBoxFormat.Name = "textBoxFormat";
			this.textBoxFormat.Size = new Size(431, 20);
			this.textBoxFormat.TabIndex = 4;
			this.textBoxFormat.TextChanged += new EventHandler(this.TextBox_FormatChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(5, 54);
			this.label2.Name = "label2";
			this.label2.Size = new Size(86, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "&Format:  s, x, y, z";
			// 
			// textBox3
			// 
			this.textBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox3.Location = new Point(8, 143);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size(431, 46);
			this.textBox3.TabIndex = 8;
			this.textBox3.Text = resources.GetString("textBox3.Text");
			this.textBox3.WordWrap = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(5, 127);
			this.label4.Name = "label4";
			this.label4.Size = new Size(358, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Examples:  1 - a server, 2 - multiple servers, 3 - chart ID/tileMatrixSet/z/x/y";
			// 
			// labelSource
			// 
			this.labelSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelSource.BorderStyle = BorderStyle.Fixed3D;
			this.labelSource.Location = new Point(52, 9);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new Size(285, 23);
			this.labelSource.TabIndex = 2;
			this.labelSource.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(5, 98);
			this.label1.Name = "label1";
			this.label1.Size = new Size(159, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Servers: \"0, 1, 2, 4\", \"a, b, c, d\"";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(5, 14);
			this.label3.Name = "label3";
			this.label3.Size = new Size(41, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "&Source";
			// 
			// buttonOkay
			// 
			this.buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonOkay.DialogResult = DialogResult.OK;
			this.buttonOkay.Location = new Point(364, 9);
			this.buttonOkay.Name = "buttonOkay";
			this.buttonOkay.Size = new Size(75, 23);
			this.buttonOkay.TabIndex = 9;
			this.buttonOkay.Text = "Okay";
			this.buttonOkay.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(364, 38);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// FormTileCacheServer
			// 
			this.AcceptButton = this.buttonOkay;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(449, 196);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOkay);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxServers);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelSource);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBox3);
			this.Controls.Add(this.textBoxFormat);
			this.Controls.Add(this.label2);
			this.MaximizeBox = false;
			this.MaximumSize = new Size(1024, 235);
			this.MinimizeBox = false;
			this.MinimumSize = new Size(465, 235);
			this.Name = "FormTileCacheServer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = " Tile Cache Server";
			this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
			this.Load += new EventHandler(this.Form_Load);
			this.HelpRequested += new HelpEventHandler(this.Help_Requested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
} // end namespace
