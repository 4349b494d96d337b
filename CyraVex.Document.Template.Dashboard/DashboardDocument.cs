/*
 * Represents an editable dashboard: page layout settings, an ordered list of items, a reference to
 * a bound data space and translatable strings, all saved to and read from one XML tree rooted at
 * DashboardTemplate. Load resolves the data space (manager cache first, otherwise built from the
 * stored description), stores it with a selection in private fields, and the shared
 * DashboardContext hands them to every item. Save and Unload use whatever Load last stored, so
 * Load must run before them. Drawing paints the items onto a MetaGraphics surface, and an image
 * cache in the context serves bitmaps to items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using CyraVex.DataSpace.Manager;
using CyraVex.Designer.Controls.Util;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Log;
using CyraVex.Objects;
using CyraVex.Resources;
using CyraVex.Rendering;
using CyraVex.Types.Util;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using CyraVex.Client;
using CyraVex.DataEngine;
using Languages = CyraVex.Resources.Text.Languages;

namespace CyraVex.Document.Template.Dashboard
{
    /// <summary>
    /// Three kinds of state live side by side: persisted layout and settings, the stored data space
    /// description, and the runtime engine data and selection, which are never written to XML.
    /// </summary>
    public class DashboardDocument : IXmlSerializable, CyraVexDocument.IDocumentSerializable, IMetaGraphicsDocument
    {
        #region Field

        /// <summary>
        /// Set only by ReadXml, which creates a new Guid when the attribute is missing; a document
        /// built without XML keeps null here.
        /// </summary>
        private string id;
        private string description;
        private bool multiLanguage;
        private Languages language;
        /// <summary>
        /// The persisted description of the bound data space, written under Data/Schema; Load
        /// rewrites its Data with the schema of the loaded engine data.
        /// </summary>
        private CyraVexDataSpace dataSpace;
        private Size size;
        private Padding margin;
        private SynchList<DashboardItem> items;
        private bool designing;
        private Color backColor;
        private bool snapEnabled;
        private bool snapDraw;
        private Size snapSize;
        /// <summary>
        /// Created once in the constructor and never replaced, so every item shares the same
        /// context and image cache for the life of the document.
        /// </summary>
        private DashboardContext context;
        /// <summary>
        /// Replaced by a new instance when ReadXml finds a non-empty Globalization element.
        /// </summary>
        private StringGlobalization globalization;
        private DocumentFactory factory;
        private CyraVexClient client;
        /// <summary>
        /// Runtime engine data set by Load and cleared by Unload; exposed to items through
        /// DashboardContext.Data.
        /// </summary>
        private CyraVex.DataEngine.DataSpace myDataSpace;
        /// <summary>
        /// Selection passed to the last Load; DashboardContext.Selection reads and writes this same
        /// field.
        /// </summary>
        private DataSelection mySelection;

        #endregion

        #region Properties

        public string Id
        {
            get { return id; }
        }

        public DocumentFactory Factory
        {
            get { return factory; }
        }

        public string Title
        {
            // Kept in Globalization under a fixed key rather than in a field, so the value read
            // back depends on the language settings applied there.
            get { return Globalization.GetString("DashboardDocument", "Globalization.Document.Title"); }
            set { Globalization.SetString("DashboardDocument", "Globalization.Document.Title", value); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool MultiLanguage
        {
            get { return multiLanguage; }
            set 
            { 
                multiLanguage = value;
                // Pushes the new flag to the document's and to every item's Globalization, then
                // invalidates the items.
                ApplyLanguage();
            }
        }

        public Languages Language
        {
            get { return language; }
            set 
            { 
                language = value;
                ApplyLanguage();
            }
        }

        public CyraVexDataSpace DataSpace
        {
            get { return dataSpace; }
            set { dataSpace = value; }
        }

        public Size Size
        {
            get { return size; }
            set
            {
                // An empty Size (0 by 0) is ignored and the old size kept; a partly zero size such
                // as 0 by 5 is accepted. ReadXml writes the field directly and skips this check.
                if (!value.IsEmpty)
                {
                    size = value;
                }
            }
        }

        public Padding Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        /// <summary>
        /// No setter; the list created in the constructor carries the OnItemAdded subscription,
        /// which gives each new item the context and language.
        /// </summary>
        public SynchList<DashboardItem> Items
        {
            get { return items; }
        }

        public bool Designing
        {
            get { return designing; }
            set { designing = value; }
        }

        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Определяет разрешено ли выравнивание по сетке.
        /// </summary>
        public bool SnapEnabled
        {
            get { return snapEnabled; }
            set { snapEnabled = value; }
        }

        /// <summary>
        /// Определяет линии сетки.
        /// </summary>
        public bool SnapDraw
        {
            get { return snapDraw; }
            set { snapDraw = value; }
        }

        /// <summary>
        /// Определяет размер ячейки.
        /// </summary>
        public Size SnapSize
        {
            get { return snapSize; }
            set { snapSize = value; }
        }

        public DashboardContext Context
        {
            get { return context; }
        }

        public StringGlobalization Globalization
        {
            get { return globalization; }
            set { globalization = value; }
        }

        #endregion
   
        #region Constructor

        /// <summary>
        /// Uses DefaultDocumentFactory to turn Type attributes into item instances.
        /// </summary>
        public DashboardDocument(CyraVexClient client)
            : this(client, new DefaultDocumentFactory(), null)
        {
        }

        public DashboardDocument(CyraVexClient client, DocumentFactory factory)
            : this(client, factory, null)
        {
        }

        /// <summary>
        /// When xml is given, the defaults below are set first and ReadXml then overwrites whatever
        /// the XML supplies.
        /// </summary>
        public DashboardDocument(CyraVexClient client, DocumentFactory factory, XmlReader xml)
        {
            this.client = client;
            this.factory = factory;
            this.globalization = new StringGlobalization();
            // Receives this document, so the context sees the client and the loaded data through
            // the document's private fields.
            this.context = new DashboardDocument.DashboardContext(this);
            this.multiLanguage = false;
            this.language = Text.CurrentLanguage;
            this.size = new Size(1200, 900);
            this.margin = new Padding(10, 10, 10, 10);
            this.items = new SynchList<DashboardItem>();
            // Subscribes before ReadXml runs, so items parsed from XML also get the context and
            // language. ReadXml sets the language fields before it reads items, so those items
            // receive the language values from the XML.
            this.items.OnItemAdded += new SynchList<DashboardItem>.ItemAdded(Items_OnItemAdded);
            this.backColor = Color.FromArgb(246, 246, 246);
            this.snapEnabled = true;
            this.snapDraw = true;
            this.snapSize = new Size(10, 10);
            // Defaults to true here, but ReadXml falls back to false when the Designing attribute
            // is missing.
            this.designing = true;
            if (xml != null)
            {
                ReadXml(xml);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Runs for each item added to Items: it attaches the shared context, copies the document's
        /// language mode and language, and invalidates the item so it redraws with them.
        /// </summary>
        private void Items_OnItemAdded(int index, DashboardItem item)
        {
            item.Context = context;
            item.Globalization.Multi = multiLanguage;
            item.Globalization.Language = language;
            item.Invalidate();
        }
 
        #region Load

        /// <summary>
        /// None skips loading the engine data, Form loads through a progress dialog, and Silent
        /// loads through DataSpaceLoader, which returns the error list.
        /// </summary>
        public enum LoadType
        {
            None, Form, Silent
        }

        /// <summary>
        /// Defaults to the current UI language and silent loading; all the Load overloads end in
        /// the four-argument version.
        /// </summary>
        public List<OperationErrorArgs> Load()
        {
            return Load(Text.CurrentLanguage, LoadType.Silent);
        }

        public List<OperationErrorArgs> Load(LoadType type)
        {
            return Load(Text.CurrentLanguage, type);
        }

        public List<OperationErrorArgs> Load(LoadType type, DataSelection selection)
        {
            return Load(Text.CurrentLanguage, type, selection);
        }

        public List<OperationErrorArgs> Load(Languages language)
        {
            return Load(language, LoadType.Silent);
        }

        public List<OperationErrorArgs> Load(Languages language, LoadType type)
        {
            // Passes a clone of the stored selection, or null when there is no data space or no
            // selection.
            return Load(language, type, 
                (dataSpace != null && dataSpace.Selection != null) ? (DataSelection)dataSpace.Selection.Clone() : null);
        }

        /// <summary>
        /// Resolves engine data from the stored data space: first from the DataSpaceManager cache
        /// keyed by IdStr, otherwise by building it from the stored Type and Data. With no stored
        /// data space the data stays null, so loading is skipped and only the item pass runs.
        /// </summary>
        public List<OperationErrorArgs> Load(Languages language, LoadType type, DataSelection selection)
        {
            CyraVex.DataEngine.DataSpace data = null;
            if (dataSpace != null)
            {
                DataSpaceManager manager = (DataSpaceManager)client.GetBusinessObject(typeof(DataSpaceManager));
                Logger.Debug("DataSpaceManager created.");

                data = manager.Cache.Get(client, dataSpace.IdStr);
                if (data != null)
                {
                    Logger.Debug("DataSpace recieved from cache.");
                }
                else
                {
                    // Built from the document's own stored schema; filling it with data is left to
                    // the loader step in the final Load.
                    data = CyraVex.DataSpace.Manager.DataSpaceManager.CreateDataSpace(dataSpace.Type, dataSpace.Data, false);
                    Logger.Debug("DataSpace recieved from document.");
                }
            }
            return Load(data, language, type, selection);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace data, Languages language, LoadType type)
        {
            return Load(data, language, type,
                (dataSpace != null && dataSpace.Selection != null) ? (DataSelection)dataSpace.Selection.Clone() : null);
        }

        /// <summary>
        /// Stores the data and selection, loads the data unless it is already loaded or type is
        /// None, and writes the resulting schema back to the stored data space. It then narrows
        /// item editability and invalidates every item. Returns null when there are no errors to
        /// report (also after a Form load), otherwise the loader's list or a list holding the
        /// caught exception.
        /// </summary>
        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace data, Languages language, LoadType type, DataSelection selection) 
        {
            // Stored even when null, so the context reports no data after a Load without a data
            // space.
            this.myDataSpace = data;
            this.mySelection = selection;
            List<OperationErrorArgs> progressType = null;

            if (myDataSpace != null)
            {
                try
                {
                    if (client != null)
                    {
                       // DataSpaceOperation.CheckLoaded lets data taken from the cache skip a
                       // second load.
                       if (type != LoadType.None &&
                           !DataSpaceOperation.CheckLoaded(myDataSpace))
                       {
                           switch (type)
                           {
                               case LoadType.Form:
                                   ProgressForm progress = new ProgressForm(client);
                                   Logger.Debug("ProgressForm created.");

                                   progress.ShowLoadDialog(myDataSpace, mySelection, language);
                                   break;

                               case LoadType.Silent:
                                   DataSpaceLoader loader = new DataSpaceLoader(client);
                                   Logger.Debug("DataSpaceLoader created.");

                                   progressType = loader.Load(myDataSpace, mySelection, language);
                                   break;
                           }
                           Logger.Debug("DataSpace loaded.");
                       }
                       Logger.Debug("DataSpace assigned.");
                       // Runs whenever a client is present, even with LoadType.None, so the stored
                       // schema always follows the engine data.
                       dataSpace.Data = DataSpaceOperation.GetDataSpaceSchema(myDataSpace);
                       Logger.Debug("DataSpace schema updated.");
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged, turned into a LoadError entry and not rethrown; the
                    // item pass below still runs.
                    Logger.Fatal(ex);
                    if (progressType == null) progressType = new List<OperationErrorArgs>();
                    progressType.Add(new OperationErrorArgs(OperationErrorArgs.ErrorType.LoadError, ex.Message, ex.StackTrace));
                }
            }

            // Editability can only be narrowed: each flag is ANDed with the item's EditableFlag
            // check against the data. A column with Editable true and a false flag becomes false,
            // and a later Load cannot switch it back on.
            foreach (DashboardItem item in items)
            {
                if (item is StatusItem)
                {
                    StatusItem statusItem = (StatusItem)item;
                    statusItem.Editable = statusItem.Editable && statusItem.EditableFlag();
                }
                if (item is TableItem)
                {
                    TableItem tableItem = (TableItem)item;
                    if (tableItem.Columns != null)
                    {
                        for (int i = 0; i < tableItem.Columns.Length; i++)
                        {
                            // Pairs Columns[i] with Value.Columns[i] by index, so Value.Columns
                            // must hold at least as many entries as Columns.
                            tableItem.Columns[i].Editable = tableItem.Columns[i].Editable && tableItem.EditableFlag(tableItem.Value.Columns[i]);
                        }
                    }
                }
            }

            // A separate pass after all editability flags are settled, so each item redraws with
            // its final state.
            foreach (DashboardItem item in items)
            {
                item.Invalidate();
            }
            Logger.Debug("Loading completed.");
            return progressType;
        }

        /// <summary>
        /// Hands the engine data back to the manager cache, where a later Load with the same IdStr
        /// picks it up, then drops the runtime data and selection. Cache errors are only logged,
        /// and with no client nothing is released.
        /// </summary>
        public void Unload()
        {
            if (client != null)
            {
                try
                {
                    ((DataSpaceManager)client.GetBusinessObject(
                        typeof(DataSpaceManager))).Cache.Set(myDataSpace);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                myDataSpace = null;
                mySelection = null;
            }
        }

        #endregion

        #region Save

        public List<OperationErrorArgs> Save()
        {
            return Save(Text.CurrentLanguage);
        }

        public List<OperationErrorArgs> Save(Languages language)
        {
            return Save(language, false);
        }

        /// <summary>
        /// Saves the engine data stored by the last Load, so it needs a prior Load. With form set,
        /// a progress dialog runs and null is returned; otherwise the saver's error list is
        /// returned. Exceptions become an OperationError entry.
        /// </summary>
        public List<OperationErrorArgs> Save(Languages language, bool form)
        {
            List<OperationErrorArgs> progressType = null;
            if (client != null)
            {
                try
                {
                    if (form)
                    {
                        ProgressForm progress = new ProgressForm(client);
                        Logger.Debug("ProgressForm got.");

                        progress.ShowSaveDialog(myDataSpace, language);
                        Logger.Debug("DataSpace saved.");
                    }
                    else
                    {
                        DataSpaceSaver saver = new DataSpaceSaver(client);
                        Logger.Debug("DataSpaceSaver got.");

                        progressType = saver.Save(myDataSpace, language);
                        Logger.Debug("DataSpace saved.");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    if (progressType == null) progressType = new List<OperationErrorArgs>();
                    progressType.Add(new OperationErrorArgs(OperationErrorArgs.ErrorType.OperationError, ex.Message, ex.StackTrace));
                }
            }
            return progressType;
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Walks every public object reachable from the document and reloads the id, name, parent
        /// and preview fields of each data space, image and panel reference from the server.
        /// </summary>
        public void Refresh()
        {
            RefreshByReflect(this);
        }

        /// <summary>
        /// Enumerables are walked element by element. For a class instance each public property
        /// counts only if its type is an array, a generic type, or a writable class. The Items list
        /// (generic) and writable class properties such as DataSpace and Globalization are
        /// followed, while read-only Context and Factory and value types like Size are not. A
        /// string is enumerable, so it is walked as characters, which are not classes and do
        /// nothing.
        /// </summary>
        private void RefreshByReflect(object o)
        {
            if (o != null)
            {
                Type t = o.GetType();
                if (o is IEnumerable)
                {
                    foreach (object i in (IEnumerable)o)
                    {
                        RefreshByReflect(i);
                    }
                }
                else if (t.IsClass)
                {
                    PropertyInfo[] pi = t.GetProperties();
                    if (pi != null)
                    {
                        for(int i = 0; i < pi.Length; i++)
                        {
                            if (pi[i].PropertyType.IsArray ||
                                pi[i].PropertyType.IsGenericType ||
                                (pi[i].PropertyType.IsClass && pi[i].CanWrite))
                            {
                                // Checked inside the property loop, so the server lookup for such
                                // an object runs once per qualifying property, and never if it has
                                // none.
                                if (o is CyraVexDataSpace)
                                {
                                    if (client != null)
                                    {
                                        try
                                        {
                                            CyraVexDataSpace d = (CyraVexDataSpace)o;
                                            CyraVexDocument document = CyraVexDocument.GetDocument(client.Connection, d.IdStr, false, true, false);
                                            if (document != null)
                                            {
                                                d.Id = document.Id;
                                                d.IdStr = document.IdStr;
                                                d.Name = document.Name;
                                                d.ParentId = document.ParentId;
                                                d.Data = document.Content;
                                            }
                                            else
                                            {
                                                // When the server has no matching document, the
                                                // property being visited on this object is set to
                                                // null.
                                                pi[i].SetValue(o, null, null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Warning(ex);
                                        }
                                    }
                                }
                                else if (o is CyraVexImage)
                                {
                                    if (client != null)
                                    {
                                        try
                                        {
                                            CyraVexImage a = (CyraVexImage)o;
                                            CyraVexDocument document = CyraVexDocument.GetDocument(client.Connection, a.IdStr, true, true, false);
                                            if (document != null)
                                            {
                                                a.Id = document.Id;
                                                a.IdStr = document.IdStr;
                                                a.Name = document.Name;
                                                a.ParentId = document.ParentId;
                                                a.Thumbnail = document.Thumbnail;
                                                // The pixel size is read by decoding the full
                                                // content; with no content it is Size.Empty.
                                                a.Size = document.Content != null ? Image.FromStream(new MemoryStream(document.Content)).Size : Size.Empty;
                                            }
                                            else
                                            {
                                                pi[i].SetValue(o, null, null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Warning(ex);
                                        }
                                    }
                                }
                                else if (o is CyraVexPanel)
                                {
                                    if (client != null)
                                    {
                                        try
                                        {
                                            CyraVexPanel p = (CyraVexPanel)o;
                                            CyraVexDocument document = CyraVexDocument.GetDocument(client.Connection, p.IdStr, true, false, false);
                                            if (document != null)
                                            {
                                                p.Id = document.Id;
                                                p.IdStr = document.IdStr;
                                                p.Name = document.Name;
                                                p.ParentId = document.ParentId;
                                                p.Thumbnail = document.Thumbnail;
                                            }
                                            else
                                            {
                                                pi[i].SetValue(o, null, null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Warning(ex);
                                        }
                                    }
                                }
                                else
                                {
                                    RefreshByReflect(pi[i].GetValue(o, null));
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies the document's language mode and language into its own Globalization and each
        /// item's, and invalidates the items so visible text is redrawn.
        /// </summary>
        private void ApplyLanguage()
        {
            Globalization.Multi = MultiLanguage;
            Globalization.Language = language;

            foreach (DashboardItem item in items)
            {
                item.Globalization.Multi = multiLanguage;
                item.Globalization.Language = language;
                item.Invalidate();
            }
        }

        /// <summary>
        /// Multiplies the page size, the margins and every item by the factors and truncates each
        /// product to an integer. With width 1200 and x 0.5 the width becomes 600; a left margin of
        /// 10 with x 0.33 becomes 3. If both scaled sizes come out 0, the Size setter keeps the old
        /// size.
        /// </summary>
        public void Scale(float x, float y) 
        {
            Size = new Size((int)(Size.Width * x), (int)(Size.Height * y));
            Margin = new Padding((int)(Margin.Left * x), (int)(Margin.Top * y), (int)(Margin.Right * x), (int)(Margin.Bottom * y));
            foreach(DashboardItem item in Items) 
            {
                item.Scale(x, y);
                item.Invalidate();
            }
        }

        #region XmlSerializable

        /// <summary>
        /// No schema is supplied, which is the value IXmlSerializable expects here.
        /// </summary>
        public XmlSchema GetSchema() 
        {
            return null;
        }

        /// <summary>
        /// Expects DashboardTemplate with attributes, then Data holding Schema and an optional
        /// Globalization, then Layout with attributes and the Items list. Reading is forward-only,
        /// so the elements must come in this order.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            Logger.Debug("Parsing document...");
            XmlUtil.ReadTo(reader, "DashboardTemplate");

            this.id = reader.GetAttribute("Id");
            if (id == null)
            {
                id = Guid.NewGuid().ToString();
            }
            this.multiLanguage = XmlUtil.ToBool(reader.GetAttribute("MultiLanguage"), false);
            this.designing = XmlUtil.ToBool(reader.GetAttribute("Designing"), false);
            this.language = (Languages)XmlUtil.ToInt32(reader.GetAttribute("Language"), (int)Text.CurrentLanguage);

            // Data
            XmlUtil.ReadTo(reader, "Data");
            XmlUtil.ReadTo(reader, "Schema");
            
            // An empty Schema element leaves the current dataSpace unchanged rather than clearing
            // it.
            if (!reader.IsEmptyElement)
            {
                dataSpace = new CyraVexDataSpace(reader);
            }
            XmlUtil.ReadTo(reader, "Globalization", "Layout");
            // The name is checked because the reader may have stopped at Layout when there is no
            // Globalization element.
            if (reader.Name == "Globalization" && !reader.IsEmptyElement)
            {
                this.globalization = new StringGlobalization(reader);
            }
            
            // Layout
            XmlUtil.ReadTo(reader, "Layout");
            // Margin and Size get no fallback value in these calls, unlike the attributes below,
            // which fall back to the constructor defaults.
            this.margin = XmlUtil.ToPadding(reader.GetAttribute("Margin"));
            this.size = XmlUtil.ToSize(reader.GetAttribute("Size"));
            this.backColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.FromArgb(246, 246, 246));
            this.snapEnabled = XmlUtil.ToBool(reader.GetAttribute("SnapEnabled"), true);
            this.snapDraw = XmlUtil.ToBool(reader.GetAttribute("SnapDraw"), true);
            this.snapSize = XmlUtil.ToSize(reader.GetAttribute("SnapSize"), new Size(10, 10));

            // Items
            XmlUtil.ReadTo(reader, "Items");
            if (!reader.IsEmptyElement)
            {
                // Reads nodes until the depth returns to that of Items, so only its descendants
                // are looked at.
                int depth = reader.Depth;
                while (XmlUtil.Read(reader) && reader.Depth > depth)
                {
                    if (reader.Name == "Item" && reader.NodeType == XmlNodeType.Element)
                    {
                        DashboardItem item = ToItem(reader);
                        if (item != null)
                        {
                            // Items are appended to the existing list, so reading into a document
                            // that already has items keeps the old ones. Each Add fires
                            // Items_OnItemAdded.
                            items.Add(item);
                            Logger.Debug("Item " + item.Tag + " parsed.");
                        }
                    }
                }
            }
            Logger.Debug("Parsing completed...");
        }

        /// <summary>
        /// Writes the tree ReadXml expects. Globalization sits inside Data after Schema, and Items
        /// is written inside Layout, which ReadXml still finds because it searches forward by name.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DashboardTemplate");
            
            // Id
            writer.WriteAttributeString("Id", id ?? Guid.NewGuid().ToString());
            writer.WriteAttributeString("MultiLanguage", XmlUtil.ToString(multiLanguage));
            writer.WriteAttributeString("Designing", XmlUtil.ToString(designing));
            writer.WriteAttributeString("Language", XmlUtil.ToString((int)language));

            // Data
            writer.WriteStartElement("Data");

                // Schema
                writer.WriteStartElement("Schema");
                if (dataSpace != null)
                {
                    dataSpace.ToXml(writer);
                }
                writer.WriteEndElement();

                // Globalization
                writer.WriteStartElement("Globalization");
                if (globalization != null)
                {
                    globalization.WriteXml(writer);
                }
                writer.WriteEndElement();

            // Closes Data.
            writer.WriteEndElement();
            
            // Layout
            writer.WriteStartElement("Layout");
            writer.WriteAttributeString("Margin", XmlUtil.ToString(margin));
            writer.WriteAttributeString("Size", XmlUtil.ToString(size));
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(backColor));
            writer.WriteAttributeString("SnapEnabled", XmlUtil.ToString(snapEnabled));
            writer.WriteAttributeString("SnapDraw", XmlUtil.ToString(snapDraw));
            writer.WriteAttributeString("SnapSize", XmlUtil.ToString(snapSize));

            // Items
            writer.WriteStartElement("Items");
                foreach (DashboardItem item in Items)
                {
                    ToXml(writer, item);
                }
            writer.WriteEndElement();
            
            // Closes Layout.
            writer.WriteEndElement();
            // Closes DashboardTemplate.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds one item from an Item element by asking the factory for the class named in its
        /// Type attribute and letting that item read the rest. A reader that has not started is
        /// first advanced to its first node, so a fresh reader over a single item's XML works.
        /// Unknown types and other nodes give null, which ReadXml skips.
        /// </summary>
        public DashboardItem ToItem(XmlReader xml)
        {
            if (xml.ReadState == ReadState.Initial)
            {
                xml.Read();
            }

            if (xml.Name == "Item" && xml.NodeType == XmlNodeType.Element)
            {
                DashboardItem item = factory.GetItem(xml.GetAttribute("Type"));
                if (item != null)
                {
                    item.ReadXml(xml);
                    return item;
                }
            }
            return null;
        }

        public void ToXml(XmlWriter xml, DashboardItem item)
        {
            xml.WriteStartElement("Item");
            
            // The Tag written here is the key ToItem later hands to factory.GetItem, so it must be
            // a key the factory accepts for a round trip to work.
            xml.WriteAttributeString("Type", item.Tag);
            item.WriteXml(xml);
            
            xml.WriteEndElement();
        }

        #endregion

        #region CyraVexDocument

        /// <summary>
        /// The description comes from the stored document's parameters, not from the XML. Content
        /// is parsed with whitespace skipped and with no XmlResolver, so external references in the
        /// content are not resolved.
        /// </summary>
        public void Open(CyraVexDocument document)
        {
            this.Description = document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.Description];
            
            XmlTextReader xml = new XmlTextReader(
                new MemoryStream(document.Content));
            
            xml.WhitespaceHandling = WhitespaceHandling.None;
            xml.XmlResolver = null;
            ReadXml(xml);
            xml.Close();
        }

        /// <summary>
        /// Fills the stored document: it sets the type and the description parameter, serializes
        /// the whole tree as indented UTF-8 into Content, then rebuilds the relation metadata.
        /// </summary>
        public void Save(CyraVexDocument document)
        {
            document.Type = CyraVexDocument.DocumentType.Dashboard;
            document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.Description] = Description;
            
            // Content
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(stream, Encoding.UTF8);
            xml.Formatting = Formatting.Indented;
            
            WriteXml(xml);
            xml.Flush();
            xml.Close();
            
            // Taken after the writer is closed; MemoryStream.ToArray still returns the bytes after
            // the stream is closed.
            document.Content = stream.ToArray();
            
            // MetaData
            document.MetaData = new CyraVexDocument.DocumentMetaData();
            Save(document.MetaData);
        }

        #region MetaData

        private void Save(CyraVexDocument.DocumentMetaData metaData)
        {
            SaveByReflect(metaData, this);
        }

        /// <summary>
        /// Uses the same walk and property filter as RefreshByReflect and records a relation for
        /// each data space, image and panel reached. The check sits inside the property loop, so
        /// the relation call runs once per qualifying property of such an object.
        /// </summary>
        private void SaveByReflect(CyraVexDocument.DocumentMetaData metaData, object o)
        {
            if (o != null)
            {
                if (o is IEnumerable)
                {
                    foreach (object i in (IEnumerable)o)
                    {
                        SaveByReflect(metaData, i);
                    }
                }
                else
                {
                    Type t = o.GetType();
                    if (t.IsClass)
                    {
                        PropertyInfo[] pi = t.GetProperties();
                        if (pi != null)
                        {
                            for (int i = 0; i < pi.Length; i++)
                            {
                                if (pi[i].PropertyType.IsArray ||
                                    pi[i].PropertyType.IsGenericType ||
                                    (pi[i].PropertyType.IsClass && pi[i].CanWrite))
                                {
                                    if (o is CyraVexDataSpace)
                                    {
                                        Save(metaData, (CyraVexDataSpace)o);
                                    }
                                    else if (o is CyraVexImage)
                                    {
                                        Save(metaData, (CyraVexImage)o);
                                    }
                                    else if (o is CyraVexPanel)
                                    {
                                        Save(metaData, (CyraVexPanel)o);
                                    }
                                    else
                                    {
                                        SaveByReflect(metaData, pi[i].GetValue(o, null));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The bound data space is recorded as the Origin relation; images and panels below are
        /// recorded as Inclusion. References with an empty IdStr add nothing.
        /// </summary>
        private void Save(CyraVexDocument.DocumentMetaData metaData, CyraVexDataSpace dataSpace)
        {
            if (dataSpace != null && !string.IsNullOrEmpty(dataSpace.IdStr))
            {
                metaData.AddDocumentRelation(dataSpace.IdStr, CyraVexDocument.DocumentMetaData.DocumentRelationType.Origin);
            }
        }

        private void Save(CyraVexDocument.DocumentMetaData metaData, CyraVexImage image)
        {
            if (image != null && !string.IsNullOrEmpty(image.IdStr))
            {
                metaData.AddDocumentRelation(image.IdStr, CyraVexDocument.DocumentMetaData.DocumentRelationType.Inclusion);
            }
        }

        private void Save(CyraVexDocument.DocumentMetaData metaData, CyraVexPanel panel)
        {
            if (panel != null && !string.IsNullOrEmpty(panel.IdStr))
            {
                metaData.AddDocumentRelation(panel.IdStr, CyraVexDocument.DocumentMetaData.DocumentRelationType.Inclusion);
            }
        }

        #endregion

        #endregion

        #region MetaGraphicsDocument

        /// <summary>
        /// The page size, converted to SizeF, is the drawing extent reported to the metagraphics
        /// host.
        /// </summary>
        SizeF IMetaGraphicsDocument.GetSize()
        {
            return Size;
        }

        void IMetaGraphicsDocument.Draw(MetaGraphicsContext context)
        {
            if (context != null)
            {
                Draw(context.Graphics, context.Rectangle);
            }
        }

        /// <summary>
        /// Wraps the GDI+ Graphics so both entry points share the MetaGraphics drawing path.
        /// </summary>
        public void Draw(Graphics g, RectangleF r)
        {
            Draw(new WindowsGraphics(g), r);
        }

        /// <summary>
        /// Draws each item whose bounds touch r, then a license watermark over the whole area.
        /// Nothing is drawn when g is null or r is empty.
        /// </summary>
        public virtual void Draw(MetaGraphics g, RectangleF r)
        {
            if (g != null && !r.IsEmpty)
            {
                // Walks from the last item to the first, so the item at index 0 is painted last
                // and ends up on top.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    DashboardItem item = Items[i];
                    if (item != null)
                    {
                        RectangleF bounds = new RectangleF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                        if (r.IntersectsWith(bounds) == true)
                        {
                            // Border width counts only when a border style is set.
                            int bw = item.BorderStyle != Enums.Web.BorderStyle.NotSet ? item.BorderWidth : 0;
                            // The clip is inset by half the border width on each side so item
                            // content does not paint under its border. Bounds 0,0,100,50 with
                            // width 4 give a clip of 2,2,96,46; with no border style the clip is
                            // the full bounds. The clip is then cut down to the requested area.
                            RectangleF rr = new RectangleF(bounds.X + bw * 0.5f, bounds.Y + bw * 0.5f, bounds.Width - bw, bounds.Height - bw);
                            rr.Intersect(r);
                            g.SetClip(rr);

                            Rectangle brr = Rectangle.Truncate(bounds);
                            item.Draw(g, brr);

                            // The clip is removed before the border is drawn, so the border is not
                            // cut off by the inset.
                            g.ResetClip();

                            // Odd widths shift the border by half a pixel: width 1 gives 0.5,
                            // width 2 gives 0. The original width is used here even when the style
                            // is NotSet.
                            float offset = 0.5f * (item.BorderWidth % 2);
                            GraphicsLibrary.DrawStyle(g, new RectangleF(brr.X + offset, brr.Y + offset, bounds.Width, bounds.Height), Color.Empty, null, item.BorderColor, item.BorderStyle, item.BorderWidth);
                            item.Invalidate();
                        }
                    }
                }

                if (client != null && client.Connection != null && client.Connection.ConfigurationInfo != null && client.Connection.ConfigurationInfo.License != null)
                {
                    // Drawn after all items and clipped to the requested area, so the watermark
                    // lies over the content.
                    g.SetClip(r);
                    GraphicsLibrary.DrawWatermark(g, r, client.Connection.ConfigurationInfo.License.Watermark);
                    g.ResetClip();
                }
            }
        }

        #endregion

        #endregion

        #region Inner

        /// <summary>
        /// A live view on the owning document rather than a copy: Client, Data and Selection read
        /// the document's fields at call time, and setting Selection changes the selection the
        /// document holds.
        /// </summary>
        public class DashboardContext
        {
            private ImageBuffer imageBuffer;
            private DashboardDocument document;

            public CyraVexClient Client
            {
                get { return document.client; }
            }

            public DashboardDocument Document
            {
                get { return document; }
            }

            public CyraVex.DataEngine.DataSpace Data
            {
                get { return document.myDataSpace; }
            }

            public DataSelection Selection
            {
                get { return document.mySelection; }
                set { document.mySelection = value; }
            }

            public ImageBuffer ImageBuffer
            {
                get { return imageBuffer; }
            }

            public DashboardContext(DashboardDocument document)
            {
                this.document = document;
                this.imageBuffer = new ImageBuffer(document);
            }
        }

        /// <summary>
        /// Caches bitmaps for the items of one document: server image documents by id and by folder
        /// plus name, and downloaded images by URL. Nothing in this class removes entries, so
        /// cached bitmaps live as long as the context.
        /// </summary>
        public class ImageBuffer
        {
            private DashboardDocument layout;
            private DocumentBuffer document = new DocumentBuffer();
            private WebBuffer web = new WebBuffer();

            public ImageBuffer(DashboardDocument layout)
            {
                this.layout = layout;
            }

            /// <summary>
            /// Serves a bitmap for an image reference, from the cache by Id or else by fetching the
            /// document by IdStr and caching it. Fetch errors are logged and give null.
            /// </summary>
            public Bitmap this[CyraVexImage image]
            {
                get
                {
                    if (image != null)
                    {
                        Bitmap img = document.Get(image.Id);
                        if (img != null)
                        {
                            return img;
                        }

                        try
                        {
                            if (layout.client != null && image != null)
                            {
                                Logger.Debug("Loading image document...");
                                CyraVexDocument doc = CyraVexDocument.GetDocument(layout.client.Connection, image.IdStr, false, true, false);
                                Logger.Debug("Loading image document completed.");

                                return Add(doc);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Warning(ex);
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Static items use the image reference above. Dynamic items format a file name from
            /// their arguments and look it up in the folder: first in the cache by folder Id and
            /// name, then on the server, where the first result that decodes as an image wins.
            /// External items format a URL and use the URL cache before downloading.
            /// </summary>
            public Bitmap this[ImageItem item]
            {
                get
                {
                    if (item != null)
                    {
                        switch (item.Type)
                        {
                            case Dashboard.Enums.Item.ImageType.Static:
                                return this[item.Image];
                            case Dashboard.Enums.Item.ImageType.Dynamic:
                                if (item.Folder != null)
                                {
                                    string file = Get(item, item.File);
                                    if (!string.IsNullOrEmpty(file))
                                    {
                                        // Matches only when the folder's Id equals the ParentId
                                        // under which DocumentBuffer.Add stored the image.
                                        Bitmap img = document.Get(item.Folder.Id, file);
                                        if (img != null)
                                        {
                                            return img;
                                        }
                                        if (layout.client != null)
                                        {
                                            Logger.Debug("Loading document by name...");
                                            var docs = CyraVexDocument.GetDocuments(layout.client.Connection, item.Folder.IdStr, file, false);
                                            Logger.Debug("Loading document by name completed.");

                                            if (docs != null)
                                            {
                                                foreach (CyraVexDocument doc in docs)
                                                {
                                                    img = Add(doc);
                                                    if (img != null)
                                                    {
                                                        return img;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case Enums.Item.ImageType.External:
                                if (!string.IsNullOrEmpty(item.Url))
                                {
                                    string url = Get(item, item.Url);
                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        Bitmap img = web.Get(url);
                                        if (img != null)
                                        {
                                            return img;
                                        }
                                        Logger.Debug("Loading image by link...");
                                        img = Load(url);
                                        Logger.Debug("Loading image by link completed.");
                                        // Cached under the formatted URL, so later lookups with
                                        // the same arguments skip the download.
                                        web.Add(url, img);
                                        return img;
                                    }
                                }
                                break;
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Fills placeholders in a file name or URL with values read from the loaded data. Slot
            /// 0 is left empty, so the first argument is {1}: with "report_{1}.png" and one
            /// argument whose value is North the result is report_North.png, and {0} expands to
            /// nothing. With no Args the text is returned unchanged, braces included; without a
            /// context or with empty text the result is null.
            /// </summary>
            private string Get(ImageItem item, string s)
            {
                if (layout.context != null && !string.IsNullOrEmpty(s) && !string.IsNullOrEmpty(s))
                {
                    object[] fileArgs = null;
                    if (item.Args != null)
                    {
                        fileArgs = new object[item.Args.Length + 1];
                        fileArgs[0] = string.Empty;
                        for (int i = 0; i < item.Args.Length; i++)
                        {
                            fileArgs[i + 1] = DataSpaceOperation.GetValueString(layout.context.Data, item.Args[i]);
                        }
                    }
                    if (fileArgs != null)
                    {
                        return string.Format(s, fileArgs);
                    }
                    else
                    {
                        return s;
                    }
                }
                return null;
            }

            private Bitmap Load(string url)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    // The request sends the current process credentials and goes through the
                    // system proxy, which gets the same credentials.
                    System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                    req.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    req.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                    if (req.Proxy != null)
                    {
                        req.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    }
                    using (System.Net.WebResponse resp = req.GetResponse())
                    {
                        using (Stream stream = resp.GetResponseStream())
                        {
                            // The whole response is copied into a MemoryStream that stays open,
                            // because a GDI+ image needs its source stream for its whole lifetime,
                            // and the response stream closes when the using blocks end.
                            MemoryStream buffer = new MemoryStream();
                            stream.CopyTo(buffer);
                            buffer.Position = 0;
                            return (Bitmap)Image.FromStream(buffer);
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Accepts only Image documents, loads their content on demand, decodes it and caches
            /// the bitmap under both the document id and the parent-and-name key. Other document
            /// types and missing content give null.
            /// </summary>
            private Bitmap Add(CyraVexDocument document)
            {
                if (document != null)
                {
                    if (document.Type != CyraVexDocument.DocumentType.Image)
                        return null;

                    if (!document.HasLoadedContent())
                    {
                        Logger.Debug("Loading image content...");
                        document.LoadContent();
                        Logger.Debug("Loading image content completed.");
                    }

                    if (document.Content != null)
                    {
                        // The MemoryStream is left open for the same reason as in Load: the bitmap
                        // keeps reading from it.
                        Bitmap img = (Bitmap)Image.FromStream(new MemoryStream(document.Content));
                        if (img != null)
                        {
                            this.document.Add(document, img);
                            return img;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Two indexes over the same bitmaps: by document id for static images and by parent id
        /// plus name for folder lookups. Adding a document again with the same keys replaces the
        /// earlier bitmap.
        /// </summary>
        internal class DocumentBuffer
        {
            private Dictionary<int, Bitmap> byId = new Dictionary<int, Bitmap>();
            private Dictionary<KeyValuePair<int, string>, Bitmap> byName = new Dictionary<KeyValuePair<int, string>, Bitmap>();

            public Bitmap Get(int id)
            {
                Bitmap bitmap;
                if (byId.TryGetValue(id, out bitmap))
                {
                    return bitmap;
                }
                return null;
            }

            public Bitmap Get(int parentId, string name)
            {
                Bitmap bitmap;
                if (byName.TryGetValue(new KeyValuePair<int, string>(parentId, name), out bitmap))
                {
                    return bitmap;
                }
                return null;
            }

            public void Add(CyraVexDocument document, Bitmap b)
            {
                byId[document.Id] = b;
                byName[new KeyValuePair<int, string>(document.ParentId, document.Name)] = b;
            }
        }

        internal class WebBuffer
        {
            /// <summary>
            /// Keys are compared exactly, so URLs differing only in case or encoding are cached
            /// separately.
            /// </summary>
            private Dictionary<string, Bitmap> byString = new Dictionary<string, Bitmap>();

            public Bitmap Get(string s)
            {
                Bitmap bitmap;
                if (byString.TryGetValue(s, out bitmap))
                {
                    return bitmap;
                }
                return null;
            }

            public void Add(string s, Bitmap b)
            {
                byString[s] = b;
            }
        }

        #endregion
    }
}
