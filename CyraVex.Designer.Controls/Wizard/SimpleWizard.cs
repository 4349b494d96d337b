/*
 * Hosts a sequence of page controls in a dialog with Back, Next and Cancel buttons, showing one
 * page at a time inside pPage. A shared context is initialized at load, told whenever a page is
 * shown or hidden, and notified on finish or cancel. OnLoad opens the first page, and the buttons
 * move by list index through SetPage, which also relabels Next as Finish on the last page and
 * disables Back on the first. Finishing or cancelling sets DialogResult, which closes a form shown
 * with ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Resources;

namespace CyraVex.Designer.Controls.Wizard {
	public partial class SimpleWizard : Form, ILocalizable {
		#region Public properties

		/// <summary>
		/// Pages are found by reference with IndexOf, so fill the list before the form loads; each
		/// entry must also be a Control, because SetPage casts it.
		/// </summary>
		public List<ISimpleWizardPage> Pages { get { return pages; } set { pages = value; } }

		public bool ButtonBack { get { return this.bBack.Enabled; } set { this.bBack.Enabled = value; } }

		public bool ButtonNext { get { return this.bNext.Enabled; } set { this.bNext.Enabled = value; } }

		public Image HeaderImage { get { return pTopImage.Image; } set { pTopImage.Image = value; } }

		public string HeaderTitle { get { return pTopTitle.Text; } set { pTopTitle.Text = value; } }

		public string HeaderText { get { return pTopText.Text; } set { pTopText.Text = value; } }

		#endregion Public properties

		#region Private fields

		private List<ISimpleWizardPage> pages = new List<ISimpleWizardPage>();

		private SimpleWizardContext context;

		/// <summary>
		/// The page now docked in pPage, or null until SetPage first runs; navigation finds its
		/// position by searching pages.
		/// </summary>
		private ISimpleWizardPage current;

		#endregion Private fields

		#region Constructor and destructor

		public SimpleWizard() {
			InitializeComponent();
			Localize();

			// The separators dock to the bottom of the header and the top of the button strip,
			// drawing thin rules between the areas.
			this.pTop.Controls.Add(new HorizontalSeparator1());			
			this.pControl.Controls.Add(new HorizontalSeparator2());		

			this.context = new SimpleWizardContext(this);
		}

		#endregion Constructor and destructor

		public void Localize() {
			this.bBack.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleWizard.Back");
			this.bNext.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleWizard.Next");
			this.bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleWizard.Cancel");
		}

		#region Overrides

		protected override void OnLoad(EventArgs e) {
			context.Init();

			// With an empty list no page is shown and current stays null, so Back and Next then do
			// nothing.
			if (pages.Count > 0) {
				SetPage(pages[0]);
			}

			base.OnLoad(e);
		}

		#endregion Overrides

		#region Private methods

		/// <summary>
		/// The old page is hidden through the context before it leaves pPage, and the new page is
		/// shown before it is added.
		/// </summary>
		private void SetPage(ISimpleWizardPage page) {
			if (current != null) {
				context.Hide(current);
				this.pPage.Controls.Remove((Control)current);
			}

			if (page != null) {
				context.Show(page);
				((Control)page).Dock = DockStyle.Fill;
				this.pPage.Controls.Add((Control)page);
			}

			// With three pages, indexes 0 and 1 keep Next while index 2 reads Finish; an empty
			// list also gives Finish, since -1 equals Count - 1.
			if (pages.IndexOf(page) != pages.Count - 1) {
				bNext.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleWizard.Next");
			}
			else {
				bNext.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleWizard.Finish");
			}

			bBack.Enabled = pages.IndexOf(page) != 0;

			current = page;
		}

		private void bBack_Click(object sender, EventArgs e) {
			int currentindex = pages.IndexOf(current);

			if (currentindex > 0) {
				SetPage(pages[currentindex - 1]);
			}
		}

		private void bNext_Click(object sender, EventArgs e) {
			int currentindex = pages.IndexOf(current);

			// A current page not found in the list (index -1) makes Next do nothing; on the last
			// page Next finishes instead of advancing.
			if (currentindex != -1) {
				if (currentindex != pages.Count - 1) {
					SetPage(pages[currentindex + 1]);
				}
				else {
					context.Finish();
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		private void bCancel_Click(object sender, EventArgs e) {
			context.Cancel();
			this.DialogResult = DialogResult.Cancel;
		}

		#endregion Private methods

		#region Nested classes

		/// <summary>
		/// Paints a gray line on its top row and a white line on the row below, across the full
		/// width.
		/// </summary>
		internal class HorizontalSeparator1 : Control {
			public HorizontalSeparator1() {
				this.SetStyle(ControlStyles.UserPaint | 
							  ControlStyles.Opaque | 
							  ControlStyles.ResizeRedraw | 
							  ControlStyles.Selectable | 
							  ControlStyles.UserMouse | 
							  ControlStyles.AllPaintingInWmPaint | 
							  ControlStyles.OptimizedDoubleBuffer, true);

				this.Dock = DockStyle.Bottom;
				this.Height = 2;
			}

			protected override void OnPaint(PaintEventArgs e) {
				if (e.Graphics != null) {
					using (Brush brush = new SolidBrush(BackColor)) {
						e.Graphics.FillRectangle(brush, Bounds);
					}
					using (Pen pen = new Pen(Color.FromArgb(255, 255, 255))) {
						e.Graphics.DrawLine(pen, 0, 1, Width, 1);
					}
					using (Pen pen = new Pen(Color.FromArgb(160, 160, 160))) {
						e.Graphics.DrawLine(pen, 0, 0, Width, 0);
					}
				}
			}
		}

		internal class HorizontalSeparator2 : Control {
			public HorizontalSeparator2() {
				this.SetStyle(ControlStyles.UserPaint | 
							  ControlStyles.Opaque | 
							  ControlStyles.ResizeRedraw | 
							  ControlStyles.AllPaintingInWmPaint, true);

				this.Dock = DockStyle.Top;
				this.Height = 2;
			}

			/// <summary>
			/// White fills rows 0 and 1 from x=8 to Width-9, then gray overwrites row 0 from x=9 to
			/// Width-10, leaving one white pixel at each end.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e) {
				if (e.Graphics != null) {
					using (Brush brush = new SolidBrush(BackColor)) {
						e.Graphics.FillRectangle(brush, Bounds);
					}
					using (Pen pen = new Pen(Color.FromArgb(255, 255, 255))) {
						e.Graphics.DrawLine(pen, 8, 0, Width - 9, 0);
						e.Graphics.DrawLine(pen, 8, 1, Width - 9, 1);
					}
					using (Pen pen = new Pen(Color.FromArgb(160, 160, 160))) {
						e.Graphics.DrawLine(pen, 9, 0, Width - 10, 0);
					}
				}
			}
		}

		#endregion Nested classes
	}
}
