/*
 * Single text box cell editor: Enter accepts and Escape cancels through OnEditEvent, each
 * reporting its key, and BeginEdit selects all text so typing replaces it.
 */
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid {
  public class StringValueEditor : IValueEditor {

    private TextBox tb;
    public StringValueEditor() {
      tb = new TextBox();
      tb.Multiline = true;
      tb.WordWrap = false;
      tb.KeyPress += new KeyPressEventHandler(tb_KeyPress);
    }

    private void tb_KeyPress(object sender, KeyPressEventArgs e) {
      if (OnEditEvent != null) {
        switch ((int)e.KeyChar) {
          case (int)Keys.Return:
            // Marking the key handled stops its character from being inserted into the text box.
            OnEditEvent.Invoke(this, new EditEventArgs(EditType.Accept, Keys.Return));
            e.Handled = true;
            break;
          case (int)Keys.Escape:
            OnEditEvent.Invoke(this, new EditEventArgs(EditType.Cancel, Keys.Escape));
            e.Handled = true;
            break;
        }
      }
    }

    public virtual Control Control => tb;

    public virtual object Value {
      // Returns the raw text, an empty string rather than null when blank, unlike the filter
      // editor.
      get => tb.Text;
      set => tb.Text = value != null ? value.ToString() : string.Empty;
    }

    public virtual void BeginEdit() {
      tb.Select(0, tb.Text.Length);
    }

    public event EditEvent OnEditEvent;
  }
}
