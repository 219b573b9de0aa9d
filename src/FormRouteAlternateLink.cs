/*
 * Manages named alternate routes: the list box mirrors ClassRoute.alternates, the text box selects
 * or names an entry, and the buttons create, delete, attach or remove it through ClassRoute and
 * the main form, each marking the route modified. Which buttons are enabled depends only on
 * whether the list has a selection. Shown modelessly, the form hides on a user close until
 * FormFinalClose; shown modally, it closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Configuration;

namespace MarinePlotter
{
public class FormRouteAlternateLink: Form
{
	private IContainer components;
	private Button         buttonClose;
	protected Settings formSettings = new Settings();
	private ToolTip        toolTip;
	private System.Diagnostics.Process helpViewerProcess;
	private Button buttonDelete;
	private Button buttonCreate;
	private TextBox textBox;
	private Label label2;
	private ListBox listBox;
	private Label label1;
        private Button buttonRemove;
        private Button buttonAttach;
	/// <summary>
	/// Set only by FormFinalClose so that Form_Closing lets the close through instead of hiding.
	/// </summary>
	private bool finalClose;

	public FormRouteAlternateLink()
	{
        InitializeComponent();
		// Set before anything else because Form_Closing reactivates the owner after hiding.
		Owner = ClassForms.formMarinePlotter;
		LoadFormSettings();
	}

	public void FormSettingsUpgrade()
	{
		// Only the host upgrades and saves stored settings; every instance then reloads them.
		if(ClassForms.formMarinePlotter.ThisIsHost())
		{
			formSettings.Upgrade();
			formSettings.Save();
		}
		LoadFormSettings();
	}

	private void UpdateListBox()
	{
		listBox.Items.Clear();
		foreach(ClassRouteAlternate alt in ClassRoute.alternates)
		{
			listBox.Items.Add(alt.name);
		}
	}

	private void EnableButtons()
	{
		int index = listBox.SelectedIndex;
		// Create is enabled only with no selection, the others only with one, so typing an
		// existing name selects it and turns Create off.
		buttonCreate.Enabled = (index < 0);
		buttonDelete.Enabled = (index > -1);
		buttonAttach.Enabled = (index > -1);
		buttonRemove.Enabled = (index > -1);
	}

	private void TextBox_NameChanged(object sender, EventArgs e)
	{
		string s = textBox.Text.Trim();
		listBox.ClearSelected();
		// FindStringExact gives -1 when nothing matches, leaving no selection; with items North
		// and South, typing " South " selects index 1.
		listBox.SelectedIndex = listBox.FindStringExact(s);
		EnableButtons();
	}

	private void TextBox_MouseEnter(object sender, EventArgs e)
	{
		EnableButtons();
	}

	private void ListBox_SelectChanged(object sender, EventArgs e)
	{
		EnableButtons();
	}

	private void Button_Create(object sender, EventArgs e)
	{
		string s = textBox.Text.Trim();
		// An existing name is not added again; either way the name is then attached.
		if(ClassRoute.GetAlternate(s) == null)
		{
			ClassRoute.AddAlternate(new ClassRouteAlternate(s));
			ClassRoute.IsModified = true;
		}
		ButtonAttach(s);
		UpdateListBox();
		// The entry is selected again because UpdateListBox rebuilt the items.
		listBox.SelectedIndex = listBox.FindStringExact(s);
		EnableButtons();
	}

	private void Button_Delete(object sender, EventArgs e)
	{
		ClassRouteAlternate alt = ClassRoute.GetAlternate((string)listBox.SelectedItem);
		if(alt == null) { return; }

		ClassRoute.DeleteAlternate(alt);
		ClassRoute.IsModified = true;
        UpdateListBox();
	}
	private void Button_Attach(object sender, EventArgs e)
	{
		string s = (string)listBox.SelectedItem;
		ButtonAttach(s);
	}
	private void ButtonAttach(string name)
	{
		// Unknown names are ignored and nothing is marked modified.
		if(ClassRoute.GetAlternate(name) == null) { return; }
		ClassForms.formMarinePlotter.RouteAlternateAttach(name);
		ClassRoute.IsModified = true;
	}
	private void Button_Remove(object sender, EventArgs e)
	{
		string s = (string)listBox.SelectedItem;
		if(string.IsNullOrWhiteSpace(s))
		{
			MessageBox.Show(this, "Name not selected.", "Could not remove the table entry");
			return;
		}
		ClassForms.formMarinePlotter.RouteAlternateRemove(s);
		ClassRoute.IsModified = true;
		UpdateListBox();
    }

	private void Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
	{
        ClassHelp.ShowHelp(this, "");
    }

	private void LoadFormSettings()
	{
		formSettings.Reload();
        // Only the location is stored; the current size is passed for validation.
        Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, this.Size, true);
	}

	private void SaveFormSettings()
	{
		if(ClassForms.formMarinePlotter.ThisIsClient()) { return; }

		WindowState = FormWindowState.Normal;
		formSettings.FormLocation = Location;
		formSettings.Save();
	}

	private void Form_Load(System.Object sender, System.EventArgs e)
	{
		UpdateListBox();
	}

	private void Form_Close(System.Object sender, System.EventArgs e)
	{
		Close();
	}

	private void Form_Closing(System.Object sender, FormClosingEventArgs e)
	{
        ClassHelp.Close(this, "");
        // Shown as a dialog (a new one each time, by Route_LinkModify), it closes: under Mono a
        // dialog that is only hidden leaves its owner disabled.
        if(Modal) { return; }
        // A user close of the modeless form is cancelled and the form hidden; other close reasons
        // and FormFinalClose go through.
        if(finalClose || e.CloseReason != CloseReason.UserClosing) { return; }
        e.Cancel = true;  // Cancel closing.
		this.Hide();
		if(Owner != null) { Owner.Activate(); }
		else
		{
			System.Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
		}
	}

	public void FormFinalClose()
	{
		// Settings are saved before the flag is set and Close runs; this is the only caller of
		// SaveFormSettings in this class.
		SaveFormSettings();
		finalClose = true;
		Close();
	}

	protected sealed class Settings : ClassSettings
	{
		[UserScopedSetting, DefaultSettingValue("-1, -1")]
		public Point FormLocation
		{
			get { return (Point)this["FormLocation"]; }
			set { this["FormLocation"] = value; }
		}
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing && (components != null)) { components.Dispose(); }
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		Padding = new Padding(2);
		components = new System.ComponentModel.Container();
		buttonClose = new Button();
		toolTip = new ToolTip(components);
		buttonCreate = new Button();
		this.buttonDelete = new System.Windows.Forms.Button();
		this.buttonAttach = new System.Windows.Forms.Button();
		this.buttonRemove = new System.Windows.Forms.Button();
		helpViewerProcess = new System.Diagnostics.Process();
		this.label1 = new System.Windows.Forms.Label();
		this.listBox = new System.Windows.Forms.ListBox();
		this.label2 = new System.Windows.Forms.Label();
		this.textBox = new System.Windows.Forms.TextBox();
		SuspendLayout();
		// 
		// buttonClose
		// 
		buttonClose.DialogResult                       = DialogResult.Cancel;
		buttonClose.Location                           = new Point(229, 30);
		buttonClose.Name                               = "buttonClose";
		buttonClose.Size                               = new Size(75, 23);
		buttonClose.TabIndex                           = 0;
		buttonClose.Text                               = "Close";
		toolTip.SetToolTip(this.buttonClose, "Close the form");
		buttonClose.UseVisualStyleBackColor            = true;
		buttonClose.Click                              +=Form_Close;
		// 
		// buttonCreate
		// 
		this.buttonCreate.Enabled = false;
		this.buttonCreate.Location = new System.Drawing.Point(229, 67);
		this.buttonCreate.Name = "buttonCreate";
		this.buttonCreate.Size = new System.Drawing.Size(75, 23);
		this.buttonCreate.TabIndex = 5;
		this.buttonCreate.Text = "&Create";
		toolTip.SetToolTip(this.buttonCreate, "Create a new named \r\nalternate route.");
		this.buttonCreate.UseVisualStyleBackColor = true;
		this.buttonCreate.Click += new System.EventHandler(this.Button_Create);
		// 
		// buttonDelete
		// 
		this.buttonDelete.Enabled = false;
		this.buttonDelete.Location = new System.Drawing.Point(229, 96);
		this.buttonDelete.Name = "buttonDelete";
		this.buttonDelete.Size = new System.Drawing.Size(75, 23);
		this.buttonDelete.TabIndex = 7;
		this.buttonDelete.Text = "&Delete";
		toolTip.SetToolTip(this.buttonDelete, "Delete the selected \r\nalternate route and \r\nall links. ");
		this.buttonDelete.UseVisualStyleBackColor = true;
		this.buttonDelete.Click += new System.EventHandler(this.Button_Delete);
		// 
		// buttonAttach
		// 
		this.buttonAttach.Enabled = false;
		this.buttonAttach.Location = new System.Drawing.Point(229, 135);
		this.buttonAttach.Name = "buttonAttach";
		this.buttonAttach.Size = new System.Drawing.Size(75, 23);
		this.buttonAttach.TabIndex = 8;
		this.buttonAttach.Text = "&Attach";
		toolTip.SetToolTip(this.buttonAttach, "Attach the selected alternate route to \r\nthe selected main route point link. \r\n\r\nReplaces existing link.");
		this.buttonAttach.UseVisualStyleBackColor = true;
		this.buttonAttach.Click += new System.EventHandler(this.Button_Attach);
		// 
		// buttonRemove
		// 
		this.buttonRemove.Enabled = false;
		this.buttonRemove.Location = new System.Drawing.Point(229, 164);
		this.buttonRemove.Name = "buttonRemove";
		this.buttonRemove.Size = new System.Drawing.Size(75, 23);
		this.buttonRemove.TabIndex = 9;
		this.buttonRemove.Text = "&Remove";
		toolTip.SetToolTip(this.buttonRemove, "Remove the alternate route from the selected main route point link.");
		this.buttonRemove.UseVisualStyleBackColor = true;
		this.buttonRemove.Click += new System.EventHandler(this.Button_Remove);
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
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(13, 14);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(84, 13);
		this.label1.TabIndex = 1;
		this.label1.Text = "&Alternate routes:";
		// 
		// listBox
		// 
		this.listBox.FormattingEnabled = true;
		this.listBox.Location = new System.Drawing.Point(16, 30);
		this.listBox.Name = "listBox";
		this.listBox.Size = new System.Drawing.Size(207, 95);
		this.listBox.TabIndex = 2;
		this.listBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectChanged);
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(13, 153);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(108, 13);
		this.label2.TabIndex = 3;
		this.label2.Text = "Alternate route &name:";
		// 
		// textBox
		// 
		this.textBox.Location = new System.Drawing.Point(16, 166);
		this.textBox.Name = "textBox";
		this.textBox.Size = new System.Drawing.Size(207, 20);
		this.textBox.TabIndex = 4;
		this.textBox.TextChanged += new System.EventHandler(this.TextBox_NameChanged);
		this.textBox.MouseEnter += new System.EventHandler(this.TextBox_MouseEnter);
		// 
		// FormRouteAlternateLink
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoSize = true;
		CancelButton = buttonClose;
		ClientSize = new System.Drawing.Size(316, 199);
		this.Controls.Add(this.buttonRemove);
		this.Controls.Add(this.buttonAttach);
		this.Controls.Add(this.buttonDelete);
		this.Controls.Add(this.buttonCreate);
		this.Controls.Add(this.textBox);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.listBox);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.buttonClose);
		FormBorderStyle                                   = FormBorderStyle.FixedDialog;
		MaximizeBox                                       = false;
		MinimizeBox                                       = false;
		Name                                              = "FormRouteAlternateLink";
		ShowIcon                                          = false;
		ShowInTaskbar                                     = false;
		SizeGripStyle                                     = SizeGripStyle.Hide;
		StartPosition                                     = FormStartPosition.Manual;
		Text                                              = " Route Alternate Link";
		toolTip.SetToolTip(this, "Press F1 for Help");
		FormClosing                                       +=Form_Closing;
		Load                                              +=Form_Load;
		HelpRequested                                     +=Help_Requested;
		ResumeLayout(false);
		PerformLayout();
	}
}
}
