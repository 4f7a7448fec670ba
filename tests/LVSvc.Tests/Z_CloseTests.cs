/*
 * Starts the service, chooses File.Close, and checks that the host closes, power is off, the
 * device is closed and the reset, mode and close calls were made.
 */
using System;

using Xunit;

namespace RaltaLia.Instruments.LVSvc.Tests
{
    // Runs last: it ends the program
    public class Z_CloseTests : LVSvcTestBase
    {
        [Fact]
        public void FileCloseStopsWritesAllSettingsAndClosesTheSvc()
        {
            Reset();
            Click(Form.SvcGraphicPanel.ButtonStartStop);
            Assert.True(Dai.Powered);
            // Clearing recorded calls here makes the final Called checks see only calls made
            // during closing, not those from starting the service.
            Dai.ClearCalls();
            Menu("File.Close");
            Assert.True(Host.WaitClosed(10000));
            Assert.False(Dai.Powered);
            Assert.False(Dai.IsOpen);
            Assert.True(Called("SetSvcPhaseAdjuster 0") && Called("SetSvcModeSVC TCR_Control") && Called("CloseSvc"));
        }
    }
}
