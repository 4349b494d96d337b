/*
 * Builds the bubble-chart view of a portfolio as one cube space and writes its layout as XML. The
 * constructor builds the dimensions, then one measure space holding a criterion tree per project
 * criterion, then collects constants, versions and descriptions before loading the scheme with no
 * reader. GenerateCubePerspective wraps GenerateView in a CubeLayout element. The level goes on
 * the horizontal axis and the date on the vertical one. The measure list puts the BCM parameters'
 * axis X, axis Y, radius and colour criteria first, then every other project criterion in project
 * order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Types.Data;

namespace CyraVex.Document.Template.Portfolio
{
	public class PortfolioBubbleSpace : PortfolioMetaDataSpace
	{
		#region XML Tags

        /// <summary>
        /// Name of the single measure space and also the prefix joined to the level and date names
        /// in the layout, so changing it changes every column reference the layout writes.
        /// </summary>
        private const string BUBBLE_GLOBAL_SPACE = "MAll";

		private const string XML_CUBE_LAYOUT		= "CubeLayout";
		private const string XML_CUBE_VERSION		= "Version";

		private const string XML_CUBE_SPACE			= "CubeSpace";
		private const string XML_ATTRIB_NAME		= "Name";
		private const string XML_ATTRIB_VERSION		= "Version";
		private const string XML_ATTRIB_SUMMARY		= "Summary";
		private const string XML_ATTRIB_MEASUREPLACE = "MeasureInColumns";
        private const string XML_ATTRIB_DOCUMENTVIEW = "View";
        private const string XML_ATTRIB_ORDER = "Order";
        private const string XML_ATTRIB_ORDERHIDDEN = "OrderHidden";

        private const string XML_LAYOUT_HORIZONTAL = "Horizontal";
        private const string XML_LAYOUT_VERTICAL = "Vertical";
        private const string XML_LAYOUT_MEASURE = "Measure";
        private const string XML_LAYOUT_AVAILABLE = "Available";
        private const string XML_LAYOUT_HIDDEN = "Hidden";
        /// <summary>
        /// Layout attributes are named C plus a zero-based slot index, giving C0, C1, C2 and so on.
        /// </summary>
        private const string XML_ATTRIB_C = "C";
        
        private const string XML_CUBECOLUMN		= "CubeColumn";
		private const string XML_ATTRIB_ID			= "Id";
		private const string XML_ATTRIB_STATUS		= "Status";
		private const string XML_ATTRIB_SPACE		= "Space";
		private const string XML_ATTRIB_CAPTION		= "Caption";
		private const string XML_ATTRIB_FORMAT		= "Format";
		private const string XML_ATTRIB_WIDTH		= "Width";
		private const string XML_ATTRIB_COLOR1		= "Color1";
		private const string XML_ATTRIB_COLOR2		= "Color2";
		private const string XML_ATTRIB_COLORF		= "ColorF";
		private const string XML_ATTRIB_AGGREGATE	= "Aggregate";
		private const string XML_ATTRIB_DESCRIPTION = "Description";
		private const string XML_ATTRIB_LEVEL		= "Lvl";

		private const string XML_HIGHLIGHT			= "Highlight";
		private const string XML_ATTRIB_TYPE		= "Type";
		private const string XML_ATTRIB_SCHEME		= "Scheme";
		private const string XML_ATTRIB_NUMBER		= "Number";
		private const string XML_ATTRIB_FLAG		= "Flag";
		private const string XML_ATTRIB_VALUE		= "Value";

		#endregion

		#region CubeSpace build Methods

		/// <summary>
		/// Makes one measure space labelled All with an empty preloader list, registers it and its
		/// references, adds the criterion trees, and only then collects measure links.
		/// </summary>
		private void BuildBubbleSpace()
		{
            MeasureSpace measures = new MeasureSpace();
            measures.Name = BUBBLE_GLOBAL_SPACE;
            measures.Text = "All";
			
			measures.PreLoader = new List<VariableDescriptor>();
            AddMeasure(measures);
			AddReferences(measures);

            // build the criteria views...
            foreach (Criterion criterion in portfolioProject.Criteria)
            {
                // Every criterion's tree hangs under the same measure space, in project order.
                BuildCriterionTree(measures, criterion);
            }

            // Collect the measure link...
            CollectMeasureLink();
		}

        #endregion

        #region Constructores

        /// <summary>
        /// Dimensions are built first, since the bubble space and the criterion trees depend on
        /// them.
        /// </summary>
        public PortfolioBubbleSpace(PortfolioProject portfolio) : base(portfolio)
        {
            BuildDimensions(portfolio);
            BuildBubbleSpace();
            
            // collect other variables
            CollectConstants();
            CollectVersions();
            CollectDescriptions();
            
            // Open the scheme
            LoadScheme(null as XmlReader);
        }

        #endregion

        #region CubeLayout generation

        /// <summary>
        /// Writes the single CubeSpace: level on rows, date on columns, then the criteria in
        /// measure order.
        /// </summary>
        private void GenerateView(XmlWriter xml,PortfolioDocument.ParamsBCM Params)
        {
            // The cube...
            xml.WriteStartElement(XML_CUBE_SPACE);
            // These attributes are fixed literals, so every generated layout carries the same
            // version, summary, measure-placement and view values.
            xml.WriteAttributeString(XML_CUBE_VERSION, "1");
            xml.WriteAttributeString(XML_ATTRIB_NAME, BUBBLE_GLOBAL_SPACE);
            xml.WriteAttributeString(XML_ATTRIB_SUMMARY, "0");
            xml.WriteAttributeString(XML_ATTRIB_MEASUREPLACE, "0");
            xml.WriteAttributeString(XML_ATTRIB_DOCUMENTVIEW, "1");

            xml.WriteStartElement(XML_LAYOUT_HORIZONTAL);	// Horizontal layout...
            // The column is the space name joined to the level name, so a level named L is written
            // as C0="MAllL".
            xml.WriteAttributeString(XML_ATTRIB_C + "0", BUBBLE_GLOBAL_SPACE + portfolioLevel.Name);
            xml.WriteFullEndElement();

            xml.WriteStartElement(XML_LAYOUT_VERTICAL);		// Vertical layout...
            // The vertical axis uses the date dimension in the same way, again as slot C0 of its
            // own element.
            xml.WriteAttributeString(XML_ATTRIB_C + "0", BUBBLE_GLOBAL_SPACE + portfolioDate.Name);
            xml.WriteFullEndElement();

            // BCM fixed measures order
            xml.WriteStartElement(XML_LAYOUT_MEASURE);
            
            // Measure slots are numbered C0, C1, ... with no gaps.
            int pos = 0;
            // axis x
            if (!String.IsNullOrEmpty(Params.AxisXCriterionId))
            {
                // The fixed slots fill in the order X, Y, radius, colour, and empty ones are
                // skipped. With X="a", radius="c" and criteria a, b, c, d, the result is C0=a,
                // C1=c, C2=b, C3=d.
                xml.WriteAttributeString(XML_ATTRIB_C + pos.ToString(), Params.AxisXCriterionId);
                pos++;
            }

            // axis y
            if (!String.IsNullOrEmpty(Params.AxisYCriterionId))
            {
                xml.WriteAttributeString(XML_ATTRIB_C + pos.ToString(), Params.AxisYCriterionId);
                pos++;
            }

            // radius
            if (!String.IsNullOrEmpty(Params.RadiusCriterionId))
            {
                xml.WriteAttributeString(XML_ATTRIB_C + pos.ToString(), Params.RadiusCriterionId);
                pos++;
            }

            // color
            if (!String.IsNullOrEmpty(Params.ColorCriterionId))
            {
                xml.WriteAttributeString(XML_ATTRIB_C + pos.ToString(), Params.ColorCriterionId);
                pos++;
            }

            // and other..

            for(int i=0;i<portfolioProject.Criteria.Count;i++)
            {
                Criterion crit = portfolioProject.Criteria[i];
                // Criteria already placed in a fixed slot are skipped, so each id is listed once.
                // An id in a slot that is not a project criterion is still written above.
                if (!Params.isCriterionUsed(crit.Id))
                {
                    xml.WriteAttributeString(XML_ATTRIB_C + pos.ToString(), crit.Id);
                    pos++;
                }
            }
            
            // Closes the Measure element. The next end element closes the CubeSpace.
            xml.WriteFullEndElement();
			
			xml.WriteFullEndElement();
        }
		
        /// <summary>
        /// With empty BCM params, no fixed slots are written and every criterion is listed in
        /// project order.
        /// </summary>
        public override bool GenerateCubePerspective(XmlWriter xml)
		{
			return GenerateCubePerspective(xml, new PortfolioDocument.ParamsBCM());
		}
		
        public bool GenerateCubePerspective(XmlWriter xml, PortfolioDocument.ParamsBCM Params)
        {
            // A null writer yields false and nothing is written.
            if (xml == null) { return false; }
            // The CubeLayout element wraps the one cube space that GenerateView writes.
            xml.WriteStartElement(XML_CUBE_LAYOUT);
            xml.WriteAttributeString(XML_CUBE_VERSION, "1");
			GenerateView(xml, Params);
            xml.WriteFullEndElement();
            
            // Flushed so the caller sees the whole layout once this returns.
            xml.Flush();
            return true;
        }

        #endregion
    }
}
