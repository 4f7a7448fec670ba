// Stand-in for the LVDAC-EMS host program: serves the acquisition factory, starts LVSvc in this process and makes the host's calls into it from typed commands.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments.LVSvc;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

using SvcApp = RaltaLia.Instruments.LVSvc.LVSvc;

namespace RaltaLia.LVDacEms.Host
{
    public class LVDacEmsHost
    {
        public const string FactoryUri = "LVDacEmsAcq.rem";
        public const int DefaultPort = 50963;

        private const string Commands = "network NAME, connection Connected|Disconnected, reconnect, error NAME, stop, scada, normal, table, save FILE, open FILE, lang CODE, dai-open, dai-close, quit, help";

        private static readonly object remotingLock = new object();
        private static readonly List<int> ports = new List<int>();
        private static AcqFactory servedFactory;

        private readonly object printLock = new object();
        private readonly object executeLock = new object();
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private StringBuilder capture;
        private int port;
        private int moduleIndex;
        private AcqFactory factory;
        private Dai9063 dai;
        private SvcApp app;
        private LVSvcModuleForm form;
        private Exception failure;

        private LVDacEmsHost(int port, int moduleIndex, AcqFactory factory)
        {
            this.port = port;
            this.moduleIndex = moduleIndex;
            this.factory = factory;
            this.dai = factory.GetDai(moduleIndex);
        }

        #region Properties (for tests)

        public int Port { get { return this.port; } }
        public int ModuleIndex { get { return this.moduleIndex; } }
        public AcqFactory Factory { get { return this.factory; } }
        public Dai9063 Dai { get { return this.dai; } }
        public SvcApp App { get { return this.app; } }
        public LVSvcModuleForm Form { get { return this.form; } }

        // The exception that ended the program's Main, if any
        public Exception Failure { get { return this.failure; } }

        public bool WaitClosed(int ms)
        {
            return this.closed.WaitOne(ms);
        }

        #endregion

        #region Start

        public static LVDacEmsHost Start(int port, int moduleIndex)
        {
            LVDacEmsHost host = new LVDacEmsHost(port, moduleIndex, Serve(port));
            SvcApp before = CurrentApp();

            Thread thread = new Thread(host.RunProgram);
            thread.Name = "LVSvc";
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            DateTime deadline = DateTime.UtcNow.AddSeconds(60);
            while (host.form == null)
            {
                // The window is up once its handle is made (Mono runs Load inside the making, when Invoke
                // from another thread would run at once on that thread) and its Load has told the DAI OpenSvc
                SvcApp app = CurrentApp();
                Form mainForm = app == null || app == before ? null : app.MainForm;
                if (mainForm != null && mainForm.IsHandleCreated && mainForm.InvokeRequired && mainForm.Visible && host.dai.IsOpen)
                {
                    host.app = app;
                    host.form = (LVSvcModuleForm)mainForm;
                }
                else if (host.closed.WaitOne(50))
                {
                    throw new InvalidOperationException("LVSvc ended before its window showed" + (host.failure == null ? "" : ": " + host.failure.Message), host.failure);
                }
                else if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("the LVSvc window did not show within 60 s (window made: " + (mainForm != null) + ", DAI told OpenSvc: " + host.dai.IsOpen + ")");
                }
            }

            host.app.RangeUpdateNeeded += new RangeUpdateNeededHandler(host.OnRangeUpdateNeeded);
            host.app.SettingsForDataTableChanged += new EventHandler(host.OnSettingsForDataTableChanged);

            // What the LVDAC-EMS host does once the instrument's window is up
            host.form.Invoke(new MethodInvoker(delegate
            {
                int[] packages = host.dai.GetActivatedPackages();
                host.form.AvailablePackages(packages, 0);
                host.Print("host: packages " + Dai9063.Text(packages));
                host.form.SetACNetwork(LVEmsGlobal.ACNetwork.OneToOne);
                host.Print("host: network OneToOne");
                host.form.Translate("en");
                host.Print("host: language en");
            }));
            return host;
        }

        // Registers the channel of the port (once per process and port) and serves a new factory (fresh DAIs) at LVDacEmsAcq.rem
        private static AcqFactory Serve(int port)
        {
            lock (remotingLock)
            {
                if (!ports.Contains(port))
                {
                    IDictionary properties = new Hashtable();
                    properties["port"] = port;
                    properties["name"] = "LVDacEmsHost:" + port;
                    BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                    serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
                    ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
                    ports.Add(port);
                }
                if (servedFactory != null)
                {
                    RemotingServices.Disconnect(servedFactory);
                }
                servedFactory = new AcqFactory();
                RemotingServices.Marshal(servedFactory, FactoryUri, typeof(IFactory));
                return servedFactory;
            }
        }

