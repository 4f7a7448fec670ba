/*
 * A dockable panel that shows a settings object in a PropertyGrid, with a serial-number label
 * above it. The grid is redrawn whenever a translated setting changes or the language changes. The
 * constructor registers the panel's language provider with LVLanguage. InitGrid must be called
 * before the grid shows anything, and it subscribes to every property marked with
 * TranslationAttribute. Redraw requests from any thread are posted to the UI thread.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Instruments.LVSvc.Resources.Translation;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// Dockable panel holding the settings grid of the SVC.
    /// </summary>
    public class LVSvcSettingsPanel : DockContent, ITranslatableContainer
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private LVLanguagePropertyProvider languageProvider;
        private PropertyGrid propertyGrid;
        private Label labelSerialNumber;

        #endregion

        public LVSvcSettingsPanel()
        {
            this.InitializeComponent();
            // The provider is keyed by this panel instance. It is created in InitializeComponent,
            // so registering it must come after that call.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);
        }

        public ResourceManager GetRessMgr()
        {
            // Translated texts are looked up in the resources of the assembly that contains this
            // class.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        #region Methods

        public void SetSerialNumber(string serialNumber)
        {
            // The prefix comes from the translated strings. A null serialNumber leaves just the
            // prefix, because concatenating null adds nothing.
            LVThreadSafe.SetText(this.labelSerialNumber, Strings.SerialNumberPrefix + serialNumber);
        }

        public void InitGrid(LVSvcSettings settings)
        {
            // Every property with TranslationAttribute, including an inherited attribute, must
            // have a setting of the same name in the indexer. Calling InitGrid twice subscribes
            // twice, so each change then refreshes the grid twice.
            foreach (PropertyInfo property in settings.GetType().GetProperties())
            {
                if (property.IsDefined(typeof(TranslationAttribute), true))
                {
                    settings[property.Name].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
                }
            }
            this.propertyGrid.SelectedObject = settings;
        }

        public override void OnTranslate(object sender, EventArgs e)
        {
            base.OnTranslate(sender, e);
            // Refreshing after the base translation makes the grid show the property names and
            // values in the new language.
            this.RefreshGrid();
        }

        // Shows the visible settings again, with their current values, names and state
        private void RefreshGrid()
        {
            // A call from another thread is posted to the UI thread without waiting and then
            // returns. The posted call finds InvokeRequired false and does the refresh there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.RefreshGrid));
                return;
            }
            this.propertyGrid.Refresh();
        }

        private void OnSettingsChanged(object sender, SettingEventArgs args)
        {
            this.RefreshGrid();
        }

        #endregion

        #region Designer's Code

        /// <summary>
        /// The designer container owns languageProvider, so disposing it releases the provider as
        /// well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label is added after the grid so it docks first at the top, leaving the Fill grid
        /// only the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.languageProvider = new LVLanguagePropertyProvider(this.components);
            this.propertyGrid = new PropertyGrid();
            this.labelSerialNumber = new Label();
            this.SuspendLayout();
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.Dock = DockStyle.Top;
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(370, 20);
            this.labelSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            // 
            // LVSvcSettingsPanel
            // 
            this.ClientSize = new System.Drawing.Size(370, 340);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.labelSerialNumber);
            this.Name = "LVSvcSettingsPanel";
            this.ShowHint = DockState.DockRight;
            this.Text = "Settings";
            this.languageProvider.SetTranslationID(this, "FormSettings");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
