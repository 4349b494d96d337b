/*
 * Builds one model's generated web service code and OpenAPI document from a loaded DataSpace. The
 * constructor sorts measures into an input and an output ModelContract by Settings bit, then
 * attaches each hierarchy relation to the space it names as master. CreateCompute emits the SOAP
 * Compute method, an optional REST wrapper and the MainLoop they call; CreateYAML emits an OpenAPI
 * 3.0.0 document whose schemas come from the two contracts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyraVex.DataEngine;

namespace DecisionEngine
{
	public class ModelDocument
	{
		public string Name { get; private set; }
		public ModelContract Inputs { get; private set; }
		public ModelContract Outputs { get; private set; }
		/// <summary>
		/// Initial capacity only; longer output grows the builder.
		/// </summary>
		private int SB_SIZE = 3000;

		public ModelDocument(string name, DataSpace dataSpace, IEnumerable<ModelHierarchy> hierarchy)
		{
			// Set first because both contract builders pass Name to ModelContract.
			Name = DecisionLibrary.CorrectName(name);
			Inputs = GetInputSpaces(dataSpace);
			Outputs = GetOutputSpaces(dataSpace);
			CorrectHierarchy(hierarchy);
		}

		/// <summary>
		/// Picks measures with Settings bit 4 among the first LoadedMeasures, keeping index i so
		/// generated ToSpace writes back to dataSpace.Measures[i].
		/// </summary>
		private ModelContract GetInputSpaces(DataSpace dataSpace)
		{
			ModelContract contract = new ModelContract (Name, ModelDirectionEnum.In);
			for (int i = 0; i < dataSpace.LoadedMeasures; i++)
			{
				MeasureSpace space = dataSpace.Measures[i];
				if ((space.Settings & 4) != 0)
					contract.Spaces.Add (new ModelSpace (space, i, ModelDirectionEnum.In));
			}
			return contract;
		}
		/// <summary>
		/// Same scan with bit 16; a measure with both bits joins both contracts.
		/// </summary>
		private ModelContract GetOutputSpaces(DataSpace dataSpace)
		{
			ModelContract contract = new ModelContract (Name, ModelDirectionEnum.Out);
			for (int i = 0; i < dataSpace.LoadedMeasures; i++)
			{
				MeasureSpace space = dataSpace.Measures[i];
				if ((space.Settings & 16) != 0)
					contract.Spaces.Add (new ModelSpace (space, i, ModelDirectionEnum.Out));
			}
			return contract;
		}

		/// <summary>
		/// A relation attaches only when direction and master name both match; unmatched relations
		/// are ignored, and one matching several spaces is added to each.
		/// </summary>
		private void CorrectHierarchy(IEnumerable<ModelHierarchy> hierarchy)
		{
			foreach (ModelSpace space in Inputs.Spaces)
			{
				foreach (ModelHierarchy hierarhcyChild in hierarchy)
				{
					if ((hierarhcyChild.Direction == ModelDirectionEnum.In) && (hierarhcyChild.MasterSpace == space.Name))
						space.AddHierarchy(hierarhcyChild);
				}
			}
			foreach (ModelSpace space in Outputs.Spaces)
			{
				foreach (ModelHierarchy hierarhcyChild in hierarchy)
				{
					if ((hierarhcyChild.Direction == ModelDirectionEnum.Out) && (hierarhcyChild.MasterSpace == space.Name))
						space.AddHierarchy(hierarhcyChild);
				}
			}
		}
		public string CreateCompute(bool createRestMethod)
		{
			StringBuilder sb = new StringBuilder(SB_SIZE);
			// Under LegacyContractState.Create the parameter is named data, and the line below
			// declares request as an alias of it.
			sb.AppendLine("[WebMethod]")
					.Append("public Response").Append(Name).Append(" Compute(Request").Append(Name).AppendLine((DecisionLibrary.LegacyContract == LegacyContractState.Create) ? " data)" : " request)")
				.AppendLine("{");
			if (DecisionLibrary.LegacyContract > LegacyContractState.Disable)
				sb.Append("Request").Append(Name).AppendLine(" request = data;");
			// With no computational unit, the generated method loads the model node and issues a
			// token itself. RequestId and TokenId are copied to the response. With a callback
			// address, MainLoop runs on a new thread and the response returns at once; an empty
			// address first registers the token via PutResponse. Otherwise MainLoop runs inline,
			// and on error the fault is serialized from Diagnostics. Compute returns null whenever
			// the node is in error.
			sb.AppendLine("bool localLoad = (this.Node.ComputationalUnit == null);")
					.AppendLine("request.CheckRequired(localLoad);")
					.AppendLine("if (localLoad) {")
					    .AppendLine("request.TokenId = DecisionManager.CreateToken();")
						.Append("this.Node.ComputationalUnit = DecisionManager.GetNode(\"Model").Append(Name).AppendLine("\");")
						.Append("if (this.Node.ComputationalUnit == null) { DecisionManager.SOAPException(\"Model '").Append(Name).AppendLine("' not created.\"); }")
						.Append("this.Node.ComputationalUnit.DiagnosticInit(null, request.TokenId, null);")
				    .AppendLine("}")
					.Append("Response").Append(Name).Append(" response = new Response").Append(Name).AppendLine("();")
					.AppendLine("response.RequestId = request.RequestId;")
					.AppendLine("response.TokenId = request.TokenId;")
					.AppendLine("if (this.Node.CallbackAddress != null) { ")
					    .AppendLine("if (this.Node.CallbackAddress == string.Empty) DecisionManager.PutResponse(response.TokenId, false, null, null);")
						.AppendLine("(new System.Threading.Thread(() => this.MainLoop(request, response, localLoad))).Start(); }")
				    .AppendLine("else {")
					    .AppendLine("this.MainLoop(request, response, localLoad);")
				        .AppendLine("if (this.Node.IsError) DecisionManager.SerializeFault(Context, response.Diagnostics);")
				    .AppendLine("}")
				    .AppendLine("return (this.Node.IsError ? null : response);")
				.AppendLine("}");
			// The REST wrapper calls Compute, so it must follow the same Name.
			if (createRestMethod)
				CreateRest(sb);
			CreateMainLoop(sb);
			return sb.ToString();
		}
		/// <summary>
		/// Order matters in generated MainLoop: request data enters the space, external measures
		/// load and connect, the space is corrected and evaluated, then results are read into the
		/// response and optionally queued for logging. Any exception becomes a Critical diagnostic,
		/// so the local-load diagnostics and callback step still runs.
		/// </summary>
		private void CreateMainLoop(StringBuilder sb)
		{
			sb.Append("private void MainLoop(Request").Append(Name).Append(" request, Response").Append(Name).AppendLine(" result, bool localLoad)")
				.AppendLine("{")
				.AppendLine("try {")
				    .AppendLine("CyraVex.DataEngine.DataSpace dataSpace = this.Node.GetDataSpace();")
				    .AppendLine("request.ToSpace(dataSpace, localLoad);")
				    .AppendLine("if (this.Node.ComputationalUnit.ExternalDataspace != null) {")
				        .AppendLine("this.Node.ComputationalUnit.ExternalDataspace.LoadMeasures(dataSpace, true);")
				        .AppendLine("this.Node.ComputationalUnit.ExternalDataspace.ConnectMeasures(dataSpace);")
					.AppendLine("}")
				    .AppendLine("this.Node.CorrectDataSpace();")
				    .AppendLine("if (dataSpace.Eval != null) dataSpace.Eval.CalculateAll();")
				    .AppendLine("result.FromSpace(this.Node.ComputationalUnit, dataSpace);")
					.Append("if ((this.Node.LogContractToDb & Base.LogBehaviorEnum.Log) != 0) DecisionManager.ToQueue( new ContractBase(request, result, this.Node.HttpAddress));")
				.AppendLine("} catch (Exception exc) {")
					.Append("this.Node.ComputationalUnit.AddDiagItem(DiagItem.DiagType.Critical, exc.Source, exc.Message);")
				.AppendLine("}")
				.AppendLine("if (localLoad)")
				.AppendLine("{")
				.AppendLine("  result.Diagnostics = this.Node.CompleteDocument();")
				.AppendLine("  this.Node.NotifyCallback(result);")
				.AppendLine("}")
			.AppendLine("}");
		}
		/// <summary>
		/// Deserializes JSON into the request type, marks callbacks as JSON and passes Compute's
		/// result to SerializeJSON; the method itself returns null.
		/// </summary>
		private void CreateRest(StringBuilder sb)
		{
			sb.AppendLine("[WebMethod]")
				.AppendLine("public string REST()")
				.AppendLine("{")
				.Append("object request = DecisionManager.DeserializeJSON(Context, typeof(Request").Append(Name).AppendLine("));")
				.AppendLine("this.Node.CallbackFormat = DecisionCompositeBase.AsyncFormat.JSON;")
				.Append("DecisionManager.SerializeJSON(Context, this.Compute(request as Request").Append(Name).AppendLine(") );")
				.AppendLine(" return null; }");	
		}

		/// <summary>
		/// typeName and Name form both path and tag: typeName "Decision" with Name "Score" gives
		/// /DecisionScore.asmx/REST.
		/// </summary>
		public string CreateYAML(string typeName, string oasServer)
		{
			StringBuilder sb = new StringBuilder(SB_SIZE);
			sb.AppendLine("openapi: 3.0.0").AppendLine();
			sb.AppendLine("info:");
			sb.AppendLine("  title: Decision Engine");
			sb.AppendLine("  version: 1.0.0").AppendLine();
			sb.AppendLine("servers:");
			sb.Append("- url: ").AppendLine(oasServer);
			sb.AppendLine("  description: Decision Engine Server").AppendLine();
			sb.AppendLine("paths:");
			sb.Append("  /").Append(typeName).Append(Name).Append(".asmx/REST:").AppendLine();
			sb.AppendLine("    post:");
			sb.AppendLine("      tags:");
			sb.Append("      - ").Append(typeName).Append(Name).AppendLine();
			sb.AppendLine("      requestBody:");
			sb.AppendLine("        required: true");
			sb.AppendLine("        content:");
			sb.AppendLine("          application/json:");
			sb.AppendLine("            schema:");
			sb.Append("              $ref: '#/components/schemas/Request").Append(Name).AppendLine("'");
			sb.AppendLine("      responses:");
			sb.AppendLine("        '200':");
			sb.AppendLine("          description: Correct answer");
			sb.AppendLine("          content:");
			sb.AppendLine("            application/json:");
			sb.AppendLine("              schema:");
			sb.Append("                $ref: '#/components/schemas/Response").Append(Name).AppendLine("'");
			sb.AppendLine("        '500':");
			sb.AppendLine("          description: Error description");
			sb.AppendLine("          content:");
			sb.AppendLine("            application/json:");
			sb.AppendLine("              schema:");
			sb.AppendLine("                $ref: '#/components/schemas/DiagItem'");
			sb.AppendLine("components:");
			sb.AppendLine("  schemas:");
			// Level 2 places each contract schema at four spaces under "schemas:".
			Inputs.CreateYAML(sb, 2);
			Outputs.CreateYAML(sb, 2);
			// DiagItem refers to itself through Items, so nested diagnostics share one schema,
			// also used by the 500 response.
			sb.AppendLine("    DiagItem:");
			sb.AppendLine("      properties:");
			sb.AppendLine("        Type:");
			sb.AppendLine("          type: string");
			sb.AppendLine("        Source:");
			sb.AppendLine("          type: string");
			sb.AppendLine("        Message:");
			sb.AppendLine("          type: string");
			sb.AppendLine("        Id:");
			sb.AppendLine("          type: string");
			sb.AppendLine("        Name:");
			sb.AppendLine("          type: string");
			sb.AppendLine("        Items:");
			sb.AppendLine("           type: array");
			sb.AppendLine("           items:");
			sb.AppendLine("             $ref: '#/components/schemas/DiagItem'");
			return sb.ToString();
		}
	}
}
