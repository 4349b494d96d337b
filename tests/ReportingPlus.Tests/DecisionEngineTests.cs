/*
 * Builds a one-space data space from an internal source holding two rows of an Amount column. It
 * then checks two outputs of the decision engine: the OpenAPI text a ModelDocument writes, and the
 * JSON sample message DataGeneratorWrapper generates. Both tests call source.Update before
 * GetDataSpace, so the source's fields and rows are loaded when the data space is taken.
 */
using System.Linq;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using DecisionEngine;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DecisionEngineTests
    {
        [Fact]
        public void ModelOfAnInputAndOutputSpaceWritesItsOpenApiContract()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            // An internal (entered) space is the model's input; Settings bit 2 makes it its output too.
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Loan", Settings = 2 };
            ExternalSource source = new ExternalSource { Type = ExternalSource.SourceType.Internal, SourceConnection = "Amount,1", SourceDefinition = "1\t1\t2\t0\t\t.", Data = "10.5\n4" };
            space.Add(source);
            eds.Add(space);
            source.Update();
            DataSpace data = eds.GetDataSpace();

            ModelDocument model = new ModelDocument("Pricing", data, ModelHierarchyHelper.CreateHierarchy(eds));
            // The path expected below joins the service name "Svc" and the model name "Pricing",
            // giving "/SvcPricing.asmx/REST".
            string yaml = model.CreateYAML("Svc", "http://localhost");

            Assert.StartsWith("openapi: 3.0.0", yaml);
            Assert.Contains("/SvcPricing.asmx/REST:", yaml);
            Assert.Contains("RequestPricing", yaml);
            Assert.Contains("Amount", yaml);
        }

        [Fact]
        public void SampleMessageOfASpaceWhoseHierarchyParentIsNotLoadedListsTheSpace()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Loan" };
            ExternalSource source = new ExternalSource { Type = ExternalSource.SourceType.Internal, SourceConnection = "Amount,1", SourceDefinition = "1\t1\t2\t0\t\t.", Data = "10.5\n4" };
            space.Add(source);
            eds.Add(space);
            source.Update();
            DataSpace data = eds.GetDataSpace();

            // JSON layout of the input message; "Missing" names no loaded space.
            string json = CyraVex.Controls.DecisionEngine.DataGeneratorWrapper.Generate(data, 2,
                new System.Collections.Generic.Dictionary<string, string> { { "Loan", "Missing" } }, false);

            // Although the hierarchy map points Loan at a parent that is not loaded, Loan must
            // still appear as an array carrying its first Amount, 10.5.
            Assert.Contains("\"Loan\": [", json);
            Assert.Contains("\"Amount\": 10.5", json);
        }
    }
}
