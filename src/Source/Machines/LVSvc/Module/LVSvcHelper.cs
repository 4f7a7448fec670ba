/*
 * Copies SVC state in both directions between the module's settings object and a serializable
 * snapshot, and includes the main form's window location and size. The constructor chosen decides
 * the direction: the ref overload fills the snapshot from the settings, and the other applies a
 * snapshot to the settings. Applying is moved onto the main form's thread with BeginInvoke when
 * needed, so it can still be pending when the caller continues.
 */
using System;

using System.Windows.Forms;

namespace RaltaLia.Instruments.LVSvc
{
    using System;

    using RaltaLia.LVDacEms.LVEmsCommon;
    using RaltaLia.Settings;

    public class LVSvcHelper
    {
        /// <summary>
        /// All the work happens inside the constructor and the helper keeps no state, so callers
        /// create it and drop it.
        /// </summary>
        public LVSvcHelper(ref LVSvcSerializable svcSerialize, LVSvcSettings settings)
        {
            this.AssignSettingsToValues(settings, ref svcSerialize);
        }

        /// <summary>
        /// When called off the UI thread, this only queues the update and returns at once.
        /// </summary>
        public LVSvcHelper(LVSvcSerializable svcDeserialize, LVSvcSettings settings)
        {
            this.AssignValuesToSettings(settings, svcDeserialize);
        }


        #region invoker AssignValuesToSettings
        // Need to invoke tuner frequencies -> settings assigning on main interface thread
        // to pull it through the remote bound
        private delegate void MethodInvoker_AssignValuesToSettings(LVSvcSettings settings, LVSvcSerializable svcDeserialize); 
        /// <summary>
        /// Off the UI thread, this posts itself back with the same arguments and returns. The
        /// queued call then sees InvokeRequired as false and runs the body, so the form and the
        /// settings are only touched on the UI thread.
        /// </summary>
        public void AssignValuesToSettings(LVSvcSettings settings, LVSvcSerializable svcDeserialize)
        {
            // Check whether called on main thread
            if (LVSvc.GetApp().MainForm.InvokeRequired)
            {
                LVSvcHelper.MethodInvoker_AssignValuesToSettings d = this.AssignValuesToSettings;
                // BeginInvoke does not wait for the queued call or rethrow its exceptions, so the
                // caller cannot tell whether the settings were applied.
                LVSvc.GetApp().MainForm.BeginInvoke(d, new Object[] { settings, svcDeserialize });
                return;
            }

            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvc.GetApp().MainForm;

            // Window geometry is applied before the settings, outside the lock.
            moduleForm.Location = svcDeserialize.WindowLocation;
            moduleForm.Size = svcDeserialize.WindowSize;

            // We don't need a localized SvcSettings object, because we are using the SvcSettings
            // of the Module (and not of the ModuleForm).
            lock (settings)
            {
                // The snapshot stores enum settings as ints, and each one is cast back to its enum
                // type here.
                settings["SvcType"].Value = (LVEmsSvc.FunctionType)svcDeserialize.SvcType;
                settings["FiringAngle"].Value = svcDeserialize.FiringAngle;
                // StartStop is always reset to Stopped, whatever the snapshot holds, so restoring
                // a snapshot never starts anything.
                settings["StartStop"].Value = StartStopStatus.Stopped;
                settings["CtrlModeSVC"].Value = (LVEmsSvc.CtrlModeSVC)svcDeserialize.CtrlModeSVC;
                settings["Tsc1"].Value = (LVEmsSvc.TscState)svcDeserialize.Tsc1;
                settings["Tsc2"].Value = (LVEmsSvc.TscState)svcDeserialize.Tsc2;
                settings["SVCReference"].Value = svcDeserialize.SVCReference;
                settings["Kp"].Value = svcDeserialize.Kp;
                settings["Ki"].Value = svcDeserialize.Ki;
            }
        }

        #endregion

        /// <summary>
        /// This runs synchronously on the caller's thread and reads the form's Location and Size
        /// directly, with no Invoke check.
        /// </summary>
        public void AssignSettingsToValues(LVSvcSettings settings, ref LVSvcSerializable svcSerialize)
        {
            LVSvcModuleForm moduleForm = (LVSvcModuleForm)LVSvc.GetApp().MainForm;

            svcSerialize.SvcType = (int)settings["SvcType"].Value;
            // Unboxing with (float) succeeds only if the setting holds a boxed float, and a boxed
            // double would throw InvalidCastException; the same applies to SVCReference, Kp and
            // Ki.
            svcSerialize.FiringAngle = (float)settings["FiringAngle"].Value;
            svcSerialize.StartStop = (int)settings["StartStop"].Value;
            svcSerialize.CtrlModeSVC = (int)settings["CtrlModeSVC"].Value;
            svcSerialize.Tsc1 = (int)settings["Tsc1"].Value;
            svcSerialize.Tsc2 = (int)settings["Tsc2"].Value;
            svcSerialize.SVCReference = (float)settings["SVCReference"].Value;
            svcSerialize.Kp = (float)settings["Kp"].Value;
            svcSerialize.Ki = (float)settings["Ki"].Value;

            svcSerialize.WindowLocation = moduleForm.Location;
            svcSerialize.WindowSize = moduleForm.Size;
        }
    }

}
