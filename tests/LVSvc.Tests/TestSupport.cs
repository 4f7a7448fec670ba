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
using Xunit.v3;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestClassOrderer(typeof(RaltaLia.Instruments.LVSvc.Tests.ByNameOrderer))]
[assembly: TestMethodOrderer(typeof(RaltaLia.Instruments.LVSvc.Tests.ByNameOrderer))]

namespace RaltaLia.Instruments.LVSvc.Tests
{
    // The tests share one program, started once as the host stand-in starts it; they run in name order
    // (File > Close, which ends the program, runs last).
    public class ByNameOrderer : ITestClassOrderer, ITestMethodOrderer
    {
        public IReadOnlyCollection<TTestClass> OrderTestClasses<TTestClass>(IReadOnlyCollection<TTestClass> testClasses) where TTestClass : notnull, ITestClass
        {
            return testClasses.OrderBy(c => c.TestClassName, StringComparer.Ordinal).ToList();
        }

        public IReadOnlyCollection<TTestMethod> OrderTestMethods<TTestMethod>(IReadOnlyCollection<TTestMethod> testMethods) where TTestMethod : notnull, ITestMethod
        {
            return testMethods.OrderBy(m => m.MethodName, StringComparer.Ordinal).ToList();
        }
    }

    public abstract class LVSvcTestBase
    {
        private static LVDacEmsHost host;

        protected static LVDacEmsHost Host
        {
            get
            {
                if (host == null)
                {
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
            get { return (LVSvcModuleForm)Host.Form; }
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
            Form.Invoke(action);
        }

        protected static T UI<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        protected static void WaitFor(Func<bool> condition, string what)
        {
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
            UI(() => System.ComponentModel.TypeDescriptor.GetProperties(Settings)[name].SetValue(Settings, value));
        }

        protected static string[] VisibleInGrid()
        {
            return UI(() => System.ComponentModel.TypeDescriptor.GetProperties(Settings).Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n).ToArray());
        }

        protected static void SetMode(LVEmsSvc.CtrlModeSVC mode)
        {
            SetInGrid("CtrlModeSVC", mode);
        }

        protected static void Click(Control control)
        {
            UI(() => control.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty }));
        }

        protected static void Menu(string id)
        {
            UI(() => Form.GetType().GetMethod("OnMenuItemClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { null, new RaltaLia.Windows.Forms.LVModuleMenuEventArgs(id) }));
        }

        // Answers the message box that the program shows, returns its text
        protected static string AnswerMessageBox(DialogResult answer)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (true)
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box != null)
                {
                    string text = string.Join(" ", AllControls(box).Select(c => c.Text));
                    box.Invoke(new Action(() => box.DialogResult = answer));
                    return text;
                }
                Assert.True(DateTime.Now < end, "no message box");
                Thread.Sleep(50);
            }
        }

        protected static IEnumerable<Control> AllControls(Control root)
        {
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
            return a != null && b != null && ((System.Drawing.Bitmap)a).GetPixel(5, 5) == ((System.Drawing.Bitmap)b).GetPixel(5, 5);
        }
    }
}
