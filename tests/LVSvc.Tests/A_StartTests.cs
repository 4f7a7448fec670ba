/*
 * Checks the program's state right after it starts. The window must be visible, and its property
 * grid must edit the shared settings object. The status strip must show the DAI serial number
 * followed by the connected state, and the DAI must have received an OpenSvc call.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using RaltaLia.Instruments.LVSvc.Resources.Translation;
using Xunit;

namespace RaltaLia.Instruments.LVSvc.Tests
{
    public class A_StartTests : LVSvcTestBase
    {
        [Fact]
        public void StartOpensTheWindowWithTheGridAndTheDaiSerialNumber()
        {
            Assert.True(UI(() => Form.Visible));
            Assert.Same(Settings, UI(() => Find<PropertyGrid>(Form.SvcSettingsPanel, "propertyGrid").SelectedObject));
            Assert.Contains("CtrlModeSVC", VisibleInGrid());
            string[] status = UI(() => Find<StatusStrip>(Form, "statusStrip").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            Assert.Equal(new[] { Strings.SerialNumberPrefix + Dai.GetModuleSerialNumber(), Strings.StateConnected }, status);
            Assert.Contains(Dai.GetCalls(), c => c.EndsWith("OpenSvc"));
        }
    }
}
