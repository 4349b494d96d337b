using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Designer.ExternalDataSpace.Controls;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// The rows of an internal source as text, one line a row with the definition's separator;
	/// the caret's column is reported to the field list (CSVEditor).
	/// </summary>
	internal class VisualDataEditor : CSVEditor
	{
		/// <summary>The rows are edited as text (this editor has only that view).</summary>
		internal bool TextMode { get; set; }

		internal string GetText { get { return Text; } }

		/// <summary>Shows the rows for the fields of the schema ("name,type" lines).</summary>
		internal void PrepareGrid(string schema, string parameters, string data)
		{
			Text = data ?? string.Empty;
		}

		/// <summary>The fields changed; the text keeps its rows.</summary>
		internal void RefreshSchema(string schema)
		{
		}
	}

	/// <summary>The key/value pairs of one field's dictionary, in a grid.</summary>
	internal class DictionaryEditor : DataGridView
	{
		string majorKey;

		/// <summary>The field the dictionary belongs to.</summary>
		internal string MinorKey { get; set; }

		internal DictionaryEditor()
		{
			Columns.Add("Key", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DictKey"));
			Columns.Add("Value", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DictValue"));
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			RowHeadersVisible = false;
			BackgroundColor = SystemColors.Window;
		}

		/// <summary>Shows the dictionary (none: empty) of the keys.</summary>
		internal void SetDictionary(ExternalDictionary dictionary, string majorKey, string minorKey, int imageIndex)
		{
			this.majorKey = majorKey;
			MinorKey = minorKey;
			Rows.Clear();
			if (dictionary != null)
				foreach (var pair in dictionary.KeyValues)
					Rows.Add(pair.Key, pair.Value);
		}

		/// <summary>The dictionary of the rows with a key.</summary>
		internal ExternalDictionary GetDictionary()
		{
			EndEdit();
			ExternalDictionary dictionary = new ExternalDictionary(majorKey, MinorKey);
			foreach (DataGridViewRow row in Rows)
				if (row.Cells[0].Value != null && !dictionary.KeyValues.ContainsKey(row.Cells[0].Value.ToString()))
					dictionary.KeyValues.Add(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
			return dictionary;
		}
	}

	/// <summary>The dictionary of a source field (keyed "ExV" and its column) in a dialog.</summary>
	internal static class DictionaryEditForm
	{
		internal static DialogResult Edit(ExternalField field, ExternalDictionaryCollection dictionaries)
		{
			using (Form form = new Form { Text = field.ToString(), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, ClientSize = new Size(420, 360) })
			{
				DictionaryEditor editor = new DictionaryEditor { Dock = DockStyle.Fill };
				editor.SetDictionary(dictionaries.GetDictionary("ExV", field.ColumnName), "ExV", field.ColumnName, 0);
				Button ok = new Button { Text = CyraVex.Resources.Text.Get("Ok"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				form.Controls.Add(editor);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
					dictionaries.PutDictionary(editor.GetDictionary());
				return result;
			}
		}
	}

	/// <summary>The filter of a measure space's loaded rows: its initial block, row predicate and final block.</summary>
	internal static class DataLoadEditor
	{
		internal static DialogResult EditMeasureFilter(ExternalMeasureSpace measure)
		{
			using (Form form = new Form { Text = measure.Name, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, ClientSize = new Size(560, 420) })
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 6 };
				TextBox init = Block(panel, CyraVex.Resources.Text.GetLocal(assembly, "InitBlock"), measure.InitBlock);
				TextBox predicate = Block(panel, CyraVex.Resources.Text.GetLocal(assembly, "PredicateBlock"), measure.PredicateBlock);
				TextBox final = Block(panel, CyraVex.Resources.Text.GetLocal(assembly, "FinalBlock"), measure.FinalBlock);
				Button ok = new Button { Text = CyraVex.Resources.Text.Get("Ok"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				form.Controls.Add(panel);
				form.Controls.Add(ok);
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					measure.InitBlock = init.Text.Trim().Length == 0 ? null : init.Text;
					measure.PredicateBlock = predicate.Text.Trim().Length == 0 ? null : predicate.Text;
					measure.FinalBlock = final.Text.Trim().Length == 0 ? null : final.Text;
				}
				return result;
			}
		}

		static TextBox Block(TableLayoutPanel panel, string title, string text)
		{
			panel.Controls.Add(new Label { Text = title, AutoSize = true });
			TextBox box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Height = 90, Text = text };
			panel.Controls.Add(box);
			return box;
		}
	}

	/// <summary>Picks the source column a field that lost its column takes: one of the space's other source fields.</summary>
	internal class RepairDialog : Form
	{
		readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

		internal RepairDialog()
		{
			Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RepairField");
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 360);
			Button ok = new Button { Text = CyraVex.Resources.Text.Get("Ok"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(list);
			Controls.Add(ok);
			list.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
		}

		/// <summary>The field picked, or null.</summary>
		internal ExternalField Show(ExternalSpace space, ExternalField field)
		{
			Add(space.Fields, field);
			return ShowDialog() == DialogResult.OK ? list.SelectedItem as ExternalField : null;
		}

		void Add(ExternalFieldCollection fields, ExternalField field)
		{
			if (fields == null)
				return;
			foreach (ExternalField other in fields)
			{
				if (other != field && !string.IsNullOrEmpty(other.ColumnName))
					list.Items.Add(other);
				Add(other.Fields, field);
			}
		}
	}
}
