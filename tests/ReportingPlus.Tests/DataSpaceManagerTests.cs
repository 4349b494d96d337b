/*
 * Checks the portfolio data-space code through three facts: a new portfolio project written as XML
 * to memory must open through DataSpaceManager.CreateDataSpace as a PortfolioDataSpace, a model's
 * strategic fields must skip a dimension whose ranges were cleared, and an unused criterion name
 * must come back unchanged.
 */
using System.IO;
using System.Text;
using System.Xml;
using CyraVex.DataSpace.Manager;
using CyraVex.Document.Portfolio.DataSpace;
using CyraVex.Document.Template.Portfolio;
using CyraVex.Objects;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DataSpaceManagerTests
    {
        [Fact]
        public void APortfolioOpensAsADataSpace()
        {
            MemoryStream content = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(content))
            {
                new PortfolioUserProject().WriteXml(writer);
            }

            // ToArray runs after the using block has disposed the writer, so the buffered XML has
            // been flushed into the stream.
            Assert.IsType<PortfolioDataSpace>(DataSpaceManager.CreateDataSpace((int)CyraVexDocument.DocumentType.PortfolioTemplate, content.ToArray()));
        }

        [Fact]
        public void AModelNamesItsFieldsPastADimensionWithoutRanges()
        {
            PortfolioUserProject project = new PortfolioUserProject();
            Model model = new Model(project, "Bets");
            new Dimension(model, new Criterion(project, null, "Size")).Ranges.Clear();
            Dimension risk = new Dimension(model, new Criterion(project, null, "Risk"));

            // With Size left without ranges, the first strategic field must be built from Risk's
            // first range.
            Assert.Equal("default", model.StrategicFields[0].Text);
            Assert.Same(risk.Ranges[0], model.StrategicFields[0].GetRanges()[0]);
        }

        [Fact]
        public void ACriterionNameNoOtherSharesIsKept()
        {
            Assert.Equal("Size", new PortfolioUserProject().GetUniqueCriterionName("Size"));
        }
    }
}
