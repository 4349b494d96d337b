using System;
using System.Xml;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// The function license
	/// </summary>
	public class FunctionLicense : License
	{
		private const string XML_ATTR_FUNCTION = "FunctionType";

		private Enums.FunctionType function = Enums.FunctionType.NONE;

		/// <summary>
		/// TAG
		/// </summary>
		public override Enums.LicenseType TAG
		{
			get
			{
				return Enums.LicenseType.Function;
			}
		}

		/// <summary>
		/// Function type
		/// </summary>
		public Enums.FunctionType Function
		{
			get { return function; }
			set { function = value; }
		}

		/// <summary>
		///write xml attributes
		/// </summary>
		protected override void WriteAttributes(XmlWriter writer)
		{
			base.WriteAttributes(writer);

			if (function != Enums.FunctionType.NONE)
				writer.WriteAttributeString(XML_ATTR_FUNCTION, function.ToString());
		}

		/// <summary>
		/// read xml attributes
		/// </summary>
		protected override void ReadAttributes(XmlReader reader)
		{
			base.ReadAttributes(reader);

			string value = reader.GetAttribute(XML_ATTR_FUNCTION);
			if (!string.IsNullOrEmpty(value))
				function = (Enums.FunctionType)Enum.Parse(typeof(Enums.FunctionType), value);
			else
				function = Enums.FunctionType.NONE;
		}

		/// <summary>
		/// to string
		/// </summary>
		/// <returns>to string</returns>
		public override string ToString()
		{
			return function.ToString();
		}

		/// <summary>
		/// content
		/// </summary>
		/// <returns>function license content</returns>
		public override object Content()
		{
			return function;
		}
	}
}
