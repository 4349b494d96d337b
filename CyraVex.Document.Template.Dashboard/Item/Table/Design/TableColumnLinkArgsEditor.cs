/*
 * A drop-down editor that picks the dimensions a TableColumnLink passes on. EditValue collects
 * candidate dimensions from the table item's data space, puts related ones into numbered groups,
 * and lists them in a checked list box with the current value's dimensions ticked. After the
 * drop-down closes, it returns the checked entries as a new DataSpaceDimension array. Checking an
 * entry unchecks the other entries of the same group through box_ItemCheck. CustomCheckedListBox
 * draws a dashed line wherever the group changes between adjacent rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
	public class TableColumnLinkArgsEditor : System.Drawing.Design.UITypeEditor
	{
		#region Methods

		/// <include file="TypeEditor.xml" path='TypeEditor/GetEditStyle/Method/*'/>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}

		/// <include file="TypeEditor.xml" path='TypeEditor/EditValue/Method/*'/>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// Without a context, an instance or a provider, the method returns null rather than
			// the incoming value.
			if (context != null && context.Instance != null && provider != null)
			{
				object o = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if (o != null)
				{
					System.Windows.Forms.Design.IWindowsFormsEditorService des = (System.Windows.Forms.Design.IWindowsFormsEditorService)o;

					// context.Instance must be a TableColumnLink; the cast throws otherwise.
					TableItem item = ((TableColumnLink)context.Instance).Item;
					if(item != null && item.Context  != null && item.Context.Data != null)
					{
						// Collects the names of every loaded dimension's columns, plus the names
						// of dimensions that CheckConvertToDimension accepts; dimensions with any
						// of these names are left out of the candidates below.
						HashSet<string> columnNameSet = new HashSet<string>();
						for(int i = 0; i < item.Context.Data.LoadedDimensions; i ++ )
						{
							if (item.Context.Data.Dimensions[i].Columns != null)
							{
								for (int j = 0; j < item.Context.Data.Dimensions[i].LoadedColumns; j++)
								{
									columnNameSet.Add(item.Context.Data.Dimensions[i].Columns[j].ReferenceName);
								}
							}

							if (DataSpaceOperation.CheckConvertToDimension(item.Context.Data.Dimensions[i]))
							{
								columnNameSet.Add(item.Context.Data.Dimensions[i].Name);
							}
						}

						// The first candidates are the loaded dimensions whose names are not in
						// that set.
						List<DimensionSpace> dimList = new List<DimensionSpace>();
						for(int i = 0; i < item.Context.Data.LoadedDimensions; i ++ )
						{
							if(!columnNameSet.Contains(item.Context.Data.Dimensions[i].Name))
							{
								dimList.Add(item.Context.Data.Dimensions[i]);
							}
						}

						// Int32 group and value columns also add the dimension they reference,
						// unless it is already listed or CheckConvertToDimension accepts it;
						// ReferenceSpace is cast to DimensionSpace and throws if it is another
						// type.
						foreach(DataSpaceColumn dsc in item.Value.Groups)
						{
							ColumnBase cb = DataSpaceOperation.GetColumnBase(item.Context.Data, dsc.Name);
							if(cb != null && cb.DataType == ColumnBase.ColumnType.type_Int32)
							{
								DimensionSpace ds = (DimensionSpace)cb.ReferenceSpace;
								if (!dimList.Contains(ds) && !DataSpaceOperation.CheckConvertToDimension(ds))
								{
									dimList.Add(ds);
								}
							}
						}

						foreach (DataSpaceColumn dsc in item.Value.Columns)
						{
							ColumnBase cb = DataSpaceOperation.GetColumnBase(item.Context.Data, dsc.Name);
							if (cb != null && cb.DataType == ColumnBase.ColumnType.type_Int32)
							{
								DimensionSpace ds = (DimensionSpace)cb.ReferenceSpace;
								if (!dimList.Contains(ds) && !DataSpaceOperation.CheckConvertToDimension(ds))
								{
									dimList.Add(ds);
								}
							}
						}

						// Assigns group numbers. The first dimension gets 1. Each later dimension
						// joins the group of the first listed entry it is related to in either
						// direction; otherwise it gets the current count plus 1. This number is
						// always new, because every earlier number is at most its own position.
						// Example: A gets 1; B, unrelated, gets 2; C, related to A, gets 1; D,
						// unrelated, gets 4.
						List<CustomComboItem> itemList = new List<CustomComboItem>();
						foreach(DimensionSpace ds in dimList)
						{
							if(itemList.Count == 0)
							{
								itemList.Add(new CustomComboItem(ds, itemList.Count + 1));
							}
							else
							{
								int hash = itemList.Count + 1;
								foreach(CustomComboItem cci in itemList)
								{
									// The code counts two dimensions as related when FindPath
									// returns a value below LoadedDimensions.
									if(ds.FindPath(cci.DimensionSpace) < item.Context.Data.LoadedDimensions ||
										cci.DimensionSpace.FindPath(ds) < item.Context.Data.LoadedDimensions)
									{
										hash = cci.Hash;
										break;
									}
								}
								itemList.Add(new CustomComboItem(ds, hash));
							}
						}
						// Sorting by group and then by Text, through CompareTo, keeps each group's
						// rows together, which OnDrawItem's separator logic depends on.
						itemList.Sort();

						CustomCheckedListBox box = new CustomCheckedListBox();
						box.CheckOnClick = true;
						box.BorderStyle = BorderStyle.None;
						box.ItemCheck +=new ItemCheckEventHandler(box_ItemCheck);

						// The current link arguments are read through the property descriptor, and
						// entries are pre-checked by matching dimension names.
						DataSpaceDimension[] linkArgs = (DataSpaceDimension[])context.PropertyDescriptor.GetValue(context.Instance);
						HashSet<string> linkArgsNameSet = new HashSet<string>();
						if (linkArgs != null)
						{
							foreach (DataSpaceDimension dim in linkArgs)
							{
								linkArgsNameSet.Add(dim.Name);
							}
						}

						foreach (CustomComboItem cci in itemList)
						{
							box.Items.Add(cci, linkArgsNameSet.Contains(cci.DimensionSpace.Name));
						}

						// Blocks until the drop-down closes.
						des.DropDownControl(box);

						if (box.SelectedItems != null)
						{
							// The result follows list order, that is, by group and then by Text,
							// with a new DataSpaceDimension created for each checked entry.
							List<DataSpaceDimension> retDim = new List<DataSpaceDimension>();
							for(int i = 0; i < box.CheckedItems.Count; i ++)
							{
								retDim.Add(DataSpaceDimension.Create(((CustomComboItem)box.CheckedItems[i]).DimensionSpace));
							}
							return retDim.ToArray();
						}
					}
					// The current value is kept when the item has no data context.
					return value;
				}
			}
			// Also reached when the provider offers no editor service.
			return null;
		}

		/// <summary>
		/// When an entry becomes checked, this unchecks every other entry with the same group
		/// number. Unchecking an entry changes nothing else.
		/// </summary>
		private void box_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			CheckedListBox box = (CheckedListBox)sender;
			// Detached while it runs, because SetItemChecked raises ItemCheck again and would
			// otherwise re-enter this handler; it is reattached at the end.
			box.ItemCheck -= new ItemCheckEventHandler(box_ItemCheck);
			if (e.NewValue == CheckState.Checked)
			{
				CustomComboItem checkedItem = (CustomComboItem)box.Items[e.Index];
				for (int i = 0; i < box.Items.Count; i++)
				{
					if (i != e.Index)
					{
						CustomComboItem otherItem = (CustomComboItem)box.Items[i];
						if (checkedItem.Hash == otherItem.Hash)
						{
							box.SetItemChecked(i, false);
						}
					}
				}
			}
			box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);
		}

		#endregion

		/// <summary>
		/// Pairs a dimension with its group number. ToString supplies the Text shown in the list.
		/// CompareTo orders entries by group and then by Text, and treats any other object as
		/// ranking below this one.
		/// </summary>
		private class CustomComboItem : IComparable
		{
			private DimensionSpace _dimensionSpace;
			private int _hash;

			public DimensionSpace DimensionSpace { get { return _dimensionSpace; } }
			public int Hash { get { return _hash; } }

			public CustomComboItem(DimensionSpace dimensionSpace, int hash)
			{
				_dimensionSpace = dimensionSpace;
				_hash = hash;
			}

			public override string ToString()
			{
				return _dimensionSpace.Text;
			}

			#region IComparable Members

			public int CompareTo(object obj)
			{
				if(obj is CustomComboItem)
				{
					CustomComboItem cci = (CustomComboItem)obj;
					int ret = this._hash.CompareTo(cci._hash);
					if(ret != 0)
					{
						return ret;
					}

					return this._dimensionSpace.Text.CompareTo(cci._dimensionSpace.Text);
				}
				return 1;
			}

			#endregion
		}

		/// <summary>
		/// A checked list box that draws a dashed black separator under a row when the next row
		/// belongs to a different group; it owns its pen and disposes it.
		/// </summary>
		private class CustomCheckedListBox : CheckedListBox
		{
			private Pen _pen;

			public CustomCheckedListBox()
			{
				_pen = new System.Drawing.Pen(System.Drawing.Color.Black);
				_pen.DashStyle = DashStyle.Dash;
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				base.OnDrawItem(e);
				// Skips the last row, which has no next row to compare against.
				if(e.Graphics != null && e.Index != this.Items.Count - 1 && e.Index + 1 < this.Items.Count)
				{
					CustomComboItem nowCCI = (CustomComboItem)this.Items[e.Index];
					CustomComboItem nextCCI = (CustomComboItem)this.Items[e.Index+1];
					if(nowCCI.Hash != nextCCI.Hash)
					{
						e.Graphics.DrawLine(_pen, e.Bounds.Left + 20, e.Bounds.Bottom - 1, e.Bounds.Right, e.Bounds.Bottom - 1);
					}
				}
			}

			/// <summary>
			/// Releases the pen created in the constructor before the base dispose.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					_pen.Dispose();
				}
 
				base.Dispose(disposing);
			}
		}
	}
}
