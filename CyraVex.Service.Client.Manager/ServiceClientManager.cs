/*
 * Finds the machine that runs the service and hands out per-type service client objects bound to
 * its address. The address lives in a static field that the static constructor loads from
 * settings. Each instance copies it, and setting Address writes it back. Search builds a candidate
 * list (loopback plus computers from the WinNT directory provider), starts a TCP connect to each
 * on the shared port, and polls until callbacks stop making progress. The callbacks send PING and
 * report through the SearchStep delegate, whose handlers can cancel through a lock-protected flag.
 * Start and Refresh are static entry points that create a temporary manager, use its service
 * objects and close it.
 */
namespace CyraVex.Service.Client.Manager {
    using CyraVex.ApplicationSettings;
    using static CyraVex.Certificate.Licenses.Enums;
    using CyraVex.Client;
    using static CyraVex.Client.ConfigurationInfo;
    using CyraVex.Forms.Messages;
    using CyraVex.Log;
    using CyraVex.Service.Client.Certificate;
    using CyraVex.Service.Client.Shared;
    using CyraVex.Service.Client.Update;
    using CyraVex.Portal.Client;
    using CyraVex.Resources;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.DirectoryServices;
    using System.Deployment.Application;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Web;

    /// <summary>
    /// Instances cache one service object per requested type in buffer, and Close closes them all.
    /// Each manager should therefore be closed once its objects are no longer in use.
    /// </summary>
    public class ServiceClientManager : BusinessObject
    {
        /// <summary>設定 key - ServiceClientManager.ADDRESS</summary>
        private const string SETTINGS_ADDRESS = "ServiceClientManager.ADDRESS";

        /// <summary>尋找時多執行緒連線所需等待時間</summary>
        private static int ASYNC_TIMEOUT = 5000;

        /// <summary>指定是否進行尋找</summary>
        private bool asyncFlag = false;

        /// <summary>已經處理連線的電腦數量</summary>
        private int asyncCount = 0;

        /// <summary>網路來源</summary>
        private string address;

        /// <summary>網路目標</summary>
        private static string serviceAddress;

        /// <summary>網路目標</summary>
        public string Address {
            get {
                return this.address;
            }
            set {
                this.address = value;
                // Setting the address updates this instance and the static address that later
                // instances copy. It then stores the value under the same settings key that the
                // static constructor reads.
                ServiceClientManager.serviceAddress = value;

                CurrentSettings settings = new CurrentSettings();

                settings.Set(ServiceClientManager.SETTINGS_ADDRESS, value);
                settings.Update();
            }
        }

        /// <summary>網路目標</summary>
        public static string ServiceAddress {
            get {
                return ServiceClientManager.serviceAddress;
            }
        }

        /// <summary>建構式</summary>
        static ServiceClientManager() {
            // A failure to read settings is only logged, which leaves the shared address null
            // until Address is set.
            try {
                ServiceClientManager.serviceAddress = new CurrentSettings().Get(ServiceClientManager.SETTINGS_ADDRESS);
            } catch (Exception ex) {
                Logger.Error(ex);
            }
        }

        /// <summary>多執行緒上鎖物件</summary>
        private object synch = new object();

        /// <summary>服務執行時的物件</summary>
        private Dictionary<Type, ServiceBusinessObject> buffer = new Dictionary<Type, ServiceBusinessObject>();

        /// <summary>
        /// 建構式
        /// </summary>
        public ServiceClientManager(CyraVexClient client) : base(client) {
            // Each instance starts from the shared address current at construction. Later sets of
            // Address on other instances do not change this copy.
            this.address = ServiceClientManager.serviceAddress;
        }

        /// <summary>執行搜尋，搜尋在網路上有執行 Service 的機器</summary>
        public void Search() {
            this.Search(null);
        }

