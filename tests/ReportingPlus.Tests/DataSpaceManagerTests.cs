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

            Assert.IsType<PortfolioDataSpace>(DataSpaceManager.CreateDataSpace((int)CyraVexDocument.DocumentType.PortfolioTemplate, content.ToArray()));
        }
    }
}
