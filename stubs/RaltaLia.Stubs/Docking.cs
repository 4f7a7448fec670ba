// Stand-in for the docking library WeifenLuo.WinFormsUI.Docking (DockPanelSuite): contents docked to the
// sides of a panel or filling it, shown and hidden; no floating windows, tabs or auto-hide strips.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RaltaLia.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    #region Enums

    public enum DockState
    {
        Unknown,
        Float,
        DockTopAutoHide,
        DockLeftAutoHide,
        DockBottomAutoHide,
        DockRightAutoHide,
        Document,
        DockTop,
        DockLeft,
        DockBottom,
        DockRight,
        Hidden
    }

    [Flags]
    public enum DockAreas
    {
        Float = 1,
        DockLeft = 2,
        DockRight = 4,
        DockTop = 8,
        DockBottom = 16,
        Document = 32
    }

    public enum DocumentStyle
    {
        DockingMdi,
        DockingWindow,
        DockingSdi,
        SystemMdi
    }

    #endregion

    #region DockContent

    // A form shown inside a DockPanel: docked to one of its sides or filling it (Document).
    public class DockContent : LVForm
    {
        private DockPanel dockPanel;
        private DockState dockState = DockState.Unknown;
        private DockState showHint = DockState.Unknown;
        private DockAreas dockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
        private bool isHidden = true;
        private bool allowEndUserDocking = true;
        private bool closeButton = true;

        public DockPanel DockPanel
        {
            get { return this.dockPanel; }
        }

        public DockAreas DockAreas
        {
            get { return this.dockAreas; }
            set { this.dockAreas = value; }
        }

        // Hidden while IsHidden; setting it on a shown content docks it again.
        public DockState DockState
        {
            get { return this.isHidden && this.dockPanel != null ? DockState.Hidden : this.dockState; }
            set
            {
                if (value == DockState.Hidden)
                {
                    this.Hide();
                }
                else
                {
                    this.dockState = value;
                    if (this.dockPanel != null)
                    {
                        this.isHidden = false;
                        this.ApplyDockState();
                    }
                }
            }
        }

        public bool IsHidden
        {
            get { return this.isHidden; }
        }

        public DockState ShowHint
        {
            get { return this.showHint; }
            set { this.showHint = value; }
        }

        public bool AllowEndUserDocking
        {
            get { return this.allowEndUserDocking; }
            set { this.allowEndUserDocking = value; }
        }

        public bool CloseButton
        {
            get { return this.closeButton; }
            set { this.closeButton = value; }
        }

        // Puts the content into the panel in that state. The content's handle (and Load) comes
        // when the panel itself is created and shown, not here.
        public void Show(DockPanel panel, DockState state)
        {
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }
            if (this.dockPanel != panel)
            {
                if (this.dockPanel != null)
                {
                    this.dockPanel.Controls.Remove(this);
                }
                this.dockPanel = panel;
                this.TopLevel = false;
                this.FormBorderStyle = FormBorderStyle.None;
                panel.Controls.Add(this);
            }
            // Hidden or Unknown falls back to Document in this stub, whereas DockPanelSuite's Show
            // throws ArgumentException for those two states.
            this.DockState = state == DockState.Hidden || state == DockState.Unknown ? DockState.Document : state;
        }

        // Shows the content again in its panel, in its last state.
        public new void Show()
        {
            if (this.dockPanel == null)
            {
                this.isHidden = false;
                base.Show();
                return;
            }
            this.Show(this.dockPanel, this.dockState);
        }

        public new void Hide()
        {
            this.isHidden = true;
            base.Hide();
        }

        public new void Activate()
        {
            if (this.dockPanel == null)
            {
                base.Activate();
            }
            else if (this.IsHandleCreated && this.Visible)
            {
                this.Focus();
            }
        }

        internal void ApplyDockState()
        {
            switch (this.dockState)
            {
                case DockState.DockLeft:
                    this.Dock = DockStyle.Left;
                    this.Width = this.dockPanel.GetDockSize(this.dockPanel.DockLeftPortion, this.dockPanel.Width);
                    this.SendToBack();
                    this.Visible = true;
                    break;
                case DockState.DockRight:
                    this.Dock = DockStyle.Right;
                    this.Width = this.dockPanel.GetDockSize(this.dockPanel.DockRightPortion, this.dockPanel.Width);
                    this.SendToBack();
                    this.Visible = true;
                    break;
                case DockState.DockTop:
                    this.Dock = DockStyle.Top;
                    this.Height = this.dockPanel.GetDockSize(this.dockPanel.DockTopPortion, this.dockPanel.Height);
                    this.SendToBack();
                    this.Visible = true;
                    break;
                case DockState.DockBottom:
                    this.Dock = DockStyle.Bottom;
                    this.Height = this.dockPanel.GetDockSize(this.dockPanel.DockBottomPortion, this.dockPanel.Height);
                    this.SendToBack();
                    this.Visible = true;
                    break;
                case DockState.DockLeftAutoHide:
                case DockState.DockRightAutoHide:
                case DockState.DockTopAutoHide:
                case DockState.DockBottomAutoHide:
                    // collapsed to its side: out of sight, but not hidden
                    this.Visible = false;
                    break;
                default:
                    // Document (and Float, which this stand-in does not float): fills the panel
                    this.Dock = DockStyle.Fill;
                    this.BringToFront();
                    this.Visible = true;
                    break;
            }
        }
    }

    #endregion

    #region DockPanel

    public class DockPanel : Panel
    {
        private DockContent activeAutoHideContent;
        private bool dockTabStatusDocument;
        private bool dockTabStatusToolWindow;
        private DocumentStyle documentStyle = DocumentStyle.DockingMdi;
        private DockPanelSkin skin = new DockPanelSkin();
        private double dockLeftPortion = 0.25;
        private double dockRightPortion = 0.25;
        private double dockTopPortion = 0.25;
        private double dockBottomPortion = 0.25;

        public DockContent ActiveAutoHideContent
        {
            get { return this.activeAutoHideContent; }
            // This stub only stores the value, while in DockPanelSuite setting it slides that
            // auto-hide content out of its side strip.
            set { this.activeAutoHideContent = value; }
        }

        public Color DockBackColor
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        }

        public bool DockTabStatusDocument
        {
            get { return this.dockTabStatusDocument; }
            set { this.dockTabStatusDocument = value; }
        }

        public bool DockTabStatusToolWindow
        {
            get { return this.dockTabStatusToolWindow; }
            set { this.dockTabStatusToolWindow = value; }
        }

        public DocumentStyle DocumentStyle
        {
            get { return this.documentStyle; }
            set { this.documentStyle = value; }
        }

        public DockPanelSkin Skin
        {
            get { return this.skin; }
            set { this.skin = value; }
        }

        // The size of the contents docked to a side: pixels when > 1, else a fraction of the panel.
        public double DockLeftPortion
        {
            get { return this.dockLeftPortion; }
            // This stub accepts any value. DockPanelSuite throws ArgumentOutOfRangeException for
            // zero or less and, when both side fractions are below 1, trims the opposite one so
            // that they add up to at most 1.
            set { this.dockLeftPortion = value; this.UpdateDockSizes(); }
        }

        public double DockRightPortion
        {
            get { return this.dockRightPortion; }
            set { this.dockRightPortion = value; this.UpdateDockSizes(); }
        }

        public double DockTopPortion
        {
            get { return this.dockTopPortion; }
            set { this.dockTopPortion = value; this.UpdateDockSizes(); }
        }

        public double DockBottomPortion
        {
            get { return this.dockBottomPortion; }
            set { this.dockBottomPortion = value; this.UpdateDockSizes(); }
        }

        internal int GetDockSize(double portion, int panelSize)
        {
            return portion > 1 ? (int)portion : (int)(portion * panelSize);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateDockSizes();
        }

        private void UpdateDockSizes()
        {
            foreach (Control control in this.Controls)
            {
                DockContent content = control as DockContent;
                if (content == null || content.IsHidden)
                {
                    continue;
                }
                switch (content.DockState)
                {
                    case DockState.DockLeft:
                        content.Width = this.GetDockSize(this.dockLeftPortion, this.Width);
                        break;
                    case DockState.DockRight:
                        content.Width = this.GetDockSize(this.dockRightPortion, this.Width);
                        break;
                    case DockState.DockTop:
                        content.Height = this.GetDockSize(this.dockTopPortion, this.Height);
                        break;
                    case DockState.DockBottom:
                        content.Height = this.GetDockSize(this.dockBottomPortion, this.Height);
                        break;
                }
            }
        }
    }

    #endregion

    #region Skin (property holders set by the designer)

    public class DockPanelSkin
    {
        /// <summary>
        /// Both skins start as null in this stub, whereas DockPanelSuite's skin constructor creates
        /// default ones.
        /// </summary>
        public AutoHideStripSkin AutoHideStripSkin { get; set; }
        public DockPaneStripSkin DockPaneStripSkin { get; set; }
    }

    public class AutoHideStripSkin
    {
        public DockPanelGradient DockStripGradient { get; set; }
        public TabGradient TabGradient { get; set; }
    }

    public class DockPanelGradient
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public LinearGradientMode LinearGradientMode { get; set; }
    }

    public class TabGradient : DockPanelGradient
    {
        public Color TextColor { get; set; }
    }

    public class DockPaneStripSkin
    {
        public DockPaneStripGradient DocumentGradient { get; set; }
        public DockPaneStripToolWindowGradient ToolWindowGradient { get; set; }
    }

    public class DockPaneStripGradient
    {
        public DockPanelGradient DockStripGradient { get; set; }
        public TabGradient ActiveTabGradient { get; set; }
        public TabGradient InactiveTabGradient { get; set; }
    }

    public class DockPaneStripToolWindowGradient : DockPaneStripGradient
    {
        public TabGradient ActiveCaptionGradient { get; set; }
        public TabGradient InactiveCaptionGradient { get; set; }
    }

    #endregion
}