        /// <summary>執行搜尋並執行步驟，搜尋在網路上有執行 Service 的機器</summary>
        /// <param name="targetStep">搜尋步驟</param>
        public void Search(SearchStep targetStep) {
            // Candidates are kept in discovery order. The list is also the duplicate check for
            // computer names and the total that the connect phase compares against.
            List<string> addresses = new List<string>();

            try {
                // 設定為可執行
                this.SetAsyncFlag(true);
                // The count is reset so that this search's completion checks count only its own
                // callbacks.
                this.SetAsyncCount(0);

                // The loopback address is always a candidate, so the local machine is probed even
                // when directory enumeration fails or finds nothing.
                addresses.Add("127.0.0.1");

                // The WinNT provider yields domains or workgroups at the first level and their
                // members at the second. Only entries whose schema class is Computer, and that are
                // not the Schema container, are taken.
                using (DirectoryEntry deRoot = new DirectoryEntry("WinNT:")) {
                    // From the IP address/ domain name
                    foreach (DirectoryEntry dcEntry in deRoot.Children) {
                        // For every computer in the domain/ IP Address
                        foreach (DirectoryEntry deEntry in dcEntry.Children) {
                            if (deEntry.Name != "Schema" && deEntry.SchemaClassName == "Computer" && !addresses.Contains(deEntry.Name)) {
                                // Put in to the list
                                addresses.Add(deEntry.Name);

                                // 執行步驟
                                if (targetStep != null) {
                                    // Search events carry the list size so far as index and -1 as
                                    // count, because the total is not known until enumeration
                                    // ends.
                                    SearchEventArgs args = new SearchEventArgs(SearchEventType.Search, deEntry.Name, addresses.Count, -1);

                                    targetStep(this, args);

                                    // A handler that sets Cancel clears the flag, which stops both
                                    // enumeration loops and skips the connect phase entirely.
                                    if (args.Cancel) {
                                        this.SetAsyncFlag(false);
                                    }
                                }
                            }

                            // 如果不可執行則跳離
                            if (!this.GetAsyncFlag()) {
                                break;
                            }
                        }

                        // 如果不可執行則跳離
                        if (!this.GetAsyncFlag()) {
                            break;
                        }
                    }
                }
            } catch (Exception ex) {
                // Where there is no directory to list (Mono has no WinNT provider), the local
                // machine is still probed below.
                Logger.Error(ex);
            }

            try {
                // 判斷是否可執行
                if (this.GetAsyncFlag()) {
                    // All connects start before any waiting. Each socket and its address travel to
                    // the callback in a SearchAsyncState, together with the final list size as the
                    // expected total.
                    for (Int32 i = 0; i < addresses.Count; i++) {
                        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                        socket.BeginConnect(addresses[i], Shared.Configuration.PORT, this.async_BeginConnect, new SearchAsyncState(addresses[i], socket, targetStep, addresses.Count));
                    }

                    // This snapshot is the progress mark compared after each sleep.
                    Int32 count = this.GetAsyncCount();

                    // Search blocks the caller here. The wait ends when a full interval passes
                    // with no new finished callbacks, when every address has reported, or when a
                    // callback clears the flag. Example with 3 addresses: a count of 2 after the
                    // first 5-second sleep and still 2 after the second stops the search at about
                    // 10 seconds.
                    while (this.GetAsyncFlag()) {
                        try {
                            // The swallowed exception keeps an interrupted sleep from abandoning
                            // the wait.
                            Thread.Sleep(ASYNC_TIMEOUT);
                        } catch { }

                        if (this.GetAsyncCount() == count || this.GetAsyncCount() == addresses.Count) {
                            // 離開搜尋動作
                            this.SetAsyncFlag(false);

                            break;
                        }

                        count = this.GetAsyncCount();
                    }
                }
            } catch (Exception ex) {
                Logger.Error(ex);
            }
        }

        /// <summary>非同步搜尋連線處理</summary>
        /// <param name="r">連線</param>
        private void async_BeginConnect(IAsyncResult r) {
            // The state is the SearchAsyncState given to BeginConnect, so the socket and address
            // belong to one candidate.
            SearchAsyncState state = ((SearchAsyncState)r.AsyncState);

            try {
                // 判斷尋找動作是否已經結束
                if (this.GetAsyncFlag() && state != null) {
                    // EndConnect throws when the connection failed. The empty catch below absorbs
                    // that, and the finally still closes the socket.
                    state.Socket.EndConnect(r);

                    // 判斷是否成功連線
                    if (state.Socket.Connected) {
                        NetworkStream ns = null;

                        try {
                            ns = new NetworkStream(state.Socket);

                            // A host counts as a service only after it answers the PING. The
                            // reply's content is not inspected here; any reply is accepted.
                            Transfer.WriteString(ns, "PING");

                            Transfer.ReadString(ns);

                            if (state.TargetStep != null) {
                                // Success events carry -1 for both index and count.
                                SearchEventArgs args = new SearchEventArgs(SearchEventType.Success, state.Address, -1, -1);

                                state.TargetStep(this, args);

                                if (args.Cancel) {
                                    this.SetAsyncFlag(false);
                                }
                            }
                        } finally {
                            if (ns != null) {
                                ns.Close();
                            }
                        }
                    }
                }
            } catch {
            } finally {
                // Every socket opened in Search is closed here, whether the connect failed, the PING
                // failed or the search had already ended.
                if (state.Socket != null) {
                    state.Socket.Close();
                }
            }

            // 判斷尋找動作是否已經結束
            if (this.GetAsyncFlag()) {
                // The read and write of the count are two separate locks, so two callbacks
                // finishing together can both read the same value and one increment is lost. The
                // search still ends through the no-progress check of Search's polling loop.
                this.SetAsyncCount(this.GetAsyncCount() + 1);

                // 執行步驟
                if (state.TargetStep != null) {
                    // Connect events are raised for every finished probe while the search is still
                    // running, whether or not it succeeded. They carry the finished count as index
                    // and the candidate total as count, e.g. 4 of 7.
                    SearchEventArgs args = new SearchEventArgs(SearchEventType.Connect, state.Address, this.GetAsyncCount(), state.AsyncCount);

                    state.TargetStep(this, args);

                    if (args.Cancel) {
                        this.SetAsyncFlag(false);
                    }
                }
            }
        }

