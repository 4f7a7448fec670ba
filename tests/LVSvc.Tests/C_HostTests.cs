/*
 * Sends text commands to the program through Host.Execute and checks that the window, the settings
 * and the DAI respond. The commands cover SCADA and normal views, connection state, reconnection,
 * network, package activation, the data table, save and open, language, errors and stop. The tests
 * share the one running program, so most start with Reset. Tests that change lasting state, such
 * as the network, the language or the console, put it back before they end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using RaltaLia.Instruments.LVSvc.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.Instruments.LVSvc.Tests
{
    public class C_HostTests : LVSvcTestBase
    {
        [Fact]
        public void ScadaShowsTheMeteredValuesAndNormalGoesBack()
        {
            Reset();
            SetMode(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control);
            // The SCADA view replaces the diagram and graphic panels and shows the SCADA image of
            // the current mode.
            Host.Execute("scada");
            Assert.True(UI(() => Form.ScadaPanel.Visible && !Form.DiagramPanel.Visible && !Form.SvcGraphicPanel.Visible));
            Assert.True(SameImage(Images.SVC_Voltage_Scada, UI(() => Find<LVSmoothImage>(Form.ScadaPanel, "pictureDiagram").Image)));
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            // The label shows the supply voltage with one decimal, e.g. 230.456 gives "VA: 230.5
            // V". WaitFor is needed because the values arrive only once the started SVC is
            // refreshed.
            WaitFor(() => Find<Label>(Form.ScadaPanel, "labelVoltage").Text == "VA: " + Dai.SupplyVoltage.ToString("#0.0") + " V", "metered VA");
            // SCADA metering writes its inputs and base frequency to the DAI; 60 is the frequency
            // of the OneToOne network.
            Assert.True(Called("SetMeteringInputs 2 [E3]") && Called("SetBaseFrequency 0 60"));
            WaitFor(() => Find<Label>(Form.ScadaPanel, "labelTsc").Text.Contains(Strings.TSC1 + ": "), "TSC states");

            Host.Execute("normal");
            Assert.True(UI(() => !Form.ScadaPanel.Visible && Form.DiagramPanel.Visible && Form.SvcGraphicPanel.Visible));
            // Going back to the normal view also docks the settings panel on the right again.
            Assert.Equal(WeifenLuo.WinFormsUI.Docking.DockState.DockRight, UI(() => Form.SvcSettingsPanel.DockState));
        }

        [Fact]
        public void ConnectionStateOfThisDaiAndReconnect()
        {
            Reset();
            // Item 1 is the connection state label; item 0 holds the serial number, as the start
            // test shows.
            ToolStripItem state = UI(() => Find<StatusStrip>(Form, "statusStrip").Items[1]);
            Assert.Contains("Disconnected", Host.Execute("connection Disconnected"));
            Assert.Equal(Color.Red, UI(() => state.ForeColor));
            Assert.Equal(Strings.StateUnconnected, UI(() => state.Text));
            // Setting the state for serial "9063-99999" leaves the state Disconnected, as the next
            // assert shows.
            UI(() => Form.SetConnectionState("9063-99999", LVEmsGlobal.ConnectionState.Connected));
            Assert.Equal(LVEmsGlobal.ConnectionState.Disconnected, Form.GetConnectionState());
            Host.Execute("connection Connected");
            Assert.Equal(Color.Black, UI(() => state.ForeColor));
            Assert.Equal(LVEmsGlobal.ConnectionState.Connected, Form.GetConnectionState());

            // reconnect sends Stop and asks the ranges again, which a mode change asks only once
            Dai.SetInputRanges(RangeSelection.E3E4HighI3I4High);
            SetMode(LVEmsSvc.CtrlModeSVC.TSC_Control);
            // The mode change asks the host to set the ranges once, which enables Start again.
            WaitFor(() => Called("SetInputRanges E3High_I3Low_I4Low") && Form.SvcGraphicPanel.ButtonStartStop.Enabled, "ranges asked");
            // The ranges are changed again without a mode change, so Start is disabled. The pause
            // shows that nothing asks for them a second time.
            Dai.SetInputRanges(RangeSelection.E3E4HighI3I4High);
            WaitFor(() => !Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start disabled");
            Thread.Sleep(1500);
            Assert.False(UI(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled));
            Dai.ClearCalls();
            // Reconnecting sends a power-off and runs the range check again, so Start becomes
            // enabled once more.
            Host.Execute("reconnect");
            Assert.True(Called("SetSvcPower False"));
            WaitFor(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled, "ranges asked again");
            Assert.True(Called("SetInputRanges E3High_I3Low_I4Low"));
        }

        [Theory]
        [InlineData("OneToOne", 90f, 150f, 120f, 60f)]
        [InlineData("OpenInternational", 160f, 440f, 280f, 50f)]
        [InlineData("Open230VAC", 180f, 475f, 300f, 50f)]
        [InlineData("Open120VAC", 160f, 440f, 280f, 60f)]
        public void NetworkSetsTheVoltageCommandRangeAndTheMeteringFrequency(string network, float bottom, float up, float value, float frequency)
        {
            // The network sets the voltage command bounds and value and writes the value to the
            // DAI. For example, Open230VAC gives a range of 180 to 475, a value of 300 and 50 Hz.
            Host.Execute("network " + network);
            Assert.Equal(new[] { bottom, up, value }, UI(() => new[] { Settings["SVCReference"].Bottom, Settings["SVCReference"].Up, (float)Settings["SVCReference"].Value }));
            Assert.Equal(value, Dai.Reference);
            // The base frequency reaches the DAI only when the SCADA meters are refreshed, so that
            // setting is written first.
            UI(() => Settings.WriteSetting("RefreshScadaMeters"));
            Assert.Equal(frequency, Dai.BaseFrequency);
            // OneToOne is restored because later tests expect its range of 90 to 150 and 60 Hz.
            Host.Execute("network OneToOne");
        }

        [Fact]
        public void TheSvcTypeCanBeChosenOnlyWhenItsPackageIsActive()
        {
            Reset();
            GridItem svcType = GridItemOf("SvcType");
            TypeConverter converter = svcType.PropertyDescriptor.Converter;
            // With no package active, the SvcType converter offers no values and refuses
            // RegulationActivation.
            Assert.Empty(UI(() => converter.GetStandardValues((ITypeDescriptorContext)svcType).Cast<object>().ToArray()));
            Assert.ThrowsAny<Exception>(() => UI(() => converter.ConvertFrom((ITypeDescriptorContext)svcType, null, "RegulationActivation")));

            SetInGrid("FiringAngle", 30f);
            // Activating the SVC package makes RegulationActivation the only choice. It also
            // leaves the DAI at a firing angle of 180 in TCR control, replacing the 30 set just
            // before.
            Dai.ActivatePackages(new int[] { Module9063Packages.SVCPackage });
            UI(() => Form.AvailablePackages(Dai.GetActivatedPackages(), 0));
            svcType = GridItemOf("SvcType");
            Assert.Equal(new object[] { LVEmsSvc.FunctionType.RegulationActivation }, UI(() => converter.GetStandardValues((ITypeDescriptorContext)svcType).Cast<object>().ToArray()));
            Assert.Equal(180f, Dai.FiringAngle);
            Assert.Equal(LVEmsSvc.CtrlModeSVC.TCR_Control, Dai.Mode);
        }

        [Fact]
        public void TablePrintsTheShownColumnsAndAModeChangeTellsTheHost()
        {
            Reset();
            // The table lists only the columns shown for the mode; TCR has the firing angle meter
            // as S1 and no voltage command.
            string table = Host.Execute("table");
            Assert.Contains("S1: " + Strings.MeterFiringAngleDesc, table);
            Assert.DoesNotContain(Strings.SVCVoltageCommand, table);

            // The console is captured to read what the host prints when the data table changes,
            // and it is restored in finally.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                SetMode(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("host: data table changed", printed.ToString());
            Assert.Contains(Strings.SVCVoltageCommand, printed.ToString());
            // After the change, the table shows the J1_J2 default gain Kp=1.
            Assert.Contains(Strings.Kp + "=1", Host.Execute("table"));
        }

        [Fact]
        public void SaveAndOpenRestoreTheWindowTheGridAndTheDai()
        {
            // A temporary file holds the saved state and is deleted at the end.
            string file = Path.GetTempFileName();
            Reset();
            SetMode(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control);
            SetInGrid("SVCReference", 130f);
            SetInGrid("Kp", 2f);
            // The SVC is started before saving, yet after opening it comes back stopped, both in
            // the DAI and in StartStop.
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Size size = UI(() => Form.Size);
            Host.Execute("save " + file);

            // The mode and size are changed so that opening the file must restore them.
            SetMode(LVEmsSvc.CtrlModeSVC.TCR_Control);
            UI(() => Form.Size = new Size(size.Width + 40, size.Height + 30));
            Host.Execute("open " + file);
            // The restored mode is polled with WaitFor until it appears.
            WaitFor(() => (LVEmsSvc.CtrlModeSVC)Settings["CtrlModeSVC"].Value == LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control, "restored mode");
            Assert.Equal(size, UI(() => Form.Size));
            Assert.Equal(new[] { 130f, 2f }, UI(() => new[] { (float)Settings["SVCReference"].Value, (float)Settings["Kp"].Value }));
            Assert.Equal(130f, UI(() => Form.SvcGraphicPanel.FirstKnobButton.Value));
            Assert.Equal(new object[] { LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control, 130f, 2f, false }, new object[] { Dai.Mode, Dai.Reference, Dai.Kp, Dai.Powered });
            Assert.Equal(StartStopStatus.Stop, UI(() => Settings["StartStop"].Value));
            File.Delete(file);
        }

        [Fact]
        public void LangTranslatesTheWindow()
        {
            // The title is set to other text first, so the assert proves the language change
            // rewrote it.
            UI(() => Form.Text = "Svc");
            Host.Execute("lang fr");
            Assert.Equal("fr-FR", Strings.Culture.Name);
            Assert.Equal("fr", RaltaLia.Localization.LVLanguage.GetLanguage());
            Assert.Equal(Strings.LKEY_102, UI(() => Form.Text));
            Assert.Equal(Strings.Meter, UI(() => Form.SvcGraphicPanel.MetersGroupBox.Text));
            // English is restored so the later tests run with their usual culture.
            Host.Execute("lang en");
        }

        [Fact]
        public void ErrorReachesTheDaiAndStopStopsTheSvc()
        {
            Reset();
            // The error is passed on to the DAI, and the host's stop command powers the SVC off
            // and sets StartStop to Stop.
            Host.Execute("error OVERCURRENT");
            Assert.Equal(LVEmsGlobal.ErrorType.OVERCURRENT, Dai.LastError);
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Assert.True(Dai.Powered);
            Host.Execute("stop");
            Assert.False(Dai.Powered);
            Assert.Equal(StartStopStatus.Stop, UI(() => Settings["StartStop"].Value));
        }
    }
}
