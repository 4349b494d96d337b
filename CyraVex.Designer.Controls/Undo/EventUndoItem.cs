using System;
using System.Collections.Generic;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 이벤트 항목
	/// </summary>
	public class EventUndoItem : UndoItem
	{
		/// <summary>
		/// Undo 시
		/// </summary>
		/// <param name="item">항목</param>
		public delegate void OnUndo(object item);

		/// <summary>
		/// Redo 시
		/// </summary>
		/// <param name="item">항목</param>
		public delegate void OnRedo(object item);

		/// <summary>
		/// 이벤트 항목
		/// </summary>
		public override BaseType Type
		{
			get
			{
				return BaseType.Event;
			}
		}

		/// <summary>
		/// 단계 
		/// </summary>
		/// <returns>Null</returns>
		public new List<UndoItem> Steps
		{
			get
			{
				// Hides the base list and returns null, so code that reads Steps through the
				// EventUndoItem type gets null; UndoManager reads them through UndoItem and still
				// sees the step.
				return null;
			}
		}

		/// <summary>
		/// 이벤트 항목
		/// </summary>
		/// <param name="u">Undo</param>
		/// <param name="r">Redo</param>
		/// <param name="item">항목</param>
		public EventUndoItem(OnUndo u, OnRedo r, object item)
		{
			// Goes through base.Steps because the hiding property above returns null.
			base.Steps.Add(new EventUndoItemStep(u, r, item));
		}

		/// <summary>
		/// 이벤트 항목
		/// </summary>
		internal class EventUndoItemStep : UndoItemStep
		{
			private OnUndo u;
			private OnRedo r;
			private object item;

			/// <summary>
			/// Undo/Redo/Item 등록
			/// </summary>
			/// <param name="u"></param>
			/// <param name="r"></param>
			/// <param name="item"></param>
			public EventUndoItemStep(OnUndo u, OnRedo r, object item)
			{
				this.u = u;
				this.r = r;
				this.item = item;
			}

			/// <summary>
			/// Undo 이벤트
			/// </summary>
			public override void Undo()
			{
				// A null delegate makes this direction do nothing.
				if (u != null)
				{
					u(item);
				}
			}

			/// <summary>
			/// Redo 이벤트
			/// </summary>
			public override void Redo()
			{
				if (r != null)
				{
					r(item);
				}
			}
		}
	}
}
