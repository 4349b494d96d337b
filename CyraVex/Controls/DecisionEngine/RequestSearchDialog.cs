/*
 * Lets the user pick a logged decision-engine request for one document. The request-id text, the
 * date checkbox and the date pickers are bound to the shared RequestParams.Instance. Loading the
 * form or clicking search queries the log database and fills the list, selecting the first row.
 * Selecting a row sets SelectedRequest and enables OK, and a double-click also confirms. Closing
 * with OK saves the typed id per document id, and showing the dialog restores it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Forms;
using CyraVex.Objects.DecisionEngine.Db;

namespace CyraVex.Controls.DecisionEngine
{
	public partial class RequestSearchDialog : StandardDialog
	{
		private class ServiceMainItem : ListViewItem
		{
			public ServiceMain Record { get; private set; }

			public ServiceMainItem(ServiceMain record)
			{
				this.Record = record;

				this.Text = record.RequestId;
				// Milliseconds are kept so that rows logged within the same second can still be
				// told apart.
				this.SubItems.Add(record.Action.ToString("yyyy-MM-dd HH:mm:ss.fff"));
				this.SubItems.Add(GetNode());

			}

			/// <summary>
			/// Returns the single character just before the first dash of TokenId, e.g. "ab3-xyz"
			/// gives "3". An empty or null TokenId, no dash, or a dash at index 0 gives an empty
			/// string.
			/// </summary>
			private string GetNode()
			{
				if (this.Record != null && !string.IsNullOrEmpty(this.Record.TokenId))
				{
					var dashIndex = this.Record.TokenId.IndexOf('-');
					if (dashIndex > 0) return this.Record.TokenId.Substring(dashIndex - 1, 1);
				}

				return string.Empty;
			}

		}

		private readonly string documentName;
		private readonly string documentIdStr;

		private readonly DecisionEngineLogDb db = new DecisionEngineLogDb();

		public ServiceMain SelectedRequest { get; private set; }

		public List<ServiceDetail> SelectedRequestDetails
		{
            get
            {
				if (SelectedRequest == null) return null;

				// Nothing is cached, so every read of this property runs a new database query.
				return this.db.GetDetails(CyraVex.Designer.PlugIn.Context.Client, SelectedRequest.Id);
            }
		}

		public RequestSearchDialog(string documentName, string documentIdStr)
		{
			InitializeComponent();

			this.documentName = documentName;
			this.documentIdStr = documentIdStr;

			//przypisanie kontrolek do właściwości ze statyczej klasy RequestParams
			this.chkDate.DataBindings.Add("Checked", RequestParams.Instance, "DateIsSet");
			// The group box follows the checkbox, so the date pickers are disabled whenever no
			// date filter is applied.
			this.gboxDate.DataBindings.Add("Enabled", this.chkDate, "Checked");

			this.dtmFrom.DataBindings.Add("Value", RequestParams.Instance, "DateFrom");
			this.dtmTo.DataBindings.Add("Value", RequestParams.Instance, "DateTo");

			this.txtRequestId.DataBindings.Add("Text", RequestParams.Instance, "RequestId");

            this.btnSearch.Image = ResHelper.Ico("Action.Refresh.ico").ToBitmap();
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			LoadServiceMainActions();
		}

		/// <summary>
		/// Runs after OnLoad, so the restored id fills the box but does not affect the first
		/// search, which used the bound RequestParams value.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			// przywrócenie poprzednio wyszukiwanego nr: 
			var requestId = TraceSettings.GetSetting(TraceSettings.TraceSettingKey.RequestId, this.documentIdStr);

			if (!string.IsNullOrEmpty(requestId))
			{
				txtRequestId.Text = requestId;
				txtRequestId.SelectAll();
				txtRequestId.Focus();
			}
			base.OnShown(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Cancel leaves the previously saved id untouched.
			if (DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				TraceSettings.SaveSetting(TraceSettings.TraceSettingKey.RequestId, string.IsNullOrEmpty(txtRequestId.Text) ? string.Empty : txtRequestId.Text, this.documentIdStr);
			}
		}

		private void BtnSearch_Click(object sender, EventArgs e)
		{
			LoadServiceMainActions();
		}

		private void LvwRequestId_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.btnOK.Enabled = this.lvwRequestId.SelectedIndices.Count > 0;
			if (!this.btnOK.Enabled) return;

			// The cast holds because only ServiceMainItem rows are ever added to the list.
			var item = (ServiceMainItem)lvwRequestId.SelectedItems[0];
			this.SelectedRequest = item.Record;
		}

		private void LvwRequestId_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (lvwRequestId.SelectedItems.Count > 0)
			{
				var item = (ServiceMainItem)lvwRequestId.SelectedItems[0];
				this.SelectedRequest = item.Record;

				this.btnOK.PerformClick();

			}
		}
		private void LoadServiceMainActions()
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// With the checkbox cleared, MinValue and MaxValue make the date range cover every
				// request time.
				var actions = this.db.GetServiceMainActions(CyraVex.Designer.PlugIn.Context.Client, this.documentName, txtRequestId.Text,
					chkDate.Checked ? this.dtmFrom.Value : DateTime.MinValue,
					chkDate.Checked ? this.dtmTo.Value : DateTime.MaxValue);

				lvwRequestId.Items.Clear();

				actions.Sort(ServiceMain.CompareByAction);

				foreach (var action in actions)
				{
					var serviceMainItem = new ServiceMainItem(action);

					lvwRequestId.Items.Add(serviceMainItem);
				}

				if (lvwRequestId.Items.Count > 0)
				{
					// Selecting index 0 raises SelectedIndexChanged, which enables OK and sets
					// SelectedRequest.
					lvwRequestId.SelectedIndices.Add(0);
				}
			}
			catch (Exception ex)
			{
				// The cursor is reset here so the error dialog does not show a wait cursor. The
				// finally block resets it again on both paths.
				this.Cursor = Cursors.Default;
				using (var dialog = new CyraVex.Forms.Exceptions.ExceptionDialog(ex))
				{
					dialog.ShowDialog();
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		public override void Localize()
		{
			base.Localize();

			this.Text = ResHelper.T("RequestSearch.Caption");
			this.lblTitle.Text = ResHelper.T("RequestSearch.Title");
			this.chkDate.Text = ResHelper.T("RequestSearch.RequestTime");
			this.lblDateFrom.Text = ResHelper.T("RequestSearch.DateFrom");
			this.lblDateTo.Text = ResHelper.T("RequestSearch.DateTo");
			this.lblRequestId.Text = ResHelper.T("RequestSearch.RequestId");
            this.chAction.Text = ResHelper.T("RequestSearch.RequestTime");
            this.chRequestId.Text = ResHelper.T("RequestSearch.RequestId");
			this.chNode.Text = ResHelper.T("RequestSearch.Node");
		}
	}
}
