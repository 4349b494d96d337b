/*
 * Registers the cube designer with the host: it handles WiseCube documents for both Type and
 * OpenType, supplies CubeLayout and CubeDesignerBox as its layout and box types, binds boxes by
 * instance and does nothing in Init.
 */
using System;

using CyraVex.Designer.PlugIn;
using CyraVex.Objects;

namespace CyraVex.Designer.Cube {
	public class PlugIn : IPlugIn {
		public CyraVexDocument.DocumentType[] Type {
			get {return new CyraVexDocument.DocumentType[]{CyraVexDocument.DocumentType.WiseCube};}
		}

		public CyraVexDocument.DocumentType[] OpenType {
			get {return new CyraVexDocument.DocumentType[]{CyraVexDocument.DocumentType.WiseCube};}
		}

		public Type LayoutType {
			get {return typeof(CubeLayout);}
		}

		public Type BoxType {
			get {return typeof(CubeDesignerBox);}
		}

		public BindingType BoxBindingType {
			get {return BindingType.Instance;}
		}

		public void Init(IPlugInContext context) {
		}
	}
}
