/*
 * Extends PropertyGrid with four additions: it remembers which rows were expanded for each type of
 * shown object, auto-expands rows of chosen property types, keeps an optional external combo box
 * in step with the selection, and adds context-menu entries that move an array element up or down.
 * The selection setters unwrap ISimplePropertyObject values before passing them to the base grid,
 * while `original` keeps what the caller passed. When keepState is on, expansion is read from the
 * old rows before the base selection changes and written back to the new rows afterwards. The
 * reactToSelection flag stops the combo and the grid from re-triggering each other.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Grid;

namespace CyraVex.Designer.Controls.Property
{
	public class SimplePropertyGrid : PropertyGrid, ILocalizable
	{
		/// <summary>
		/// Null until SetCombo is called; every member here that uses it checks for null first.
		/// </summary>
		private SimplePropertyCombo propertyCombo;

		/// <summary>
		/// Property types whose rows TryExpand opens after each selection change; while the set is
		/// empty the row walk is skipped.
		/// </summary>
		private HashSet<Type> autoExpand;

		/// <summary>
		/// Keyed by the type of the shown (unwrapped) object; each KeepValue maps a property type
		/// to the names of expanded properties, so expansion is remembered by that triple.
		/// </summary>
		private Dictionary<Type, KeepValue> keepDictionary;

		/// <summary>
		/// When false, the selection setters neither save nor restore expansion.
		/// </summary>
		private bool keepState;

		/// <summary>
		/// Made visible by menu_Popup only for elements of an array whose descriptor carries an
		/// enabled SimpleArrayModifyAttribute.
		/// </summary>
		private MenuItem menuUp;
		private MenuItem menuDown;

		public bool KeepState
		{
			get { return keepState; }
			set { keepState = value; }
		}

		public ComboBox.ObjectCollection ComboObjects
		{
			get { return propertyCombo == null ? null : propertyCombo.Items; }
		}

		public SimplePropertyCombo Combo
		{
			get { return propertyCombo; }
		}

		public HashSet<Type> AutoExpand
		{
			get { return autoExpand; }
		}

		public SimplePropertyGrid()
		{
			keepState = true;
			ToolbarVisible = false;

			keepDictionary = new Dictionary<Type, KeepValue>();
			autoExpand = new HashSet<Type>();

			menuUp = new MenuItem();
			menuUp.Click += menuUp_Click;

			menuDown = new MenuItem();
			menuDown.Click += menuDown_Click;

			ContextMenu = new ContextMenu();
			ContextMenu.MenuItems.Add(menuUp);
			ContextMenu.MenuItems.Add(menuDown);
			ContextMenu.Popup += menu_Popup;

			// At construction `original` is null, so both selection getters return null and this
			// call only sets the menu texts.
			Localize();
		}

		/// <summary>
		/// Swaps the selected element with the one before it, e.g. index 2 gives
		/// Array.Reverse(newArray, 1, 2), exchanging elements 1 and 2; menu_Popup disables this
		/// entry on the first element. The array is cloned so the old array can be reported as the
		/// previous value, and the row three levels up is searched for the property holding this
		/// exact array.
		/// </summary>
		private void menuUp_Click(object sender, EventArgs e)
		{
			GridItem item = SelectedGridItem;
			int i = GetGridItemIndex(item);
			if (i != -1) {
				Array array = (Array) item.Parent.Value;
				PropertyDescriptor pd = GetGridItemDescriptor(item.Parent.Parent.Parent,  array);
				if (pd != null) {
					Array newArray = (Array) array.Clone();
					Array.Reverse(newArray, i - 1, 2);
					SimpleDescriptor descriptor = new SimpleDescriptor (pd, SimpleBaseConverter.CreateFrom(pd));
					CustomGridItem citem = new CustomGridItem(item.Parent.Parent.Parent, descriptor);
					descriptor.SetValue(item.Parent.Parent.Parent.Value, newArray);
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(citem, array));
				}
			}
		}

		/// <summary>
		/// Mirror of menuUp_Click: Array.Reverse(newArray, i, 2) exchanges elements i and i+1, and
		/// menu_Popup disables this entry on the last element.
		/// </summary>
		private void menuDown_Click(object sender, EventArgs e)
		{
			GridItem item = SelectedGridItem;			
			int i = GetGridItemIndex(item);
			if (i != -1) {
				Array array = (Array) item.Parent.Value;
				PropertyDescriptor pd = GetGridItemDescriptor(item.Parent.Parent.Parent, array);
				if (pd != null) {
					Array newArray = (Array) array.Clone();
					Array.Reverse(newArray, i, 2);
					SimpleDescriptor descriptor = new SimpleDescriptor (pd, SimpleBaseConverter.CreateFrom(pd));
					CustomGridItem citem = new CustomGridItem(item.Parent.Parent.Parent, descriptor);
					descriptor.SetValue(item.Parent.Parent.Parent.Value, newArray);
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(citem, array));
				}
			}
		}

		/// <summary>
		/// Finds the row's position among its siblings by reference; returns -1 for a null row, a
		/// row without a parent, or no match.
		/// </summary>
		private int GetGridItemIndex(GridItem item)
		{
			if(item != null && item.Parent != null) {
				for(int i=0; i<item.Parent.GridItems.Count; i++) {
					if(item.Parent.GridItems[i] == item) {
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the first property of the row's value whose current value is the very same
		/// object reference (object ==), or null when there is none.
		/// </summary>
		private PropertyDescriptor GetGridItemDescriptor(GridItem item, object value)
		{
			if(item != null) {
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item.Value);
				for(int i=0; i<properties.Count; i++) {
					if(properties[i].GetValue(item.Value) == value) {
						return properties[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Any case that does not match an enabled array modifier falls through to hide both
		/// entries.
		/// </summary>
		private void menu_Popup(object sender, EventArgs e)
		{
			
			GridItem item = SelectedGridItem;
			if(item != null && item.Parent != null) {
				PropertyDescriptor pd = item.Parent.PropertyDescriptor;
				if(pd != null && IsArrayType(pd.PropertyType)) {
					SimpleArrayModifyAttribute sam = (SimpleArrayModifyAttribute) pd.Attributes[typeof(SimpleArrayModifyAttribute)];
					if(sam != null && sam.Enabled) {
						menuUp.Visible = menuDown.Visible = true;
						menuUp.Enabled = !(item.Parent.GridItems[0] == item);
						menuDown.Enabled = !(item.Parent.GridItems[item.Parent.GridItems.Count -1] == item);
						return;
					}
				}
			}
			menuUp.Visible = menuDown.Visible = false;
		}

		/// <summary>
		/// Walks up the base types, so int[] reaches System.Array and returns true, while
		/// System.Array itself starts at object and returns false.
		/// </summary>
		private bool IsArrayType(Type type)
		{
			if(type != null)
			{
				while(type.BaseType != null) {
					type = type.BaseType;
					if(type == typeof(Array)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Holds the caller's objects, possibly wrappers; the getter returns null unless exactly
		/// one object is held.
		/// </summary>
		private object[] original;
		public new object SelectedObject
		{
			get
			{
				if(original == null || original.Length != 1) { return null; }
				return original[0];
			}
			set
			{
				original = (value != null) ? new object[] { value } : null;
				object temp = value;
				if(temp != null && temp is ISimplePropertyObject)
				{
					temp = ((ISimplePropertyObject) temp).PropertyObject;
				}
				// Compared by reference with the unwrapped object, so assigning the same object
				// again skips everything below, including clearing the change history.
				if (base.SelectedObject != temp)
				{
					if (keepState)
					{
						// State must be read from the current rows before the base grid replaces
						// them, and restored only once the new rows exist.
						TryGetState();
						base.SelectedObject = temp;
						TrySetState();
					}
					else
					{
						base.SelectedObject = temp;
					}
					TryExpand();

					// reactToSelection is cleared while the combo is moved. This stops its
					// SelectedIndexChanged handler from setting the selection again, and it
					// suppresses OnSelectedObjectsChanged.
					if(reactToSelection)
					{
						reactToSelection = false;
						if (propertyCombo != null)
						{
							int i = (value != null) ? propertyCombo.Items.IndexOf(value) : -1;
							if (i != -1)
							{
								propertyCombo.SelectedIndex = i;
							}
							else
							{
								propertyCombo.Empty = true;
							}

							// Checked again after the assignment, so the combo is marked empty
							// whenever it ends up with no selection.
							if (propertyCombo.SelectedIndex < 0)
							{
								propertyCombo.Empty = true;
							}
						}
						reactToSelection = true;
					}
					// The change history shared through SimpleDescriptor is cleared whenever the
					// shown object changes.
					SimpleDescriptor.PropertyChangeHistory.Clear();
				}
			}
		}

		public new object[] SelectedObjects
		{
			get
			{
				return original;
			}
			set
			{
				original = value;
				// The clone is unwrapped so the caller's array, kept in `original`, still holds
				// the wrappers.
				object[] clone = (value != null) ? (object[]) value.Clone() : null;
				if (clone != null)
				{
					for (int i = 0; i < clone.Length; i++)
					{
						if (clone[i] is ISimplePropertyObject)
						{
							clone[i] = ((ISimplePropertyObject) clone[i]).PropertyObject;
						}
					}
				}
				if (keepState)
				{
					// Expansion is saved only when the old selection was a single object and
					// restored only when the new one is, since rows of multi-selections are not
					// recorded.
					if (base.SelectedObjects != null && base.SelectedObjects.Length == 1)
					{
						TryGetState();
					}
					base.SelectedObjects = clone;
					if (clone != null && clone.Length == 1)
					{
						TrySetState();
					}
				}
				else
				{
					base.SelectedObjects = clone;
				}
				TryExpand();

				if (reactToSelection)
				{
					reactToSelection = false;
					// A null array leaves the combo untouched; more than one object marks it
					// empty.
					if (propertyCombo != null && value != null)
					{
						if (value.Length == 1)
						{
							int i = (value[0] != null) ? propertyCombo.Items.IndexOf(value[0]) : -1;
							if (i != -1)
							{
								propertyCombo.SelectedIndex = i;
							}
							else
							{
								propertyCombo.Empty = true;
							}
						}
						else
						{
							propertyCombo.Empty = true;
						}

						if (propertyCombo.SelectedIndex < 0)
						{
							propertyCombo.Empty = true;
						}
					}
					reactToSelection = true;
				}
				SimpleDescriptor.PropertyChangeHistory.Clear();
			}
		}

		public object SelectedComboObject
		{
			get { return (propertyCombo != null) ? propertyCombo.SelectedItem : null; }
			// A null value leaves the combo unchanged.
			set
			{
				// This only moves the combo. Clearing reactToSelection keeps the grid selection unchanged.
				reactToSelection = false;
				if (propertyCombo != null && value != null)
				{
					int i = (value != null) ? propertyCombo.Items.IndexOf(value) : -1;
					if (i != -1)
					{
						propertyCombo.SelectedIndex = i;
					}
					else
					{
						propertyCombo.Empty = true;
					}
				}
				reactToSelection = true;
			}
		}

		public void Localize()
		{
			menuUp.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),  "SimplePropertyGrid.Menu.Up");
			menuDown.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimplePropertyGrid.Menu.Down");
			if(SelectedObject != null) {
				SelectedObject = SelectedObject;
			}
			else if(SelectedObjects != null) {
				// Reassigning a multi-selection runs the setter again, rebuilding the rows and
				// restoring saved expansion.
				SelectedObjects = SelectedObjects;
			}
		}

		public delegate void OnComboObjectChanged(object sender, EventArgs e);
		public event OnComboObjectChanged ComboObjectChanged;

		/// <summary>
		/// The handler is removed from the previous combo so only the current one drives the grid.
		/// </summary>
		public void SetCombo(SimplePropertyCombo propertyCombo)
		{
			if (this.propertyCombo != null)
			{
				this.propertyCombo.SelectedIndexChanged -= propertyCombo_SelectedIndexChanged;
			}
			this.propertyCombo = propertyCombo;
			this.propertyCombo.SelectedIndexChanged += propertyCombo_SelectedIndexChanged;
		}

		/// <summary>
		/// Each method here that clears it sets it back to true at its end.
		/// </summary>
		private bool reactToSelection = true;
		/// <summary>
		/// While reactToSelection is false, selection changes made by this class itself raise no
		/// SelectedObjectsChanged event.
		/// </summary>
		protected override void OnSelectedObjectsChanged(EventArgs e)
		{
			if (reactToSelection)
			{
				base.OnSelectedObjectsChanged(e);
			}
		}

		/// <summary>
		/// Applies a user's combo choice to the grid; the SelectedObject setter moves the combo to
		/// the same index with the flag cleared, so this handler does not run twice.
		/// ComboObjectChanged is raised after the grid has been updated.
		/// </summary>
		private void propertyCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (reactToSelection)
			{
				SelectedObject = propertyCombo.SelectedItem;
				if (ComboObjectChanged != null)
				{
					ComboObjectChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The combo is refreshed with the flag cleared so any index change that results does not
		/// reselect the object.
		/// </summary>
		protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
		{
			base.OnPropertyValueChanged(e);
			if (propertyCombo != null)
			{
				reactToSelection = false;
				propertyCombo.RefreshSelected();
				reactToSelection = true;
			}
			SimpleDescriptor.PropertyChangeHistory.Clear();
		}

		/// <summary>
		/// Maps a property type to the set of property names found expanded.
		/// </summary>
		internal class KeepValue : Dictionary<Type, KeepValueItem>
		{
			public KeepValue()
			{

			}
		}

		internal class KeepValueItem : HashSet<string>
		{
			public KeepValueItem()
			{

			}
		}

		/// <summary>
		/// Climbs from the selected row to the top; returns null when no row is selected, which
		/// makes the state and expand helpers do nothing.
		/// </summary>
		private GridItem GetRootGridItem()
		{
			if(SelectedGridItem != null) {
				GridItem i = SelectedGridItem;
				while(i.Parent != null) {
					i = i.Parent;
				}
				return i;
			}
			return null;
		}

		/// <summary>
		/// Gives the exact type of a single object, or the shared type of a multi-selection; e.g.
		/// two Foo objects give Foo, a Foo and a Bar give null, and an empty array gives null.
		/// </summary>
		private Type GetContentType()
		{
			if(base.SelectedObject != null)
			{
				return base.SelectedObject.GetType();
			}
			else if(base.SelectedObjects != null)
			{
				Type t = null;
				if(base.SelectedObjects.Length != 0)
				{
					t = base.SelectedObjects[0].GetType();
				}
				if(base.SelectedObjects.Length > 1)
				{
					for(int i=1; i<base.SelectedObjects.Length; i++)
					{
						if(t != base.SelectedObjects[i].GetType())
						{
							return null;
						}
					}
				}
				return t;
			}
			else {
				return null;
			}
		}

		private void TryExpand()
		{
			if(autoExpand.Count > 0) {
				TryExpand(GetRootGridItem());
			}
		}

		/// <summary>
		/// Visits every row, collapsed ones included, so nested matches are opened too.
		/// </summary>
		private void TryExpand(GridItem item)
		{
			if(item != null)
			{
				if(item.PropertyDescriptor != null && autoExpand.Contains(item.PropertyDescriptor.PropertyType)) {
					item.Expanded = true;
				}
				foreach(GridItem i in item.GridItems) {
					TryExpand(i);
				}
			}
		}

		private void TryGetState()
		{
			GridItem i = GetRootGridItem();
			if(i != null) {
				Type t = GetContentType();
				if(t != null)
				{
					KeepValue v;
					if(!keepDictionary.TryGetValue(t, out v)) {
						v = new KeepValue();
					}
					GetState(i, v);
					keepDictionary[t] = v;
				}
			}
		}

		/// <summary>
		/// Adds the names of expanded rows and descends only through expanded rows; an expandable
		/// row found collapsed has its name removed, so a later collapse overrides an earlier
		/// expansion.
		/// </summary>
		private void GetState(GridItem item, KeepValue keep)
		{
			if(item != null)
			{
				if(item.Expanded)
				{
					if(item.PropertyDescriptor != null && item.PropertyDescriptor.PropertyType != null && item.PropertyDescriptor.Name != null) {
						KeepValueItem v;
						if(!keep.TryGetValue(item.PropertyDescriptor.PropertyType, out v)) {
							keep[item.PropertyDescriptor.PropertyType] = v = new KeepValueItem();
						}
						v.Add(item.PropertyDescriptor.Name);
					}
					foreach(GridItem i in item.GridItems) {
						GetState(i, keep);
					}
				}
				else
				{
					KeepValueItem v;
					if(item.Expandable && item.PropertyDescriptor != null && item.PropertyDescriptor.PropertyType != null && item.PropertyDescriptor.Name != null && keep.TryGetValue(item.PropertyDescriptor.PropertyType, out v)) {
						v.Remove(item.PropertyDescriptor.Name);
					}
				}
			}
		}

		private void TrySetState()
		{
			GridItem i = GetRootGridItem();
			if(i != null)
			{
				Type t = GetContentType();
				KeepValue v;
				if(t != null && keepDictionary.TryGetValue(t, out v)) {
					SetState(i, v);
				}
			}
		}

		/// <summary>
		/// Expands rows whose property type and name were recorded, descending only into rows that
		/// are expanded afterwards.
		/// </summary>
		private void SetState(GridItem item, KeepValue keep)
		{
			if(item != null && item.Expandable) {
				KeepValueItem v;
				if(item.PropertyDescriptor != null && item.PropertyDescriptor.PropertyType != null && item.PropertyDescriptor.Name != null && keep.TryGetValue(item.PropertyDescriptor.PropertyType, out v) && v.Contains(item.PropertyDescriptor.Name)) {
					item.Expanded = true;
				}
				if(item.Expanded) {
					foreach(GridItem i in item.GridItems) {
						SetState(i, keep);
					}
				}
			}
		}

		/// <summary>
		/// Forwards every member to the wrapped row but can replace its PropertyDescriptor, so a
		/// PropertyValueChanged event can report the array property's descriptor together with the
		/// owner row's value.
		/// </summary>
		internal class CustomGridItem : GridItem
		{
			private GridItem item;
			private PropertyDescriptor pd;

			public override GridItemCollection GridItems
			{
				get { return item.GridItems; }
			}

			public override GridItemType GridItemType
			{
				get { return item.GridItemType; }
			}

			public override string Label
			{
				get { return item.Label; }
			}

			public override GridItem Parent
			{
				get { return item.Parent; }
			}

			public override PropertyDescriptor PropertyDescriptor
			{
				get { return (pd == null) ? item.PropertyDescriptor : pd; }
			}

			public override object Value
			{
				get { return item.Value; }
			}

			public CustomGridItem(GridItem item)
			{
				this.item = item;
			}

			public CustomGridItem(GridItem item, PropertyDescriptor pd)
			{
				this.item = item;
				this.pd = pd;
			}

			public override bool Select()
			{
				return item.Select();
			}
		}
	}
}