        private static SvcApp CurrentApp()
        {
            try
            {
                return SvcApp.GetApp();
            }
            catch (Exception)
            {
                return null;
            }
        }

        // The program's own start: parent window handle, acquisition port, DAI module index
        private void RunProgram()
        {
            try
            {
                SvcApp.Main(new string[] { "0", this.port.ToString(), this.moduleIndex.ToString() });
            }
            catch (Exception e)
            {
                this.failure = e;
                this.Print("host: LVSvc failed: " + e);
            }
            finally
            {
                this.closed.Set();
            }
        }

        #endregion

        #region Events of LVSvc

        private void OnRangeUpdateNeeded(RangeSelection selection)
        {
            this.dai.SetInputRanges(selection);
            this.Print("host: range update " + Dai9063.Text(selection));
        }

        private void OnSettingsForDataTableChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.form.InvokeRequired)
                {
                    this.form.Invoke(new MethodInvoker(this.PrintColumnsChanged));
                }
                else
                {
                    this.PrintColumnsChanged();
                }
            }
            catch (Exception error)
            {
                this.Print("error: data table: " + OneLine(error.Message));
            }
        }

        private void PrintColumnsChanged()
        {
            this.Print("host: data table changed");
            this.PrintColumns();
        }

        #endregion

        #region Commands

        // One typed host command, run on the window's thread; returns what it printed
        public string Execute(string line)
        {
            string text = line == null ? "" : line.Trim();
            if (text.Length == 0)
            {
                return "";
            }
            int space = text.IndexOf(' ');
            string command = (space < 0 ? text : text.Substring(0, space)).ToLowerInvariant();
            string argument = space < 0 ? "" : text.Substring(space + 1).Trim();

            lock (this.executeLock)
            {
                lock (this.printLock)
                {
                    this.capture = new StringBuilder();
                }
                try
                {
                    if (command == "help")
                    {
                        this.Print("host: commands: " + Commands);
                    }
                    else if (this.WaitClosed(0) || this.form.IsDisposed)
                    {
                        this.Print("error: the window is closed");
                    }
                    else
                    {
                        this.form.Invoke(new MethodInvoker(delegate { this.Run(command, argument); }));
                        if (command == "quit" && !this.WaitClosed(10000))
                        {
                            this.Print("error: the window did not close");
                        }
                    }
                }
                catch (Exception e)
                {
                    this.Print("error: " + OneLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
                }
                lock (this.printLock)
                {
                    string output = this.capture.ToString().TrimEnd('\r', '\n');
                    this.capture = null;
                    return output;
                }
            }
        }

        private void Run(string command, string argument)
        {
            try
            {
                switch (command)
                {
                    case "network":
                        LVEmsGlobal.ACNetwork network;
                        if (this.TryName(argument, out network))
                        {
                            this.form.SetACNetwork(network);
                            this.Print("host: network " + argument + ": SVCReference " + RangeText(this.form.SettingsSvc["SVCReference"]));
                        }
                        break;
                    case "connection":
                        LVEmsGlobal.ConnectionState state;
                        if (this.TryName(argument, out state))
                        {
                            this.form.SetConnectionState(this.dai.GetModuleSerialNumber(), state);
                            this.Print("host: connection " + Dai9063.Text(this.form.GetConnectionState()));
                        }
                        break;
                    case "reconnect":
                        this.form.ReconnectSvc();
                        this.Print("host: reconnected");
                        break;
                    case "error":
                        LVEmsGlobal.ErrorType error;
                        if (this.TryName(argument, out error))
                        {
                            this.form.RaiseError(error);
                            this.Print("host: error " + Dai9063.Text(error) + " raised");
                        }
                        break;
                    case "stop":
                        this.form.StopSvc();
                        this.Print("host: stopped");
                        break;
                    case "scada":
                        this.form.ShowScada();
                        this.Print("host: SCADA view");
                        break;
                    case "normal":
                        this.form.ShowNormal();
                        this.Print("host: normal view");
                        break;
                    case "table":
                        this.PrintColumns();
                        ArrayList data = new ArrayList();
                        this.form.GetTableData(ref data);
                        foreach (LVRecordData record in data)
                        {
                            this.Print("host: data " + record.Name + "=" + Dai9063.Text(record.Value));
                        }
                        break;
                    case "save":
                        this.Save(argument);
                        break;
                    case "open":
                        this.Open(argument);
                        break;
                    case "lang":
                        if (argument.Length == 0)
                        {
                            this.Print("error: lang needs a language code (e.g. lang en)");
                            break;
                        }
                        this.form.Translate(argument);
                        this.Print("host: language " + argument);
                        break;
                    case "dai-open":
                        this.form.SettingsSvc.SetDAIOpened(this.moduleIndex);
                        this.Print("host: DAI window of module " + this.moduleIndex + " open");
                        break;
                    case "dai-close":
                        this.form.SettingsSvc.SetDAIClosed();
                        this.Print("host: DAI window closed");
                        break;
                    case "quit":
                        this.Print("host: quit");
                        this.form.Close();
                        break;
                    default:
                        this.Print("error: unknown command '" + command + "'; commands: " + Commands);
                        break;
                }
            }
            catch (Exception e)
            {
                this.Print("error: " + command + ": " + OneLine(e.Message));
            }
        }

        private bool TryName<T>(string text, out T value) where T : struct
        {
            value = default(T);
            if (text.Length > 0 && char.IsLetter(text[0]) && Enum.TryParse<T>(text, true, out value) && Enum.IsDefined(typeof(T), value))
            {
                return true;
            }
            this.Print("error: unknown " + typeof(T).Name + " '" + text + "'; one of: " + string.Join(", ", Enum.GetNames(typeof(T))));
            return false;
        }

        private void PrintColumns()
        {
            string instrument = "";
            string instrumentName = "";
            ArrayList columns = new ArrayList();
            this.form.GetTableSetting(ref instrument, ref instrumentName, ref columns);
            this.Print("host: table " + instrument + " (" + instrumentName + "), " + columns.Count + " column(s)");
            foreach (LVRecordSetting column in columns)
            {
                this.Print("host: column " + column.Instrument + " / " + column.Name + " / " + column.Unit);
            }
        }

        private void Save(string file)
        {
            if (file.Length == 0)
            {
                this.Print("error: save needs a file name");
                return;
            }
            LVSvcSerializable record = new LVSvcSerializable();
            this.app.Module.GetSettings(ref record, this.form.SettingsSvc);
            using (FileStream stream = File.Create(file))
            {
                new BinaryFormatter().Serialize(stream, record);
            }
            this.Print("host: saved " + file + ": " + Describe(record));
        }

        private void Open(string file)
        {
            if (file.Length == 0)
            {
                this.Print("error: open needs a file name");
                return;
            }
            LVSvcSerializable record;
            using (FileStream stream = File.OpenRead(file))
            {
                record = (LVSvcSerializable)new BinaryFormatter().Deserialize(stream);
            }
            this.app.Module.SetSettings(record, this.form.SettingsSvc);
            this.Print("host: opened " + file + ": " + Describe(record));
        }

        #endregion

        #region Output

        private void Print(string line)
        {
            lock (this.printLock)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
                if (this.capture != null)
                {
                    this.capture.AppendLine(line);
                }
            }
        }

        // The public fields of a workspace record, in declaration order
        private static string Describe(LVSvcSerializable record)
        {
            FieldInfo[] fields = typeof(LVSvcSerializable).GetFields(BindingFlags.Public | BindingFlags.Instance);
            Array.Sort(fields, delegate (FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
            List<string> parts = new List<string>();
            foreach (FieldInfo field in fields)
            {
                parts.Add(field.Name + "=" + Dai9063.Text(field.GetValue(record)));
            }
            return string.Join(", ", parts.ToArray());
        }

        private static string OneLine(string text)
        {
            return text.Replace("\r", "").Replace("\n", " ");
        }

        // A setting's value and its range
        private static string RangeText(RaltaLia.Settings.SettingItem item)
        {
            return Dai9063.Text(item.Value) + " in " + Dai9063.Text(item.Bottom) + ".." + Dai9063.Text(item.Up);
        }

        #endregion

        #region Program

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            int moduleIndex = args.Length > 1 ? int.Parse(args[1]) : 0;
            LVDacEmsHost host;
            try
            {
                host = Start(port, moduleIndex);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("host: cannot start LVSvc: " + e);
                return 1;
            }
            Console.Out.WriteLine("LVDAC-EMS host stand-in on tcp://localhost:" + port + "/" + FactoryUri + "; type a command (help)");

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(delegate ()
            {
                string read;
                while ((read = Console.In.ReadLine()) != null)
                {
                    lines.Add(read);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!host.WaitClosed(0))
            {
                string line;
                if (!lines.TryTake(out line, 200))
                {
                    if (lines.IsCompleted)
                    {
                        break;
                    }
                    continue;
                }
                host.Execute(line);
                if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }

            if (!host.WaitClosed(0))
            {
                host.Execute("quit");
            }
            host.WaitClosed(10000);
            return 0;
        }

        #endregion
    }
}
