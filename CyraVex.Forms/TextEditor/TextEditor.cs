/*
 * Resizable dialog for editing plain text through EditorText, with a toolbar button that switches
 * word wrap on the multiline text box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Resources;


namespace CyraVex.Forms.TextEditor
{
	public partial class TextEditor : StandardDialog
	{
		public string EditorText { get { return this.textBox.Text; } set { this.textBox.Text = value; } }


		public TextEditor() : this( null )
		{
		}
		public TextEditor( string caption )
		{
			InitializeComponent();

			this.Icon = Graphic.GetLocalIcon16( Assembly.GetExecutingAssembly(), "Document.Notepad.ico" );
			this.tbtnTextWrap.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.WordWrap.ico").ToBitmap();
			this.Text = caption;
		}


		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );

			// Puts the caret at the start with nothing selected, so text set through EditorText
			// before the dialog is shown does not appear highlighted.
			textBox.Select( 0, 0 );
			textBox.Focus();
		}


		private void tbtnTextWrap_CheckedChanged( object sender, EventArgs e )
		{
			// Wrap follows the button, which starts checked.
			this.textBox.WordWrap = this.tbtnTextWrap.Checked;
		}


		public override void Localize()
		{
			base.Localize();

			this.tbtnTextWrap.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "TextWrap" );
		}
	}
}
