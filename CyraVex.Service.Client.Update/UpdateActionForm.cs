/*
 * Runs an update sequence on a worker thread once the modal dialog is shown: check, load, copy,
 * then ask whether to install, cleaning up on load or copy failure or when install is declined.
 * Each step's status text and any message box are marshalled to the UI thread through Invoke,
 * which blocks the worker until they finish. The outcome becomes DialogResult: OK unless abortFlag
 * was set, Abort otherwise, and setting it closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using CyraVex.Resources;

namespace CyraVex.Service.Client.Update
{
    public partial class UpdateActionForm : Form, ILocalizable
    {
        // Local
        private UpdateClient client;
        /// <summary>
        /// Created and started in OnShown, so each showing of the form starts one job.
        /// </summary>
        private Thread backThread;
        /// <summary>
        /// Set by AbortBox or by a Cancel click while the job runs; Finish turns true into
        /// DialogResult.Abort.
        /// </summary>
        private bool abortFlag;
        /// <summary>
        /// Set by Finish so that a later Cancel click closes the dialog instead of flagging an
        /// abort.
        /// </summary>
        private bool jobFlag;

        /// <summary>
        /// 更新
        /// </summary>
        public UpdateActionForm(UpdateClient client)
        {
            // A null client makes UpdateJob skip every step and finish with OK.
            this.client = client;
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// 本地化
        /// </summary>
        public void Localize()
        {
            // The title comes from this assembly's local resources, while the button text uses a
            // shared key.
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"UpdateActionForm.Text");
            bCancel.Text = CyraVex.Resources.Text.Get(@"Cancel");
        }

        /// <summary>
        /// 显示
        /// </summary>
        public DialogResult ShowActionDialog()
        {
            // Blocks until DialogResult is set, either by Finish or by Cancel after the job ends.
            return ShowDialog();
        }

        /// <summary>
        /// 显示
        /// </summary>
        public DialogResult ShowActionDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // 激活
            base.OnShown(e);

            // 启动线程
            backThread = new Thread(new ThreadStart(UpdateJob));
            // Starting after base.OnShown means the window handle exists, so the worker's Invoke
            // calls can reach the UI thread.
            backThread.Start();
        }

        /// <summary>
        /// 更新线程
        /// </summary>
        private void UpdateJob()
        {
            // Each step runs only if the previous one returned true; a Check failure shows its
            // error without calling Clean.
            if (client != null)
            {
                // 检查更新
                Info(@"UpdateActionForm.Message.Check");
                if (client.Check() == true)
                {
                    // 下载文件
                    Info(@"UpdateActionForm.Message.Load");
                    if (client.Load() == true)
                    {
                        // 拷贝文件
                        Info(@"UpdateActionForm.Message.Copy");
                        if (client.Copy() == true)
                        {
                            // 安装提示
                            Info(@"UpdateActionForm.Message.Ok");
                            // Blocks the worker until the user answers the Yes/No box.
                            if (ConfirmBox() == true)
                            {
                                // 安装升级
                                client.Install();
                            }
                            else
                            {
                                // 清理文件
                                client.Clean();
                            }
                        }
                        else
                        {
                            // 清理文件
                            client.Clean();

                            // 拷贝文件失败
                            AbortBox(@"UpdateActionForm.Error.Copy");
                        }
                    }
                    else
                    {
                        // 清理文件
                        client.Clean();

                        // 抓取文件失败
                        AbortBox(@"UpdateActionForm.Error.Load");
                    }
                }
                else
                {
                    // 检查失败
                    AbortBox(@"UpdateActionForm.Error.Check");
                }
            }
            // 工作完成
            Finish();
        }

        /// <summary>
        /// 提示消息
        /// </summary>
        private void Info(string key)
        {
            // Invoke is synchronous, so the label shows this step before the client call starts.
            Invoke((MethodInvoker)delegate
            {
                lMessage.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), key);
            });
        }

        /// <summary>
        /// 消息框
        /// </summary>
        private void AbortBox(string key)
        {
            // Set before the box is shown, so Finish sees it after the user dismisses the error.
            abortFlag = true;
            Invoke((MethodInvoker)delegate
            {
                MessageBox.Show(this, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), key), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"UpdateActionForm.Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        /// <summary>
        /// 询问框
        /// </summary>
        private bool ConfirmBox()
        {
            // The delegate writes r, and because Invoke waits for it, r holds the user's answer
            // when tested below.
            DialogResult r = DialogResult.Yes;
            Invoke((MethodInvoker)delegate
            {
                r = MessageBox.Show(this, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"UpdateActionForm.Warning.Install"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"UpdateActionForm.Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            });
            if (r == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        private void Finish()
        {
            // Set before DialogResult changes, so a Cancel click after this point closes the form.
            jobFlag = true;
            if (abortFlag == false)
            {
                Invoke((MethodInvoker)delegate
                {
                    DialogResult = DialogResult.OK;
                });
            }
            else
            {
                Invoke((MethodInvoker)delegate
                {
                    DialogResult = DialogResult.Abort;
                });
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            if (jobFlag == true)
            {
                // Only reached after Finish, for example when a Cancel click is handled after the
                // job has already ended.
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                // The running job is not stopped here; it continues, and Finish then reports
                // Abort.
                abortFlag = true;
                // The click handler already runs on the UI thread, so this Invoke runs the
                // delegate directly.
                Invoke((MethodInvoker)delegate
                {
                    bCancel.Enabled = false;
                });
            }
        }
    }
}
