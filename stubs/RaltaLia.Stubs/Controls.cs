// Stand-in for the controls of the maker's RaltaLia.Windows.Forms library: the knob, the meter and its
// function/mode/unit descriptions, and the plain LV* control flavours.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    #region Plain controls

    public class LVCheckBox : CheckBox
    {
    }

    public class LVGroupBox : GroupBox
    {
    }

    public class LVLabel : Label
    {
    }

    // A picture box that scales its image with high-quality interpolation.
    public class LVSmoothImage : PictureBox
    {
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pe.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            base.OnPaint(pe);
        }
    }

    #endregion

    #region Knob

    public enum DragType
    {
        Angular,
        Linear
    }

    public class KnobButtonEventArgs : EventArgs
    {
        private float value;

        public KnobButtonEventArgs(float value)
        {
            this.value = value;
        }

        public float Value
        {
            get { return this.value; }
        }
    }

    public delegate void KnobButtonChanged(KnobButtonEventArgs e);

    // A turnable knob. Angles are in degrees from the bottom of the dial, clockwise (30..330 by default);
    // turned by dragging, the mouse wheel, the arrow keys and the arrows under it (FineStep each).
    public class LVKnobBtn : Control
    {
        private const int TickLength = 5;
        private const int Gap = 2;
        private const int ArrowRow = 14;
        private const float LinearDragPixels = 150f;

        private float value;
        private float minValue;
        private float maxValue = 100f;
        private string minText = "0";
        private string maxText = "100";
        private float minAngle = 30f;
        private float maxAngle = 330f;
        private float fineStep = 1f;
        private DragType dragType = DragType.Angular;
        private bool invert;
        private float radius = 40f;
        private bool showArrows;
        private Font textFont;
        private float thickMarkDegre = 30f;
        private bool thickMarkVisible = true;

        private bool dragging;
        private int dragStartY;
        private float dragStartValue;

        public event KnobButtonChanged ValueChanged;

        public LVKnobBtn()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
            this.TabStop = true;
            this.textFont = this.Font;
        }

        #region Properties

        public float Value
        {
            get { return this.value; }
            set
            {
                float v = this.Clamp(value);
                if (v != this.value)
                {
                    this.value = v;
                    this.Invalidate();
                    this.OnValueChanged(new KnobButtonEventArgs(v));
                }
            }
        }

        public float MinValue
        {
            get { return this.minValue; }
            set { this.minValue = value; this.value = this.Clamp(this.value); this.Invalidate(); }
        }

        public float MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; this.value = this.Clamp(this.value); this.Invalidate(); }
        }

        public string MinText
        {
            get { return this.minText; }
            set { this.minText = value; this.Invalidate(); }
        }

        public string MaxText
        {
            get { return this.maxText; }
            set { this.maxText = value; this.Invalidate(); }
        }

        public float MinAngle
        {
            get { return this.minAngle; }
            set { this.minAngle = value; this.Invalidate(); }
        }

        public float MaxAngle
        {
            get { return this.maxAngle; }
            set { this.maxAngle = value; this.Invalidate(); }
        }

        public float FineStep
        {
            get { return this.fineStep; }
            set { this.fineStep = value; }
        }

        public DragType DragType
        {
            get { return this.dragType; }
            set { this.dragType = value; }
        }

        // When true the value grows counter-clockwise.
        public bool Invert
        {
            get { return this.invert; }
            set { this.invert = value; this.Invalidate(); }
        }

        // Largest radius of the dial; it shrinks to fit the control.
        public float Radius
        {
            get { return this.radius; }
            set { this.radius = value; this.Invalidate(); }
        }

        public bool ShowArrows
        {
            get { return this.showArrows; }
            set { this.showArrows = value; this.Invalidate(); }
        }

        public Font TextFont
        {
            get { return this.textFont; }
            set { this.textFont = value; this.Invalidate(); }
        }

        public float ThickMarkDegre
        {
            get { return this.thickMarkDegre; }
            set { this.thickMarkDegre = value; this.Invalidate(); }
        }

        public bool ThickMarkVisible
        {
            get { return this.thickMarkVisible; }
            set { this.thickMarkVisible = value; this.Invalidate(); }
        }

        #endregion

        public void SetValueNoEvent(float value)
        {
            this.value = this.Clamp(value);
            this.Invalidate();
        }

        protected virtual void OnValueChanged(KnobButtonEventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(e);
            }
        }

        #region Geometry

        private float Clamp(float v)
        {
            return Math.Max(this.minValue, Math.Min(this.maxValue, v));
        }

        // Rounds to a whole number of FineSteps from MinValue, within the range.
        private float Snap(float v)
        {
            if (this.fineStep > 0)
            {
                v = this.minValue + (float)Math.Round((v - this.minValue) / this.fineStep) * this.fineStep;
            }
            return this.Clamp(v);
        }

        private float DialRadius
        {
            get
            {
                int textHeight = this.textFont.Height;
                float fitWidth = (this.ClientSize.Width - 2 * (TickLength + Gap)) / 2f;
                float fitHeight = (this.ClientSize.Height - textHeight - (this.showArrows ? ArrowRow : 0) - 2 * (TickLength + Gap)) / 2f;
                return Math.Max(4f, Math.Min(this.radius, Math.Min(fitWidth, fitHeight)));
            }
        }

        private PointF Center
        {
            get { return new PointF(this.ClientSize.Width / 2f, Gap + TickLength + this.DialRadius); }
        }

        private PointF PointAt(float angle, float distance)
        {
            double a = angle * Math.PI / 180.0;
            PointF c = this.Center;
            return new PointF(c.X - (float)Math.Sin(a) * distance, c.Y + (float)Math.Cos(a) * distance);
        }

        private float AngleOfValue(float v)
        {
            float span = this.maxValue - this.minValue;
            float fraction = span == 0 ? 0 : (v - this.minValue) / span;
            if (this.invert)
            {
                fraction = 1 - fraction;
            }
            return this.minAngle + fraction * (this.maxAngle - this.minAngle);
        }

        // The value at the angle of a point, the dead zone going to the nearest end.
        private float ValueAtPoint(Point p)
        {
            PointF c = this.Center;
            float angle = (float)(Math.Atan2(-(p.X - c.X), p.Y - c.Y) * 180.0 / Math.PI);
            if (angle < 0)
            {
                angle += 360f;
            }
            if (angle < this.minAngle || angle > this.maxAngle)
            {
                float toMin = (this.minAngle - angle + 360f) % 360f;
                float toMax = (angle - this.maxAngle + 360f) % 360f;
                angle = toMin < toMax ? this.minAngle : this.maxAngle;
            }
            float span = this.maxAngle - this.minAngle;
            float fraction = span == 0 ? 0 : (angle - this.minAngle) / span;
            if (this.invert)
            {
                fraction = 1 - fraction;
            }
            return this.minValue + fraction * (this.maxValue - this.minValue);
        }

        private RectangleF LeftArrow
        {
            get { return new RectangleF(Gap, this.ClientSize.Height - ArrowRow, ArrowRow, ArrowRow - Gap); }
        }

        private RectangleF RightArrow
        {
            get { return new RectangleF(this.ClientSize.Width - ArrowRow - Gap, this.ClientSize.Height - ArrowRow, ArrowRow, ArrowRow - Gap); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float r = this.DialRadius;
            PointF c = this.Center;
            Color markColor = this.Enabled ? SystemColors.ControlText : SystemColors.GrayText;

            if (this.thickMarkVisible && this.thickMarkDegre > 0)
            {
                using (Pen pen = new Pen(markColor))
                {
                    for (float a = this.minAngle; a <= this.maxAngle + 0.01f; a += this.thickMarkDegre)
                    {
                        g.DrawLine(pen, this.PointAt(a, r + Gap), this.PointAt(a, r + Gap + TickLength));
                    }
                }
            }

            RectangleF body = new RectangleF(c.X - r, c.Y - r, 2 * r, 2 * r);
            Color light = this.Enabled ? Color.FromArgb(130, 130, 130) : Color.FromArgb(190, 190, 190);
            Color dark = this.Enabled ? Color.FromArgb(45, 45, 45) : Color.FromArgb(150, 150, 150);
            using (LinearGradientBrush brush = new LinearGradientBrush(body, light, dark, LinearGradientMode.ForwardDiagonal))
            {
                g.FillEllipse(brush, body);
            }
            using (Pen pen = new Pen(SystemColors.ControlDarkDark))
            {
                g.DrawEllipse(pen, body);
            }
            if (this.Focused)
            {
                using (Pen pen = new Pen(SystemColors.Highlight, 2f))
                {
                    g.DrawEllipse(pen, RectangleF.Inflate(body, -2, -2));
                }
            }

            float angle = this.AngleOfValue(this.value);
            using (Pen pen = new Pen(this.Enabled ? this.ForeColor : SystemColors.ControlLight, 3f))
            {
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                g.DrawLine(pen, this.PointAt(angle, r * 0.25f), this.PointAt(angle, r * 0.85f));
            }

            string lowText = this.invert ? this.maxText : this.minText;
            string highText = this.invert ? this.minText : this.maxText;
            using (Brush brush = new SolidBrush(markColor))
            {
                this.DrawEndText(g, brush, lowText, this.PointAt(this.minAngle, r + Gap + TickLength), r);
                this.DrawEndText(g, brush, highText, this.PointAt(this.maxAngle, r + Gap + TickLength), r);
                if (this.showArrows)
                {
                    this.DrawArrow(g, brush, this.LeftArrow, true);
                    this.DrawArrow(g, brush, this.RightArrow, false);
                }
            }
        }

        private void DrawEndText(Graphics g, Brush brush, string text, PointF end, float r)
        {
            if (String.IsNullOrEmpty(text))
            {
                return;
            }
            SizeF size = g.MeasureString(text, this.textFont);
            float x = Math.Max(0, Math.Min(this.ClientSize.Width - size.Width, end.X - size.Width / 2));
            g.DrawString(text, this.textFont, brush, x, end.Y);
        }

        private void DrawArrow(Graphics g, Brush brush, RectangleF box, bool left)
        {
            float midY = box.Top + box.Height / 2;
            PointF[] points = left
                ? new PointF[] { new PointF(box.Left, midY), new PointF(box.Right, box.Top), new PointF(box.Right, box.Bottom) }
                : new PointF[] { new PointF(box.Right, midY), new PointF(box.Left, box.Top), new PointF(box.Left, box.Bottom) };
            g.FillPolygon(brush, points);
        }

        #endregion

        #region Mouse and keyboard

        private void Step(int steps)
        {
            float step = this.fineStep > 0 ? this.fineStep : 1f;
            this.Value = this.Clamp(this.value + steps * step);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!this.Enabled || e.Button != MouseButtons.Left)
            {
                return;
            }
            this.Focus();
            if (this.showArrows && this.LeftArrow.Contains(e.Location))
            {
                this.Step(this.invert ? 1 : -1);
                return;
            }
            if (this.showArrows && this.RightArrow.Contains(e.Location))
            {
                this.Step(this.invert ? -1 : 1);
                return;
            }
            PointF c = this.Center;
            float dx = e.X - c.X;
            float dy = e.Y - c.Y;
            float reach = this.DialRadius + Gap + TickLength;
            if (dx * dx + dy * dy > reach * reach)
            {
                return;
            }
            this.dragging = true;
            this.dragStartY = e.Y;
            this.dragStartValue = this.value;
            this.Capture = true;
            if (this.dragType == DragType.Angular)
            {
                this.Value = this.Snap(this.ValueAtPoint(e.Location));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.dragging)
            {
                return;
            }
            if (this.dragType == DragType.Angular)
            {
                this.Value = this.Snap(this.ValueAtPoint(e.Location));
            }
            else
            {
                float change = (this.dragStartY - e.Y) * (this.maxValue - this.minValue) / LinearDragPixels;
                this.Value = this.Snap(this.dragStartValue + (this.invert ? -change : change));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.dragging = false;
            this.Capture = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (this.Enabled && e.Delta != 0)
            {
                this.Step(e.Delta > 0 ? Math.Max(1, e.Delta / 120) : Math.Min(-1, e.Delta / 120));
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Right:
                    this.Step(1);
                    e.Handled = true;
                    break;
                case Keys.Down:
                case Keys.Left:
                    this.Step(-1);
                    e.Handled = true;
                    break;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        #endregion
    }

    #endregion

    #region Meter

    public enum DeviceType
    {
        Meter,
        PictureOnOff,
        TextMessage
    }

    public enum DisplayState
    {
        Master
    }

    public class MeterEventArgs : EventArgs
    {
    }

    // A metering display: its name, its description and its value with the unit of the current mode.
    public class Meter : UserControl
    {
        public enum Range
        {
            Bipolar,
            Unipolar
        }

        public delegate void MeterSettingChangedHandler(object sender, MeterEventArgs e);

        private bool active = true;
        private Range analogRange = Range.Bipolar;
        private float analogValue;
        private bool clipping;
        private string description = "";
        private double digitalValMax = 9999;
        private double digitalValMin = -9999;
        private DisplayState displayState = DisplayState.Master;
        private DeviceType displayType = DeviceType.Meter;
        private bool isEditable;
        private bool isMeteringEms;
        private string meterFunction = "";
        private string meterName = "";
        private LVMeterType meterType;
        private string precision = "#0.0";
        private float value;

        public event MeterSettingChangedHandler MeterSettingChanged;

        public Meter()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        public bool Active
        {
            get { return this.active; }
            set { this.active = value; this.Invalidate(); }
        }

        public Range AnalogRange
        {
            get { return this.analogRange; }
            set { this.analogRange = value; }
        }

        public float AnalogValue
        {
            get { return this.analogValue; }
            set { this.analogValue = value; }
        }

        // When true a value beyond DigitalValMin..DigitalValMax shows as the limit, else as "OL".
        public bool Clipping
        {
            get { return this.clipping; }
            set { this.clipping = value; this.Invalidate(); }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; this.Invalidate(); }
        }

        public double DigitalValMax
        {
            get { return this.digitalValMax; }
            set { this.digitalValMax = value; this.Invalidate(); }
        }

        public double DigitalValMin
        {
            get { return this.digitalValMin; }
            set { this.digitalValMin = value; this.Invalidate(); }
        }

        public DisplayState DisplayState
        {
            get { return this.displayState; }
            set { this.displayState = value; }
        }

        public DeviceType DisplayType
        {
            get { return this.displayType; }
            set { this.displayType = value; }
        }

        public bool IsEditable
        {
            get { return this.isEditable; }
            set { this.isEditable = value; }
        }

        public bool IsMeteringEms
        {
            get { return this.isMeteringEms; }
            set { this.isMeteringEms = value; }
        }

        public string MeterFunction
        {
            get { return this.meterFunction; }
            set { this.meterFunction = value; }
        }

        public string MeterName
        {
            get { return this.meterName; }
            set { this.meterName = value; this.Invalidate(); }
        }

        public LVMeterType MeterType
        {
            get { return this.meterType; }
            set { this.meterType = value; this.Invalidate(); }
        }

        public string Precision
        {
            get { return this.precision; }
            set { this.precision = value; this.Invalidate(); }
        }

        public float Value
        {
            get { return this.value; }
            set { this.value = value; this.Invalidate(); }
        }

        // The mode of the meter type's current function (null without a meter type).
        public MeterMode Modes
        {
            get
            {
                if (this.meterType == null || this.meterType.Function == null)
                {
                    return null;
                }
                return this.meterType.Function.CurrentMode;
            }
        }

        private string UnitText
        {
            get
            {
                MeterMode mode = this.Modes;
                if (mode == null || mode.CurrentUnits == null)
                {
                    return "";
                }
                return mode.CurrentUnits.CurrentSingleUnit ?? "";
            }
        }

        #endregion

        // Takes the current mode (and its units) into the display and tells the listeners.
        public void UpdateMode()
        {
            this.Invalidate();
            if (this.MeterSettingChanged != null)
            {
                this.MeterSettingChanged(this, new MeterEventArgs());
            }
        }

        public string ValueText
        {
            get
            {
                double v = this.value;
                if (v > this.digitalValMax || v < this.digitalValMin)
                {
                    if (!this.clipping)
                    {
                        return "OL";
                    }
                    v = Math.Max(this.digitalValMin, Math.Min(this.digitalValMax, v));
                }
                string text = v.ToString(String.IsNullOrEmpty(this.precision) ? "G" : this.precision);
                string unit = this.UnitText;
                return unit.Length == 0 ? text : text + " " + unit;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle box = this.ClientRectangle;
            Color textColor = this.active && this.Enabled ? this.ForeColor : SystemColors.GrayText;
            using (Brush back = new SolidBrush(SystemColors.Window))
            {
                g.FillRectangle(back, box);
            }
            using (Brush brush = new SolidBrush(textColor))
            using (Font nameFont = new Font(this.Font, FontStyle.Bold))
            using (Font valueFont = new Font(this.Font.FontFamily, Math.Max(8f, Math.Min(16f, box.Height / 6f)), FontStyle.Bold))
            {
                int y = 2;
                g.DrawString(this.meterName, nameFont, brush, 2, y);
                y += nameFont.Height;
                SizeF descriptionSize = g.MeasureString(this.description, this.Font, Math.Max(1, box.Width - 4));
                g.DrawString(this.description, this.Font, brush, new RectangleF(2, y, box.Width - 4, descriptionSize.Height));
                y += (int)Math.Ceiling(descriptionSize.Height) + 4;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(this.ValueText, valueFont, brush, new RectangleF(0, y, box.Width, Math.Max(valueFont.Height, box.Height - y)), format);
            }
        }
    }

    public class LVMeterType
    {
        private string name;
        private int index;
        private LVMeterFunction function;

        public LVMeterType(string name, int index, LVMeterFunction function)
        {
            this.name = name;
            this.index = index;
            this.function = function;
        }

        public string Name
        {
            get { return this.name; }
        }

        public int Index
        {
            get { return this.index; }
        }

        public LVMeterFunction Function
        {
            get { return this.function; }
        }
    }

    // The functions a meter type offers, each with its mode.
    public class LVMeterFunction
    {
        private List<string> names = new List<string>();
        private List<int> indexes = new List<int>();
        private List<MeterMode> modes = new List<MeterMode>();
        private int currentFunctionIndex;

        protected void AddFunction(string name, int index, MeterMode mode)
        {
            this.names.Add(name);
            this.indexes.Add(index);
            this.modes.Add(mode);
        }

        public int CurrentFunctionIndex
        {
            get { return this.currentFunctionIndex; }
            set { this.currentFunctionIndex = value; }
        }

        public MeterMode CurrentMode
        {
            get
            {
                int i = this.indexes.IndexOf(this.currentFunctionIndex);
                return i < 0 ? null : this.modes[i];
            }
        }
    }

    // The modes of a meter function, each with its units.
    public abstract class MeterMode
    {
        private List<string> names = new List<string>();
        private List<MeterUnits> units = new List<MeterUnits>();
        private int currentModeIndex;

        protected abstract void InitMode();

        protected void AddMode(string name, MeterUnits units, bool enabled)
        {
            this.names.Add(name);
            this.units.Add(units);
        }

        public int CurrentModeIndex
        {
            get { return this.currentModeIndex; }
            set { this.currentModeIndex = value; }
        }

        public MeterUnits CurrentUnits
        {
            get
            {
                if (this.currentModeIndex < 0 || this.currentModeIndex >= this.units.Count)
                {
                    return null;
                }
                return this.units[this.currentModeIndex];
            }
        }
    }

    // The units of a mode: the first is the measured quantity's unit, the others the instrument's.
    public abstract class MeterUnits
    {
        private List<string> measured = new List<string>();
        private List<string> units = new List<string>();
        private List<DeviceType> types = new List<DeviceType>();

        protected void AddUnit(string measured, string unit, DeviceType type, bool enabled)
        {
            this.measured.Add(measured);
            this.units.Add(unit);
            this.types.Add(type);
        }

        public string CurrentSingleUnit
        {
            get { return this.units.Count == 0 ? null : this.units[0]; }
        }

        public abstract double Convert(double val, int unitFrom, int unitTo);
    }

    #endregion
}
