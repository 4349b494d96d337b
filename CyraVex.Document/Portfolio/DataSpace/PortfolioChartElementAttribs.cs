/*
 * Keeps per-element chart attributes as a flag set tied to a string id. A keyed collection looks
 * instances up by that id, and the Selected property reads and writes one flag bit.
 */
using System;
using System.Collections.ObjectModel;
namespace CyraVex.Document.Portfolio.DataSpace
{
	public class PortfolioChartElementAttribs
	{
		[Flags]
		public enum AttribFlags
		{
			None = 0,
			Selected = 1
		}
		public class AttribsCollection : KeyedCollection<string, PortfolioChartElementAttribs>
		{
			/// <summary>
			/// Id can only be set in the constructor, so an item's key cannot change while it is in
			/// the collection.
			/// </summary>
			protected override string GetKeyForItem(PortfolioChartElementAttribs item)
			{
				return item.Id;
			}
		}
		public string Id
		{
			get;
			private set;
		}
		public PortfolioChartElementAttribs.AttribFlags Attribs
		{
			get;
			set;
		}
		public PortfolioChartElementAttribs(string id)
		{
			this.Id = id;
		}
		public PortfolioChartElementAttribs(string id, PortfolioChartElementAttribs.AttribFlags flags) : this(id)
		{
			this.Attribs = flags;
		}
		public bool Selected
		{
			get
			{
				// Checks only the Selected bit, so any other set bits do not affect the result.
				return (this.Attribs & PortfolioChartElementAttribs.AttribFlags.Selected) == PortfolioChartElementAttribs.AttribFlags.Selected;
			}
			set
			{
				if (value)
				{
					this.Attribs |= PortfolioChartElementAttribs.AttribFlags.Selected;
				}
				else
				{
					// Clearing with the complement removes only bit 1. For example, flags 3 become
					// 2.
					this.Attribs &= ~PortfolioChartElementAttribs.AttribFlags.Selected;
				}
			}
		}
	}
}
