// Stand-in for the maker's RaltaLia.Windows.Forms library (application, module, forms, menus, providers,
// thread-safe helpers and Win32 calls) as the instruments use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
    #region Application and module

    // One application object per instrument type, found again by its type.
    public class LVApp
    {
        private static Hashtable apps = Hashtable.Synchronized(new Hashtable());

        protected LVModule mModule;
        protected IntPtr mWndParent;

        protected LVApp()
        {
            LVApp.apps[this.GetType()] = this;
        }

        public static LVApp GetApp(Type type)
        {
            return (LVApp)LVApp.apps[type];
        }

        public LVModule Module
        {
            get { return this.mModule; }
        }

        public Form MainForm
        {
            get { return this.mModule == null ? null : this.mModule.ModuleForm; }
        }

        public IntPtr GetWndParent()
        {
            return this.mWndParent;
        }
    }

    public interface IInitializable
    {
        int Initialize();
    }

    public class LVInstrumentEventArgs : EventArgs
    {
    }

    // The instrument's module: holds its form and its acquisition factory.
    public abstract class LVModule : IDisposable
    {
        protected IFactory mAcqFactory;
        private List<Control> controls = new List<Control>();

        public List<Control> Controls
        {
            get { return this.controls; }
        }

        public Form ModuleForm
        {
            get
            {
                foreach (Control control in this.controls)
                {
                    Form form = control as Form;
                    if (form != null)
                    {
                        return form;
                    }
                }
                return null;
            }
        }

        public IFactory AcqFactory
        {
            get { return this.mAcqFactory; }
        }

        public virtual void Dispose()
        {
            foreach (Control control in this.controls.ToArray())
            {
                if (!control.IsDisposed)
                {
                    control.Dispose();
                }
            }
            this.controls.Clear();
        }

        public abstract void StartInstrument(Type instrument);

        protected abstract void InitializeAcq();

        protected abstract void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri);

        protected abstract void OnInstrumentClosing(LVInstrumentEventArgs e);

        protected abstract void OnInstrumentLoaded(LVInstrumentEventArgs e);
    }

    #endregion

    #region Forms

    public class LVForm : Form
    {
        protected HelpProvider mHelpProvider;

        public LVForm()
        {
            this.mHelpProvider = new HelpProvider();
        }

        // Applies the translation IDs of this form's language provider with the form's resources.
        public virtual void OnTranslate(object sender, EventArgs e)
        {
            LVLanguagePropertyProvider provider = LVLanguage.LanguagePropertyProviderHashtable[this] as LVLanguagePropertyProvider;
            ITranslatableContainer container = this as ITranslatableContainer;
            if (provider == null || container == null)
            {
                return;
            }
            ResourceManager rm = container.GetRessMgr();
            if (rm == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in provider.TranslationIDs)
            {
                string text = rm.GetString((string)entry.Value, CultureInfo.CurrentUICulture);
                if (text == null)
                {
                    continue;
                }
                if (entry.Key is Control)
                {
                    LVThreadSafe.SetText((Control)entry.Key, text);
                }
                else if (entry.Key is MenuItem)
                {
                    ((MenuItem)entry.Key).Text = text;
                }
                else if (entry.Key is ToolStripItem)
                {
                    ((ToolStripItem)entry.Key).Text = text;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.mHelpProvider != null)
            {
                this.mHelpProvider.Dispose();
                this.mHelpProvider = null;
            }
            base.Dispose(disposing);
        }
    }

    public class LVModuleForm : LVForm
    {
        // Wires the form's LVModuleMenu to OnMenuItemClick and OnMenuPopUp.
        protected virtual void Initialize()
        {
            LVModuleMenu menu = this.Menu as LVModuleMenu;
            if (menu == null)
            {
                return;
            }
            menu.ItemClick -= new EventHandler(this.OnMenuItemClick);
            menu.ItemPopup -= new EventHandler(this.OnMenuPopUp);
            menu.ItemClick += new EventHandler(this.OnMenuItemClick);
            menu.ItemPopup += new EventHandler(this.OnMenuPopUp);
        }

        protected virtual void OnMenuItemClick(object sender, EventArgs e)
        {
        }

        protected virtual void OnMenuPopUp(object sender, EventArgs e)
        {
        }
    }

    #endregion

    #region Menu and providers

    public class LVModuleMenuEventArgs : EventArgs
    {
        private string id;

        public LVModuleMenuEventArgs(string id)
        {
            this.id = id;
        }

        public string Id
        {
            get { return this.id; }
        }
    }

    // A main menu whose items' Click and Popup come out as its own events, with the item's id.
    public class LVModuleMenu : MainMenu
    {
        private LVIdPropertyProvider idProvider;

        public event EventHandler ItemClick;
        public event EventHandler ItemPopup;

        public LVIdPropertyProvider IdProvider
        {
            get { return this.idProvider; }
            set { this.idProvider = value; }
        }

        public void EnableItemEvents()
        {
            this.HookItems(this.MenuItems);
        }

        private void HookItems(Menu.MenuItemCollection items)
        {
            foreach (MenuItem item in items)
            {
                item.Click -= new EventHandler(this.OnItemClick);
                item.Popup -= new EventHandler(this.OnItemPopup);
                item.Click += new EventHandler(this.OnItemClick);
                item.Popup += new EventHandler(this.OnItemPopup);
                this.HookItems(item.MenuItems);
            }
        }

        private string GetItemId(object item)
        {
            MenuItem menuItem = item as MenuItem;
            if (this.idProvider == null || menuItem == null)
            {
                return null;
            }
            return this.idProvider.GetId(menuItem);
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            if (this.ItemClick != null)
            {
                this.ItemClick(sender, new LVModuleMenuEventArgs(this.GetItemId(sender)));
            }
        }

        private void OnItemPopup(object sender, EventArgs e)
        {
            if (this.ItemPopup != null)
            {
                this.ItemPopup(sender, new LVModuleMenuEventArgs(this.GetItemId(sender)));
            }
        }
    }

    // Gives menu items a command id.
    public class LVIdPropertyProvider : Component
    {
        private Hashtable ids = new Hashtable();

        public LVIdPropertyProvider(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public void SetId(MenuItem item, string id)
        {
            this.ids[item] = id;
        }

        public string GetId(MenuItem item)
        {
            return (string)this.ids[item];
        }
    }

    // Gives objects (controls, menu items, tool strip items) the resource key of their text.
    public class LVLanguagePropertyProvider : Component
    {
        private Hashtable translationIds = new Hashtable();

        public LVLanguagePropertyProvider(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public void SetTranslationID(object target, string id)
        {
            this.translationIds[target] = id;
        }

        public string GetTranslationID(object target)
        {
            return (string)this.translationIds[target];
        }

        // object -> translation ID
        public IDictionary TranslationIDs
        {
            get { return this.translationIds; }
        }
    }

    #endregion

    #region Helpers

    public static class LVThreadSafe
    {
        private delegate void SetTextHandler(Control control, string text);
        private delegate void SetPropertyHandler(object target, PropertyInfo property, object value, object[] index);

        public static void SetText(Control control, string text)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new SetTextHandler(LVThreadSafe.SetText), new object[] { control, text });
                return;
            }
            control.Text = text;
        }

        // Sets target.property (possibly indexed) to the string of the typed resource class under key.
        public static void SetPropertyFromResKey(object target, Type resources, string key, string property, object[] index)
        {
            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            ResourceManager rm = (ResourceManager)resources.GetProperty("ResourceManager", flags).GetValue(null, null);
            PropertyInfo cultureProperty = resources.GetProperty("Culture", flags);
            CultureInfo culture = cultureProperty == null ? null : (CultureInfo)cultureProperty.GetValue(null, null);
            string text = rm.GetString(key, culture ?? CultureInfo.CurrentUICulture);
            if (text == null)
            {
                return;
            }

            PropertyInfo info = LVThreadSafe.FindProperty(target.GetType(), property, index == null ? 0 : index.Length);
            if (info == null)
            {
                throw new ArgumentException("No property " + property + " on " + target.GetType().Name);
            }
            LVThreadSafe.SetProperty(target, info, text, index);
        }

        private static PropertyInfo FindProperty(Type type, string name, int indexCount)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (PropertyInfo info in t.GetProperties(flags))
                {
                    if (info.Name == name && info.CanWrite && info.GetIndexParameters().Length == indexCount)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        private static void SetProperty(object target, PropertyInfo property, object value, object[] index)
        {
            Control control = target as Control;
            if (control != null && control.InvokeRequired)
            {
                control.Invoke(new SetPropertyHandler(LVThreadSafe.SetProperty), new object[] { target, property, value, index });
                return;
            }
            property.SetValue(target, value, index);
        }
    }

    // Windows window-manager calls (owner window, z-order, activation, focus). There is no Windows
    // window manager to call on this system: each does nothing and returns a neutral value.
    public static class Win32
    {
        public const int GWW_HWNDPARENT = -8;

        /// <summary>
        /// Windows' SetWindowLong returns the value that was at the index before, so callers here
        /// always read zero as that value, which Windows uses for failure when the old value was
        /// not itself zero.
        /// </summary>
        public static IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr value)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// Windows' SetWindowPos gives false when it fails, but this stub always gives true and
        /// never moves, sizes or reorders a window.
        /// </summary>
        public static bool SetWindowPos(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return true;
        }

        /// <summary>
        /// Windows' SetActiveWindow returns the handle of the window that was active before; zero
        /// here is what Windows gives when there was none or the call failed.
        /// </summary>
        public static int SetActiveWindow(int hWnd)
        {
            return 0;
        }

        /// <summary>
        /// Windows' SetFocus likewise returns the handle that had the focus before, and zero only
        /// when there was none or the call failed.
        /// </summary>
        public static int SetFocus(int hWnd)
        {
            return 0;
        }
    }

    #endregion
}