        /// <summary>取得進行非同步的尋找動作</summary>
        /// <returns>進行非同步的尋找動作</returns>
        private Boolean GetAsyncFlag() {
            // All flag and count access goes through the synch lock, because connect callbacks run
            // on other threads while Search polls.
            lock (this.synch) {
                return this.asyncFlag;
            }
        }

        /// <summary>指定是否進行非同步的尋找動作</summary>
        /// <param name="flag">進行非同步的尋找動作</param>
        private void SetAsyncFlag(Boolean flag) {
            lock (this.synch) {
                this.asyncFlag = flag;
            }
        }

        /// <summary>目前已經處理連線動作的數量</summary>
        /// <returns>目前已經處理連線動作的數量</returns>
        private Int32 GetAsyncCount() {
            lock (this.synch) {
                return this.asyncCount;
            }
        }

        /// <summary>指定目前已經處理連線動作的數量</summary>
        /// <param name="count">目前已經處理連線動作的數量</param>
        private void SetAsyncCount(Int32 count) {
            lock (this.synch) {
                this.asyncCount = count;
            }
        }

        /// <summary>執行關閉元件動作</summary>
        protected override void Close() {
            // 關閉每個服務的元件
            foreach (ServiceBusinessObject value in this.buffer.Values) {
                // Each cached service object is closed before the base object.
                value.Close();
            }

            base.Close();
        }

        /// <summary>執行關閉元件動作，發生錯誤會被吃掉</summary>
        public void Destroy() {
            try {
                // Use this variant of Close for callers that must not see exceptions.
                this.Close();
            } catch { }
        }

        /// <summary>執行啟動動作</summary>
        /// <param name="design">設計中與否</param>
        public static void Start(Boolean design) {
            // A network-deployed program skips the service lookup and update check, and only
            // starts the portal keep-alive.
            if (!IsNetworkDeployed()) {
                ServiceClientManager serviceClientManager = null;

                try {
                    // This temporary manager has no client, so GetAddress falls back to the shared
                    // address.
                    serviceClientManager = new ServiceClientManager(null);

                    CommonClient common = (CommonClient)serviceClientManager.GetServiceBusinessObject(typeof(CommonClient));

                    // 執行 Ping
                    if (common != null) {
                        // When the ping fails, the user is asked for a service address. OK stores
                        // it through Address and marks the client online; any other result marks
                        // it offline. Both paths break, so the dialog appears at most once. A
                        // successful ping leaves Online unchanged.
                        while (!common.Ping()) {
                            ServiceForm form = new ServiceForm(serviceClientManager);

                            if (form.ShowDialog() == DialogResult.OK) {
                                // 設定 Service 位置
                                serviceClientManager.Address = form.Address;

                                CyraVexClient.Online = true;

                                break;
                            }

                            CyraVexClient.Online = false;

                            break;
                        }

                        // 判斷是否有連線
                        if (CyraVexClient.Online) {
                            // This runs only when online. UpdateClient is created by this manager
                            // after any address change above, so it uses the address just
                            // confirmed or chosen.
                            UpdateClient update = (UpdateClient)serviceClientManager.GetServiceBusinessObject(typeof(UpdateClient));

                            // 判斷是否應該檢查以及有更新可用
                            if (!update.SkipCheck && update.Check()) {
                                // The dialog returns the index of the pressed button: 0 is
                                // skip-check, 1 is No, 2 is Yes.
                                Int32 value = SimpleMessageBox.ShowCustomDialog(
                                    Text.GetLocal(Assembly.GetExecutingAssembly(), "UpdateClient.UpdateAvailable.Text"), Text.GetLocal(Assembly.GetExecutingAssembly(), "UpdateClient.UpdateAvailable"),
                                    MessageBoxImage.Exclamation,
                                    new string[] { Text.GetLocal(Assembly.GetExecutingAssembly(), "UpdateClient.SkipCheck"), Text.Get("No"), Text.Get("Yes") });

                                // 執行安裝
                                if (value == 2) {
                                    // 顯示視窗
                                    new UpdateActionForm(update).ShowActionDialog();
                                } else if (value == 0) {
                                    // Setting SkipCheck makes the condition above bypass Check on
                                    // later runs.
                                    update.SkipCheck = true;
                                }
                            }
                        }

                        // Refresh runs even when offline, in which case it reads no certificate.
                        Refresh();
                    }
                } finally {
                    if (serviceClientManager != null) {
                        // Closing the manager also closes the CommonClient and UpdateClient it
                        // cached.
                        serviceClientManager.Close();
                    }
                }
            } else {
                StartNetworkDeployed();
            }
        }

