using System;

namespace CyraVex.Document.Template.Portfolio {
	public class DefaultWeight : Weight {

		#region XML constants

		internal const String XML_NAME = "DefaultWeight";

		protected override string XmlElementName {
			get { return XML_NAME; }
		}

		#endregion

		/// <summary>
		/// Passes null as the base's second argument, along with the given value and sign flag.
		/// </summary>
		public DefaultWeight(Criterion parent, double value, bool isNegative)
			: base(parent, null, value, isNegative) {
		}

		/// <summary>
		/// Passes an empty string rather than null as that argument, and leaves value and sign to
		/// the base.
		/// </summary>
		public DefaultWeight(Criterion parent)
			: base(parent, String.Empty) {
		}
	}
}
