/*
 * Loads a report style into the controls of a style-properties form and opens the helper dialogs
 * that edit single values. GetCommonStyle merges a list of styles into one: values that every
 * style shares are kept, and any value that differs is reset to a fixed default. LoadData writes a
 * Style into the combo boxes, passing most stored values through
 * reportLayout.Document.ConvertValues2Texts with dataSetText before showing them; FillBorderStyles
 * and FillBorderWidths fill the border selectors. The Edit* helpers show color, expression,
 * document-picker or embedded-image dialogs and write the accepted value back into a combo box's
 * text. The methods share form state (reportLayout, dataSetText, EmbeddedImages, Tabs, MimeType
 * and the image field), and LoadData needs reportLayout set before it runs with a non-null style,
 * since it reads reportLayout.Document throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using CyraVex.Client;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls.Unit;
using CyraVex.DataEngine;
using CyraVex.OpenSave;
using CyraVex.Objects;
using CyraVex.Types;
using CyraVex.Document.Manager;
using CyraVex.Designer.PlugIn;
using Image = System.Drawing.Image;

namespace CyraVex.Designer.RDLReport
{
	public partial class StyleProperties : Form
	{
		/// <summary>
		/// Keeps the swatch label in step with the gradient end-color text on every change, with
		/// Transparent passed to ReportColor as its second argument; empty text shows plain White
		/// instead.
		/// </summary>
		private void cbFillEndColorName_TextChanged(object sender, EventArgs e)
		{
			if(!String.IsNullOrEmpty(cbFillEndColorName.Text))
			{
				lblFillEndColorColor.BackColor = new ReportColor(cbFillEndColorName.Text, Color.Transparent).Color;
			}
			else
			{
				lblFillEndColorColor.BackColor = Color.White;
			}
		}

    /// <summary>
    /// Opens the standard color picker seeded from the combo box text, with Color.Empty passed to
    /// ReportColor as its second argument; the combo box changes only when the user confirms with
    /// OK, so Cancel leaves the text as it was.
    /// </summary>
    private void EditColor(ComboBox cb)
		{
			ColorDialog cd = new ColorDialog();
			cd.AnyColor = true;
			cd.FullOpen = true;
			cd.Color = new ReportColor(cb.Text, Color.Empty).Color;
			// A Transparent start color is swapped for White before the picker is shown.
			if(cd.Color == Color.Transparent)
			{
				cd.Color = Color.White;
			}
			if(cd.ShowDialog() == DialogResult.OK)
			{
				// The picked color is turned back into its ReportColor text form so the combo box
				// holds the same kind of value it was read from.
				cb.Text = new ReportColor(cd.Color).ToString();
			}
		}

    /// <summary>
    /// Opens the expression editor for a color combo box, offering every known color name as a
    /// constant. When the text is empty or exactly a known color name, and a report data set named
    /// DataSetName has at least one Text2Name key, the editor is seeded with an IIf template built
    /// from the first key instead of the plain text.
    /// </summary>
    private void EditColorExpression(ComboBox cb)
		{
			// Setup standard reportColors
			ArrayList reportColors = new ArrayList();
			foreach (string colorName in Element.StyleNames.ColorNames)
			{
				reportColors.Add(new ColorStringValue(colorName));
			}

			// Expression editor setup
			EditExpression ee = new EditExpression();
			// The match is exact and case-sensitive, so an expression or any other text leaves the
			// plain text as the initial value.
			bool foundKnownColor = false;
			// Checck whether values are known
			foreach (string colorName in Element.StyleNames.ColorNames)
			{
				if (colorName == cb.Text)
				{
					foundKnownColor = true;
					break;
				}
			}
			
			// Empty text starts the editor with "= ".
			ee.InitialValue = string.IsNullOrEmpty(cb.Text) ? "= " : cb.Text;

			if (foundKnownColor || string.IsNullOrEmpty(cb.Text))
			{
				foreach (DataSet ds in Report.DataSets)
				{
					if (ds.Name == DataSetName)
					{
						// The break leaves only this key loop after the first key; the data set
						// loop keeps running, so a later data set with the same name would build
						// the template again.
						foreach (string valuen in ds.Text2Name.Keys)
						{
							if(ds.Name == DataSetName && ds.Text2Name.Keys.Count > 0)
							{
								// Example: a first key "Status" and the text "Blue" give =
								// IIf([Status]<>"ChangeIt","Red","Blue"); with empty text the last
								// branch becomes "".
								ee.InitialValue = "= IIf([" + valuen + "]<>\"ChangeIt\",\"Red\",\"" + cb.Text + "\")";
								break;
							}
						}
					}
				}
			}
				
			ee.Report = Report;
			ee.ConstList = reportColors;
			ee.DataSetText = dataSetText;
			// Show editor dialog
			if(ee.ShowDialog() == DialogResult.OK)
			{
				// If value is only a "=" delete bo-object
				if(ee.Value.Trim() == "=")
				{
					// A result that trims to a bare "=" is an empty expression, so the property is
					// cleared instead of storing "=".
					cb.Text = "";
				}
				else
				{
					// update text property
					cb.Text = ee.Value;
				}
			}
		}

    /// <summary>
    /// Generic expression editing for a combo box, with no constant list; the report is taken from
    /// reportLayout and is null when no layout is set. As in EditColorExpression, a bare "=" clears
    /// the text.
    /// </summary>
    private void EditComboBoxExpression(ComboBox cb)
		{
			// Expression editor setup
			EditExpression ee = new EditExpression();
			if (string.IsNullOrEmpty(cb.Text))
			{
				ee.InitialValue = "= ";
			}
			else
			{
				ee.InitialValue = cb.Text;
			}
			
			ee.Report = reportLayout == null ? null : reportLayout.Document.Report;
			ee.ConstList = null;
			ee.DataSetText = dataSetText;

			// Show editor dialog
			if(ee.ShowDialog() == DialogResult.OK)
			{
				// If value is only a "=" delete bo-object
				cb.Text = ee.Value.Trim() == "=" ? "" : ee.Value;
			}
		}

    /// <summary>
    /// Displays the dialog form for acquiring the id for the database image
    /// </summary>
    private void EditDatabaseImageProperties ()
		{

			// Lets the user pick an image document from the document store for a database image
			// source. The current combo text is turned into an id; if that id resolves to a
			// document, the dialog opens in its parent folder with the document selected. On OK
			// the combo text is set to the database value of the chosen document's IdStr, and
			// MimeType is set from the decoded image.
			string currentId = Element.ImageElement.GetIdStrFromDatabaseValue(cbDatabaseImage.Text);
      OpenSaveDialog sdDialog = new OpenSaveDialog (Context.Client);
      sdDialog.Mode = OpenSaveDialog.DialogMode.Open; 
      sdDialog.MultiSelect = false;
			// Only the Image document group is offered, and MultiSelect is off, so
			// SelectedItems[0] is the single choice.
			sdDialog.SetFileGroups (new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.Image });

			// If a file with current id can be found, put its directory
			// in starting point and select it
			if(!String.IsNullOrEmpty(currentId))
			{
				DocumentManager dm = (DocumentManager)Context.Client.GetBusinessObject(typeof(DocumentManager));
				// GetDocument may return null, for example for an id that no longer resolves, and
				// then the dialog opens at its default location.
				CyraVexDocument currentDoc = CyraVexDocument.GetDocument(Context.Client.Connection, currentId, false, true, false);
				if(currentDoc != null)
				{
					sdDialog.SetCurrentFolder(currentDoc.ParentId);
					sdDialog.SelectFile(currentDoc.Id);
				}
			}

      if (sdDialog.ShowDialog() == DialogResult.OK)
      {
				// Pull id from system
				sdDialog.LoadContent = true;
				// LoadContent is true only while the selected item is read, and idoc.Content is
				// used below to decode the image.
				CyraVexDocument idoc = sdDialog.SelectedItems[0];
        sdDialog.LoadContent = false;

				// Store the id and display the metadata for the user's selection
				cbDatabaseImage.Text = Element.ImageElement.GetDatabaseValueFromIdStr(idoc.IdStr);

				// Read the mimetype for presentation
        Image image = Image.FromStream(new System.IO.MemoryStream(idoc.Content));
        // The mime type is found from the decoded image itself, and its name is stored in MimeType
        // for display.
        MimeTypeEn mimeType = Element.ImageElement.GetImageReportMimeType(image);
				MimeType = EmbeddedImage.GetMimeTypeName(mimeType);
      }
		
			// The dialog is disposed whether or not the user confirmed.
			sdDialog.Dispose();
		}

		/// <summary>
		/// Edits the embedded image list. A confirmed selection writes its name into the combo box.
		/// </summary>
		private void EditImageProperties()
		{
			EmbeddedImagesForm eif = new EmbeddedImagesForm();
			eif.EditEnabled = true;
			eif.Images = EmbeddedImages;
			if(	eif.ShowDialog() == DialogResult.OK &&
				eif.SelectedImage != null)
			{
				cbEmbededImage.Text = eif.SelectedImage.Name;
			}
			// This check runs even when the dialog was cancelled, so changes to the image list are
			// kept either way.
			if(eif.ImageListChanged)
			{
				EmbeddedImages = eif.Images;
				// The combo box is rebuilt the same way LoadData fills it: embedded image names
				// first, then field symbols with an empty prefix.
				cbEmbededImage.Items.Clear();
				foreach(EmbeddedImageInfo eii in EmbeddedImages)
				{
					cbEmbededImage.Items.Add(eii.Name);
				}
				foreach(string sl in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
				{
					cbEmbededImage.Items.Add(sl);
				}
			}
		}

    /// <summary>
    /// Offers only four border styles: None, Double, Dotted and Solid.
    /// </summary>
    private void FillBorderStyles(System.Windows.Forms.ComboBox cb, BorderStyleEnum bs)
		{
			cb.Items.Clear();
			cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None));
			cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Double));
			cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Dotted));
			cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid));			

			// A value that is not a defined enum member gives a null name and empty text, so the
			// first item, None, is chosen.
			cb.Text = Enum.GetName(typeof(BorderStyleEnum), bs);
			if(string.IsNullOrEmpty(cb.Text))
			{ 
				cb.Text = cb.Items[0].ToString();
			}
		}

    /// <summary>
    /// Fills a border-width selector from BorderWidthNames and selects the entry that matches
    /// Width. Empty names are left out only for cbBorderAndLineWidth; the other selectors keep
    /// them.
    /// </summary>
    private void FillBorderWidths(System.Windows.Forms.ComboBox cb, Unit Width)
		{
			cb.Items.Clear();
			foreach (string name in Element.StyleNames.BorderWidthNames)
			{
				if(cb != cbBorderAndLineWidth || (!string.IsNullOrEmpty(name)))
				{
					cb.Items.Add(name);
					// Spaces are removed so a Width formatted as "1 pt" matches the name "1pt".
					string testValue = Width.ToStringType().Replace(" ", "");
					if(name == testValue)
					{														
						cb.Text = testValue;
					}
				}
			}
			// When no name matched and the text is empty, the first width name is used.
			if(string.IsNullOrEmpty(cb.Text))
			{
				cb.Text = Element.StyleNames.BorderWidthNames[0];
			}
		}

		/// <summary>
		/// Computes the common style for a list of styles.  An element with a style
		/// property is passed in elements for each of its selected elements to make 
		/// the style.
		/// </summary>
		/// <param name="styles"></param>
		/// <returns></returns>
		public static Style GetCommonStyle(List<Style> styles) 
		{	
			// Process all of the styles, but only traverse the styles list once

			Style cStyle = null;
			// A null list throws on the foreach, and an empty or all-null list returns null. The
			// first non-null style is copied into a new cumulative style, and each later style is
			// compared property by property. A property that differs is reset to a fixed default
			// and stays at that default, because a later style either equals it or triggers the
			// same reset. Example: font sizes "10pt", "12pt", "8pt" end as "8pt".
			foreach(var style in styles)
			{
				// protect from possible null list items
				if(style != null)
				{
					Style element = style;
					// create a cumulative style if null
					if(cStyle == null)
					{
						// The cumulative style is created only once, from the first non-null
						// style; every later style goes to the comparison branch.
						cStyle = new Style();
						Element.StyleElement.CopyStyle(cStyle, element);
					}
					else
					{
						if(cStyle.BackgroundColor != element.BackgroundColor)
						{
							// Color.Empty marks a background color that differs between the
							// styles.
							cStyle.BackgroundColor = new ReportColor(Color.Empty);
						}

						if(cStyle.BackgroundGradientEndColor != element.BackgroundGradientEndColor)
						{
							cStyle.BackgroundGradientEndColor = new ReportColor(Color.Empty);
						}

						if(cStyle.BackgroundGradientType != element.BackgroundGradientType)
						{
							cStyle.BackgroundGradientType = BackgroundGradientTypeEnum.None;
						}

						if(cStyle.BackgroundImage.BackgroundRepeat != element.BackgroundImage.BackgroundRepeat)
						{
							// The background image properties are compared one at a time, so mixed
							// images reset each property separately: NoRepeat, BMP, Embedded and
							// an empty value.
							cStyle.BackgroundImage.BackgroundRepeat = BackgroundRepeatEn.NoRepeat;
						}

						if(cStyle.BackgroundImage.MIMEType != element.BackgroundImage.MIMEType)
						{
							cStyle.BackgroundImage.MIMEType = MimeTypeEn.BMP;
						}

						if(cStyle.BackgroundImage.Source != element.BackgroundImage.Source)
						{
							cStyle.BackgroundImage.Source = SourceEnum.Embedded;
						}

						if(cStyle.BackgroundImage.Value != element.BackgroundImage.Value)
						{
							cStyle.BackgroundImage.Value = "";
						}

						if(cStyle.BorderColor.Bottom != element.BorderColor.Bottom)
						{
							cStyle.BorderColor.Bottom = new ReportColor(Color.Empty);
						}

						if(cStyle.BorderColor.Default != element.BorderColor.Default)
						{
							cStyle.BorderColor.Default = new ReportColor(Color.Empty);
						}

						if(cStyle.BorderColor.Left != element.BorderColor.Left)
						{
							cStyle.BorderColor.Left = new ReportColor(Color.Empty);
						}

						if(cStyle.BorderColor.Right != element.BorderColor.Right)
						{
							cStyle.BorderColor.Right = new ReportColor(Color.Empty);
						}

						if(cStyle.BorderColor.Top != element.BorderColor.Top)
						{
							cStyle.BorderColor.Top = new ReportColor(Color.Empty);
						}

						if(cStyle.BorderStyle.Bottom != element.BorderStyle.Bottom)
						{
							cStyle.BorderStyle.Bottom = BorderStyleEnum.None;
						}

						if(cStyle.BorderStyle.Default != element.BorderStyle.Default)
						{
							cStyle.BorderStyle.Default = BorderStyleEnum.None;
						}

						if(cStyle.BorderStyle.Left != element.BorderStyle.Left)
						{
							cStyle.BorderStyle.Left = BorderStyleEnum.None;
						}

						if(cStyle.BorderStyle.Right != element.BorderStyle.Right)
						{
							cStyle.BorderStyle.Right = BorderStyleEnum.None;
						}

						if(cStyle.BorderStyle.Top != element.BorderStyle.Top)
						{
							cStyle.BorderStyle.Top = BorderStyleEnum.None;
						}

						// This is neccessary due to a bug in Unit Structure
						Unit bw_Unit;
						bw_Unit = cStyle.BorderWidth.Bottom;
						if(! bw_Unit.Equals(element.BorderWidth.Bottom))
						{
							// Mixed border widths become a zero Unit.
							cStyle.BorderWidth.Bottom = new Unit(0f);
						}

						bw_Unit = cStyle.BorderWidth.Default;
						if(! bw_Unit.Equals(element.BorderWidth.Default))
						{
							cStyle.BorderWidth.Default = new Unit(0f);
						}

						bw_Unit = cStyle.BorderWidth.Left;
						if(! bw_Unit.Equals(element.BorderWidth.Left))
						{
							cStyle.BorderWidth.Left = new Unit(0f);
						}

						bw_Unit = cStyle.BorderWidth.Right;
						if(! bw_Unit.Equals(element.BorderWidth.Right))
						{
							cStyle.BorderWidth.Right = new Unit(0f);
						}

						bw_Unit = cStyle.BorderWidth.Top;
						if(! bw_Unit.Equals(element.BorderWidth.Top))
						{
							cStyle.BorderWidth.Top = new Unit(0f);
						}

						if(cStyle.Calendar != element.Calendar)
						{
							// String properties that differ, such as Calendar, FontFamily, Format
							// and Language, are reset to empty.
							cStyle.Calendar = "";
						}

						if(cStyle.Color != element.Color)
						{
							cStyle.Color = new ReportColor(Color.Empty);
						}

						if(cStyle.Direction != element.Direction)
						{
							cStyle.Direction = TextDirectionEnum.LTR;
						}

						if(cStyle.FontFamily != element.FontFamily)
						{
							cStyle.FontFamily = "";
						}

						// Style default font size = 8 points
						if(!cStyle.FontSize.Equals(element.FontSize))
						{
							cStyle.FontSize = "8pt";
						}

						if(cStyle.FontStyle != element.FontStyle)
						{
							cStyle.FontStyle = FontStyleEnum.Normal.ToString();
						}

						if(cStyle.FontWeight != element.FontWeight)
						{
							cStyle.FontWeight = FontWeightEnum.Normal.ToString();
						}

						if(cStyle.Format != element.Format)
						{
							cStyle.Format = "";
						}

						if(cStyle.Language != element.Language)
						{
							cStyle.Language = "";
						}

						// This is neccessary due to a bug in Unit Structure
						bw_Unit = cStyle.LineHeight;
						if(! bw_Unit.Equals(element.LineHeight))
						{
							// A mixed line height becomes a default Unit.
							cStyle.LineHeight = new Unit();
						}

						if(cStyle.NumeralLanguage != element.NumeralLanguage)
						{
							cStyle.NumeralLanguage = "";
						}

						if(cStyle.NumeralVariant != element.NumeralVariant)
						{
							// A mixed numeral variant resets to 1.
							cStyle.NumeralVariant = 1;
						}

						// Style default padding = 2 points
						if(!cStyle.PaddingBottom.Equals(element.PaddingBottom))
						{
							cStyle.PaddingBottom = "2pt";
						}

						// Style default padding = 2 points
						if(!cStyle.PaddingLeft.Equals(element.PaddingLeft))
						{
							cStyle.PaddingLeft = "2pt";
						}

						// Style default padding = 2 points
						if(!cStyle.PaddingRight.Equals(element.PaddingRight))
						{
							cStyle.PaddingRight = "2pt";
						}

						// Style default padding = 2 points
						if(!cStyle.PaddingTop.Equals(element.PaddingTop))
						{
							cStyle.PaddingTop = "2pt";
						}

						// Style default text-align = General
						if(cStyle.TextAlign != element.TextAlign)
						{
							cStyle.TextAlign = TextAlignEnum.General.ToString();
						}

						// Style default text decoration = None
						if(cStyle.TextDecoration != element.TextDecoration)
						{
							cStyle.TextDecoration = TextDecorationEnum.None.ToString();
						}

						if(cStyle.UnicodeBiDi != element.UnicodeBiDi)
						{
							cStyle.UnicodeBiDi = UnicodeBiDiEnum.Normal;
						}

						// Style vertical align default = Top
						if(cStyle.VerticalAlign != element.VerticalAlign)
						{
							cStyle.VerticalAlign = VerticalAlignEnum.Top;
						}

						// WritingMode
						if(cStyle.WritingMode != element.WritingMode)
						{
							cStyle.WritingMode = WritingModeEnum.LrTb;
						}
					}
				}
			}

			// Returns null only when no non-null style was found.
			return cStyle;
		}

    /// <summary>
    /// Fills every control of the form from one style; a null style leaves all controls unchanged.
    /// Most values are shown as ConvertValues2Texts returns them for dataSetText, and most lists
    /// are cleared before refilling, so repeated calls do not duplicate items. The Tabs flags
    /// decide whether Transparent is offered for borders, whether gradient controls show and
    /// whether border details show.
    /// </summary>
    private void LoadData(Style style)
		{
			if(style == null)
			{
				return;
			}

			// Set FontFamily
			cbFontFamily.Items.Clear();
			// For an expression, the converted expression is written on every pass; otherwise only
			// an exact match with an installed family name sets the text. If nothing matches, the
			// text is left as it was.
			foreach(FontFamily font in FontFamily.Families)
			{
				cbFontFamily.Items.Add(font.Name);
				// FontIndex unknown -> Expression
				if (style.FontFamily.StartsWith("="))
				{
					cbFontFamily.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.FontFamily);
				}
				else
				{
					if(style.FontFamily == font.Name)
					{
						cbFontFamily.Text = style.FontFamily;
					}
				}
			}

			// Set FontSize
			cbFontSize.Items.Clear();
			foreach(string sizes in Element.StyleNames.FontSizeNames)
			{
				cbFontSize.Items.Add(sizes);
			}

			// Convert Value
			cbFontSize.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.FontSize.ToString());

			if(string.IsNullOrEmpty(cbFontSize.Text))
			{
				// An empty converted size falls back to the first size name.
				cbFontSize.Text = Element.StyleNames.FontSizeNames[0];
			}

			// Set FontStyle
			cbFontStyle.Items.Clear();
			foreach(string fs in Enum.GetNames(typeof(FontStyleEnum)))
			{
				cbFontStyle.Items.Add(fs);
			}
			
			// Convert Value
			cbFontStyle.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.FontStyle);

			// Set FontWeight
			cbFontWeight.Items.Clear();
			foreach(string fw in Enum.GetNames(typeof(FontWeightEnum)))
			{
				cbFontWeight.Items.Add(fw);
			}

			// Convert Value
			cbFontWeight.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.FontWeight);

			// Set Color
			// Remove all Font-items from textfield regardless whether they have a value or not
			cbFontColorName.Items.Clear();

			// Set the newly assigned value(s)
			cbFontColorName.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.Color.ToString());

			// Iterate all global color values, remember Transparent is not allowed for font-Color.
			foreach(string name in Element.StyleNames.ColorNames)
			{
				// The string "Transparent" is filtered out for the font color list only; the fill
				// lists below keep it.
				if(name != "Transparent")
				{
					this.cbFontColorName.Items.Add(name);
				}
			}

			// Set TextDecoration
			cbFontDecoration.Items.Clear();
			foreach(string td in Enum.GetNames(typeof(TextDecorationEnum)))
			{
				cbFontDecoration.Items.Add(td);
			}

			// Convert the value
			cbFontDecoration.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.TextDecoration);

			// Set TextAlign
			cbHorizontalAlign.Items.Clear();
			foreach(string ta in Enum.GetNames(typeof(TextAlignEnum)))
			{
				cbHorizontalAlign.Items.Add(ta);
			}

			// Convert the value
			cbHorizontalAlign.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.TextAlign);

			// Set VerticalAlign
			cbVerticalAlaign.Items.Clear();
			foreach(string va in Enum.GetNames(typeof(VerticalAlignEnum)))
			{
				cbVerticalAlaign.Items.Add(va);
			}

			// Vertical alignment uses the enum name directly, without ConvertValues2Texts.
			cbVerticalAlaign.Text = Enum.GetName(typeof(VerticalAlignEnum), style.VerticalAlign);

			// Change text value to display value
			if(displayNameToName!=null)
			{
				// The language list is filled only when displayNameToName exists; its keys are
				// display names and its values are stored language names, with an empty first
				// item.
				cbLanguage.Items.Clear();

				// Language is not mandatory
				cbLanguage.Items.Add("");

				// Set newly assigned value(s)
				string lang = string.IsNullOrEmpty(style.Language) ? string.Empty : style.Language;

				// In an expression, every quoted stored language name is replaced by its quoted
				// display name before conversion. Example: if the key "German" maps to "de-DE",
				// "=IIf(x,\"de-DE\",\"en-US\")" shows "German" in place of de-DE.
				if(lang.StartsWith("="))
				{
					// Convert all English language terms to display value
					foreach(string key in displayNameToName.Keys)
					{
						cbLanguage.Items.Add(key);
						if (lang.Contains("\"" + displayNameToName[key] + "\""))
						{
							lang = lang.Replace("\"" + displayNameToName[key] + "\"", "\"" + key + "\"");
						}
					}
					cbLanguage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, lang);
				}
				else
				{
					foreach(string key in displayNameToName.Keys)
					{
						cbLanguage.Items.Add(key);
						// A plain value selects the display name whose stored name matches it
						// exactly; with no match the text is left unchanged.
						if(style.Language == displayNameToName[key])
						{
							cbLanguage.Text = key;
						}
					}
				}
			}

			// Set default-formats
			cbFormatFormatCode.Items.Clear();
			// Preset format codes; any other stored format still shows through the text set below.
			cbFormatFormatCode.Items.Add("0.00");
			cbFormatFormatCode.Items.Add("#,0.00");
			cbFormatFormatCode.Items.Add("yyyy-MM-dd");
			cbFormatFormatCode.Items.Add("HH:mm:ss");
			cbFormatFormatCode.Items.Add("P");
			cbFormatFormatCode.Items.Add("C");
			// Set newly assigned value
			cbFormatFormatCode.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.Format);

			// Borders
			// Fill Borderstyle selectors
			FillBorderStyles(cbBorderStyleDefault, style.BorderStyle.Default);
			FillBorderStyles(cbBorderStyleTop, style.BorderStyle.Top);
			FillBorderStyles(cbBorderStyleRight, style.BorderStyle.Right);
			FillBorderStyles(cbBorderStyleBottom, style.BorderStyle.Bottom);
			FillBorderStyles(cbBorderStyleLeft, style.BorderStyle.Left);

			// Fill BorderWidth selectors
			FillBorderWidths(cbBorderAndLineWidth, style.BorderWidth.Default);
			FillBorderWidths(cbBorderWidthTop, style.BorderWidth.Top);
			FillBorderWidths(cbBorderWidthRight, style.BorderWidth.Right);
			FillBorderWidths(cbBorderWidthBottom, style.BorderWidth.Bottom);
			FillBorderWidths(cbBorderWidthLeft, style.BorderWidth.Left);

			// Is Transparent allowed for border colors
			bool addTransparent = (Tabs & StylePropertiesTabsEn.WithTransparentLines) == StylePropertiesTabsEn.WithTransparentLines;

			// Set Bordercolor
			this.cbBorderColorNameDefault.Items.Clear();
			// Set newly assigned value
			this.cbBorderColorNameDefault.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Default.ToString());

			// Only add if they should not be removed
			foreach(string name in Element.StyleNames.ColorNames)
			{
				// Transparent is offered for each border side only when WithTransparentLines is
				// set in Tabs.
				if(addTransparent || name != "Transparent")
				{
					this.cbBorderColorNameDefault.Items.Add(name);
				}
			}

			this.cbBorderColorNameTop.Items.Clear();
			// Set newly assigned value
			this.cbBorderColorNameTop.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Top.ToString());

			// Only add if they should not be removed
			foreach(string name in Element.StyleNames.ColorNames)
			{
				if(addTransparent || name != "Transparent")
				{
					this.cbBorderColorNameTop.Items.Add(name);
				}
			}

			this.cbBorderColorNameRight.Items.Clear();
			// Set newly assigned value
			this.cbBorderColorNameRight.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Right.ToString());

			// Only add if they should not be removed
			foreach(string name in Element.StyleNames.ColorNames)
			{
				if(addTransparent || name != "Transparent")
				{
					this.cbBorderColorNameRight.Items.Add(name);
				}
			}

			this.cbBorderColorNameBottom.Items.Clear();
			// Set newly assigned value
			this.cbBorderColorNameBottom.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Bottom.ToString());

			// Only add if they should not be removed
			foreach(string name in Element.StyleNames.ColorNames)
			{
				if(addTransparent || name != "Transparent")
				{
					this.cbBorderColorNameBottom.Items.Add(name);
				}
			}

			this.cbBorderColorNameLeft.Items.Clear();
			// Set newly assigned value
			this.cbBorderColorNameLeft.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Left.ToString());

			// Only add if they should not be removed
			foreach(string name in Element.StyleNames.ColorNames)
			{
				if(addTransparent || name != "Transparent")
				{
					this.cbBorderColorNameLeft.Items.Add(name);
				}
			}
			
			// Fill Background data
			this.cbFillColorName.Items.Clear();
			// Set newly assigned value
			this.cbFillColorName.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BackgroundColor.ToString());

			foreach(string name in Element.StyleNames.ColorNames)
			{
				cbFillColorName.Items.Add(name);
			}

			// fill color gradient
			cbFillGradient.Items.Clear();

			foreach(string item in Enum.GetNames(typeof(BackgroundGradientTypeEnum)))
			{
				cbFillGradient.Items.Add(item);
			}
			cbFillGradient.Text = Enum.GetName(typeof(BackgroundGradientTypeEnum), style.BackgroundGradientType);
			if(string.IsNullOrEmpty(cbFillGradient.Text))
			{
				// A gradient type with no defined name falls back to None.
				cbFillGradient.Text = Enum.GetName(typeof(BackgroundGradientTypeEnum), BackgroundGradientTypeEnum.None);
			}

			cbFillEndColorName.Items.Clear();

			// Set newly assigned value
			this.cbFillEndColorName.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.BackgroundGradientEndColor.ToString());
			foreach(string name in Element.StyleNames.ColorNames)
			{
				cbFillEndColorName.Items.Add(name);
			}

			// WithoutGradient hides every gradient control: the label, type selector, end-color
			// swatch, combo box and both buttons.
			if((Tabs & StylePropertiesTabsEn.WithoutGradient) == StylePropertiesTabsEn.WithoutGradient)
			{
				lblFillGradient.Visible = false;
				cbFillGradient.Visible = false;
				lblFillEndColor.Visible = false;
				lblFillEndColorColor.Visible = false;
				cbFillEndColorName.Visible = false;
				btnFillEndColor.Visible = false;
				btnFillEndColorExpression.Visible = false;
			}

			// Is paneldetails visible
			if((Tabs & StylePropertiesTabsEn.OnlyDefault) == StylePropertiesTabsEn.OnlyDefault)
			{
				// OnlyDefault hides the per-side border panel, leaving only the default border
				// selectors.
				pBorderDetails.Visible = false;
			}

			// Set paddings

			this.cbPaddingTop.Items.Clear();
			foreach(string item in Element.StyleNames.PaddingSizeNames)
			{
				cbPaddingTop.Items.Add(item);
			}
			// Each padding is shown only when set, with spaces removed so "2 pt" matches a list
			// entry like "2pt"; an empty padding leaves the previous text.
			if(!string.IsNullOrEmpty(style.PaddingTop))
			{
				cbPaddingTop.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.PaddingTop.Replace(" ", ""));
			}

			this.cbPaddingRight.Items.Clear();
			foreach(string item in Element.StyleNames.PaddingSizeNames)
			{
				cbPaddingRight.Items.Add(item);
			}
			if(!string.IsNullOrEmpty(style.PaddingRight))
			{
				cbPaddingRight.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.PaddingRight.Replace(" ", ""));
			}

			this.cbPaddingBottom.Items.Clear();
			foreach(string item in Element.StyleNames.PaddingSizeNames)
			{
				cbPaddingBottom.Items.Add(item);
			}
			if(!string.IsNullOrEmpty(style.PaddingBottom))
			{
				cbPaddingBottom.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.PaddingBottom.Replace(" ", ""));
			}

			this.cbPaddingLeft.Items.Clear();
			foreach(string item in Element.StyleNames.PaddingSizeNames)
			{
				cbPaddingLeft.Items.Add(item);
			}
			if(!string.IsNullOrEmpty(style.PaddingLeft))
			{
				cbPaddingLeft.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, style.PaddingLeft.Replace(" ", ""));
			}

			// Load Source
			// Embedded?
			if(image.Source == SourceEnum.Embedded)
			{
				// The image field's Source decides which radio button is checked and which combo
				// box gets the converted value; any other source leaves all three unchanged.
				rbImageSourceEmbeded.Checked = true;
				cbEmbededImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
			}
			// External
			else if(image.Source == SourceEnum.External)
			{
				rbImageSourceExternal.Checked = true;
				cbExternalImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
			}
			// Database
			else if(image.Source == SourceEnum.Database)
			{
				rbImageSourceDatabase.Checked = true;
				cbDatabaseImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
			}
			
			// Image data
			// Fill EmbededImage list
			if(EmbeddedImages != null)
			{
				// The embedded list is rebuilt only when EmbeddedImages is set; field symbols are
				// then added after the image names.
				cbEmbededImage.Items.Clear();
				foreach(EmbeddedImageInfo im in EmbeddedImages)
				{
					cbEmbededImage.Items.Add(im.Name);
				}
			}

			cbExternalImage.Items.Clear();
			foreach(string sl in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
			{
				// The same field symbols, with an empty prefix, go into both the embedded and
				// external image lists.
				cbEmbededImage.Items.Add(sl);
				cbExternalImage.Items.Add(sl);
			}

			cbDatabaseImage.Items.Clear();
			// Database image choices use DocumentFunctionPrefix in place of the empty prefix used
			// above.
			foreach(string sl in reportLayout.Document.GetFieldSymbolsList(dataSetText, ReportDocumentLayout.DocumentFunctionPrefix))
			{
				cbDatabaseImage.Items.Add(sl);
			}

			// Set BackgroundRepeat
			cbImageBackgroundRepeat.Items.Clear();
			// Is guaranteed to be always set.
			cbImageBackgroundRepeat.Text = Enum.GetName(typeof(BackgroundRepeatEn), BackgroundRepeatEn.NoRepeat);
			// NoRepeat is set first as a fallback and replaced when an enum name equals the
			// image's BackgroundRepeat; the image's MIME type then sets MimeType.
			foreach(string ir in Enum.GetNames(typeof(BackgroundRepeatEn)))
			{
				cbImageBackgroundRepeat.Items.Add(ir);
				if(ir == image.BackgroundRepeat.ToString())
				{
					cbImageBackgroundRepeat.Text = ir;
				}
			}

			// Image MimeType
			MimeType = image.MIMEType.ToString();
		}
	}
}
