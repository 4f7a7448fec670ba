/*
 * Checks rules that the window does not show directly: which input ranges each control mode asks
 * for, whether the voltage command default lies in its range, and how UpdateData turns acquired
 * data into the SCADA labels and the meter reading.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using RaltaLia.Acq;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using Xunit;

namespace RaltaLia.Instruments.LVSvc.Tests
{
    public class D_RuleTests : LVSvcTestBase
    {
        [Theory]
        [InlineData(LVEmsSvc.CtrlModeSVC.TCR_Control, RangeSelection.E3Low, "E3High")]
        [InlineData(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control, RangeSelection.E3Low, "E3E4HighI3I4High")]
        public void RangeCheckAsksTheRangesOfEachMode(LVEmsSvc.CtrlModeSVC mode, RangeSelection wrong, string asked)
        {
            Reset();
            // Starting from TSC control makes the SetMode below a real change, and the wrong
            // ranges are set after the mode.
            SetMode(LVEmsSvc.CtrlModeSVC.TSC_Control);
            Dai.SetInputRanges(wrong);
            SetMode(mode);
            WaitFor(() => !Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start disabled");
            WaitFor(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start enabled again");
            Assert.True(Called("SetInputRanges " + asked));
        }

        [Fact]
        public void VoltageCommandDefaultIsInItsRangeBeforeTheHostSetsTheNetwork()
        {
            // A fresh settings object holds the default value, before any network command has set
            // the range.
            SettingItem reference = UI(() => new LVSvcSettings()["SVCReference"]);
            Assert.InRange((float)reference.Value, reference.Bottom, reference.Up);
        }

        [Fact]
        public void UpdateDataTellsTheSvcStateFromTheScadaMeteringByItsType()
        {
            Reset();
            // UpdateData is private, so it is called by reflection on the window's thread.
            MethodInfo updateData = typeof(LVSvcModule).GetMethod("UpdateData", BindingFlags.Instance | BindingFlags.NonPublic);
            LVSvcModule module = Host.App.Module;
            UI(() => Settings.WriteSetting("RefreshScadaMeters"));
            // SCADA data acquired from the DAI, with its own metered values, must land in the VA
            // and bus labels.
            LVSvcDataScada scada = new LVSvcDataScada();
            scada.Acquire(Dai, 0);
            float[] metered = scada.GetAllData(0, LVEmsSvc.CtrlModeSVC.TCR_Control);
            UI(() => updateData.Invoke(module, new object[] { new LVAcqData[] { scada } }));
            Assert.Equal("VA: " + metered[0].ToString("#0.0") + " V", UI(() => Find<Label>(Form.ScadaPanel, "labelVoltage").Text));
            Assert.Equal("E3: " + metered[2].ToString("#0.0") + " V", UI(() => Find<Label>(Form.ScadaPanel, "labelBus").Text));

            LVSvcData data = new LVSvcData();
            data.Acquire(Dai, 0);
            ((float[])data.GetAllChannels()[0])[0] = 2048f;
            UI(() => updateData.Invoke(module, new object[] { new LVAcqData[] { data } }));
            Assert.Equal(2048f / 4095f * 180f, UI(() => Form.SvcGraphicPanel.Meter.Value), 3);
        }
    }
}
