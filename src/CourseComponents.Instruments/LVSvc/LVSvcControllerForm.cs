/*
 * Picks the controller picture for a control mode from the translated images: the voltage
 * controller in J1_J2_Closed_Control, the reactive power controller in TSC_Control, and null
 * otherwise; the title comes from the translated strings.
 */
using System;
using System.Drawing;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Shows the controller image of the current control mode (the regulation modes have one).
    /// </summary>
    public class LVSvcControllerForm : LVSvcConnectionsForm
    {
        public LVSvcControllerForm()
        {
            this.Text = Resources.Translation.Strings.FormController;
        }

        protected override Image ImageFromCtrlMode(LVEmsSvc.CtrlModeSVC mode)
        {
            switch (mode)
            {
                case LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control:
                    return Resources.Translation.Images.SVC_Voltage_Controller;
                case LVEmsSvc.CtrlModeSVC.TSC_Control:
                    return Resources.Translation.Images.SVC_Reactive_Power_Controller;
                default:
                    // Modes without a controller picture, such as TCR_Control, give null.
                    return null;
            }
        }
    }
}
