/*
 * Downloads a web service's WSDL over HTTP and imports its schemas, following imported XSD files.
 * It records the SOAPAction of each operation in the first SOAP binding. For one named operation
 * it builds sample SOAP 1.1 request and response envelopes. Both constructors run AnalyseWsdl,
 * which fills soapActions, inputEnvelope and outputEnvelope. MakeEnvelope walks the schemas
 * through FindTypeName, WsdlElement, WsdlComplexType and WsdlSimpleType to write the XML. Any
 * field that analysis does not reach stays null, and the three getters return it as is.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using System.Web.Services;
using System.Web.Services.Description;
using System.Xml.Serialization;
using CyraVex.Objects;
using CyraVex.ApplicationSettings;
using CyraVex.UserSettings.Manager;
using CyraVex.Designer.PlugIn;
using CyraVex.OpenSave;
using CyraVex.Designer.ExternalDataSpace;
using CyraVex.Client;

namespace CyraVex.Designer.ExternalDataSpace {
	class WsdlDescriptor {
		/// <summary>
		/// Keyed by operation name with the SOAPAction as value; null if AnalyseWsdl returns before
		/// the binding step.
		/// </summary>
		private Dictionary<string, string> soapActions;

		/// <summary>
		/// UTF-8 envelope bytes from MakeEnvelope; null if the operation isn't found or analysis
		/// stops early.
		/// </summary>
		private byte[] inputEnvelope;
		private byte[] outputEnvelope;

		/// <summary>
		/// Reads the connection text line by line: 0 service URL, 1 operation name, 2 namespace, 3
		/// proxy flag.
		/// </summary>
		public WsdlDescriptor(CyraVex.Document.Template.ExternalDataSpace.ExternalSource source) {

			string[] sources = new string[0];
			if (source.SourceConnection != null) {
				// Turns CRLF into LF first, so a Windows line break yields one line and not an
				// empty extra entry.
				sources = source.SourceConnection.Replace("\r\n", "\n").Split('\n', '\r');
			}
			string webService = sources.Length > 0 ? sources[0] : string.Empty;
			string operationName = sources.Length > 1 ? sources[1] : string.Empty;
			string nameSpace = sources.Length > 2 ? sources[2] : string.Empty;
			// The proxy is used unless the fourth line is exactly "0", and also when that line is
			// absent.
			bool useProxy = sources.Length > 3 ? sources[3] != "0" : true;

			// Skips analysis for this operation on a URL containing "PushManager" after its first
			// character; all fields stay null.
			if (operationName == "GetResponse" && webService.IndexOf("PushManager")>0)
				return;

			this.AnalyseWsdl(webService, operationName, useProxy, source);
		}

		public WsdlDescriptor(string webService, string operationName, bool useProxy, CyraVex.Document.Template.ExternalDataSpace.ExternalSource source) {
			this.AnalyseWsdl(webService, operationName, useProxy, source);
		}

		/// <summary>
		/// Stops without filling any field if the macro-expanded URL doesn't start with "http" or
		/// the reply isn't XML. Network and parse errors are not caught and reach the caller.
		/// </summary>
		private void AnalyseWsdl(string webService, string operationName, bool useProxy, CyraVex.Document.Template.ExternalDataSpace.ExternalSource source) {
			if (source != null) {
				webService = source.ApplyMacro(webService);
			}
			if (!webService.StartsWith("http", StringComparison.OrdinalIgnoreCase)) {
				return;
			}

			System.Net.HttpWebRequest request = (HttpWebRequest)WebRequest.Create(webService + "?wsdl");
			request.Credentials = CredentialCache.DefaultCredentials;
			// The system proxy and the default credentials are used only when useProxy is true.
			request.Proxy = useProxy ? WebRequest.GetSystemWebProxy() : null;
			if (request.Proxy != null) {
				request.Proxy.Credentials = CredentialCache.DefaultCredentials;
			}


			WebResponse response = request.GetResponse();
			// A reply whose content type lacks "xml", in any case, is treated as not being a WSDL.
			if (string.IsNullOrEmpty(response.ContentType) || response.ContentType.IndexOf("xml", 0, StringComparison.OrdinalIgnoreCase) < 0) {
				response.Close();
				return;
			}

			ServiceDescription schema = ServiceDescription.Read(CreateReader(response.GetResponseStream()));
			response.Close();

			ServiceDescriptionImporter schemaImporter = new ServiceDescriptionImporter();
			schemaImporter.ProtocolName = "SOAP";
			schemaImporter.CodeGenerationOptions = CodeGenerationOptions.None;
			// Shared across the recursion so each resolved schema URL is downloaded only once.
			HashSet<string> includedSchemas = new HashSet<string>();

			// Import included schemas recursively into namespaceSchemaImporter
			foreach (XmlSchema currentSchema in schema.Types.Schemas) {
				ImportIncludedSchemasRecursively(webService, useProxy, schemaImporter, currentSchema, includedSchemas);
			}

			// Create a lookup table with generated namespaces
			Dictionary<string, string> namespaces = new Dictionary<string, string>();
			// Gives each namespace a prefix in the order first seen: namespaces urn:a then urn:b
			// become ns0 and ns1.
			foreach (XmlSchema includedSchema in schemaImporter.Schemas) {
				foreach (XmlQualifiedName qn in includedSchema.Namespaces.ToArray()) {
					if (!namespaces.ContainsKey(qn.Namespace))
						namespaces.Add(qn.Namespace, "ns" + namespaces.Count);
				}
			}

			// Replace generated namespaces with original ones
			foreach (XmlQualifiedName qn in schema.Namespaces.ToArray()) {
				// A namespace the WSDL itself declares takes the WSDL's prefix, e.g. ns1 becomes
				// tns if the WSDL maps tns to urn:b.
				if (namespaces.ContainsKey(qn.Namespace))
					namespaces[qn.Namespace] = qn.Name;
			}

			string bindingType = null;

			this.soapActions = new Dictionary<string, string>();

			// Locate the SOAP binding and collect its SOAP actions
			foreach (System.Web.Services.Description.Binding binding in schema.Bindings) {
				// Only a binding whose first extension is a SoapBinding counts.
				if (binding.Extensions == null || !(binding.Extensions[0] is SoapBinding)) {
					continue;
				}

				bindingType = binding.Type.Name;

				foreach (OperationBinding operationBinding in binding.Operations) {
					foreach (object extension in operationBinding.Extensions) {
						SoapOperationBinding soapOperation = extension as SoapOperationBinding;
						if (soapOperation != null) {
							// A repeated operation name in the binding makes Add throw.
							this.soapActions.Add(operationBinding.Name, soapOperation.SoapAction);
						}
					}
				}

				// Only the first SOAP binding is used.
				break;
			}

			// Assume we determined the binding operation, find it in the portTypes
			foreach (PortType pt in schema.PortTypes) {
				// If no SOAP binding was found, bindingType is null and no envelope is built.
				if (pt.Name == bindingType) {

					// Found it, look for the operation we're looking for 
					foreach (Operation o in pt.Operations) {
						if (o.Name != operationName) {
							continue;
						}

						// We've found the right operation, extract its input/output message name
						this.inputEnvelope = MakeEnvelope(schemaImporter, namespaces,
							schema.Messages[o.Messages.Input.Message.Name].Parts[0].Element);

						this.outputEnvelope = MakeEnvelope(schemaImporter, namespaces,
							schema.Messages[o.Messages.Output.Message.Name].Parts[0].Element);
					}
				}
			}
		}

		/// <summary>
		/// Adds the schema to the importer, then downloads and adds, depth first, every schema it
		/// imports by schemaLocation.
		/// </summary>
		private void ImportIncludedSchemasRecursively(string mainWsdlUrl, bool useProxy, ServiceDescriptionImporter importer, XmlSchema currentSchema, HashSet<string> includedSchemas) {
			// Import xsd into namespaceSchemaImporter
			importer.Schemas.Add(currentSchema);

			// Fix any schemaLocation in the xsd
			foreach (XmlSchemaObject include in currentSchema.Includes) {
				// Only xs:import entries with a schemaLocation are followed.
				if (!(include is XmlSchemaImport) || string.IsNullOrEmpty(((XmlSchemaExternal)include).SchemaLocation))
					continue;

				// The location is resolved against the WSDL URL, not the URL of the schema being
				// read.
				Uri u = new Uri(new Uri(mainWsdlUrl), ((XmlSchemaExternal)include).SchemaLocation);
				// The set stops repeat downloads and endless loops when schemas import each other.
				if (!includedSchemas.Contains(u.ToString())) {
					includedSchemas.Add(u.ToString());
					WebClient client = new WebClient();
					client.Credentials = CredentialCache.DefaultCredentials;
					client.Proxy = useProxy ? WebRequest.GetSystemWebProxy() : null;
					if (client.Proxy != null) {
						client.Proxy.Credentials = CredentialCache.DefaultCredentials;
					}
					Stream stream = client.OpenRead(u);
					XmlSchema subSchema = XmlSchema.Read(CreateReader(stream), null);
					stream.Close();
					ImportIncludedSchemasRecursively(mainWsdlUrl, useProxy, importer, subSchema, includedSchemas);
				}
			}
		}

		// Reads XML without resolving external entities
		private static XmlReader CreateReader(Stream stream) {
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.XmlResolver = null;
			return XmlReader.Create(stream, settings);
		}

		// Builds envelope request, based on the parts and their definitions
		private byte[] MakeEnvelope(ServiceDescriptionImporter serviceSchemas, Dictionary<string, string> namespaces, XmlQualifiedName typeName) {
			// Writes into memory: Envelope with its namespaces, then Body holding the message
			// content.
			MemoryStream ms = new MemoryStream();
			XmlTextWriter xml = new XmlTextWriter(ms, Encoding.UTF8);
			xml.Formatting = Formatting.Indented;
			xml.Namespaces = true;

			// Standard header for SOAP 1.1
			xml.WriteStartElement("Envelope");
			xml.WriteAttributeString("xmlns", "http://schemas.xmlsoap.org/soap/envelope/");

			// Create/initialize the namespace declarations
			foreach (string key in namespaces.Keys) {
				// Writes xmlns:prefix="namespace" for every entry, e.g. xmlns:ns0="urn:a".
				xml.WriteAttributeString("xmlns", namespaces[key], null, key);
			}

			xml.WriteStartElement("Body");

			// A new set per envelope, so the request and the response track recursion separately.
			HashSet<XmlQualifiedName> recursiveTypes = new HashSet<XmlQualifiedName>();
			this.FindTypeName(serviceSchemas, typeName, recursiveTypes, xml);

			// SOAP body
			xml.WriteEndElement();

			// SOAP envelope
			xml.WriteEndElement();

			xml.Close();

			// MemoryStream.ToArray still returns the written bytes after the writer has closed the
			// stream.
			return ms.ToArray();
		}

		// Given a type name, look around and construct relevant XML types
		private void FindTypeName(ServiceDescriptionImporter serviceSchemas, XmlQualifiedName typeName, HashSet<XmlQualifiedName> recursiveTypes, XmlTextWriter xml)
		{

			// Looks through all imported schemas for the first top-level element, complex type or
			// simple type with the same local name and namespace. If none matches, such as a
			// built-in xs:int, it writes the local name as placeholder text, so a leaf comes out
			// as <count>int</count>.
			foreach (XmlSchema schema in serviceSchemas.Schemas) {
				foreach (XmlSchemaObject schemaType in schema.Items) {
					XmlSchemaElement element = schemaType as XmlSchemaElement;
					if (element != null && element.QualifiedName.Name == typeName.Name &&
						element.QualifiedName.Namespace == typeName.Namespace) {
						this.WsdlElement(serviceSchemas, element, recursiveTypes, xml);
						return;
					}

					XmlSchemaComplexType complexType = schemaType as XmlSchemaComplexType;
					if (complexType != null && complexType.QualifiedName.Name == typeName.Name &&
						complexType.QualifiedName.Namespace == typeName.Namespace) {
						this.WsdlComplexType(serviceSchemas, complexType, recursiveTypes, xml);
						return;
					}

					XmlSchemaSimpleType simpleType = schemaType as XmlSchemaSimpleType;
					if (simpleType != null && simpleType.QualifiedName.Name == typeName.Name &&
						simpleType.QualifiedName.Namespace == typeName.Namespace) {
						this.WsdlSimpleType(simpleType, xml);
						return;
					}
				}
			}

			xml.WriteValue(typeName.Name);

		}

		/// <summary>
		/// Writes the element in its own namespace and fills it from its named type or its inline
		/// complex type; any other inline type leaves it empty.
		/// </summary>
		private void WsdlElement(ServiceDescriptionImporter serviceSchemas, XmlSchemaElement element, HashSet<XmlQualifiedName> recursiveTypes, XmlTextWriter xml) {
			xml.WriteStartElement(element.Name, element.QualifiedName.Namespace);
			// maxOccurs="unbounded" counts as greater than 1, so a repeating element carries the
			// attribute with its original text.
			if (element.MaxOccurs > 1) {
				xml.WriteAttributeString("maxOccurs", element.MaxOccursString);
			}

			if (element.SchemaTypeName != null && !element.SchemaTypeName.IsEmpty) {
				this.FindTypeName(serviceSchemas, element.SchemaTypeName, recursiveTypes, xml);
			} else {
				XmlSchemaComplexType complexType = element.SchemaType as XmlSchemaComplexType;
				if (complexType != null) {
					this.WsdlComplexType(serviceSchemas, complexType, recursiveTypes, xml);
				}
			}

			xml.WriteEndElement();
		}

		/// <summary>
		/// Writes the base type's content first for a complex-content extension, then each element
		/// or complex type in a sequence.
		/// </summary>
		private void WsdlComplexType(ServiceDescriptionImporter serviceSchemas, XmlSchemaComplexType element, HashSet<XmlQualifiedName> recursiveTypes, XmlTextWriter xml) {
			// If detect recursive type, just return
			if (!element.QualifiedName.IsEmpty && recursiveTypes.Contains(element.QualifiedName)) {
				return;
			}

			if (element.ContentModel != null) {
				XmlSchemaComplexContentExtension extension = element.ContentModel.Content as XmlSchemaComplexContentExtension;
				if (extension != null) {
					this.FindTypeName(serviceSchemas, extension.BaseTypeName, recursiveTypes, xml);
				}
			}

			XmlSchemaSequence sequence = element.Particle as XmlSchemaSequence;
			if (sequence != null) {
				// The name is in the set only while its own children are written: a type that
				// contains itself stops at the inner copy, while a type reused in sibling
				// positions is written in full each time.
				recursiveTypes.Add(element.QualifiedName);
				foreach (XmlSchemaObject sequenceType in sequence.Items) {
					XmlSchemaElement elementType = sequenceType as XmlSchemaElement;
					if (elementType != null) {
						this.WsdlElement(serviceSchemas, elementType, recursiveTypes, xml);
					} else {
						XmlSchemaComplexType complexType = sequenceType as XmlSchemaComplexType;
						if (complexType != null) {
							this.WsdlComplexType(serviceSchemas, complexType, recursiveTypes, xml);
						}
					}
				}
				recursiveTypes.Remove(element.QualifiedName);
			}
		}

		/// <summary>
		/// Writes the local name of the base type of a restriction or the item type of a list as
		/// placeholder text, and "string" for any other simple type.
		/// </summary>
		private void WsdlSimpleType(XmlSchemaSimpleType element, XmlTextWriter xml) {
			XmlQualifiedName baseTypeName = null;
			XmlSchemaSimpleTypeRestriction restriction = element.Content as XmlSchemaSimpleTypeRestriction;
			if (restriction != null) {
				baseTypeName = restriction.BaseTypeName;
			} else {
				XmlSchemaSimpleTypeList list = element.Content as XmlSchemaSimpleTypeList;
				if (list != null) {
					baseTypeName = list.ItemTypeName;
				}
			}

			if (baseTypeName != null) {
				xml.WriteValue(baseTypeName.Name);
				return;
			}


			xml.WriteValue("string");
		}

		/// <summary>
		/// Null if analysis stopped before the binding step.
		/// </summary>
		public Dictionary<string, string> GetOperations() {
			return this.soapActions;
		}

		/// <summary>
		/// Null if the operation was not found or analysis stopped early.
		/// </summary>
		public byte[] GetRequest() {
			return this.inputEnvelope;
		}

		/// <summary>
		/// Null under the same conditions as GetRequest.
		/// </summary>
		public byte[] GetResponse() {
			return this.outputEnvelope;
		}
	}
}
