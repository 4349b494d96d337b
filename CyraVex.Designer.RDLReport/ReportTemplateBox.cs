/*
 * Builds the designer's toolbox of report components. The constructor creates one opened category,
 * and UpdateBoxForVersion refills the first category's items with a set chosen by the report's RDL
 * version. Each nested item class supplies an icon, a localized name and a tooltip. Through
 * GetDropElement, each also supplies a new element to place when the item is dropped. For RDL2008,
 * the table, matrix and list items all produce one TablixElement type, told apart by the wizard
 * type passed in. The text box, line, rectangle and image items are used by both versions.
 */
namespace CyraVex.Designer.RDLReport
{
	using System;
	using CyraVex.Types;
	using CyraVex.Designer.Controls;
	using CyraVex.Designer.Controls.Layout;
	using CyraVex.Designer.Shared;
	using CyraVex.Designer.Shared.Layout.Box;
	using CyraVex.Designer.Controls.Layout.Box;
	using CyraVex.Designer.Controls.Lang;
	using CyraVex.Resources;
	using CyraVex.Document.Template.RDLReport;
	using CyraVex.Designer.RDLReport.Element;

	/// <summary>
	/// Box for filling information.
	/// </summary>
	public class ReportTemplateBox : DefaultBox
	{
		#region Constructor.

		/// <summary>
		/// Creates a new Instance of the <see cref="ReportTemplateBox"/> class.
		/// </summary>
		public ReportTemplateBox()
		{
			// No items are added here; the category's items come from UpdateBoxForVersion.
			DefaultBoxCategory category = new DefaultBoxCategory();
			// Name and ToolTip hold resource keys wrapped in ResourceString rather than literal
			// display text.
			category.Name = new ResourceString("CyraVex.Designer.RDLReport.Panel.Box.Category.Components");
			category.ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Panel.Box.Category.Components.ToolTip");
			Categories.Add(category);

			category.Opened = true;
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Release the used resources.
		/// </summary>
		/// <param name="disposing">Indicates if the manager have to delete the managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Categories is cleared only on the Dispose() path and not from a finalizer, since
			// managed objects should not be touched during finalization. The null check keeps an
			// unset Categories from throwing here.
			if(disposing && Categories != null)
			{
				Categories.Clear();
			}
			
			//Destruimos los recursos base.
			base.Dispose(disposing);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Rebuilds the component list for the given RDL version. The items are cleared first, so a
		/// later call (for example, RDL2005 then RDL2008) replaces the list rather than appending
		/// to it, and each call creates new item instances. A version other than RDL2005 or RDL2008
		/// leaves the category empty.
		/// </summary>
		internal void UpdateBoxForVersion(RDLVersion.Version version)
		{
			// Only the first category is refilled; the category the constructor adds is expected
			// to sit at index 0.
			IBoxCategory boxCategory = this.Categories[0];
            boxCategory.Items.Clear();

			if(version == RDLVersion.Version.RDL2005)
			{
				// Both branches add eight items in the same positions. RDL2008 swaps only the
				// table, matrix, list and chart items for their 2008 variants.
				boxCategory.Items.Add(new TextBoxBoxItem());
				boxCategory.Items.Add(new LineBoxItem());
				boxCategory.Items.Add(new TableBoxItem());
				boxCategory.Items.Add(new MatrixBoxItem());
				boxCategory.Items.Add(new RectangleBoxItem());
				boxCategory.Items.Add(new ListBoxItem());
				boxCategory.Items.Add(new ImageBoxItem());
				boxCategory.Items.Add(new ChartBoxItem());
			}
			else if(version == RDLVersion.Version.RDL2008)
			{
				boxCategory.Items.Add(new TextBoxBoxItem());
				boxCategory.Items.Add(new LineBoxItem());
				// Table2008BoxItem, Matrix2008BoxItem and List2008BoxItem all drop a
				// TablixElement; only the TablixWizardType they pass differs.
				boxCategory.Items.Add(new Table2008BoxItem());
				boxCategory.Items.Add(new Matrix2008BoxItem());
				boxCategory.Items.Add(new RectangleBoxItem());
				boxCategory.Items.Add(new List2008BoxItem());
				boxCategory.Items.Add(new ImageBoxItem());
				boxCategory.Items.Add(new Chart2008BoxItem());
			}
		}
        #endregion

		#region Inner Classes
		#region TextBoxBoxItem

		/// <summary>
		/// Each item loads its icon by resource name from the executing assembly, which is the one
		/// containing these classes, and converts it with ToBitmap. The icon is loaded in the
		/// constructor, so it happens every time UpdateBoxForVersion creates the item.
		/// </summary>
		internal class TextBoxBoxItem : DefaultBoxItem
		{
			internal TextBoxBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Label.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.TextBox");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.TextBox.Tooltip");
			}