        /// <summary>
        /// Whether the program was deployed from the network. Mono's System.Deployment has no
        /// ApplicationDeployment (TypeLoadException): a program run by Mono is not network-deployed.
        /// The type is named only in the methods below, so Start itself compiles under Mono.
        /// </summary>
        private static bool IsNetworkDeployed() {
            try {
                return NetworkDeployed();
            } catch (TypeLoadException) {
                return false;
            }
        }

        private static bool NetworkDeployed() {
            return ApplicationDeployment.IsNetworkDeployed;
        }

        private static void StartNetworkDeployed() {
            // Nothing starts unless the activation URI has both uri and id query values. The id is
            // URL-encoded and appended to uri as an id parameter; for example, uri=x and id=a b
            // give x?id=a+b.
            if (ApplicationDeployment.CurrentDeployment.ActivationUri != null) {
                String query = ApplicationDeployment.CurrentDeployment.ActivationUri.Query;

                if (!string.IsNullOrEmpty(query)) {
                    NameValueCollection nc = HttpUtility.ParseQueryString(query);

                    if (!string.IsNullOrEmpty(nc["uri"]) && !string.IsNullOrEmpty(nc["id"])) {
                        // The keep-alive runs on a pool thread so that Start returns at once.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(NetworkDeployed_Ping), nc["uri"] + "?id=" + HttpUtility.UrlEncode(nc["id"]));
                    }
                }
            }
        }

        /// <summary>執行重新整理動作</summary>
        public static void Refresh() {
            ServiceClientManager serviceClientManager = null;

            try {
                serviceClientManager = new ServiceClientManager(null);

                // 判斷是否可以連上 Service
                if (CyraVexClient.Online) {
                    try {
                        CertificateClient certificate = (CertificateClient)serviceClientManager.GetServiceBusinessObject(typeof(CertificateClient));
                        FunctionType[] types = certificate.Get();

                        // A null result keeps the previous flags. Otherwise both flags are cleared
                        // and then set only for the function types listed, so a type missing from
                        // the list turns its feature off.
                        if (types != null) {
                            CertificateSettings.ReportPublish = false;
                            CertificateSettings.DebugTool = false;

                            foreach (FunctionType type in types) {
                                switch (type) {
                                    case FunctionType.ReportPublish:
                                        CertificateSettings.ReportPublish = true;
                                        break;
                                    case FunctionType.DebugTool:
                                        CertificateSettings.DebugTool = true;
                                        break;
                                }
                            }
                        }
                    } catch {
                    }
                }
            } finally {
                if (serviceClientManager != null) {
                    serviceClientManager.Close();
                }
            }
        }

        /// <summary>執行停止動作</summary>
        /// <param name="design">設計中與否</param>
        public static void Stop(Boolean design) {
        }

        /// <summary>網路發佈每 60 秒執行一次 Ping 動作</summary>
        /// <param name="o">每次發佈的 Url</param>
        private static void NetworkDeployed_Ping(object o) {
            // The portal client is created once from the url built in StartNetworkDeployed and is
            // reused for every ping.
            PortalClient portal = PortalClient.Create((String)o);

            // 除非應用程式關閉，否則一直執行
            while (true) {
                // The first ping comes a minute after start. Failed pings are ignored, and the
                // loop has no exit.
                Thread.Sleep(60 * 1000);

                try {
                    ((ApplicationService)portal).Ping();
                } catch {
                }
            }
        }

        /// <summary>取得服務執行時的物件</summary>
        /// <param name="type">物件型態</param>
        /// <returns>服務執行時的物件</returns>
        public ServiceBusinessObject GetServiceBusinessObject(Type type) {
            // The address comes from the client's connection string when that is a Uri connection,
            // and otherwise from this instance's Address.
            return this.GetServiceBusinessObject(type, this.GetAddress(), base.CyraVexClient);
        }

