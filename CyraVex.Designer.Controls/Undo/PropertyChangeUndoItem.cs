using System;
using System.Reflection;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 속성 변경 항목
	/// </summary>
	public class PropertyChangeUndoItem : UndoItem
	{
		/// <summary>
		/// 속성 변경 항목
		/// </summary>
		public override BaseType Type
		{
			get
			{
				return BaseType.PropertyChange;
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public PropertyChangeUndoItem()
		{

		}

		/// <summary>
		/// 초기화하고 set 처리함
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">속성 이름</param>
		/// <param name="value">값</param>
		public PropertyChangeUndoItem(object item, string name, object value)
		{
			Add(item, name, value);
		}

		/// <summary>
		/// 단계 항목을 리스트에 추가함
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">속성이름</param>
		/// <param name="value">값</param>
		public void Add(object item, string name, object value)
		{
			Steps.Add(new PropertyChangeUndoItemStep(item, name, value));
		}
	}

	/// <summary>
	/// 속성 변경 항목
	/// </summary>
	public class PropertyChangeUndoItemStep : UndoItemStep
	{
		private object item;
		private string name;
		private object value;

		/// <summary>
		/// 대상
		/// </summary>
		public object Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// 속성 이름
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// 값
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// 대상/ 이름/ 값을 설정할 수 있게 만들어줌
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">이름</param>
		/// <param name="value">개체</param>
		public PropertyChangeUndoItemStep(object item, string name, object value)
		{
			this.item = item;
			this.name = name;
			this.value = value;
		}

		/// <summary>
		/// 실행
		/// </summary>
		public override void Undo()
		{
			// Name can be a dotted property path; each level has to be a public property, and a
			// missing one leaves Reflect null.
			string[]  split = Name.Split('.');
			StructProperty[] path = new StructProperty[split.Length];
			Object attachedInstance = Item;
			Type type = attachedInstance.GetType();

			for (int i = 0; i < split.Length; i++) 
			{
				path[i] = new StructProperty();
				path[i].Reflect = type.GetProperty(split[i]);
				path[i].Item = attachedInstance;
				// A struct-typed property returns a copy, so the leaf change is written back
				// through each parent below.
				attachedInstance = path[i].Reflect.GetValue(attachedInstance, null);
				type = path[i].Reflect.PropertyType;
			}

			// Swaps the stored and current values, so repeated calls toggle between them and Redo
			// can simply call Undo.
			object value = Value;
			Value = path[path.Length - 1].Reflect.GetValue(path[path.Length - 1].Item, null);

			// Walks from the leaf outward, setting each copy into its parent; a parent without a
			// setter throws here.
			for (int i = path.Length - 1; 0 <= i; i--)
			{
				path[i].Reflect.SetValue(path[i].Item, value, null);
				value = path[i].Item;
			}
		}

		/// <summary>
		/// Undo 실행
		/// </summary>
		public override void Redo()
		{
			Undo();
		}

		internal class StructProperty
		{
			internal PropertyInfo Reflect;
			internal object Item;
		}
	}
}
