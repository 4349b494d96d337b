using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// The source dialog: the connection of a source (file, connection string, web service, SAP
	/// system or the internal data's fields) above the definition editor of its type (CSV
	/// settings, Excel sheet, SQL text, SAP table), with a preview of the rows it gives.
	/// </summary>
	internal class SourceEditorForm : Form
	{
		/// <summary>A combo entry of the source editors: icon, title and description.</summary>
		internal class ExpandDataSource : ExpandComboItem
		{
			readonly int imageIndex;
			readonly string text, description;

			internal ExpandDataSource(int imageIndex, string text, string description)
			{
				this.imageIndex = imageIndex;
				this.text = text;
				this.description = description;
			}

			/// <summary>An entry for a field type, with that type's icon.</summary>
			internal ExpandDataSource(ColumnBase.ExternalTypeEnum type, string text, string description)
				: this(type == ColumnBase.ExternalTypeEnum.String ? 0 : type == ColumnBase.ExternalTypeEnum.Date ? 8 : type == ColumnBase.ExternalTypeEnum.Boolean ? 25 : 7, text, description)
			{
			}

			internal override int ImageIndex { get { return imageIndex; } }
			internal override string Description { get { return description; } }
			public override string ToString() { return text; }
		}

		readonly bool showDefinition, showPreview;
		ExternalSource source;
		DefinitionEditor editor;
		TextBox txtConnection;
		string data;

		/// <param name="showDefinition">the definition editor of the source's type is shown below its connection</param>
		/// <param name="showPreview">a Preview button shows the rows the source gives</param>
		/// <param name="dataSet">the source belongs to a data set (the title says so)</param>
		internal SourceEditorForm(bool showDefinition, bool showPreview, bool dataSet)
		{
			this.showDefinition = showDefinition;
			this.showPreview = showPreview;
			Assembly assembly = Assembly.GetExecutingAssembly();
			Text = CyraVex.Resources.Text.GetLocal(assembly, dataSet ? "SourceSetTitle" : "SourceTitle");
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = MaximizeBox = false;
			BackColor = SystemColors.Window;
			ClientSize = new Size(640, 480);

			Panel top = new Panel { Dock = DockStyle.Top, Height = 54 };
			top.Controls.Add(new Label { Text = CyraVex.Resources.Text.GetLocal(assembly, "SourceConnection"), Bounds = new Rectangle(10, 6, 400, 16) });
			txtConnection = new TextBox { Name = "txtConnection", Bounds = new Rectangle(10, 24, 580, 22), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
			txtConnection.Leave += (sender, e) => { if (editor != null) editor.SetAutoComplete(source.Type, txtConnection.Text); };
			top.Controls.Add(txtConnection);
			Button btnBrowse = new Button { Text = "...", Bounds = new Rectangle(596, 23, 34, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			btnBrowse.Click += btnBrowse_Click;
			top.Controls.Add(btnBrowse);

			FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			Button btnCancel = new Button { Text = CyraVex.Resources.Text.Get("Cancel"), DialogResult = DialogResult.Cancel };
			Button btnOK = new Button { Text = CyraVex.Resources.Text.Get("Ok") };
			btnOK.Click += btnOK_Click;
			bottom.Controls.Add(btnCancel);
			bottom.Controls.Add(btnOK);
			if (showPreview)
			{
				Button btnPreview = new Button { Text = CyraVex.Resources.Text.GetLocal(assembly, "Preview") };
				btnPreview.Click += (sender, e) => DataViewerRunner.ShowData(Edited());
				bottom.Controls.Add(btnPreview);
			}
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			Controls.Add(bottom);
			Controls.Add(top);
		}

		/// <summary>
		/// Shows the source; on OK its connection, definition and data take the edited values.
		/// </summary>
		internal DialogResult Show(ExternalSource source)
		{
			this.source = source;
			txtConnection.Text = source.SourceConnection;
			data = source.Data;
			if (showDefinition)
			{
				editor = CreateEditor(source);
				if (editor != null)
				{
					editor.Dock = DockStyle.Fill;
					Controls.Add(editor);
					editor.BringToFront();
					editor.SetAutoComplete(source.Type, source.SourceConnection);
				}
			}
			DialogResult result = ShowDialog();
			if (result == DialogResult.OK)
			{
				source.SourceConnection = txtConnection.Text;
				if (editor != null)
					source.SourceDefinition = editor.GetDefinition();
				source.Data = data;
			}
			return result;
		}

		/// <summary>The editor of the source's type: file settings, sheet, SQL (or the request of a web service) or SAP table.</summary>
		static DefinitionEditor CreateEditor(ExternalSource source)
		{
			switch (source.Type)
			{
				case ExternalSource.SourceType.Path: return new FileEditor(source);
				case ExternalSource.SourceType.Internal: return new InternalEditor(source);
				case ExternalSource.SourceType.Excel: return new ExcelEditor(source);
				case ExternalSource.SourceType.SAP: return new SAPDefinition(source);
				default: return new QueryEditor(source, source.Type);
			}
		}

		/// <summary>A copy of the source with the values in the dialog, for the preview.</summary>
		ExternalSource Edited()
		{
			ExternalSource copy = new ExternalSource();
			copy.Type = source.Type;
			copy.Parent = source.Parent;
			copy.SourceConnection = txtConnection.Text;
			copy.SourceDefinition = editor != null ? editor.GetDefinition() : source.SourceDefinition;
			copy.Data = data;
			return copy;
		}

		/// <summary>
		/// Picks the connection the way the type needs it: a file, the SQL Server/Oracle login, the
		/// web service's settings, or the internal data's fields and rows.
		/// </summary>
		void btnBrowse_Click(object sender, EventArgs e)
		{
			string connection = null;
			switch (source.Type)
			{
				case ExternalSource.SourceType.Path:
				case ExternalSource.SourceType.Excel:
					using (OpenFileDialog dialog = new OpenFileDialog())
					{
						dialog.Filter = source.Type == ExternalSource.SourceType.Excel ? "Excel|*.xls;*.xlsx|*.*|*.*" : "Text|*.csv;*.txt|*.*|*.*";
						if (dialog.ShowDialog(this) == DialogResult.OK)
							connection = dialog.FileName;
					}
					break;
				case ExternalSource.SourceType.DataBase:
					using (LoginForm login = new LoginForm())
						connection = login.SetConnection(txtConnection.Text);
					break;
				case ExternalSource.SourceType.WebService:
					ExternalSource web = Edited();
					using (WebConnection form = new WebConnection())
						connection = form.Show(web);
					if (connection != null)
						data = web.Data;
					break;
				case ExternalSource.SourceType.Internal:
					ExternalSource inner = Edited();
					using (SourceDefinition definition = new SourceDefinition())
						if (definition.Show(inner, null) == DialogResult.OK)
						{
							connection = definition.Definition;
							data = definition.Data;
						}
					break;
			}
			if (connection != null)
			{
				txtConnection.Text = connection;
				if (editor != null)
					editor.SetAutoComplete(source.Type, connection);
			}
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			if (editor == null || editor.Validate())
				DialogResult = DialogResult.OK;
		}
	}
}
