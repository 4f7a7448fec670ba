/*
 * Hosts the SVC module form and feeds it with data from acquisition clients built on a remote
 * acquisition factory. The constructor gets a TCP remoting proxy on localhost at the given port.
 * Initialize creates the form, and SetModule9063Index picks the provider instance. Plain mode runs
 * one client, while SCADA mode runs two. Both clients call the same UpdateData, which first treats
 * a batch as plain data and falls back to SCADA data if that fails. Saving and restoring settings
 * go through LVSvcHelper.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Collections;

using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Acq;
using RaltaLia.Settings;
using RaltaLia.Localization;

using RaltaLia.Windows.Forms;

namespace RaltaLia.Instruments.LVSvc
{
    public class LVSvcModule : LVModule, IInitializable
    {

        #region Constructor

        /// <summary>
        /// Activator.GetObject only builds a proxy and does not contact the server, so a wrong port
        /// or a missing server only shows up on the first remote call.
        /// </summary>
        public LVSvcModule(IntPtr hParent, LVSvcSettings settings, Int32 port)
        {
            this.mParentWindow = hParent;

            #region Remoting stuff
            //Activating Acquisition object through remote instantiation
            mAcqFactory = (AcqInterfaces.IFactory)Activator.GetObject(typeof(AcqInterfaces.IFactory), "tcp://localhost:" + port + "/LVDacEmsAcq.rem");
            #endregion
        }

        #endregion

        #region Dispose

        /// <summary>
        /// The null checks matter because the clients exist only after a Start method has run, and
        /// Dispose may come first.
        /// </summary>
        public override void Dispose()
        {
            // Stop Acq Thread
            if (this.acqClient != null)
            {
                this.acqClient.StopThread();
            }

            if (this.acqClientScada != null)
            {
                this.acqClientScada.StopThread();
            }

            base.Dispose();
        }

        #endregion
        protected LVSvcModuleForm moduleForm;
        protected System.IntPtr mParentWindow;
        private IAcqClient acqClient;
        private IAcqClient acqClientScada;
        private LVSvcData svcData;
        private LVSvcDataScada svcDataScada;
        #region Module Members

        /// <summary>
        /// Stays -1 until SetModule9063Index is called. It is passed as the instance index to the
        /// factory calls in both Initialize methods and in the SCADA path of UpdateData, so it must
        /// be set before any thread starts.
        /// </summary>
        private int module9063Index = -1;

        /// <summary>
        /// Add the module form to this module's Controls
        /// </summary>
        /// <returns></returns>
        public virtual int Initialize()
        {
            // add the real code-behind module form
            this.Controls.Add(this.moduleForm = new LVSvcModuleForm(mParentWindow));
            return 0;
        }

        public virtual void OnSettingsChanged(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Building the helper performs the copy from the settings into svcSerialize, and the
        /// helper instance is then discarded.
        /// </summary>
        public void GetSettings(ref LVSvcSerializable svcSerialize, LVSvcSettings settings)
        {
            new LVSvcHelper(ref svcSerialize, settings);
        }

        /// <summary>
        /// May return before the settings are applied if called off the UI thread; see
        /// LVSvcHelper.AssignValuesToSettings.
        /// </summary>
        public void SetSettings(LVSvcSerializable svcDeserialize, LVSvcSettings settings)
        {
            new LVSvcHelper(svcDeserialize, settings);
        }


        #region Properties

        public LVSvcSettingsPanel SettingsPanel
        {
            // moduleForm stays null until Initialize has run, so this must not be read before
            // then.
            get { return moduleForm.SvcSettingsPanel; }
        }

        #endregion

        #region Instrument

        public override void StartInstrument(Type instrument)
        {
        }

        #region Data acquisition

        /// <summary>
        /// The client is handed InitializeData to build its provider and UpdateData as its
        /// per-batch callback.
        /// </summary>
        public void StartThreads()
        {
            #region Data acquisition thread

            // Create data acquisition object
            this.acqClient = new LVAcqClient(new InitializeAcq(this.InitializeData), new UpdateData(this.UpdateData));

            // Start thread
            this.acqClient.ResumeThread();
            #endregion
        }


        /// <summary>
        /// Requires StartThreads or StartThreadsScada to have run first, because acqClient is only
        /// assigned there.
        /// </summary>
        public void StopThreads()
        {
            // Stop acquisition
            this.acqClient.StopThread();
        }

        /// <summary>
        /// Requires StartThreadsScada to have run first, because it is the only method that assigns
        /// acqClientScada.
        /// </summary>
        public void StopThreadsScada()
        {
            // Stop data acquisition thread
            this.acqClient.StopThread();
            this.acqClientScada.StopThread();	
        }

        /// <summary>
        /// Starts two clients with different providers but the same UpdateData callback, so the
        /// callback has to tell the two payload types apart by itself.
        /// </summary>
        public void StartThreadsScada()
        {
            #region Data acquisition thread

            // Create data acquisition object
            this.acqClient = new LVAcqClient(new InitializeAcq(this.InitializeData), new UpdateData(this.UpdateData));

            // Start thread
            this.acqClient.ResumeThread();
            #endregion
            #region Data acquisition thread scada

            // Create data acquisition object
            this.acqClientScada = new LVAcqClient(new InitializeAcq(this.InitializeDataScada), new UpdateData(this.UpdateData));

            // Start thread
            this.acqClientScada.ResumeThread();
            #endregion
        }

        public void SetModule9063Index(Int32 index)
        {
            this.module9063Index = index;
        }

        protected override void InitializeAcq()
        {
        }

        /// <summary>
        /// Asks the factory for the provider instance at module9063Index and configures it to
        /// deliver LVSvcData records.
        /// </summary>
        protected IAcqDataProvider InitializeData()
        {
            LVSvc svc = LVSvc.GetApp();
            LVBasicAcqDataProvider adp = null;
            IFactory factory = svc.AcqFactory;
            adp = (LVBasicAcqDataProvider)factory.CreateMultiInstance(typeof(LVBasicAcqDataProvider), module9063Index, null);

            adp.InitDataReception(typeof(LVSvcData), module9063Index, 1);
            return adp;

        }

        /// <summary>
        /// Same as InitializeData except that the provider delivers LVSvcDataScada, which sends
        /// UpdateData into its fallback branch.
        /// </summary>
        protected IAcqDataProvider InitializeDataScada()
        {
            LVSvc svc = LVSvc.GetApp();
            LVBasicAcqDataProvider adp = null;
            IFactory factory = svc.AcqFactory;


            adp = (LVBasicAcqDataProvider)factory.CreateMultiInstance(typeof(LVBasicAcqDataProvider), module9063Index, null);

            adp.InitDataReception(typeof(LVSvcDataScada), module9063Index, 1);
            return adp;
        }

        protected void UpdateData(LVAcqData[] aData)
        {
            // A null or empty batch is ignored, and otherwise only the first element is used.
            if (aData == null || aData.Length == 0) return;

            try
            {
                // If aData[0] is not LVSvcData, this cast throws InvalidCastException, and the
                // catch then retries the element as SCADA data. Any other exception in this block,
                // including one raised by the form update, also leads to the SCADA attempt.
                this.svcData = (LVSvcData)aData[0];
                ArrayList values = this.svcData.GetAllChannels();

                ((LVSvcModuleForm)this.ModuleForm).UpdateData((float[])values[0]);
            }
            catch
            {
                try
                {
                    this.svcDataScada = (LVSvcDataScada)aData[0];
                    float[] data;
                    LVSvcModuleForm moduleFormSvc;
                    LVModule module;
                    IFactory factory;
                    IEmsDaiController dai; // DAI Controller for Sampling Frequency

                    module = LVSvc.GetApp().Module; // Call this instance of the module
                    moduleFormSvc = (LVSvcModuleForm)module.ModuleForm; // Get the form instance
                    factory = module.AcqFactory;
                    dai = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(RaltaLia.LVDacEms.LVEmsCommon.IEmsDaiController), module9063Index);

                    // The sample frequency it returns is not used.
                    dai.GetSampleFrequency(0);

                    // Reads the current control mode from the form's settings so that GetAllData
                    // returns the values for that mode.
                    LVEmsSvc.CtrlModeSVC ctrlMode = (LVEmsSvc.CtrlModeSVC)moduleFormSvc.SettingsSvc["CtrlModeSVC"].Value;
                    data = this.svcDataScada.GetAllData(module9063Index,ctrlMode);

                    ((LVSvcModuleForm)this.ModuleForm).UpdateDataScada(data);
                }
                catch
                {
                    // Any failure in either path ends here: it is only traced and never rethrown,
                    // so the acquisition callback keeps running.
                    Trace.Write("Erreur dans le refresh des données");
                }
            }
        }



        #endregion

        #region RemoteBinding
        protected override void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
        {
        }
        #endregion

        #region Overrides

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
        }

        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
        }

        #endregion

        #endregion

        #endregion
    }
}
