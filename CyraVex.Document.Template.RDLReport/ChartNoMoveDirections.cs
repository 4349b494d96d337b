/*
 * Holds eight independent flags, one per direction, and maps them to a ChartNoMoveDirections
 * element. Write always emits all eight, so the element has a fixed shape. LoadFromXML sets only
 * the flags whose elements are present and leaves the others at their current values.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartNoMoveDirections.
	/// </summary>
	public class ChartNoMoveDirections
	{
		/// <summary>
		/// All flags start false, so a default object writes eight elements holding False.
		/// </summary>
		private bool up;
		private bool left;
		private bool right;
		private bool down;
		private bool upLeft;
		private bool upRight;
		private bool downLeft;
		private bool downRight;
		static internal string XmlName = "ChartNoMoveDirections";
		public bool Up
		{
			get{ return up;}
			set{ up=value;}
		}
		public bool Left
		{
			get{ return left;}
			set{ left=value;}
		}
		public bool Right
		{
			get{ return right;}
			set{ right=value;}
		}
		public bool Down
		{
			get{ return down;}
			set{ down=value;}
		}
		public bool UpLeft
		{
			get{ return upLeft;}
			set{ upLeft=value;}
		}
		public bool UpRight
		{
			get{ return upRight;}
			set{ upRight=value;}
		}
		public bool DownLeft
		{
			get{ return downLeft;}
			set{ downLeft=value;}
		}
		public bool DownRight
		{
			get{ return downRight;}
			set{ downRight=value;}
		}
		public ChartNoMoveDirections()
		{}
		public ChartNoMoveDirections(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			// The bools are written with bool.ToString as is, so each element holds "True" or
			// "False" with a capital first letter.
			writer.WriteElementString("Up", up.ToString());
			writer.WriteElementString("Left", left.ToString());
			writer.WriteElementString("Right", right.ToString());
			writer.WriteElementString("Down", down.ToString());
			writer.WriteElementString("UpLeft", upLeft.ToString());
			writer.WriteElementString("UpRight", upRight.ToString());
			writer.WriteElementString("DownLeft", downLeft.ToString());
			writer.WriteElementString("DownRight", downRight.ToString());
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// A null or differently named node leaves all eight flags untouched.
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// Unknown children are skipped, and a repeated direction takes its last value.
				switch (xNodLoop.Name)
				{
					case "Up":
						// Convert.ToBoolean accepts "True" and "true" alike, so the capitalised
						// output reads back. Any other text throws FormatException and stops the
						// load partway, keeping the flags already set.
						this.up = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "Left":
						this.left = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "Right":
						this.right = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "Down":
						this.down = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "UpLeft":
						this.upLeft = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "UpRight":
						this.upRight = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "DownLeft":
						this.downLeft = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "DownRight":
						this.downRight = Convert.ToBoolean(xNodLoop.InnerText);
						break;
				}
			}
		}
	}
}
