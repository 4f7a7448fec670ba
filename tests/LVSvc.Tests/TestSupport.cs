/*
 * Shared support for the tests: an orderer that fixes the run order, and a base class whose static
 * members reach the one running program, its window, its settings and its DAI. The program starts
 * on the first use of Host. Every helper that touches a control runs on the window's thread
 * through Invoke, so tests run on their own thread and poll with WaitFor. Helpers act as a user
 * would, and Reset returns the program to a known stopped state between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using RaltaLia.LVDacEms.Host;
using RaltaLia.Settings;
using Xunit;
using Xunit.Sdk;
using Xunit.v3;

[assembly: TestClassOrderer(typeof(RaltaLia.Instruments.LVSvc.Tests.TestOrderer))]
[assembly: TestCollectionOrderer(typeof(RaltaLia.Instruments.LVSvc.Tests.TestOrderer))]
[assembly: TestMethodOrderer(typeof(RaltaLia.Instruments.LVSvc.Tests.TestOrderer))]

namespace RaltaLia.Instruments.LVSvc.Tests
{
    // The tests share one program, started once as the host stand-in starts it; the classes run in name order
    // (File > Close, which ends the program, runs last) and each class's tests in the order they are written.
#nullable enable
    public class TestOrderer : ITestCollectionOrderer, ITestClassOrderer, ITestMethodOrderer
    {
        public IReadOnlyCollection<TTestCollection> OrderTestCollections<TTestCollection>(IReadOnlyCollection<TTestCollection> testCollections) where TTestCollection : notnull, ITestCollection
        {
            // Collections and classes are ordered by name with an ordinal comparison.
            return testCollections.OrderBy(c => c.TestCollectionDisplayName, StringComparer.Ordinal).ToList();
        }

        public IReadOnlyCollection<TTestClass> OrderTestClasses<TTestClass>(IReadOnlyCollection<TTestClass> testClasses) where TTestClass : notnull, ITestClass
        {
            return testClasses.OrderBy(c => c.TestClassName, StringComparer.Ordinal).ToList();
        }

        public IReadOnlyCollection<TTestMethod> OrderTestMethods<TTestMethod>(IReadOnlyCollection<TTestMethod> testMethods) where TTestMethod : notnull, ITestMethod
        {
            // The cast expects xunit's own test method type; the metadata token keeps the written
            // order.
            return testMethods.OrderBy(m => ((IXunitTestMethod)m).Method.MetadataToken).ToList();
        }
    }
#nullable disable

    public abstract class LVSvcTestBase
    {
        /// <summary>
        /// The field is static, so every test class shares one program, created on the first use.
        /// </summary>
        private static LVDacEmsHost host;

        protected static LVDacEmsHost Host
        {
            get
            {
                if (host == null)
                {
                    // Port 0 lets the system choose a free loopback port; the listener is stopped
                    // so the host can bind that port.
                    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    host = LVDacEmsHost.Start(port, 0);
                }
                return host;
            }
        }

        protected static LVSvcModuleForm Form
        {
            get { return Host.Form; }
        }

        protected static Dai9063 Dai
        {
            get { return Host.Dai; }
        }

        protected static LVSvcSettings Settings
        {
            get { return Form.SettingsSvc; }
        }

        // Runs on the window's thread
        protected static void UI(Action action)
        {
            // Invoke blocks until the action has run on the window's thread.
            Form.Invoke(action);
        }

        protected static T UI<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        protected static void WaitFor(Func<bool> condition, string what)
        {
            // The condition is checked on the window's thread every 50 ms, and the test fails
            // after 10 seconds with the text in what.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!UI(condition))
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        // Sets a setting as the grid does: through its property descriptor
        protected static void SetInGrid(string name, object value)
        {
            // Going through the property descriptor applies the same setter and checks as the
            // grid, and a refused value throws back to the caller.
            UI(() => System.ComponentModel.TypeDescriptor.GetProperties(Settings)[name].SetValue(Settings, value));
        }

        // The grid's entry of a setting (the context the grid converts typed text with)
        protected static GridItem GridItemOf(string name)
        {
            return UI(() =>
            {
                // The search climbs from the selected item to the root and then walks the whole
                // tree depth first; First throws if the setting is not shown.
                GridItem item = Find<PropertyGrid>(Form.SvcSettingsPanel, "propertyGrid").SelectedGridItem;
                while (item.Parent != null)
                {
                    item = item.Parent;
                }
                return Flatten(item).First(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == name);
            });
        }

        private static IEnumerable<GridItem> Flatten(GridItem item)
        {
            yield return item;
            foreach (GridItem child in item.GridItems)
            {
                foreach (GridItem i in Flatten(child))
                {
                    yield return i;
                }
            }
        }

        protected static string[] VisibleInGrid()
        {
            // Only the properties the settings expose for the current mode are listed, sorted with
            // the default string comparer.
            return UI(() => System.ComponentModel.TypeDescriptor.GetProperties(Settings).Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n).ToArray());
        }

        protected static void SetMode(LVEmsSvc.CtrlModeSVC mode)
        {
            SetInGrid("CtrlModeSVC", mode);
        }

        protected static void Click(Control control)
        {
            // Calling OnClick raises the Click event directly, with no mouse input.
            UI(() => control.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty }));
        }

        // The window's menu item of that id
        protected static MenuItem MenuItemOf(string id)
        {
            return UI(() =>
            {
                RaltaLia.Windows.Forms.LVModuleMenu menu = (RaltaLia.Windows.Forms.LVModuleMenu)Form.Menu;
                // Only top-level items and their direct children are searched, matched by the id
                // that IdProvider gives; First throws if there is no match.
                return menu.MenuItems.Cast<MenuItem>().SelectMany(m => new[] { m }.Concat(m.MenuItems.Cast<MenuItem>())).First(m => menu.IdProvider.GetId(m) == id);
            });
        }

        // Clicks an enabled menu item (returns at once: the item may open a modal box)
        protected static void Menu(string id)
        {
            MenuItem item = MenuItemOf(id);
            Assert.True(UI(() => item.Enabled), id + " is disabled");
            // BeginInvoke queues the click so a modal box cannot block the test thread. The empty
            // Invoke returns once the click has run or its box's message loop has taken over.
            Form.BeginInvoke(new Action(item.PerformClick));
            UI(() => { });
        }

        protected static void MenuPopUp(string id)
        {
            MenuItem item = MenuItemOf(id);
            // Raising Popup lets the menu update its items' checked states, as opening it would.
            UI(() => typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty }));
        }

        protected static bool Called(string call)
        {
            // Log entries read "prefix: call", so a call matches on the suffix after ": ".
            return Dai.GetCalls().Any(c => c.EndsWith(": " + call));
        }

        // Puts the SVC in TCR control with the ranges that every mode accepts, stopped
        protected static void Reset()
        {
            // The ranges are set before the mode so the mode's range check finds them accepted.
            // Start is awaited until that check ends, and the log is cleared last, so each test
            // sees only its own calls.
            Dai.SetInputRanges(RaltaLia.LVDacEms.LVEmsCommon.RangeSelection.E3High_I3Low_I4Low);
            SetMode(LVEmsSvc.CtrlModeSVC.TCR_Control);
            UI(() => Settings["StartStop"].Value = StartStopStatus.Stop);
            WaitFor(() => Form.SvcGraphicPanel.ButtonStartStop.Enabled, "Start enabled");
            Dai.ClearCalls();
        }

        // Answers the message box that the program shows, returns its text
        protected static string AnswerMessageBox(DialogResult answer)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (true)
            {
                // The box is found by its type name among the open forms and polled every 50 ms
                // for up to 10 seconds.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box != null)
                {
                    // InvokeRequired is read on the window's thread, where it is false if the box
                    // belongs to that thread.
                    bool offTheWindowsThread = UI(() => box.InvokeRequired);
                    // The text is read from the box's private string fields and joined with
                    // spaces, so callers check it with Contains.
                    string text = string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
                    // Setting DialogResult on a modal form closes it.
                    box.Invoke(new Action(() => box.DialogResult = answer));
                    Assert.False(offTheWindowsThread, "the message box is not on the window's thread");
                    return text;
                }
                Assert.True(DateTime.Now < end, "no message box");
                Thread.Sleep(50);
            }
        }

        protected static IEnumerable<Control> AllControls(Control root)
        {
            // The walk is depth first, with each parent before its children; the root itself is
            // not returned.
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c))
                {
                    yield return d;
                }
            }
        }

        protected static T Find<T>(Control root, string name) where T : Control
        {
            return UI(() => AllControls(root).OfType<T>().First(c => c.Name == name));
        }

        // Same placeholder image: compares a pixel (each placeholder has its own shade)
        protected static bool SameImage(System.Drawing.Image a, System.Drawing.Image b)
        {
            // Only the pixel at (5, 5) is compared. Either image being null gives false, and an
            // image that is not a Bitmap makes the cast throw.
            return a != null && b != null && ((System.Drawing.Bitmap)a).GetPixel(5, 5) == ((System.Drawing.Bitmap)b).GetPixel(5, 5);
        }
    }
}
