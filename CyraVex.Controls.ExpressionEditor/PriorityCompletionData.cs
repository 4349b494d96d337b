/*
 * Completion entries for a text editor's completion window carry display text, a description, an
 * image index and a numeric priority. When an entry is chosen, it inserts its text at the caret,
 * first letting any OnInsertedText handler rewrite that string. Sorting puts higher priority first
 * and breaks ties by text, compared case-insensitively in the base class and case-sensitively in
 * the subclass.
 */
#region Using directives

using System;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;

#endregion
namespace CyraVex.Controls.ExpressionEditor
{
    public class PriorityCompletionData : ICompletionData
    {
        /// <summary>Image of an entry in the selection editor's list: keywords, then fields</summary>
        public enum Priorities { Keyword, Low }
        /// <summary>
        /// Handlers get the text by reference and may replace it; the replaced string is what gets
        /// inserted.
        /// </summary>
        public delegate void InsertedTextDelegate(TextArea textArea, ref string text);
        public event InsertedTextDelegate OnInsertedText;
        string text;
        string description;

        int imageIndex;
        
        double priority;
        
        public int ImageIndex {
			get {
				return imageIndex;
			}
		}

		public string Text {
			get {
				return text;
			}
            set 
            {
                text = value;
            }
		}

		public string Description {
			get {
				return description;
			}
		}

		public double Priority{
			get {
				return priority;
			}
            set {
                priority = value;
            }
		}
        public PriorityCompletionData(string text, string description, int imageIndex, double priority)
        {
            this.text = text;
            this.description = description;
            this.imageIndex = imageIndex;
            this.priority = priority;
        }

        public virtual bool InsertAction(TextArea textArea, char ch)
        {
            // A local copy is passed so that a handler's rewrite never changes the stored Text.
            string insert = text;
            if (OnInsertedText != null) OnInsertedText(textArea, ref insert);
            textArea.InsertString(insert);
            return true;
        }

        /// <summary>
        /// Higher priority sorts first: an entry with priority 2 compared to one with 1 returns -1.
        /// A null or foreign object also returns -1, so this entry goes before it.
        /// </summary>
        public virtual int CompareTo(object obj) 
        {
            if (obj != null && obj is PriorityCompletionData)
            {
                if (this.priority < ((PriorityCompletionData)obj).priority)
                {
                    return 1;
                }
                else if (this.priority > ((PriorityCompletionData)obj).priority)
                {
                    return -1;
                }
                else {
                    // On equal priority, "Abc" against "abd" compares as "abc" to "abd", giving a
                    // negative result.
                    return this.text.ToLowerInvariant().CompareTo(((PriorityCompletionData)obj).Text.ToLowerInvariant());
                }
            }
            else
            {
                return -1;
            }
        }
    }


    /// <summary>
    /// A version of PriorityCompletionData that sorts case sensitively.
    /// </summary>
    public class PriorityCompletionDataCaseSensitive : PriorityCompletionData
    {
        public PriorityCompletionDataCaseSensitive(string text, string description, int imageIndex, double priority)
            : base(text, description, imageIndex, priority)
        {
        }

        /// <summary>
        /// Same priority ordering as the base class, read through the Priority property.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (obj != null && obj is PriorityCompletionData)
            {
                if (Priority < ((PriorityCompletionData)obj).Priority)
                {
                    return 1;
                }
                else if (Priority > ((PriorityCompletionData)obj).Priority)
                {
                    return -1;
                }
                else
                {
                    // Ties use the string's own culture-aware comparison without lowering case.
                    return Text.CompareTo(((PriorityCompletionData)obj).Text);
                }
            }
            else
            {
                return -1;
            }
        }
    }
}
