/*
 * Runs a service search on a worker thread while showing a modal progress dialog, then closes with
 * the found addresses available through Address. OnShown starts the thread, which passes
 * manager_SearchEvent to ServiceClientManager.Search and calls Finish once Search returns. The
 * callback turns Search, Connect and Success events into progress-bar and label updates through
 * Invoke, and collects each successful address. The abortFlag and jobFlag fields link the Cancel
 * button to the worker: one asks the search to stop, the other marks that it has ended.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Service.Client.Manager
{
    /// <summary>
    ///     Логика обнаружения доступных сервисов.
    /// </summary>
    public partial class ServiceSearchForm : Form, ILocalizable
    {
        /// <summary>
        /// Guards the callback's event handling so progress updates, jobCount and the address list
        /// change one event at a time.
        /// </summary>
        private readonly object synch = new object();

        /// <summary>
        ///     Адреса обнаруженных сервисов.
        /// </summary>
        private List<string> address;

        /// <summary>
        ///     <see cref="ServiceClientManager" />, выполняющий поиск сервисов.
        /// </summary>
        private ServiceClientManager manager;

        /// <summary>
        ///     Задача поиска сервисов.
        /// </summary>
        private Thread backThread;

        /// <summary>
        ///     Признак аварийного завершения работы алгоритма.
        /// </summary>
        private bool abortFlag;

        /// <summary>
        ///     Признак того, что задача завершила работу.
        /// </summary>
        private bool jobFlag;

        /// <summary>
        ///     Количество обнаруженных серверов.
        /// </summary>
        private int jobCount;

        /// <summary>
        ///     Адреса обнаруженных сервисов.
        /// </summary>
        public IEnumerable<string> Address
        {
            // Null until OnShown creates the list; after that it holds addresses in the order
            // their Success events arrived.
            get { return address; }
        }

        public ServiceSearchForm(ServiceClientManager manager)
        {
            this.manager = manager;
            InitializeComponent();
            // Must follow InitializeComponent, because it writes to bStop, which only exists after
            // that call.
            Localize();
        }

        public void Localize()
        {
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ServiceSearchForm.Text");
            bStop.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Stop");
        }

        public DialogResult ShowSearchDialog(IWin32Window owner)
        {
            // The result normally comes from Finish: OK when the search ran to its end, Abort when
            // the button stopped it.
            return this.ShowDialog(owner);
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Запускаем задачу поиска сервисов.
            address = new List<string>();
            jobCount = 0;
            // Started from OnShown rather than the constructor, so the window handle exists before
            // the worker's first Invoke.
            backThread = new Thread(SearchJob);
            backThread.Start();
        }


        /// <summary>
        ///     Алгоритм поиска сервисов.
        /// </summary>
        private void SearchJob()
        {
            // With no manager, Finish runs at once and the dialog closes with OK and an empty
            // list.
            if (manager != null)
                manager.Search(manager_SearchEvent);
            Finish();
        }

        private void manager_SearchEvent(object source, ServiceClientManager.SearchEventArgs e)
        {
          
            // Checked before taking the lock; once the button sets abortFlag, every later event
            // only sends cancellation back through e.Cancel.
            if (abortFlag)
            {
                e.Cancel = true;
                return;
            }
            lock (synch)
            {
                // Each branch tests jobFlag, so events that arrive after Finish change nothing.
                if (!jobFlag && e.Type == ServiceClientManager.SearchEventType.Search)
                {
                    if (pbInfo.Style != ProgressBarStyle.Marquee)
                        Invoke(new MethodInvoker(() => pbInfo.Style = ProgressBarStyle.Marquee));
                    Invoke(
                        new MethodInvoker(
                            () => lMessage.Text =
                                  CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ServiceSearchForm.Message.Search")));

                    Invoke(
                      new MethodInvoker(
                          () => lDetail.Text =
                                string.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                                                            "ServiceSearchForm.Detail.Search"),e.Index)));
                }
                else if (!jobFlag &&  e.Type == ServiceClientManager.SearchEventType.Connect)
                {
                    
                    // Only the first Connect event switches the bar to Blocks and sets Maximum
                    // from its Count, so later Count values do not resize the bar.
                    if (pbInfo.Style != ProgressBarStyle.Blocks)
                    {
                        Invoke(new MethodInvoker(()=>pbInfo.Style = ProgressBarStyle.Blocks));
                        Invoke(new MethodInvoker(() => pbInfo.Maximum = e.Count));
                    }
                    Invoke(
                        new MethodInvoker(
                            () => lMessage.Text =
                                  CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ServiceSearchForm.Message.Connect")));

                    Invoke(new MethodInvoker(()=>
                        lDetail.Text = string.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                                                                        "ServiceSearchForm.Detail.Connect"), 
                                                          e.Index, e.Count, jobCount)));
                    // With Maximum 5 from the first Connect event, an event with Index 3 fills
                    // three fifths of the bar.
                    Invoke(new MethodInvoker(() => pbInfo.Value = e.Index));
                }
                else if (!jobFlag && e.Type == ServiceClientManager.SearchEventType.Success)
                {
                    // Raised before the detail text is built, so the shown found-count includes
                    // this address.
                    jobCount++;
                    address.Add(e.Address);
                    
                    Invoke(new MethodInvoker(() =>
                        lDetail.Text = string.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                                                                        "ServiceSearchForm.Detail.Connect"),
                                                          e.Index, e.Count, jobCount)));
                    Invoke(new MethodInvoker(() => pbInfo.Value = e.Index));
                }
            }
        }

        private void Finish()
        {
            // Set before closing, so a button press from here on closes with Cancel instead of
            // requesting an abort.
            jobFlag = true;
            if (!abortFlag)
                Invoke(new MethodInvoker(() => { DialogResult = DialogResult.OK; }));
            else
                Invoke(new MethodInvoker(() => { DialogResult = DialogResult.Abort; }));
        }

        private void bStop_Click(object sender, System.EventArgs e)
        {
            // After the search ends, the button just closes the dialog.
            if(jobFlag)
                DialogResult = DialogResult.Cancel;
            else
            {
                // The search keeps running until its next event sees the flag; disabling the
                // button blocks repeated requests meanwhile.
                abortFlag = true;
                Invoke(new MethodInvoker(() => bStop.Enabled = false));
            }
        }

    }
}
