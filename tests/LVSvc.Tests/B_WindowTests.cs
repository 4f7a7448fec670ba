/*
 * Drives the SVC window as a user would, through the grid, the knob, the buttons and the menus,
 * and checks each action against the shared settings and the DAI's recorded state. The tests share
 * one running program, so most begin with Reset, which returns it to TCR control, stopped, with
 * accepted ranges and an empty call log. Every control is touched on the window's thread through
 * the base class helpers. WaitFor polls wherever the window updates later than the action that
 * caused it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using RaltaLia.Instruments.LVSvc.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.Instruments.LVSvc.Tests
{
    public class B_WindowTests : LVSvcTestBase
    {
        [Theory]
        [InlineData(LVEmsSvc.CtrlModeSVC.TCR_Control, "CtrlModeSVC FiringAngle StartStop SvcType Tsc1 Tsc2")]
        [InlineData(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control, "CtrlModeSVC Ki Kp StartStop SVCReference SvcType")]
        [InlineData(LVEmsSvc.CtrlModeSVC.TSC_Control, "CtrlModeSVC Ki Kp PhaseAdjuster StartStop SvcType")]
        public void ControlModeShowsItsSettingsKnobButtonsDiagramAndWritesTheDai(LVEmsSvc.CtrlModeSVC mode, string shown)
        {
            // Reset leaves TCR control selected, so each case starts from the same mode, ranges
            // and empty log.
            Reset();
            // Reset already selects TCR, so TCR is reached from J1_J2 closed control to make the
            // last SetMode an actual change. Every other mode is set twice, the second time to the
            // same value.
            SetMode(mode == LVEmsSvc.CtrlModeSVC.TCR_Control ? LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control : mode);
            SetMode(mode);
            LVSvcGraphicPanel graphic = Form.SvcGraphicPanel;

            // VisibleInGrid sorts the names, so each expected list is alphabetical; TCR, for
            // example, shows FiringAngle and both Tsc switches but no gains.
            Assert.Equal(shown, string.Join(" ", VisibleInGrid()));
            Assert.Equal(mode, Dai.Mode);
            // Whatever mode is chosen, the change leaves TSC1 opened and the SVC unpowered.
            Assert.Equal(LVEmsSvc.TscState.Opened, Dai.Tsc1);
            Assert.False(Dai.Powered);
            // The two TSC buttons show only in TCR control, while the knob group is hidden only in
            // TSC control.
            Assert.Equal(mode == LVEmsSvc.CtrlModeSVC.TCR_Control, UI(() => graphic.ButtonTsc1.Visible && graphic.ButtonTsc2.Visible));
            Assert.Equal(mode != LVEmsSvc.CtrlModeSVC.TSC_Control, UI(() => graphic.FirstKnobGrpBox.Visible));
            Image diagram = UI(() => Find<LVSmoothImage>(Form.DiagramPanel, "pictureDiagram").Image);
            switch (mode)
            {
                case LVEmsSvc.CtrlModeSVC.TCR_Control:
                    // In TCR control the knob spans the firing angle from 0 to 180.
                    Assert.Equal(new float[] { 0f, 180f }, new float[] { graphic.FirstKnobButton.MinValue, graphic.FirstKnobButton.MaxValue });
                    Assert.True(SameImage(Images.SVC_Manual, diagram));
                    break;
                case LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control:
                    // The knob range follows the SVCReference bounds, which the network command
                    // sets; with the OneToOne network restored by the host tests, that is 90 to
                    // 150, and the DAI receives the defaults 120, 1 and 4.
                    Assert.Equal(new float[] { Settings["SVCReference"].Bottom, Settings["SVCReference"].Up }, new float[] { graphic.FirstKnobButton.MinValue, graphic.FirstKnobButton.MaxValue });
                    Assert.Equal(Strings.SVCVoltageCommand, UI(() => graphic.FirstKnobGrpBox.Text));
                    Assert.Equal(new float[] { 120f, 1f, 4f }, new float[] { Dai.Reference, Dai.Kp, Dai.Ki });
                    Assert.True(SameImage(Images.SVC_Voltage, diagram));
                    break;
                case LVEmsSvc.CtrlModeSVC.TSC_Control:
                    // TSC control writes its own defaults to the DAI: Kp 0.5, Ki 6 and phase
                    // adjuster 0.
                    Assert.Equal(new float[] { 0.5f, 6f, 0f }, new float[] { Dai.Kp, Dai.Ki, Dai.PhaseAdjuster });
                    Assert.True(SameImage(Images.SVC_Reactive_Power, diagram));
                    break;
            }
        }

        /// <summary>
        /// The knob and the grid are bound both ways: turning the knob writes the setting and the
        /// DAI, and setting the grid moves the knob. The same knob drives the firing angle in TCR
        /// control and the voltage command after switching to J1_J2.
        /// </summary>
        [Fact]
        public void KnobAndGridSetTheFiringAngleAndVoltageCommand()
        {
            Reset();
            LVKnobBtn knob = Form.SvcGraphicPanel.FirstKnobButton;
            UI(() => knob.Value = 90f);
            Assert.Equal(90f, (float)Settings["FiringAngle"].Value);
            Assert.Equal(90f, Dai.FiringAngle);
            SetInGrid("FiringAngle", 45f);
            Assert.Equal(45f, UI(() => knob.Value));
            Assert.Equal(45f, Dai.FiringAngle);

            SetMode(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control);
            UI(() => knob.Value = 130f);
            Assert.Equal(130f, Dai.Reference);
            SetInGrid("SVCReference", 100f);
            Assert.Equal(100f, UI(() => knob.Value));
        }

        [Fact]
        public void ValueOutsideTheRangeIsRefusedAndNotWritten()
        {
            Reset();
            object angle = UI(() => Settings["FiringAngle"].Value);
            // A value of 200 is above the firing angle range and is refused by the setter. Typed
            // text of -1 is refused by the converter the grid parses text with.
            Assert.ThrowsAny<Exception>(() => SetInGrid("FiringAngle", 200f));
            GridItem typed = GridItemOf("FiringAngle");
            Assert.ThrowsAny<Exception>(() => UI(() => typed.PropertyDescriptor.Converter.ConvertFrom((System.ComponentModel.ITypeDescriptorContext)typed, null, "-1")));
            // Reset cleared the call log, so an empty log proves neither refused value reached the
            // DAI.
            Assert.Empty(Dai.GetCalls());
            Assert.Equal(angle, UI(() => Settings["FiringAngle"].Value));
        }

        [Fact]
        public void GainsTypedInTheGridReachTheDai()
        {
            Reset();
            SetMode(LVEmsSvc.CtrlModeSVC.TSC_Control);
            // These gains are shown only in TSC control, and each one set in the grid is written
            // to the DAI at once.
            SetInGrid("Kp", 2.5f);
            SetInGrid("Ki", 12f);
            SetInGrid("PhaseAdjuster", -30f);
            Assert.Equal(new float[] { 2.5f, 12f, -30f }, new float[] { Dai.Kp, Dai.Ki, Dai.PhaseAdjuster });
        }

        [Fact]
        public void StartStopButtonPowersTheSvcAndStopRefreshesBothPools()
        {
            Reset();
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Assert.True(Dai.Powered);
            Assert.Equal(StartStopStatus.Start, UI(() => Settings["StartStop"].Value));
            // The log is cleared so the check below sees only the calls caused by the stop click.
            Dai.ClearCalls();
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Assert.False(Dai.Powered);
            // Each log entry reads "prefix: call", so the text up to and including ": " is
            // dropped. Stopping powers the SVC off and then refreshes the reading pool before the
            // writing pool, in that order.
            string[] calls = Dai.GetCalls().Select(c => c.Substring(c.IndexOf(':') + 2)).ToArray();
            Assert.Equal(new[] { "SetSvcPower False", "RefreshSvc Reading", "RefreshSvc Writing" }, calls.Take(3));
        }

        [Fact]
        public void TscButtonsSwitchTheCapacitorsAndTheLampsFollow()
        {
            Reset();
            // The SVC is started first, before the capacitors are switched.
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Click(Form.SvcGraphicPanel.ButtonTsc1);
            Assert.Equal(LVEmsSvc.TscState.ON, Dai.Tsc1);
            // The lamps change only after a refresh reads the TSC states back, and the refresh
            // finishes later, hence WaitFor.
            Click(Form.SvcGraphicPanel.RefreshButton);
            WaitFor(() => Form.SvcGraphicPanel.PictureBoxTsc1On.Visible && Form.SvcGraphicPanel.PictureBoxTsc2Off.Visible, "TSC1 lamp on");
            // A second click on TSC1 switches it off again, while TSC2 is switched on.
            Click(Form.SvcGraphicPanel.ButtonTsc1);
            Click(Form.SvcGraphicPanel.ButtonTsc2);
            Assert.Equal(new[] { LVEmsSvc.TscState.OFF, LVEmsSvc.TscState.ON }, new[] { Dai.Tsc1, Dai.Tsc2 });
            Click(Form.SvcGraphicPanel.RefreshButton);
            WaitFor(() => Form.SvcGraphicPanel.PictureBoxTsc1Off.Visible && Form.SvcGraphicPanel.PictureBoxTsc2On.Visible, "TSC2 lamp on");
        }

        [Fact]
        public void MeterShowsTheFiringAngleReadBackUnderContinuousRefresh()
        {
            Reset();
            SetInGrid("FiringAngle", 90f);
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            // Starting the SVC turns continuous refresh on, and stopping turns it off.
            Assert.True(UI(() => Form.SvcGraphicPanel.ContRefreshButton.Checked));
            // With refresh running, the meter settles on the read-back angle of 90, within 0.1.
            WaitFor(() => Math.Abs(Form.SvcGraphicPanel.Meter.Value - 90f) < 0.1f, "meter at 90°");
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Assert.False(UI(() => Form.SvcGraphicPanel.ContRefreshButton.Checked));

            Dai.ClearCalls();
            // The refresh button does a single reading refresh, while the continuous refresh
            // button toggles its checked state on each click.
            Click(Form.SvcGraphicPanel.RefreshButton);
            Assert.True(Called("RefreshSvc Reading"));
            Click(Form.SvcGraphicPanel.ContRefreshButton);
            Assert.True(UI(() => Form.SvcGraphicPanel.ContRefreshButton.Checked));
            Click(Form.SvcGraphicPanel.ContRefreshButton);
            Assert.False(UI(() => Form.SvcGraphicPanel.ContRefreshButton.Checked));
        }

        [Fact]
        public void WrongInputRangesDisableStartUntilTheHostSetsThem()
        {
            Reset();
            // E3E4HighI3I4High does not suit TSC control, so the mode change disables Start. With
            // the DAI window closed, the host then sets the ranges itself and Start is enabled
            // again.
            Dai.SetInputRanges(RangeSelection.E3E4HighI3I4High);
            SetMode(LVEmsSvc.CtrlModeSVC.TSC_Control);
            WaitFor(() => !Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start disabled");
            WaitFor(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start enabled again");
            // Indexes 2 and 3 hold the current ranges of I3 and I4, which the host has lowered.
            Assert.Equal(InputRangeI.I3Low, Dai.GetInputRangeSettingI(2));
            Assert.Equal(InputRangeI.I4Low, Dai.GetInputRangeSettingI(3));
        }

        [Fact]
        public void WithTheDaiWindowOpenTheHostIsAskedFirstAndNoKeepsTheRanges()
        {
            Reset();
            Dai.SetInputRanges(RangeSelection.E3E4HighI3I4High);
            // With the DAI window open, the host asks the user before changing ranges, and a No
            // answer keeps them.
            Host.Execute("dai-open");
            try
            {
                SetMode(LVEmsSvc.CtrlModeSVC.TSC_Control);
                Assert.Contains(Strings.WarningRangeE4HI3LI4L, AnswerMessageBox(DialogResult.No));
                // The pause gives the program time to enable Start again if it were going to, so
                // the asserts below show it stays disabled and StartStop read-only.
                System.Threading.Thread.Sleep(1500);
                Assert.False(UI(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled));
                Assert.Equal(InputRangeI.High, Dai.GetInputRangeSettingI(2));
                Assert.True((bool)UI(() => Settings["StartStop"].ReadOnly));
            }
            finally
            {
                // The DAI window is closed even on failure, so later tests get ranges set without
                // a question.
                Host.Execute("dai-close");
            }
        }

        [Fact]
        public void ViewSettingsHidesAndShowsTheGrid()
        {
            Reset();
            // MenuPopUp runs the menu's popup handlers, which set the checked states before the
            // Settings item is read or clicked.
            MenuPopUp("View");
            Menu("View.Settings");
            Assert.True(UI(() => Form.SvcSettingsPanel.IsHidden));
            MenuPopUp("View");
            Assert.False(UI(() => MenuItemOf("View.Settings").Checked));
            Menu("View.Settings");
            Assert.False(UI(() => Form.SvcSettingsPanel.IsHidden));
            MenuPopUp("View");
            Assert.True(UI(() => MenuItemOf("View.Settings").Checked));
        }

        [Fact]
        public void ZoomScalesTheDiagramAndHelpShowsItsMessage()
        {
            // No Reset is needed, because zoom and help do not depend on the mode.
            LVSmoothImage picture = Find<LVSmoothImage>(Form.DiagramPanel, "pictureDiagram");
            int width = UI(() => picture.Width);
            Menu("View.ZoomIn");
            Assert.True(UI(() => picture.Width) > width);
            Menu("View.ZoomOut");
            // ZoomOut restores exactly the width that ZoomIn enlarged.
            Assert.Equal(width, UI(() => picture.Width));
            Menu("Help.Contents");
            // Help opens a modal box; Menu returns at once, so AnswerMessageBox can read and close
            // it.
            Assert.Contains(Strings.LKEY_131, AnswerMessageBox(DialogResult.OK));
        }

        [Fact]
        public void DiagramAndScadaControlsOpenTheImageFormsOfTheMode()
        {
            Reset();
            Click(Find<Button>(Form.DiagramPanel, "buttonConnections"));
            Assert.True(UI(() => Form.ConnectionsForm.Visible));
            Assert.True(SameImage(Images.SVC_Manual_Facade, Form.ConnectionsForm.Picture));
            UI(() => Form.ConnectionsForm.Close());
            Assert.False(UI(() => Form.ConnectionsForm.Visible));
            // Closing the connections form only hides it, and the form object stays usable.
            // OnFormClosing is then invoked with an application-exit reason to check that the
            // hidden form does not cancel the exit.
            FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            UI(() => typeof(Form).GetMethod("OnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form.ConnectionsForm, new object[] { exit }));
            Assert.False(exit.Cancel, "the hidden form stops the application's exit");

            // The controller button opens the image for the current mode, here the voltage
            // controller of J1_J2.
            SetMode(LVEmsSvc.CtrlModeSVC.J1_J2_Closed_Control);
            Click(Find<Button>(Form.DiagramPanel, "buttonController"));
            Assert.True(UI(() => Form.ControllerForm.Visible));
            Assert.True(SameImage(Images.SVC_Voltage_Controller, Form.ControllerForm.Picture));
            UI(() => Form.ControllerForm.Close());

            // Click raises the Click event directly, so the schematic button works whether or not
            // the SCADA panel is shown.
            Click(Find<Button>(Form.ScadaPanel, "buttonSchematic"));
            Assert.True(UI(() => Form.SchematicForm.Visible));
            Assert.True(SameImage(Images.SVC_Voltage_Scada_Schematic, Form.SchematicForm.Picture));
            UI(() => Form.SchematicForm.Close());
            Assert.False(UI(() => Form.SchematicForm.Visible));
        }
    }
}
