/*
 * Wraps one fixed string as an IString, so Text and ToString both return exactly the value given
 * to the constructor.
 */
namespace CyraVex.Designer.Controls.Lang
{
    public class SimpleString : IString
    {
        #region IString Property

        private string simple;

        public string Text
        {
            get { return this.simple; }
        }

        #endregion

        #region Constructor

        public SimpleString(string simple)
        {
            // A null argument is stored as is, and Text then returns null.
            this.simple = simple;
        }

        #endregion

        #region Override

        public override string ToString()
        {
            return this.Text;
        }

        #endregion
    }
}