			/// <summary>
			/// Returns a new element on every call, so each drop places its own independent
			/// element.
			/// </summary>
			public override IElement GetDropElement()
			{
				return new TextBoxElement();
			}
		}
		#endregion

		#region LineBoxItem

		internal class LineBoxItem : DefaultBoxItem
		{
			internal LineBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Line.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Line");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Line.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new LineElement();
			}
		}
		#endregion

		#region TableBoxItem

		/// <summary>
		/// This is the RDL2005 table item. It shares its icon and resource keys with
		/// Table2008BoxItem, so the two look identical and differ only in the element they drop.
		/// </summary>
		internal class TableBoxItem : DefaultBoxItem
		{
			internal TableBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Table.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Table");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Table.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new TableElement();
			}
		}
		#endregion

		#region MatrixBoxItem

		internal class MatrixBoxItem : DefaultBoxItem
		{
			internal MatrixBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Grid.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Matrix");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Matrix.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new MatrixElement();
			}
		}
		#endregion

		#region RectangleBoxItem

		internal class RectangleBoxItem : DefaultBoxItem
		{
			internal RectangleBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Rectangle.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Rectangle");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Rectangle.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new RectangleElement();
			}
		}
		#endregion

		#region ListBoxItem

		internal class ListBoxItem : DefaultBoxItem
		{
			internal ListBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.List.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.List");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.List.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new ListElement();
			}
		}
		#endregion

		#region ImageBoxItem
		internal class ImageBoxItem : DefaultBoxItem
		{
			internal ImageBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Image");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Image.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new ImageElement();
			}
		}
		#endregion

		#region SubreportBoxItem

		internal class SubreportBoxItem : DefaultBoxItem
		{
			internal SubreportBoxItem()
			{
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Subreport");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Subreport.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new SubreportElement();
			}
		}
		#endregion

		#region ChartBoxItem

		internal class ChartBoxItem : DefaultBoxItem
		{
			internal ChartBoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Chart.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Chart");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Chart.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new ChartElement();
			}
		}
		#endregion

		#region Chart2008BoxItem
		/// <summary>
		/// Uses the same icon and keys as ChartBoxItem; only the dropped Chart2008Element differs.
		/// </summary>
		internal class Chart2008BoxItem : DefaultBoxItem
		{
			internal Chart2008BoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Chart.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Chart");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Chart.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new Chart2008Element();
			}
		}
		#endregion

		#region Table2008BoxItem

		internal class Table2008BoxItem : DefaultBoxItem
		{
			internal Table2008BoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Table.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Table");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Table.Tooltip");
			}

			public override IElement GetDropElement()
			{
				// The TableWizard argument is what separates this drop from the matrix and list
				// items, which build the same element type.
				return new TablixElement(TablixWizardType.TableWizard);
			}
		}
		#endregion

		#region Matrix2008BoxItem

		/// <summary>
		/// Shares its icon and keys with MatrixBoxItem but drops a TablixElement configured with
		/// MatrixWizard.
		/// </summary>
		internal class Matrix2008BoxItem : DefaultBoxItem
		{
			internal Matrix2008BoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Grid.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Matrix");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.Matrix.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new TablixElement(TablixWizardType.MatrixWizard);
			}
		}
		#endregion

		#region List2008BoxItem

		/// <summary>
		/// Shares its icon and keys with ListBoxItem but drops a TablixElement configured with
		/// ListWizard.
		/// </summary>
		internal class List2008BoxItem : DefaultBoxItem
		{
			internal List2008BoxItem()
			{
				Image = CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.List.ico").ToBitmap();
				Name = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.List");
				ToolTip = new ResourceString("CyraVex.Designer.RDLReport.Box.Element.List.Tooltip");
			}

			public override IElement GetDropElement()
			{
				return new TablixElement(TablixWizardType.ListWizard);
			}
		}
		#endregion
		#endregion
	}
}
