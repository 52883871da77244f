// Stand-in for the maker's knob and meter controls (RaltaLia.Windows.Forms), drawn with GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	public enum DragType { CircularDrag }

	public class KnobButtonEventArgs : EventArgs
	{
	}

	public delegate void KnobButtonChanged(KnobButtonEventArgs e);

	/// <summary>A knob turned by dragging around it, the wheel, the arrow keys or its two arrows.</summary>
	public class LVKnobBtn : Control
	{
		private float minValue, maxValue = 100f, current, fineStep = 1f, radius = 50f, tickDegrees = 30f;
		private int minAngle = 30, maxAngle = 330;
		private bool invert, showArrows, tickVisible = true, dragging;
		private string minText = "", maxText = "";
		private Font textFont;

		public event KnobButtonChanged ValueChanged;

		public LVKnobBtn()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			MouseMove += delegate(object sender, MouseEventArgs e) { if (dragging && e.Button == MouseButtons.Left) DragTo(e.Location); };
			MouseUp += delegate { dragging = false; };
			GotFocus += delegate { Invalidate(); };
			LostFocus += delegate { dragging = false; Invalidate(); };
		}

		public DragType DragType { get; set; }
		public float FineStep { get { return fineStep; } set { fineStep = value; } }
		public bool Invert { get { return invert; } set { invert = value; Invalidate(); } }
		public int MinAngle { get { return minAngle; } set { minAngle = value; Invalidate(); } }
		public int MaxAngle { get { return maxAngle; } set { maxAngle = value; Invalidate(); } }
		public string MinText { get { return minText; } set { minText = value ?? ""; Invalidate(); } }
		public string MaxText { get { return maxText; } set { maxText = value ?? ""; Invalidate(); } }
		public float Radius { get { return radius; } set { radius = value; Invalidate(); } }
		public bool ShowArrows { get { return showArrows; } set { showArrows = value; Invalidate(); } }
		public Font TextFont { get { return textFont ?? Font; } set { textFont = value; Invalidate(); } }
		public float ThickMarkDegre { get { return tickDegrees; } set { tickDegrees = value; Invalidate(); } }
		public bool ThickMarkVisible { get { return tickVisible; } set { tickVisible = value; Invalidate(); } }

		// The bounds never raise ValueChanged: the value is only pulled back inside them.
		public float MinValue { get { return minValue; } set { minValue = value; current = Clamp(current); Invalidate(); } }
		public float MaxValue { get { return maxValue; } set { maxValue = value; current = Clamp(current); Invalidate(); } }

		public float Value { get { return current; } set { SetValue(value, true); } }

		public void SetValueNoEvent(float value)
		{
			SetValue(value, false);
		}

		private float Clamp(float v)
		{
			return v < minValue ? minValue : (v > maxValue ? maxValue : v);
		}

		private void SetValue(float v, bool raise)
		{
			v = Clamp(v);
			if (float.IsNaN(v) || v == current)
				return;
			current = v;
			Invalidate();
			if (raise && ValueChanged != null)
				ValueChanged(new KnobButtonEventArgs());
		}

		/// <summary>Sets a value picked by the user, on a multiple of FineStep from MinValue.</summary>
		private void SetUserValue(float v)
		{
			if (fineStep > 0)
				v = minValue + (float)Math.Round((v - minValue) / fineStep) * fineStep;
			SetValue(v, true);
		}

		private void Step(int count)
		{
			SetUserValue(current + count * (fineStep > 0 ? fineStep : (maxValue - minValue) / 100f));
		}

		// Layout: the knob at the top (smaller than Radius if it does not fit), the end texts under
		// it, then the value between the arrows.
		private float KnobRadius
		{
			get { return Math.Max(4f, Math.Min(radius, Math.Min(Width / 2f - 2f, (Height - Font.Height - TextFont.Height - 6) / 2f))); }
		}

		private PointF Centre { get { return new PointF(Width / 2f, 2f + KnobRadius); } }
		private RectangleF ValueRow { get { return new RectangleF(0, 4f + 2 * KnobRadius + Font.Height, Width, TextFont.Height + 2); } }
		private RectangleF LeftArrow { get { return new RectangleF(1, ValueRow.Y, 14, ValueRow.Height); } }
		private RectangleF RightArrow { get { return new RectangleF(Width - 15, ValueRow.Y, 14, ValueRow.Height); } }

		/// <summary>The point at a distance from the centre, at an angle clockwise from the bottom.</summary>
		private PointF At(double degrees, float distance)
		{
			double a = degrees * Math.PI / 180.0;
			return new PointF(Centre.X - distance * (float)Math.Sin(a), Centre.Y + distance * (float)Math.Cos(a));
		}

		private float ValueAngle()
		{
			float fraction = maxValue > minValue ? (current - minValue) / (maxValue - minValue) : 0f;
			return minAngle + (invert ? 1f - fraction : fraction) * (maxAngle - minAngle);
		}

		private void DragTo(Point p)
		{
			float dx = p.X - Centre.X, dy = p.Y - Centre.Y;
			if (maxAngle <= minAngle || dx * dx + dy * dy < 9)
				return;
			double a = (Math.Atan2(-dx, dy) * 180.0 / Math.PI + 360.0) % 360.0;
			// Outside the knob's travel the nearer end is taken.
			if (a < minAngle || a > maxAngle)
				a = (minAngle - a + 360) % 360 <= (a - maxAngle + 360) % 360 ? minAngle : maxAngle;
			float fraction = (float)((a - minAngle) / (maxAngle - minAngle));
			SetUserValue(minValue + (invert ? 1f - fraction : fraction) * (maxValue - minValue));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left)
				return;
			float dx = e.X - Centre.X, dy = e.Y - Centre.Y;
			if (showArrows && LeftArrow.Contains(e.Location))
				Step(-1);
			else if (showArrows && RightArrow.Contains(e.Location))
				Step(1);
			else if (dx * dx + dy * dy <= KnobRadius * KnobRadius)
				dragging = true;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Step(Math.Sign(e.Delta));
			if (e is HandledMouseEventArgs)
				((HandledMouseEventArgs)e).Handled = true;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Right)
				Step(1);
			else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Left)
				Step(-1);
			else
				return;
			e.Handled = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			float r = KnobRadius, body = r * 0.78f;
			Color text = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
			if (tickVisible && tickDegrees > 0)
				using (Pen tick = new Pen(text))
					for (int i = 0; minAngle + i * tickDegrees <= maxAngle + 0.01f; i++)
						g.DrawLine(tick, At(minAngle + i * tickDegrees, r * 0.86f), At(minAngle + i * tickDegrees, r));
			RectangleF knob = new RectangleF(Centre.X - body, Centre.Y - body, 2 * body, 2 * body);
			using (LinearGradientBrush brush = new LinearGradientBrush(knob, Color.FromArgb(115, 115, 115), Color.FromArgb(30, 30, 30), 45f))
				g.FillEllipse(brush, knob);
			using (Pen border = new Pen(Focused ? SystemColors.Highlight : Color.Black, Focused ? 2f : 1f))
				g.DrawEllipse(border, knob);
			using (Pen pointer = new Pen(Enabled ? ForeColor : Color.Gray, Math.Max(2f, r / 15f)))
			{
				pointer.StartCap = pointer.EndCap = LineCap.Round;
				g.DrawLine(pointer, At(ValueAngle(), body * 0.2f), At(ValueAngle(), body * 0.85f));
			}
			using (Brush brush = new SolidBrush(text))
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				RectangleF ends = new RectangleF(0, ValueRow.Y - Font.Height - 2, Width, Font.Height + 2);
				g.DrawString(minText, Font, brush, ends, format);
				format.Alignment = StringAlignment.Far;
				g.DrawString(maxText, Font, brush, ends, format);
				format.Alignment = format.LineAlignment = StringAlignment.Center;
				g.DrawString(current.ToString("0.###"), TextFont, brush, ValueRow, format);
				if (showArrows)
				{
					g.FillPolygon(brush, Arrow(LeftArrow, -1));
					g.FillPolygon(brush, Arrow(RightArrow, 1));
				}
			}
		}

		private static PointF[] Arrow(RectangleF area, int direction)
		{
			float x = area.X + area.Width / 2f, y = area.Y + area.Height / 2f, h = Math.Min(area.Width, area.Height) / 3f;
			return new PointF[] { new PointF(x + direction * h, y), new PointF(x - direction * h, y - h), new PointF(x - direction * h, y + h) };
		}
	}

	public enum DisplayState { ReadWrite }

	public enum DeviceType { Train3ph, LV_TORQUE, LV_EMSI }

	public class MeterEventArgs : EventArgs { }

	/// <summary>The units a meter mode shows; the first one is the current unit.</summary>
	public abstract class MeterUnits
	{
		private readonly List<string> units = new List<string>();

		protected void AddUnit(string range, string unit, DeviceType device, bool x)
		{
			units.Add(unit ?? "");
		}

		public abstract double Convert(double val, int unitFrom, int unitTo);

		public string CurrentSingleUnit { get { return units.Count > 0 ? units[0] : ""; } }
	}

	/// <summary>The modes of a meter function, each with a label and its units.</summary>
	public abstract class MeterMode
	{
		private readonly List<string> labels = new List<string>();
		private readonly List<MeterUnits> units = new List<MeterUnits>();
		private int currentModeIndex;

		protected abstract void InitMode();

		protected void AddMode(string label, MeterUnits units, bool x)
		{
			labels.Add(label ?? "");
			this.units.Add(units);
		}

		/// <summary>The selected mode; an index that is not one of the added modes is ignored.</summary>
		public int CurrentModeIndex
		{
			get { return currentModeIndex; }
			set { if (value >= 0 && value < labels.Count) currentModeIndex = value; }
		}

		public MeterUnits CurrentUnits { get { return currentModeIndex < units.Count ? units[currentModeIndex] : null; } }
		internal string CurrentLabel { get { return currentModeIndex < labels.Count ? labels[currentModeIndex] : ""; } }
	}

	/// <summary>The functions a meter offers, each with its modes.</summary>
	public class LVMeterFunction
	{
		private readonly List<MeterMode> modes = new List<MeterMode>();

		protected void AddFunction(string letter, int id, MeterMode mode)
		{
			modes.Add(mode);
		}

		public int CurrentFunctionIndex { get; set; }
		internal MeterMode CurrentMode { get { int i = CurrentFunctionIndex; return i >= 0 && i < modes.Count ? modes[i] : null; } }
	}

	public class LVMeterType
	{
		internal readonly string Name;
		internal readonly LVMeterFunction Function;

		public LVMeterType(string name, int x, LVMeterFunction function)
		{
			Name = name;
			Function = function;
		}
	}

	/// <summary>A digital meter: name, description and mode at the top, the value and unit below.</summary>
	public class Meter : UserControl
	{
		public enum Range { Range7 }

		public delegate void MeterSettingChangedHandler(object sender, MeterEventArgs e);
		public event MeterSettingChangedHandler MeterSettingChanged;

		private readonly object sync = new object();
		private double current;
		private int repaintPending;
		private bool active = true;
		private string description = "", meterName = "", precision = "#0.00";

		public Meter()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public bool Active { get { return active; } set { active = value; Repaint(); } }
		public bool Clipping { get; set; }
		public bool IsEditable { get; set; }
		public bool IsMeteringEms { get; set; }
		public Range AnalogRange { get; set; }
		public int AnalogValue { get; set; }
		public string MeterFunction { get; set; }
		public int DigitalValMax { get; set; } = 9999;
		public int DigitalValMin { get; set; } = -9999;
		public DisplayState DisplayState { get; set; }
		public DeviceType DisplayType { get; set; }
		public LVMeterType MeterType { get; set; }
		public string Description { get { return description; } set { description = value ?? ""; Repaint(); } }
		public string MeterName { get { return meterName; } set { meterName = value ?? ""; Repaint(); } }
		public string Precision { get { return precision; } set { precision = value; Repaint(); } }

		/// <summary>The value shown; it may be set from any thread.</summary>
		public double Value
		{
			get { lock (sync) { return current; } }
			set { lock (sync) { current = value; } Repaint(); }
		}

		/// <summary>The mode of the current function of MeterType, or null without a MeterType.</summary>
		public MeterMode Modes
		{
			get { return MeterType == null || MeterType.Function == null ? null : MeterType.Function.CurrentMode; }
		}

		/// <summary>Shows the current MeterType, mode and unit, and raises MeterSettingChanged.</summary>
		public void UpdateMode()
		{
			Repaint();
			if (MeterSettingChanged != null)
				MeterSettingChanged(this, new MeterEventArgs());
		}

		/// <summary>Repaints on the control's thread; calls from other threads are merged.</summary>
		private void Repaint()
		{
			if (!InvokeRequired)
				Invalidate();
			else if (IsHandleCreated && Interlocked.Exchange(ref repaintPending, 1) == 0)
			{
				try
				{
					BeginInvoke((MethodInvoker)delegate { repaintPending = 0; Invalidate(); });
				}
				catch (InvalidOperationException)
				{
					repaintPending = 0;
				}
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			repaintPending = 0;
			base.OnHandleCreated(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			Rectangle area = ClientRectangle;
			MeterMode mode = Modes;
			string unit = mode != null && mode.CurrentUnits != null ? mode.CurrentUnits.CurrentSingleUnit : "";
			using (Font bold = new Font(Font, FontStyle.Bold))
			using (Brush brush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				float nameWidth = g.MeasureString(meterName, bold).Width + 4;
				g.DrawString(meterName, bold, brush, 2, 2);
				g.DrawString(description, Font, brush, new RectangleF(2 + nameWidth, 2, area.Width - 4 - nameWidth, Font.Height), format);
				g.DrawString(mode != null ? mode.CurrentLabel : "", Font, brush, new RectangleF(2, 3 + Font.Height, area.Width - 4, Font.Height), format);

				Rectangle display = Rectangle.FromLTRB(3, 6 + 2 * Font.Height, area.Width - 3, area.Height - 3);
				if (display.Width < 4 || display.Height < 4)
					return;
				using (Brush back = new SolidBrush(Color.FromArgb(15, 25, 15)))
					g.FillRectangle(back, display);
				double v = Value;
				string text = double.IsNaN(v) ? "---" : Math.Max(DigitalValMin, Math.Min(DigitalValMax, v)).ToString(precision);
				text += unit.Length > 0 ? " " + unit : "";
				float size = display.Height * 0.55f;
				using (Font probe = new Font("Arial", size, FontStyle.Bold, GraphicsUnit.Pixel))
					size = Math.Max(6f, Math.Min(size, size * (display.Width - 10) / g.MeasureString(text, probe).Width));
				using (Font digits = new Font("Arial", size, FontStyle.Bold, GraphicsUnit.Pixel))
				using (Brush lit = new SolidBrush(active ? Color.FromArgb(90, 255, 90) : Color.Gray))
				{
					format.Alignment = format.LineAlignment = StringAlignment.Center;
					g.DrawString(text, digits, lit, display, format);
				}
			}
		}
	}
}
