/*
 * Text filter editor: a panel holding an operator combo and a text box. Picking an operator or
 * pressing Enter marks it active and raises Accept; Escape clears the flag and raises Cancel.
 * Active also needs a non-None operator and non-empty text.
 */
using System;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid {

  public class StringFilterEditor : IFilterEditor {

    private Panel p;
    private ComboBox cb;
    private TextBox tb;
    private bool active;
    public StringFilterEditor() {
      p = new Panel();
      cb = new ComboBox();
      cb.DropDownStyle = ComboBoxStyle.DropDownList;
      // Item order differs from the enum order (Greater comes before GreaterOrEqual), so the
      // ConditionType setter searches by type instead of indexing by value.
      cb.Items.Add(new ComboBoxItem("", FilterConditionType.None));
      cb.Items.Add(new ComboBoxItem("<", FilterConditionType.Smaller));
      cb.Items.Add(new ComboBoxItem("<=", FilterConditionType.SmallerOrEqual));
      cb.Items.Add(new ComboBoxItem("=", FilterConditionType.Equal));
      cb.Items.Add(new ComboBoxItem("<>", FilterConditionType.NotEqual));
      cb.Items.Add(new ComboBoxItem(">", FilterConditionType.Greater));
      cb.Items.Add(new ComboBoxItem(">=", FilterConditionType.GreaterOrEqual));
      cb.Items.Add(new ComboBoxItem("~", FilterConditionType.Like));
      // Index 7 is the Like item; it is set before the handler is attached, so construction raises
      // no event.
      cb.SelectedIndex = 7;
      cb.Dock = DockStyle.Left;
      cb.Width = 35;
      cb.SelectedIndexChanged += new System.EventHandler(cb_SelectedIndexChanged);

      tb = new TextBox();
      tb.Dock = DockStyle.Fill;
      tb.KeyPress += new KeyPressEventHandler(tb_KeyPress);

      p.Controls.Add(cb);
      p.Controls.Add(tb);
      // Docking runs from back to front, so bringing the text box forward lets it fill only the
      // width left beside the 35-pixel combo.
      tb.BringToFront();
    }

    private void cb_SelectedIndexChanged(object sender, EventArgs e) {
      // Runs only with a subscriber; a ConditionType assignment that changes the selection also
      // lands here and raises Accept.
      if (OnFilterEvent != null) {
        tb.Focus();
        active = true;
        OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
      }
    }
    private void tb_KeyPress(object sender, KeyPressEventArgs e) {
      if (OnFilterEvent != null) {
        // Keys.Return and Keys.Escape equal the carriage return and escape character codes, so
        // KeyChar can be compared with them; Escape is left unhandled.
        switch ((int)e.KeyChar) {
          case (int)Keys.Return:
            active = true;
            OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
            e.Handled = true;
            break;
          case (int)Keys.Escape:
            active = false;
            OnFilterEvent(this, new FilterEventArgs(FilterType.Cancel));
            break;
        }
      }
    }

    public virtual Control Control {
      get => p;
    }

    public virtual FilterConditionType ConditionType {
      get => cb.SelectedItem != null ? ((ComboBoxItem)cb.SelectedItem).Type : FilterConditionType.None;
      set {
        // An operator not found in the list leaves the current selection unchanged.
        for (int i = 0; i < cb.Items.Count; i++) {
          if (((ComboBoxItem)cb.Items[i]).Type == value) {
            cb.SelectedIndex = i;
            break;
          }
        }
      }
    }

    public virtual object ConditionValue {
      // Empty text reads back as null, which keeps Active false.
      get => tb.Text.Length > 0 ? tb.Text : null;
      set => tb.Text = value != null ? value.ToString() : string.Empty;
    }

    public virtual bool Active {
      // Example: operator "=" with empty text stays inactive even after Enter.
      get => active && ConditionType != FilterConditionType.None && ConditionValue != null;
      set => active = value;
    }

    public event FilterEvent OnFilterEvent;

    private class ComboBoxItem {

      private FilterConditionType type;
      private string item;
      internal FilterConditionType Type => type;

      internal ComboBoxItem(string item, FilterConditionType type) {
        this.item = item;
        this.type = type;
      }

      public override string ToString() {
        return item;
      }
    }
  }
}
