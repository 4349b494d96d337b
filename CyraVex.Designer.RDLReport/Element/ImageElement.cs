/*
 * Shows a report image item on the design surface. It wraps an RDL Image model and keeps a cached
 * System.Drawing.Image for it. Setting Value, DatabaseValue or EmbeddedImageInfo loads that image
 * according to the item's Source: a document fetched by id over the client connection, an embedded
 * image from the layout's document, or a download from a URL. The cached image is used for
 * painting. When Sizing is AutoSize it also drives Width, Height and SetSize, which replace any
 * requested size with the image size plus padding. The element disposes bitmaps loaded for the
 * Database and External sources, but leaves embedded images to their EmbeddedImageInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Net;


using DalnoVo;


using CyraVex.Objects;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.RDLReport;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.TypeEditors;


namespace CyraVex.Designer.RDLReport.Element
{
    [TypeConverter(typeof(ImageTypeConverter))]
    public class ImageElement : StyleElement, IEditProperties
    {
        /// <summary>
        /// Label returned by ToString and used as the prefix of ToComboString.
        /// </summary>
        public static string TypeName = "Image";

        #region Local Variables
        /// <summary>
        /// The RDL model behind this element. Every property reads and writes through it, so the
        /// element holds no separate copy of Value, Source, Sizing or the size.
        /// </summary>
        Image item;
        /// <summary>
        /// When false, the Sizing setter turns AutoSize into Fit.
        /// </summary>
        private bool canBeAutoSize = true;
        /// <summary>
        /// Cached bitmap used by OnPaint and by the AutoSize calculations. The element disposes it
        /// only when Source is Database or External; an embedded image belongs to its
        /// EmbeddedImageInfo.
        /// </summary>
        private System.Drawing.Image image = null;
        /// <summary>
        /// Resolved on demand by the EmbeddedImageInfo getter and cleared when the source type
        /// changes.
        /// </summary>
        private EmbeddedImageInfo embeddedImageInfo = null;
        /// <summary>
        /// Kept in step with item.MIMEType by the MimeType setter.
        /// </summary>
        MimeTypeEn mimeType;
        #endregion
        #region Public database value helper
        public static string GetDatabaseValueFromIdStr(string idStr)
        {
            return "= " + ReportDocumentLayout.DocumentFunctionPrefix + "(\"" + idStr + "\",Parameters!" +
                                ReportDocumentLayout.CyraVexClientParameterName + ".Value)";
        }

        /// <summary>
        /// Reverses GetDatabaseValueFromIdStr. Any value that does not start with the expected "=
        /// &lt;prefix&gt;(" is returned unchanged, so a bare id passes straight through.
        /// </summary>
        public static string GetIdStrFromDatabaseValue(string value)
        {
            string s = "= " + ReportDocumentLayout.DocumentFunctionPrefix + "(";
            if ((!string.IsNullOrEmpty(value)) && value.StartsWith(s) && value.Length > s.Length)
            {
                string st = value.Substring(s.Length);
                if (st.Length > 0)
                {
                    // Cuts the text after the prefix at the second quote. For
                    // "abc",Parameters!X.Value) the quote at index 4 gives "abc" with its quotes.
                    // If no closing quote exists, IndexOf returns -1, st becomes empty and the
                    // original value is returned.
                    if (st.EndsWith(")"))
                    {
                        st = st.Substring(0, st.IndexOf("\"", 1) + 1);
                    }

                    // The quotes are stripped only when at least two characters remain, so "abc"
                    // becomes abc.
                    if (st.StartsWith("\"") && st.EndsWith("\"") && st.Length > 1)
                    {
                        st = st.Substring(1, st.Length - 2);
                    }
                    if (st.Length > 0)
                    {
                        return st;
                    }
                }

            }
            return value;
        }

        /// <summary>
        /// Loads the document content for the extracted id and decodes it as an image. When the id
        /// is empty or the fetch or decoding throws, it returns the metafile embedded as a manifest
        /// resource, so the caller always gets an image.
        /// </summary>
        public static System.Drawing.Image GetImageFromDatabaseValue(string value)
        {
            string id = GetIdStrFromDatabaseValue(value);
            if (!string.IsNullOrEmpty(id))
            {
                try
                {
                    return System.Drawing.Image.FromStream(new MemoryStream(CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, id, false, true, false).Content));
                }
                catch (Exception)
                {
                }
            }
            return new System.Drawing.Imaging.Metafile(Assembly.GetExecutingAssembly().GetManifestResourceStream("CyraVex.Designer.RDLReportLayout.Resources.UnknownImage.emf"));

        }
        #endregion
        #region Public Properties
        [SimpleLocalize( "CyraVex.Designer.RDLReport.Property.Display.DatabaseValue"
            , "CyraVex.Designer.RDLReport.Property.Display.DatabaseValue.Description"
            , "Property.Category.Data"
             )
            , Editor(typeof(DatabaseImageTypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(false)]
        public string DatabaseValue
        {
            get
            {
                return item.Value;
            }
            // Same logic as the Value setter.
            set
            {
                // The old bitmap is disposed only if this element loaded it, that is for the
                // Database and External sources. An embedded image is shared with the document and
                // must not be disposed here.
                if ((item.Source == SourceEnum.Database) || (item.Source == SourceEnum.External))
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
                item.Value = value;
                if (item.Value == null)
                {
                    image = null;
                }
                else
                {
                    // Only the Database branch updates MimeType, from the decoded format. Embedded
                    // and External images keep the current MimeType.
                    if (item.Source == SourceEnum.Database)
                    {
                        image = GetImageFromDatabaseValue(value);
                        MimeType = GetImageReportMimeType(image);
                    }
                    else if (item.Source == SourceEnum.Embedded)
                    {
                        // Failures such as a missing Layout or an unknown name leave image null
                        // instead of throwing out of the setter.
                        try
                        {
                            EmbeddedImageInfo ei = Layout.Document.GetEmbeddedImage(value);
                            image = ei.Image;
                        }
                        catch
                        {
                            image = null;
                        }
                    }
                    else if (item.Source == SourceEnum.External)
                    {
                        image = GetExternalImage(value);
                    }
                }
                // Assigning Size to itself re-applies sizing with the new image, which matters
                // when Sizing is AutoSize.
                Size = Size;
            }
        }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Box.Element.Image.EmbeddedImage"
			, "CyraVex.Designer.RDLReport.Box.Element.Image.EmbeddedImage.Description"
			, "Property.Category.Data"
			)
			, TypeConverter(typeof(EmbeddedImageTypeConverter)), Editor(typeof(EmbeddedImageTypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(false)]
        public EmbeddedImageInfo EmbeddedImageInfo
        {
            get
            {
                // Loaded on demand only when there is a Layout, the source is Embedded and a name
                // is set. If the lookup returns null, the field stays null and the next get tries
                // again.
                if ((embeddedImageInfo == null) && (Layout != null)
                    && (item.Source == SourceEnum.Embedded)
                    && (!string.IsNullOrEmpty(item.Value))
                    )
                {
                    embeddedImageInfo = Layout.Document.GetEmbeddedImage(item.Value);
                    if (embeddedImageInfo != null)
                    {
                        image = embeddedImageInfo.Image;
                    }
                    else
                    {
                        image = null;
                    }

                }
                return embeddedImageInfo;

            }

            // Assigning an info stores its name as the item's Value and takes its image and MIME
            // type. Assigning null clears the image and sets Value to an empty string.
            set
            {
                if ((item.Source == SourceEnum.Database) || (item.Source == SourceEnum.External))
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
                embeddedImageInfo = value;
                if (embeddedImageInfo != null)
                {
                    MimeType = embeddedImageInfo.MimeType;
                    item.Value = embeddedImageInfo.Name;
                    image = embeddedImageInfo.Image;
                }
                else
                {
                    image = null;
                    item.Value = "";
                }
                Size = Size;
            }

        }


        [SimpleLocalize( "CyraVex.Designer.RDLReport.Box.Element.Image.Sizing"
			, "CyraVex.Designer.RDLReport.Box.Element.Image.Sizing.Description"
			, "Property.Category.Data"
			)
			, Browsable(false)]
        public SizingEnum Sizing
        {
            get
            {
                return item.Sizing;
            }
            set
            {
                // An element that cannot auto-size gets Fit instead of AutoSize, so the stored
                // Sizing is never AutoSize while CanBeAutoSize is false.
                if ((!canBeAutoSize) && (value == SizingEnum.AutoSize))
                {
                    item.Sizing = SizingEnum.Fit;
                }
                else
                {
                    item.Sizing = value;
                }
                // Only AutoSize needs a resize, because the size then depends on the image.
                if (item.Sizing == SizingEnum.AutoSize)
                {
                    Size = Size;
                }
            }
        }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Box.Element.Image.Source"
			, "CyraVex.Designer.RDLReport.Box.Element.Image.Source.Description"
			, "Property.Category.Data"
			)
			, RefreshProperties(RefreshProperties.All), Browsable(false)]
        public SourceEnum SourceType
        {
            get
            {
                return item.Source;
            }
            set
            {
                // Clearing EmbeddedImageInfo before switching lets its setter see the old source,
                // so a Database or External bitmap is disposed and Value is emptied before the new
                // source takes effect.
                if (item.Source != value)
                {
                    EmbeddedImageInfo = null;
                    item.Source = value;
                    Size = Size;
                }
            }
        }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Property.Display.ImageURL"
			, "CyraVex.Designer.RDLReport.Property.Display.ImageURL.Description"
			, "Property.Category.Data"
			)
			, Browsable(false)]
        public string Value
        {
            get
            {
                return item.Value;
            }
            // Stores the new value and reloads the image for the current source. OnPaint calls
            // this with the current value to reload a missing image.
            set
            {
                if ((item.Source == SourceEnum.Database) || (item.Source == SourceEnum.External))
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
                item.Value = value;
                if (item.Value == null)
                {
                    image = null;
                }
                else
                {
                    if (item.Source == SourceEnum.Database)
                    {
                        image = GetImageFromDatabaseValue(value);
                        MimeType = GetImageReportMimeType(image);
                    }
                    else if (item.Source == SourceEnum.Embedded)
                    {
                        try
                        {
                            EmbeddedImageInfo ei = Layout.Document.GetEmbeddedImage(value);
                            image = ei.Image;
                        }
                        catch
                        {
                            image = null;
                        }
                    }
                    else if (item.Source == SourceEnum.External)
                    {
                        image = GetExternalImage(value);
                    }
                }
                Size = Size;
            }
        }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Common.Properties"
			, "CyraVex.Designer.RDLReport.ImageProperties.ImageProperties"
			, "CyraVex.Designer.RDLReport.Common.Properties"
			), MergableProperty(false)]
        public PropertiesElement DesignProperties { get; set; }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Property.Other.BookmarkLink"
			, "CyraVex.Designer.RDLReport.Property.Other.BookmarkLink.Description"
			, "Property.Category.Other"
			), Browsable(false), TypeConverter(typeof(BaseElementFieldValuesConverter))]
        public string BookmarkLink
        {
            get
            {
                return (item.Action == null) ? "" : item.Action.BookmarkLink;
            }
            set
            {
                // An empty link removes the whole Action from the item.
                if (string.IsNullOrEmpty(value))
                {
                    item.Action = null;
                }
                else
                {
                    string s = value;
                    // The localized "<Expression...>" entry opens the expression editor instead of
                    // being stored. The editor starts from the current link, or "= " when there is
                    // none.
                    if (s == CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
                    {
                        if (item.Action == null)
                        {
                            s = "";
                        }
                        else
                        {
                            s = item.Action.BookmarkLink;
                        }

                        EditExpression Editor = new EditExpression();
                        Editor.InitialValue = string.IsNullOrEmpty(s) ? "= " : s;
                        Editor.Report = Report;
                        Editor.ConstList = null;
                        Editor.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
                        if (Editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // An expression that is only "=" counts as no link. If the dialog is
                            // cancelled, s keeps the current link, or an empty string.
                            if (Editor.Value.Trim() == "=")
                            {
                                s = "";
                            }
                            else
                            {
                                s = Editor.Value;
                            }
                        }


                    }
                    // A missing Action is created with an empty first argument and the link; an
                    // existing one only gets its BookmarkLink replaced.
                    if (item.Action == null)
                    {
                        item.Action = new CyraVex.Document.Template.RDLReport.Action("", s);
                    }
                    else
                    {
                        item.Action.BookmarkLink = s;
                    }
                }
            }
        }

        [Browsable(false)]
        public bool CanBeAutoSize
        {
            get
            {
                return canBeAutoSize;
            }
            set
            {
                canBeAutoSize = value;
                // Re-assigning Sizing to itself sends it through the setter again, so an existing
                // AutoSize becomes Fit at once.
                if (!canBeAutoSize)
                {
                    Sizing = Sizing;
                }
            }
        }

        [SimpleLocalize( "CyraVex.Designer.RDLReport.Box.Element.Image.MimeType"
			, "CyraVex.Designer.RDLReport.Box.Element.Image.MimeType.Description"
			, "Property.Category.Data"
			)
			, Browsable(false)]
        public MimeTypeEn MimeType
        {
            get
            {
                return mimeType;
            }
            set
            {
                mimeType = value;
                // The enum is also written to the model as its MIME type name, so the two never
                // differ after a set.
                item.MIMEType = CyraVex.Document.Template.RDLReport.EmbeddedImage.GetMimeTypeName(value);
            }
        }

        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.RepeatWith"
            , "CyraVex.Designer.RDLReport.Property.Layout.RepeatWith.Description"
            , "Property.Category.Layout"
            )
            , TypeConverter(typeof(RepeatWithTypeConverter))
            , Browsable(false)]
        public string RepeatWith
        {
            get { return item.RepeatWith; }
            set { item.RepeatWith = value; }
        }
        #endregion
        #region Overriding Variants
        public override Unit Height
        {
            get
            {
                return item.Height;
            }
            // When an image is available and Sizing is AutoSize, the requested height is ignored.
            // It is replaced by the image height plus top and bottom padding in pixels, converted
            // back to the unit type of the requested value. For example, a 100 px image with 4 px
            // padding on each side gives 108 px.
            set
            {
                System.Drawing.Image img = image;
                // With no cached bitmap, reading EmbeddedImageInfo can load the embedded image on
                // demand.
                if ((img == null) && (EmbeddedImageInfo != null))
                {
                    img = EmbeddedImageInfo.Image;
                }
                if ((img != null) && (item.Sizing == SizingEnum.AutoSize))
                {
                    value = ReportLayout.UnitFromPixel(img.Height
                        + ReportLayout.UnitToPixel(Unit.Parse(Padding.Top))
                        + ReportLayout.UnitToPixel(Unit.Parse(Padding.Bottom)), value.Type);
                }
                base.Height = value;
            }
        }

        public override Unit Width
        {
            get
            {
                return item.Width;
            }
            // Same rule as Height, using the image width with left and right padding.
            set
            {
                System.Drawing.Image img = image;
                if ((img == null) && (EmbeddedImageInfo != null))
                {
                    img = EmbeddedImageInfo.Image;
                }
                if ((img != null) && (item.Sizing == SizingEnum.AutoSize))
                {
                    value = ReportLayout.UnitFromPixel(img.Width
                        + ReportLayout.UnitToPixel(Unit.Parse(Padding.Left))
                        + ReportLayout.UnitToPixel(Unit.Parse(Padding.Right)), value.Type);
                }
                base.Width = value;
            }
        }
        #endregion
        #region Public Methods
        public ImageElement()
            : this(new Image()) {}

        /// <summary>
        /// The element and its base share the same model instance.
        /// </summary>
        public ImageElement(Image item)
            : base(item, null)
        {
            this.item = item;
            DefaultSize = new System.Drawing.Size(20, 20);
        }

        /// <summary>
        /// The stream is marked changed only when the dialog ends with OK. The property grid is
        /// refreshed either way.
        /// </summary>
        public void EditProperties()
        {
            ImageProperties ee = new ImageProperties(this, ReportLayout, DataSetName);
            if (ee.ShowDialog() == DialogResult.OK)
            {
                ReportLayout.SetStreamChanged();
            }
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Appends this element's items after a separator when a menu is passed in, otherwise
        /// starts a new menu, then hands the menu to the base class to add its own items.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
            }
            else
            {
                menu.Items.Add(new ToolStripSeparator());
            }

            List<ReportItem> selItems = GetParentSelectedItems();
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            int l = 200;
            int h = 22;
            ToolStripMenuItem mi = null;

            mi = new ToolStripMenuItem();
            mi.Name = "miProperties";
            mi.Size = new System.Drawing.Size(l, h);
            mi.Text = CyraVex.Resources.Text.GetLocal(executingAssembly, "CyraVex.Designer.RDLReport.Common.Properties");
            // Properties and style copy need exactly one selected item; style and the paste
            // actions need at least one.
            mi.Enabled = selItems.Count == 1;
            mi.Click += new System.EventHandler(mi_CellProperties);
            mi.Image = Graphic.GetLocalIcon16(executingAssembly, "Action.Properties.ico").ToBitmap();
            menu.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Name = "miStyle";
            mi.Size = new System.Drawing.Size(l, h);
            mi.Text = CyraVex.Resources.Text.GetLocal(executingAssembly, "CyraVex.Designer.RDLReport.Common.Style");
            mi.Enabled = selItems.Count > 0;
            mi.Click += new System.EventHandler(mi_Style);
            mi.Image = Graphic.GetLocalIcon16(executingAssembly, "Design.Report.Style.ico").ToBitmap();
            menu.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Name = "miStyleCopy";
            mi.Size = new System.Drawing.Size(l, h);
            mi.Text = CyraVex.Resources.Text.GetLocal(executingAssembly, "CyraVex.Designer.RDLReport.Common.StyleCopy");
            mi.Click += new System.EventHandler(mi_StyleCopy);
            mi.Enabled = selItems.Count == 1;
            mi.Image = Graphic.GetLocalIcon16(executingAssembly, "Design.Report.CopyStyle.ico").ToBitmap();
            menu.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Name = "miFillStylePaste";
            mi.Size = new System.Drawing.Size(l, h);
            mi.Text = CyraVex.Resources.Text.GetLocal(executingAssembly, "CyraVex.Designer.RDLReport.Common.FillStylePaste");
            mi.Click += new System.EventHandler(mi_TextStylePaste);
            mi.Enabled = selItems.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(executingAssembly, "Design.Report.PasteStyle.ico").ToBitmap();
            menu.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Name = "miBorderStylePaste";
            mi.Size = new System.Drawing.Size(l, h);
            mi.Text = CyraVex.Resources.Text.GetLocal(executingAssembly, "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
            mi.Click += new System.EventHandler(mi_BorderStylePaste);
            mi.Enabled = selItems.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(executingAssembly, "Design.Report.PasteStyle.ico").ToBitmap();
            menu.Items.Add(mi);
            menu = base.GetContextMenuStrip(menu, this);
            return menu;

        }

        /// <summary>
        /// Downloads the URL with WebClient, using the default credentials for the proxy, and
        /// decodes the result as an image. Any failure returns null.
        /// </summary>
        public static System.Drawing.Image GetExternalImage(string strURL)
        {
            System.Drawing.Image img = null;
            try
            {
                WebClient client = new WebClient(); 
                client.Proxy.Credentials = CredentialCache.DefaultCredentials;
                Stream stream = client.OpenRead(strURL);
                img = System.Drawing.Image.FromStream(stream);
            }
            catch (Exception)
            {
                img = null;
            }
            return img;
        }

        public override void OnKeyUp(KeyEventArgs ke)
        {
            // Return on a selected element opens the properties dialog. The event is marked
            // handled so the base class skips it.
            if (Selected && ke.KeyCode == Keys.Return)
            {
                ke.Handled = true;
                EditProperties();
            }
            if (!ke.Handled)
            {
                base.OnKeyUp(ke);
            }
        }

        public override void OnPaint(GraphicContext context)
        {
            // With no cached bitmap, assigning Value to itself reloads it from the current source.
            // Every paint that finds no cached image tries the load again.
            if (image == null)
            {
                Value = Value;
            }

            System.Drawing.Image img = image;
            if (img != null)
            {
                try
                {
                    // Padding is converted to pixels and removed from the bounds to get the
                    // content rectangle. A negative width or height is clamped to zero.
                    int top = ReportLayout.UnitToPixel(Unit.Parse(Padding.Top));
                    int right = ReportLayout.UnitToPixel(Unit.Parse(Padding.Right));
                    int bottom = ReportLayout.UnitToPixel(Unit.Parse(Padding.Bottom));
                    int left = ReportLayout.UnitToPixel(Unit.Parse(Padding.Left));
                    System.Drawing.Rectangle br = Bounds;
                    br.Y += top;
                    br.X += left;
                    br.Width -= left + right;
                    br.Height -= top + bottom;
                    if (br.Width < 0)
                    {
                        br.Width = 0;
                    }
                    if (br.Height < 0)
                    {
                        br.Height = 0;
                    }
                    System.Drawing.RectangleF rf = context.Graphics.ClipBounds;
                    // Fit stretches the image over the content rectangle. An image with zero width
                    // or height also takes this branch, which keeps the ratios below from dividing
                    // by zero.
                    if ((item.Sizing == SizingEnum.Fit) || (img.Width == 0) || (img.Height == 0))
                    {
                        context.Graphics.ClipBounds.Intersect(br);
                        context.Graphics.DrawImage(img, br);
                    }
                    else if (item.Sizing == SizingEnum.FitProportional)
                    {
                        // Scales by the smaller of the two ratios and anchors the image at the top
                        // left. For a 200x100 rectangle and a 400x100 image the ratios are 0.5 and
                        // 1.0, so the image is drawn at 200x50.
                        float am1 = br.Width * 1.0f / img.Width;
                        float am2 = br.Height * 1.0f / img.Height;
                        float m = am1;
                        if (am2 < m)
                        {
                            m = am2;
                        }
                        System.Drawing.Rectangle br2 = new System.Drawing.Rectangle(br.Location, new System.Drawing.Size((int)(img.Width * m), (int)(img.Height * m)));
                        context.Graphics.ClipBounds.Intersect(br);
                        context.Graphics.DrawImage(img, br2);
                    }
                    else if (item.Sizing == SizingEnum.Clip)
                    {
                        // Clip draws the image at its natural size, cut to the part that falls
                        // inside the content rectangle.
                        System.Drawing.Rectangle r2 = new System.Drawing.Rectangle(br.Location, img.Size);
                        r2.Intersect(br);
                        context.Graphics.DrawImageUnscaledAndClipped(img, r2);
                    }
                    else
                    {
                        // Remaining case (AutoSize): natural size at the content origin. AutoSize
                        // has already sized the element to fit.
                        System.Drawing.Rectangle br2 = new System.Drawing.Rectangle(br.Location, img.Size);
                        context.Graphics.DrawImage(img, br2);
                    }
                    // Restores the clip saved before drawing.
                    context.Graphics.SetClip(rf);
                }
                catch
                {
                    img = null;
                }
            }
            DrawBorderAndBackground(context.Graphics, item.Style, null, BackgroundRepeatEn.NoRepeat,
                                    false, Bounds, System.Drawing.Color.DarkGray, 0, 0);
        }

        public override string ToComboString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(TypeName);
            s.Append( ": ");
            s.Append( Name);
            return s.ToString();
        }

        public override string ToString()
        {
            return TypeName;
        }

        /// <summary>
        /// Stores a pixel size in the model, keeping the unit type each dimension already has.
        /// Under AutoSize with an image, the requested size is replaced by the image size plus
        /// padding. For example, an 80x60 image with 2 px padding on every side stores 84x64.
        /// </summary>
        protected override void SetSize(System.Drawing.Size value)
        {
            System.Drawing.Image img = image;
            if ((img == null) && (EmbeddedImageInfo != null))
            {
                img = EmbeddedImageInfo.Image;
            }
            if ((img != null) && (item.Sizing == SizingEnum.AutoSize))
            {

                value.Width = img.Width + ReportLayout.UnitToPixel(Unit.Parse(Padding.Left)) + ReportLayout.UnitToPixel(Unit.Parse(Padding.Right));
                value.Height = img.Height + ReportLayout.UnitToPixel(Unit.Parse(Padding.Top)) + ReportLayout.UnitToPixel(Unit.Parse(Padding.Bottom));
            }
            item.Width = ReportLayout.UnitFromPixel(value.Width, item.Width.Type);
            item.Height = ReportLayout.UnitFromPixel(value.Height, item.Height.Type);
        }
        #endregion
        #region Private Methods
        private void mi_CellProperties(object sender, EventArgs e)
        {
            EditProperties();
        }

        public override void OnMouseDown(object sender, MouseArgs e)
        {
            // A double click opens the properties dialog and marks the event handled.
            if (e.Clicks == 2)
            {
                e.Handled = true;
                mi_CellProperties(null, null);
            }
            if (!e.Handled) base.OnMouseDown(sender, e);
        }

        #endregion

        /// <summary>
        /// Maps the decoded format to one of the four report MIME types. A null image or any other
        /// format, such as a metafile, falls back to BMP.
        /// </summary>
        public static MimeTypeEn GetImageReportMimeType(System.Drawing.Image image)
        {
            if (image != null)
            {
                System.Drawing.Imaging.ImageFormat format = image.RawFormat;
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                {
                    return MimeTypeEn.BMP;
                }
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                {
                    return MimeTypeEn.GIF;
                }
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                {
                    return MimeTypeEn.JPG;
                }
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
                {
                    return MimeTypeEn.PNG;
                }

            }
            return MimeTypeEn.BMP;
        }

        public override void Dispose()
        {
            // The base is disposed before the image cache is released.
            base.Dispose();
            if (EmbeddedImageInfo != null)
            {
                System.Drawing.Image img = EmbeddedImageInfo.Image;
            }
            // A Database or External cached bitmap is disposed, and the cache is cleared, so a
            // later paint or size change reloads it instead of using a disposed one.
            if (image != null)
            {
                if ((item.Source == SourceEnum.Database) || (item.Source == SourceEnum.External))
                {
                    image.Dispose();
                }
                // The reference is cleared for every source, so an embedded image is no longer
                // held here, although it is not disposed.
                image = null;
            }
        }
    }
}
