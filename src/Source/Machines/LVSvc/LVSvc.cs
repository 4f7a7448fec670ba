/*
 * Entry point and application object of the SVC instrument. Main parses three command-line
 * arguments and builds the app and its LVSvcModule. It sets the DAI module index on both the
 * module and its form, starts the module's threads, then runs the module form as the message loop,
 * disposing the module once it closes. GetApp lets other classes reach the running app, and the
 * two Send methods raise its events for any subscribers.
 */
using System;
using System.Windows.Forms;

using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Instruments.LVSvc
{
    public delegate void RangeUpdateNeededHandler(RangeSelection selection);

    /// <summary>
    /// The SVC instrument application, started by the LVDAC-EMS host program.
    /// </summary>
    public class LVSvc : LVApp
    {
        public event RangeUpdateNeededHandler RangeUpdateNeeded;
        public event EventHandler SettingsForDataTableChanged;

        #region Constructor

        public LVSvc(IntPtr hParent)
        {
            this.mWndParent = hParent;
        }

        #endregion

        #region Properties

        public static LVSvc GetApp()
        {
            return (LVSvc)LVApp.GetApp(typeof(LVSvc));
        }

        public new LVSvcModule Module
        {
            // mModule is assigned in Main; before that this gives null and AcqFactory throws.
            get { return (LVSvcModule)this.mModule; }
        }

        public IFactory AcqFactory
        {
            get { return this.Module.AcqFactory; }
        }

        #endregion

        #region Host requests

        public void SendRangeUpdateNeeded(RangeSelection selection)
        {
            // Raising with no subscribers does nothing.
            if (this.RangeUpdateNeeded != null)
            {
                this.RangeUpdateNeeded(selection);
            }
        }

        public void SendSettingsForDataTableChanged()
        {
            if (this.SettingsForDataTableChanged != null)
            {
                this.SettingsForDataTableChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Start

        /// <summary>
        /// Arguments: parent window handle, acquisition port, DAI module index.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // The handle is parsed as a 64-bit number so a 64-bit window handle fits. Fewer than
            // three arguments or non-numeric text throws before any window is made.
            IntPtr hParent = new IntPtr(Int64.Parse(args[0]));
            int port = Int32.Parse(args[1]);
            int module9063Index = Int32.Parse(args[2]);

            LVSvc app = new LVSvc(hParent);
            LVSvcModule module = new LVSvcModule(hParent, null, port);
            // The app holds the module from here on, which Module and AcqFactory return.
            app.mModule = module;

            module.Initialize();
            module.SetModule9063Index(module9063Index);
            ((LVSvcModuleForm)module.ModuleForm).SetModule9063Index(module9063Index);
            // The index is in place on the module and its form before the threads start.
            module.StartThreads();

            // This blocks until the module form closes; only then is the module disposed.
            Application.Run(module.ModuleForm);
            module.Dispose();
        }

        #endregion
    }
}
