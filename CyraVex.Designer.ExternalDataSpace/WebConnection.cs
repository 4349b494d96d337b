/*
 * Edits a web-service connection for an ExternalSource in a modal dialog. A top panel collects
 * address, method, authentication, proxy and timeout, and an XML editor below holds the request
 * body, where <<name>> macro references are highlighted. Show loads the source's newline-separated
 * connection string into the panel through SetSource and puts the source data into the editor; on
 * OK it writes the editor text back to source.Data and returns the panel's Result string,
 * otherwise null. The macros come from the source's grandparent: the editor's context menu lists
 * and inserts them, and double-clicking a reference opens it for editing. Show must run before any
 * handler, since the source field is set only there.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using ICSharpCode.TextEditor.Document;

namespace CyraVex.Designer.ExternalDataSpace
{
	internal class WebConnection : Form
	{
		private ExternalSource source;
		private ServiceAuthentication ctrlMain;
		private ICSharpCode.TextEditor.TextEditorControl txtData;
		private Button btnOK;
		private Button btnCancel;

		public WebConnection()
		{
			Assembly asm = Assembly.GetExecutingAssembly();

			this.SuspendLayout();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			this.MinimumSize = new Size(600, 500);
			this.ClientSize = new Size(800, 500);
			this.Text = CyraVex.Resources.Text.GetLocal(asm, "LoginForm");

			// create main control
			ctrlMain = new ServiceAuthentication();
			ctrlMain.Dock = DockStyle.Top;
			// Docking to the top overrides the position, but the height of 163 matches the
			// collapsed height that ShowAuthentication sets.
			ctrlMain.SetBounds(0, 10, 700, 163);
			ctrlMain.btnRefreshContract.Click += new EventHandler(btnRefreshContract_Click);

			// create editor
			txtData = new ICSharpCode.TextEditor.TextEditorControl();
			txtData.ShowLineNumbers = false;
			txtData.BorderStyle = BorderStyle.FixedSingle;
			DefaultHighlightingStrategy dhs = HighlightingManager.Manager.FindHighlighter("XML") as DefaultHighlightingStrategy;

			XmlDocument xmlDoc = new XmlDocument();
			// Text from << to >> is drawn bold blue on cyan and stops at the end of the line; the
			// span is put first in the span list of the XML strategy's first rule set.
			xmlDoc.LoadXml("<Span name =\"Makro\" bold =\"true\" italic =\"false\" color =\"Blue\" bgcolor =\"Cyan\" stopateol =\"true\"><Begin>&lt;&lt;</Begin><End>&gt;&gt;</End></Span>");
			Span sp = new Span(xmlDoc.DocumentElement);
			dhs.Rules[0].Spans.Insert(0, sp);
			txtData.Document.HighlightingStrategy = dhs;

			txtData.SetBounds(0, 137, 300, 262);
			txtData.Dock = DockStyle.Fill;

			// add macro menu
			var mnu = new  ContextMenuStrip();
			var mnuMacro  = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(asm, "MacroManager"), Graphic.GetLocalImage(asm, "Macro.png"));
			mnuMacro.DropDownOpening += new EventHandler(MacroMenu_DropDownOpening);
			mnuMacro.DropDownItemClicked += new ToolStripItemClickedEventHandler(MacroMenu_DropDownItemClicked);
			mnu.Items.Add(mnuMacro);

			// A Tag of -1 marks this as the create-new entry: the click handler treats a negative
			// tag as "add", and DropDownOpening keeps item 0 while it rebuilds the rest.
			mnuMacro.DropDownItems.Add(new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(asm, "MacroAdd"), Graphic.GetLocalImage(asm, "calculator_add.png")) { Tag = -1});

			txtData.ContextMenuStrip = mnu;

			// create panel with buttons
			Control pnlButtons = new Control();
			pnlButtons.TabStop = false;
			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.SetBounds(0, 0, 300, 42);

			// create ok button
			this.btnOK = new Button();
			this.btnOK.Text = CyraVex.Resources.Text.GetLocal(asm, "OK");
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			this.btnOK.BackColor = SystemColors.Control;
			this.btnOK.SetBounds(100, 7, 92, 28);
			pnlButtons.Controls.Add(this.btnOK);

			// create cancel button
			this.btnCancel = new Button();
			this.btnCancel.Text = CyraVex.Resources.Text.GetLocal(asm, "Cancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			this.btnCancel.BackColor = SystemColors.Control;
			this.btnCancel.SetBounds(196, 7, 92, 28);
			pnlButtons.Controls.Add(this.btnCancel);

			this.Controls.Add(this.ctrlMain);
			this.Controls.Add(this.txtData);
			this.Controls.Add(pnlButtons);
			// Docking is applied in reverse z-order, so the Fill-docked editor must be front-most
			// to take only the space left between the top panel and the bottom button strip.
			this.txtData.BringToFront();

			this.txtData.ActiveTextAreaControl.TextArea .MouseDoubleClick += new MouseEventHandler(TextArea_MouseDoubleClick);
			this.ResumeLayout();
		}

		/// <summary>
		/// Resolves the &lt;&lt;name&gt;&gt; under the pointer, looks it up in the grandparent's
		/// macros and opens it in MacroEdit; positions that are not on a reference, and names with
		/// no macro, are ignored.
		/// </summary>
		private void TextArea_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (source.Parent == null || source.Parent.Parent == null)
				return;

			string macroName = GetMacroFromPosition(e.X, e.Y);
			if (string.IsNullOrEmpty(macroName))
				return;

			var macro = source.Parent.Parent.Macros.FindMacro(macroName);
			if (macro != null)
			{
				var frmM = new MacroEdit();
				frmM.ShowMacro(source.Parent.Parent.Macros, macro);
				frmM.Dispose();
			}
		}

		/// <summary>
		/// Maps the pixel to a document offset, then searches that offset's line forward for
		/// &gt;&gt; and backward for &lt;&lt;. Example: in "a &lt;&lt;Cost&gt;&gt; b", a click on
		/// 'o' gives cur=5, endMarkPos=8 and startMarkPos=2, so the name is Substring(4, 4) =
		/// "Cost". A click on x in "&lt;&lt;A&gt;&gt; x &lt;&lt;B&gt;&gt;" pairs A's &lt;&lt; with
		/// B's &gt;&gt;, and the text between contains markers, so the result is null.
		/// </summary>
		private string GetMacroFromPosition(int x, int y)
		{
			string startMark = "<<";
			string endMark = ">>";
			string macroName = null;

			var area = this.txtData.ActiveTextAreaControl.TextArea;
			// Clicks outside the text drawing area, such as on the gutter, yield null.
			if (area.TextView.DrawingPosition.Contains(x, y))
			{
				var curPos = area.TextView.GetLogicalPosition(x - area.TextView.DrawingPosition.X, y - area.TextView.DrawingPosition.Y);
				int loff = this.txtData.Document.PositionToOffset(curPos);
				// An offset at or past the end of the text has no character under it and is
				// rejected.
				if (loff < this.txtData.Document.TextLength)
				{
					int linenr = this.txtData.Document.GetLineNumberForOffset(loff);
					LineSegment line = this.txtData.Document.GetLineSegment(linenr);
					string txt = this.txtData.Document.TextContent.Substring(line.Offset, line.TotalLength);
					int cur = loff - line.Offset;
					int endMarkPos = txt.IndexOf(endMark, cur, line.TotalLength - cur);
					// The count of cur+1 makes the backward search cover indices cur down to 0 of
					// the line.
					int startMarkPos = txt.LastIndexOf(startMark, cur, cur+1);

					// The end mark must lie strictly past the start mark plus its length, so an
					// empty "<<>>" yields no name.
					if (startMarkPos > -1 && endMarkPos > -1 && endMarkPos > startMarkPos + startMark.Length)
					{
						macroName = txt.Substring(startMarkPos + startMark.Length, endMarkPos - startMarkPos - startMark.Length);
						if (macroName.IndexOf(startMark) != -1 || macroName.IndexOf(endMark) != -1)
							macroName = null;
					}
				}
			}
			return macroName;
		}

		/// <summary>
		/// A non-negative tag means an existing macro, whose menu text is its name. The create-new
		/// entry opens MacroEdit prefilled with the selected text and uses the new macro's name if
		/// one was created. The reference then replaces the selection or is inserted at the caret.
		/// </summary>
		private void MacroMenu_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Macros belong to the grandparent of the source. Without one, nothing happens.
			if (this.source.Parent == null || this.source.Parent.Parent == null)
				return;

			var macros = this.source.Parent.Parent.Macros;

			if (e.ClickedItem == null)
				return;

			string macroName = null;
			if ((int)e.ClickedItem.Tag >= 0)
			{
				// use existing macro
				macroName = e.ClickedItem.Text;
			}
			else
			{
				var frmM = new MacroEdit();
				var newMacro = frmM.ShowMacro(macros, string.Empty, this.txtData.ActiveTextAreaControl.SelectionManager.SelectedText);
				frmM.Dispose();

				if (newMacro != null)
					macroName = newMacro.Name;
			}

			if (!string.IsNullOrEmpty(macroName))
			{
				int offset = this.txtData.ActiveTextAreaControl.Caret.Offset;
				// If a selection contains the caret, the reference overwrites it from the
				// selection start; otherwise it is inserted at the caret with a replace length of
				// 0.
				var selection = this.txtData.ActiveTextAreaControl.SelectionManager.GetSelectionAt(offset);
				if (selection != null)
					offset = selection.Offset;

				this.txtData.Document.Replace(offset, selection == null ? 0 : selection.Length, "<<" + macroName + ">>");
				this.txtData.ActiveTextAreaControl.SelectionManager.ClearSelection();
				if (selection != null)
					this.txtData.ActiveTextAreaControl.Caret.Position = selection.StartPosition; 
			}
		}

		/// <summary>
		/// Uses culture-sensitive string.Compare to order the macro menu by name.
		/// </summary>
		private int CompareMacro(ExternalMacro a, ExternalMacro b) 
		{
			return string.Compare(a.Name, b.Name);
		}

		private void MacroMenu_DropDownOpening(object sender, EventArgs e)
		{
			if (this.source.Parent == null || this.source.Parent.Parent == null)
				return;

			var macros = this.source.Parent.Parent.Macros;
			var menu = sender as ToolStripMenuItem;

			// A built menu holds the add entry, a separator and one entry per macro, hence Count +
			// 2. For example, 3 macros expect 5 items, so a first open with only the add entry
			// triggers a rebuild. An empty or missing macro list leaves the menu as it is.
			if (macros != null && macros.Count > 0 && macros.Count + 2 != menu.DropDownItems.Count)
			{
				while (menu.DropDownItems.Count > 1)
					menu.DropDownItems.RemoveAt(1);
				menu.DropDownItems.Add(new ToolStripSeparator());

				// Sorts the macro collection itself by name. Each item's Tag is its sorted index,
				// and the click handler reads only the sign of that tag.
				macros.Sort(CompareMacro);

				for (int i = 0; i < macros.Count; i++)
					menu.DropDownItems.Add(new ToolStripMenuItem(macros[i].Name) { Tag = i });
			}
		}

		public string Show(ExternalSource source)
		{
			this.source = source;
			ctrlMain.SetSource(source);

			this.txtData.Text = source.Data;

			// On Cancel neither source.Data nor the connection changes; the connection string is
			// returned to the caller rather than written to the source here.
			if (this.ShowDialog() == DialogResult.OK)
			{
				source.Data = this.txtData.Text;
				return ctrlMain.Result;
			}

			return null;
		}

		/// <summary>
		/// Builds a WsdlDescriptor from the address, the method, the proxy flag (proxy index 1) and
		/// the source, and replaces the editor content with the request decoded as UTF-8, or with
		/// empty text when GetRequest returns null. Any exception is shown in a message box and
		/// leaves the editor unchanged.
		/// </summary>
		private void btnRefreshContract_Click(object sender, EventArgs e)
		{
			try
			{
				byte[] requestContent = null;

				var wsdl = new WsdlDescriptor(ctrlMain.txtAddress.Text, ctrlMain.txtMethod.Text, ctrlMain.cmbProxy.SelectedIndex == 1, source);
				requestContent = wsdl.GetRequest();

				this.txtData.Text = requestContent == null ? string.Empty : Encoding.UTF8.GetString(requestContent);
				this.txtData.Refresh();
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// One entry in the method drop-down: ToString supplies the name that is shown and copied
		/// to txtMethod, and Description becomes txtMethod.Tag.
		/// </summary>
		internal class ComboItem : ExpandComboItem
		{
			private string name;
			private string description;

			internal ComboItem(string name, string description)
			{
				this.name = name;
				this.description = description;
			}

			internal override string Description
			{
				get { return description; }
			}

			internal override int ImageIndex
			{
				get { return 0; }
			}

			public override string ToString()
			{
				return name;
			}
		}

		/// <summary>
		/// Top panel of connection fields. It has a collapsible authentication, proxy and timeout
		/// section, and its height grows from 163 to 280 when expanded.
		/// </summary>
		private class ServiceAuthentication : Control
		{
			private ExternalSource source;
			/// <summary>
			/// The vertical shift of the method and envelope rows when the section is expanded; it
			/// is also used as the refresh button's width.
			/// </summary>
			private const int AUTHENTICATION_GAP = 120;
			private const int EMPTY_GAP = 2;

			private Label expander;
			private bool expanded = false;
			private string expanderPlus;
			private string expanderMinus;

			private Label lblAddress;
			internal ExpandTextBox txtAddress;

			private Label lblType;
			internal ExpandComboBox cmbType;

			internal ExpandTextBox txtUser;
			internal ExpandTextBox txtPassword;

			private Label lblProxy;
			internal ExpandComboBox cmbProxy;

			private Label lblTimeout;
			internal ExpandTextBox txtTimeout;

			private Label lblMethod;
			internal ExpandTextBox txtMethod;
			internal ExpandComboBox cmbMethod;

			private Label lblEnvelope;
			internal Button btnRefreshContract;

			internal ServiceAuthentication()
			{
				Assembly asm = Assembly.GetExecutingAssembly();

				this.BackColor = Color.White;
				this.ClientSize = new Size(220, 200);

				this.expander = new Label();
				expander.AutoSize = false;
				expander.Cursor = Cursors.Hand;
				expander.ForeColor = Color.Blue;
				expander.TextAlign = ContentAlignment.TopRight;
				expanderPlus = CyraVex.Resources.Text.GetLocal(asm, "expanderPlus");
				expanderMinus = CyraVex.Resources.Text.GetLocal(asm, "expanderMinus");
				expander.Text = expanderPlus;
				expander.Click += new EventHandler(expander_Click);

				// address row
				lblAddress = new Label();
				lblAddress.Text = CyraVex.Resources.Text.GetLocal(asm, "lblWebAddress");
				txtAddress = new ExpandTextBox();
				txtAddress.EmptyText = CyraVex.Resources.Text.GetLocal(asm, "webAddress");

				// authentication row
				lblType = new Label();
				lblType.Text = CyraVex.Resources.Text.GetLocal(asm, "webAuthentication");
				cmbType = new ExpandComboBox();
				// The item order defines the auth type index saved in the connection string: index
				// 0 means none, and that keeps the section collapsed on load.
				cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(asm, "authNone"), CyraVex.Resources.Text.GetLocal(asm, "authNoneDesc")));
				cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(asm, "authBA"), CyraVex.Resources.Text.GetLocal(asm, "authBADesc")));
				cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(asm, "authWSS"), CyraVex.Resources.Text.GetLocal(asm, "authWSSDesc")));

				txtUser = new ExpandTextBox();
				txtUser.EmptyText = CyraVex.Resources.Text.GetLocal(asm, "webUser");

				txtPassword = new ExpandTextBox();
				txtPassword.EmptyText = CyraVex.Resources.Text.GetLocal(asm, "webPwd");
				txtPassword.InnerTextControl.PasswordChar = '#';

				// proxy row
				lblProxy = new Label();
				lblProxy.Text = CyraVex.Resources.Text.GetLocal(asm, "proxy");
				cmbProxy = new ExpandComboBox();
				// Index 1 of this list is the "use proxy" flag that both WsdlDescriptor calls pass
				// on.
				cmbProxy.Items.Add(new SourceEditorForm.ExpandDataSource(25, CyraVex.Resources.Text.GetLocal(asm, "proxyNo"), CyraVex.Resources.Text.GetLocal(asm, "proxyNoDesc")));
				cmbProxy.Items.Add(new SourceEditorForm.ExpandDataSource(25, CyraVex.Resources.Text.GetLocal(asm, "proxyYes"), CyraVex.Resources.Text.GetLocal(asm, "proxyYesDesc")));

				lblTimeout = new Label();
				lblTimeout.Text = CyraVex.Resources.Text.GetLocal(asm, "timeSer");

				txtTimeout = new ExpandTextBox();
				txtTimeout.EmptyText = CyraVex.Resources.Text.GetLocal(asm, "timeDesc");

				// method row
				lblMethod = new Label();
				lblMethod.Text = CyraVex.Resources.Text.GetLocal(asm, "lblWebMethod");

				cmbMethod = new ExpandComboBox();
				// The combo sits at the same spot as txtMethod. txtMethod is added first, so it
				// lies on top, and it is 15 pixels narrower, so only the combo's drop arrow shows.
				cmbMethod.DropDownStyle = ComboBoxStyle.DropDown;
				cmbMethod.TabStop = false;
				cmbMethod.DropDown += new EventHandler(cmbMethod_DropDown);
				cmbMethod.SelectedIndexChanged += new EventHandler(cmbMethod_SelectedIndexChanged);

				txtMethod = new ExpandTextBox();
				txtMethod.EmptyText = CyraVex.Resources.Text.GetLocal(asm, "webMethod");

				lblEnvelope = new Label();
				lblEnvelope.Text = CyraVex.Resources.Text.GetLocal(asm, "webEnvelope");

				btnRefreshContract = new Button();
				btnRefreshContract.Text = CyraVex.Resources.Text.GetLocal(asm, "btnRefresh");
				btnRefreshContract.BackColor = SystemColors.Control;

				Controls.Add(this.expander);
				Controls.Add(this.lblAddress);
				Controls.Add(this.txtAddress);
				Controls.Add(this.lblType);
				Controls.Add(this.cmbType);
				Controls.Add(this.txtUser);
				Controls.Add(this.txtPassword);
				Controls.Add(this.lblProxy);
				Controls.Add(this.cmbProxy);
				Controls.Add(this.lblTimeout);
				Controls.Add(this.txtTimeout);

				Controls.Add(this.lblMethod);
				Controls.Add(this.txtMethod);
				Controls.Add(this.cmbMethod);

				Controls.Add(this.lblEnvelope);

				Controls.Add(this.btnRefreshContract);

			}

			internal void SetSource(ExternalSource source)
			{
				this.source = source;
				string[] connections = new string[0];
				if (source.SourceConnection != null)
				{
					// CRLF is first reduced to LF, so CRLF, LF and CR each split once; empty lines
					// are kept, which keeps the positions intact.
					connections = source.SourceConnection.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
				}

				txtAddress.Text = connections.Length > 0 ? connections[0] : string.Empty;
				txtMethod.Text = connections.Length > 1 ? connections[1] : string.Empty;

				int proxy = 0;
				string description = connections.Length > 2 ? connections[2] : null;
				string proxyDesc = connections.Length > 3 ? connections[3] : null;
				if (!string.IsNullOrEmpty(proxyDesc) && proxyDesc[0] <= '1')
				{
					proxy = proxyDesc[0] == '0' ? 0 : 1;
					proxyDesc = null;
				}

				txtMethod.Tag = proxyDesc ?? description;
				txtUser.Text = connections.Length > 5 ? connections[5] : null;
				txtPassword.Text = connections.Length > 6 ? connections[6] : null;

				int authType = 0;
				// A missing or non-numeric auth type parses to 0.
				int.TryParse(connections.Length > 4 ? connections[4] : "0", out authType);
				cmbType.InitSingleSelection(authType);

				cmbProxy.InitSingleSelection(proxy);

				var timeoutStr = connections.Length > 7 ? connections[7] : null;
				int timeout = 0;
				if (!string.IsNullOrEmpty(timeoutStr))
					int.TryParse(timeoutStr, out timeout);

				// A timeout that is zero, negative or unparsable is shown as an empty box.
				txtTimeout.Text = timeout > 0 ? timeout.ToString() : null;

				ShowAuthentication(authType != 0);
			}

			internal string Result
			{
				get 
				{ 
					return string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}", 
						txtAddress.Text, txtMethod.Text,
						(txtMethod.Tag as string ?? string.Empty).Replace("\r", " ").Replace("\n", " "), cmbProxy.SelectedIndex, cmbType.SelectedIndex, 
						txtUser.Text, txtPassword.Text,
						txtTimeout.Text);
				}
			}

			/// <summary>
			/// Lays the expanded fields out in three columns of w/3. For example, a width of 800
			/// gives w=780 and wdiv=260, so the type column starts at x=10, the user column at 273
			/// and the password column at 535. The rows below move down by 120 when expanded and by
			/// 2 when collapsed.
			/// </summary>
			protected override void OnLayout(LayoutEventArgs levent)
			{
				int w = this.Width - 20;
				if (expander != null)
					expander.SetBounds(w - 90, 10, 100, 15);

				if (lblAddress != null)
					lblAddress.SetBounds(10, 10, 100, 16);

				if (txtAddress != null)
					txtAddress.SetBounds(10, 27, w, 32);

				if (expanded)
				{
					int wdiv = w / 3;

					if (lblType != null)
						lblType.SetBounds(10, 65, wdiv-5, 16);
					if (cmbType != null)
						cmbType.SetBounds(10, 82, wdiv-5, 36);

					if (txtUser != null)
						txtUser.SetBounds(wdiv+13, 82, wdiv-5, 36);
					if (txtPassword != null)
						txtPassword.SetBounds(wdiv*2+15, 82, wdiv-3, 36);

					if (lblProxy != null)
						lblProxy.SetBounds(10, 124, wdiv-5, 16);
					if (cmbProxy != null)
						cmbProxy.SetBounds(10, 140, wdiv-5, 36);

					if (lblTimeout != null)
						lblTimeout.SetBounds(wdiv+13, 124, wdiv-5, 16);
					if (txtTimeout != null)
						txtTimeout.SetBounds(wdiv+13, 140, wdiv-5, 36);
				}

				if (lblMethod != null)
					lblMethod.SetBounds(10, 63 + (expanded ? AUTHENTICATION_GAP : EMPTY_GAP), w, 16);
				if (cmbMethod != null)
					cmbMethod.SetBounds(10, 80 + (expanded ? AUTHENTICATION_GAP : EMPTY_GAP), w, 32);
				if (txtMethod != null)
					txtMethod.SetBounds(10, 80 + (expanded ? AUTHENTICATION_GAP : EMPTY_GAP), w - 15, cmbMethod.Height);

				if (lblEnvelope != null)
					lblEnvelope.SetBounds(10, 144 + (expanded ? AUTHENTICATION_GAP : EMPTY_GAP), 200, 16);
				if (btnRefreshContract != null)
					btnRefreshContract.SetBounds(w - 117, 124 + (expanded ? AUTHENTICATION_GAP : EMPTY_GAP), AUTHENTICATION_GAP, 30);
			}

			private void ShowAuthentication(bool value)
			{
				this.expanded = value;

				this.lblType.Visible = value;
				this.cmbType.Visible = value;

				this.txtUser.Visible = value;
				this.txtPassword.Visible = value;

				this.lblProxy.Visible = value;
				this.cmbProxy.Visible = value;

				this.lblTimeout.Visible = value;
				this.txtTimeout.Visible = value;

				this.expander.Text = value ? this.expanderMinus : this.expanderPlus;
				// Because the panel is docked to the top of the form, changing its height resizes
				// the Fill-docked editor below it.
				this.Height = expanded ? 280 : 163;
			}

			private void expander_Click(object sender, System.EventArgs e)
			{
				ShowAuthentication(!expanded);
			}

			private void cmbMethod_SelectedIndexChanged(object sender, System.EventArgs e)
			{
				if (cmbMethod.SelectedItem != null)
				{
					txtMethod.Text = cmbMethod.SelectedItem.ToString();
					txtMethod.Tag = (cmbMethod.SelectedItem as ComboItem).Description;
				}
			}

			private void cmbMethod_DropDown(object sender, System.EventArgs e)
			{
				try
				{
					string address = txtAddress.Text;
					// cmbMethod.Tag caches the address the list was loaded from, so the WSDL
					// operations are fetched again only when the address text changes. Sorting is
					// off while filling and switched on once afterwards.
					if (cmbMethod.Tag as string != address)
					{
						cmbMethod.Items.Clear();
						cmbMethod.Sorted = false;

						var wsdl = new WsdlDescriptor(address, null, this.cmbProxy.SelectedIndex == 1, source);
						var dic = wsdl.GetOperations();
						if (dic != null)
						{
							foreach (string name in dic.Keys)
								cmbMethod.Items.Add(new ComboItem(name, dic[name]));
						}

						cmbMethod.Sorted = true;
						cmbMethod.Tag = address;
					}
					// The description is cleared on every open and is set again only when a method
					// is picked from the list.
					txtMethod.Tag = string.Empty;
					cmbMethod.Text = txtMethod.Text;
				}
				catch (System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
		}
	}
}