        /// <summary>取得服務執行時的物件</summary>
        /// <param name="type">物件型態</param>
        /// <param name="address">網路位置</param>
        /// <returns>服務執行時的物件</returns>
        public ServiceBusinessObject GetServiceBusinessObject(Type type, string address, CyraVexClient client) {
            ServiceBusinessObject serviceObject = null;

            // The cache is keyed by type only. The first call for a type fixes its address and
            // client, and later calls with another address still get that first object.
            lock (this.buffer) {
                if (!this.buffer.TryGetValue(type, out serviceObject)) {
                    // The requested type needs a constructor that accepts a ServiceClient. The new
                    // object is stored before the lock is released, so concurrent callers share
                    // it.
                    this.buffer[type] = serviceObject = (ServiceBusinessObject)Activator.CreateInstance(type, new ServiceClient(address, client));
                }
            }

            return serviceObject;
        }

        /// <summary>取得進行中作業的網路位置</summary>
        /// <returns>作業的網路位置</returns>
        private string GetAddress() {
            // Each link of the chain is checked for null. Any null, or a connection type other
            // than Uri, falls back to Address.
            if (base.CyraVexClient != null
                && base.CyraVexClient.Connection != null
                && base.CyraVexClient.Connection.ConfigurationInfo != null
                && base.CyraVexClient.Connection.ConfigurationInfo.Connection != null
                && base.CyraVexClient.Connection.ConfigurationInfo.Connection.Type == ConnectionType.Uri) {
                // 如果是在設定的連線字串，就使用連線字串
                return base.CyraVexClient.Connection.ConnectionString;
            }

            return this.Address;
        }
        #region SearchEventArgs
        /// <summary>搜尋事件型態</summary>
        public enum SearchEventType {
            /// <summary>無作用</summary>
            None = 0,
            /// <summary>搜尋</summary>
            Search = 1,
            /// <summary>連接</summary>
            Connect = 2,
            /// <summary>成功</summary>
            Success = 3
        }

        /// <summary>搜尋事件訊息</summary>
        public class SearchEventArgs {
            /// <summary>型態</summary>
            private SearchEventType type;
            /// <summary>位置</summary>
            private string address;
            /// <summary>索引</summary>
            private Int32 index;
            /// <summary>數量</summary>
            private Int32 count;
            /// <summary>取消</summary>
            private Boolean cancel;

            /// <summary>型態</summary>
            public SearchEventType Type {
                get {
                    return this.type;
                }
            }

            /// <summary>位置</summary>
            public string Address {
                get {
                    return this.address;
                }
            }

            /// <summary>索引</summary>
            public Int32 Index {
                get {
                    return this.index;
                }
            }

            /// <summary>數量</summary>
            public Int32 Count {
                get {
                    return this.count;
                }
            }

            /// <summary>取消</summary>
            public Boolean Cancel {
                get {
                    return this.cancel;
                }
                set {
                    // Handlers set this to stop the search. The manager reads it right after the
                    // handler returns and then clears the shared flag.
                    this.cancel = value;
                }
            }

            /// <summary>建構式</summary>
            /// <param name="type">型態</param>
            /// <param name="address">位置</param>
            /// <param name="index">索引</param>
            /// <param name="count">數量</param>
            internal SearchEventArgs(SearchEventType type, string address, Int32 index, Int32 count) {
                // Index and Count are -1 when the event type has no value for them.
                this.type = type;
                this.address = address;
                this.index = index;
                this.count = count;
            }
        }

        /// <summary>搜尋步驟</summary>
        public delegate void SearchStep(object sender, SearchEventArgs e);
        #endregion
        #region SearchAsyncState
        /// <summary>搜尋的非同步狀態</summary>
        internal class SearchAsyncState {
            /// <summary>位置</summary>
            internal string Address;
            /// <summary>連線</summary>
            internal Socket Socket;
            /// <summary>目標</summary>
            internal SearchStep TargetStep;
            /// <summary>非同步數量</summary>
            internal Int32 AsyncCount;

            /// <summary>建構式</summary>
            /// <param name="address">位置</param>
            /// <param name="socket">連線</param>
            /// <param name="targetStep">目標</param>
            /// <param name="asyncCount">非同步數量</param>
            internal SearchAsyncState(string address, Socket socket, SearchStep targetStep, Int32 asyncCount) {
                // AsyncCount holds the total number of candidates, which becomes the Count of
                // Connect events.
                this.Address = address;
                this.Socket = socket;
                this.TargetStep = targetStep;
                this.AsyncCount = asyncCount;
            }
        }
        #endregion
    }
}
