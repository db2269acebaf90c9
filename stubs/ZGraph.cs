// Stand-in for the ZhengJuyin.UI.ZGraph graph control, which no package registry serves: only
// the members that Sniffer uses. It draws the grid with its numbers, the axis captions and each
// enabled curve from the lists it was handed, and a marker at the highest point of a curve whose
// measurement is enabled.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZhengJuyin.UI
{
    public class ZGraph : UserControl
    {
        public enum DrawStyle { dsLine, dsDot }

        private class Curve
        {
            public List<float> x, y;
            public Color color;
            public int width;
            public LineJoin join;
            public LineCap cap;
            public DrawStyle style;
            public bool enabled = true;
            public bool mesr = false;
        }

        // Curve numbers are the order of loading: 0 the first loaded, then each added one.
        private readonly List<Curve> curves = new List<Curve>();

        public float m_fXBeginSYS { get; set; }
        public float m_fXEndSYS { get; set; }
        public float m_fYBeginSYS { get; set; }
        public float m_fYEndSYS { get; set; }
        public string m_SySnameX { get; set; }
        public string m_SySnameY { get; set; }
        public string m_SyStitle { get; set; }
        public Color m_backColorH { get; set; }
        public Color m_backColorL { get; set; }
        public Color m_GraphBackColor { get; set; }
        public Color m_coordinateLineColor { get; set; }
        public Color m_coordinateStringColor { get; set; }
        public Color m_coordinateStringTitleColor { get; set; }
        public Color m_iLineShowColor { get; set; }
        public int m_iLineShowColorAlpha { get; set; }
        public Color m_titleColor { get; set; }
        public Color m_titleBorderColor { get; set; }
        public float m_titlePosition { get; set; }
        public int m_titleSize { get; set; }
        // Colours of the original control's zoom and control buttons, which Sniffer does not use.
        public Color m_BigXYBackColor { get; set; }
        public Color m_BigXYButtonBackColor { get; set; }
        public Color m_BigXYButtonForeColor { get; set; }
        public Color m_ControlButtonBackColor { get; set; }
        public Color m_ControlButtonForeColorH { get; set; }
        public Color m_ControlButtonForeColorL { get; set; }
        public Color m_ControlItemBackColor { get; set; }
        public Color m_DirectionBackColor { get; set; }
        public Color m_DirectionForeColor { get; set; }

        public ZGraph()
        {
            DoubleBuffered = true;
        }

        // The axes are taken from m_fX/m_fY Begin/End at each drawing.
        public void f_reXY()
        {
            Invalidate();
        }

        public void f_LoadOnePix(ref List<float> x, ref List<float> y, Color color, int width)
        {
            lock (curves)
            {
                curves.Clear();
            }
            f_AddPix(ref x, ref y, color, width);
        }

        public void f_AddPix(ref List<float> x, ref List<float> y, Color color, int width)
        {
            f_AddPix(ref x, ref y, color, width, LineJoin.Round, LineCap.Flat, DrawStyle.dsLine);
        }

        public void f_AddPix(ref List<float> x, ref List<float> y, Color color, int width, LineJoin join, LineCap cap, DrawStyle style)
        {
            Curve curve = new Curve();
            curve.x = x;
            curve.y = y;
            curve.color = color;
            curve.width = width;
            curve.join = join;
            curve.cap = cap;
            curve.style = style;
            lock (curves)
            {
                curves.Add(curve);
            }
        }

        public void f_SetEnable(int index, bool enable)
        {
            lock (curves)
            {
                if (index < curves.Count)
                {
                    curves[index].enabled = enable;
                }
            }
        }

        public void f_SetMesrEnable(int index, bool enable)
        {
            lock (curves)
            {
                if (index < curves.Count)
                {
                    curves[index].mesr = enable;
                }
            }
        }

        public void f_Refresh()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = new Rectangle(55, 25, Math.Max(1, ClientSize.Width - 70), Math.Max(1, ClientSize.Height - 65));
            using (Brush back = new LinearGradientBrush(ClientRectangle.Size.IsEmpty ? new Rectangle(0, 0, 1, 1) : ClientRectangle, m_backColorH, m_backColorL, LinearGradientMode.Vertical))
            {
                g.FillRectangle(back, ClientRectangle);
            }
            using (Brush graph = new SolidBrush(m_GraphBackColor))
            {
                g.FillRectangle(graph, area);
            }
            float xb = m_fXBeginSYS, xe = m_fXEndSYS, yb = m_fYBeginSYS, ye = m_fYEndSYS;
            if (xe <= xb || ye <= yb)
            {
                return;
            }

            using (Pen grid = new Pen(Color.FromArgb(m_iLineShowColorAlpha, m_iLineShowColor)))
            using (Brush numbers = new SolidBrush(m_coordinateStringColor))
            using (Brush captions = new SolidBrush(m_coordinateStringTitleColor))
            {
                for (int n = 0; n <= 10; n++)
                {
                    float px = area.Left + area.Width * n / 10f;
                    g.DrawLine(grid, px, area.Top, px, area.Bottom);
                    string text = (xb + (xe - xb) * n / 10).ToString("0.###");
                    SizeF size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, numbers, px - size.Width / 2, area.Bottom + 2);
                }
                for (int n = 0; n <= 8; n++)
                {
                    float py = area.Top + area.Height * n / 8f;
                    g.DrawLine(grid, area.Left, py, area.Right, py);
                    string text = (ye - (ye - yb) * n / 8).ToString("0.#");
                    SizeF size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, numbers, area.Left - size.Width - 2, py - size.Height / 2);
                }
                SizeF name = g.MeasureString(m_SySnameX, Font);
                g.DrawString(m_SySnameX, Font, captions, area.Left + (area.Width - name.Width) / 2, area.Bottom + 18);
                g.DrawString(m_SySnameY, Font, captions, 2, 4);
            }
            using (Pen border = new Pen(m_coordinateLineColor))
            {
                g.DrawRectangle(border, area);
            }
            if (!string.IsNullOrEmpty(m_SyStitle))
            {
                using (Font font = new Font(Font.FontFamily, m_titleSize))
                using (Brush title = new SolidBrush(m_titleColor))
                {
                    g.DrawString(m_SyStitle, font, title, ClientSize.Width * m_titlePosition, 4);
                }
            }

            Curve[] shown;
            lock (curves)
            {
                shown = curves.ToArray();
            }
            g.SetClip(area);
            foreach (Curve curve in shown)
            {
                if (!curve.enabled)
                {
                    continue;
                }
                float[] x = curve.x.ToArray(), y = curve.y.ToArray();
                int count = Math.Min(x.Length, y.Length);
                PointF[] points = new PointF[count];
                for (int n = 0; n < count; n++)
                {
                    points[n] = new PointF(area.Left + area.Width * (x[n] - xb) / (xe - xb),
                                           area.Top + area.Height * (ye - y[n]) / (ye - yb));
                }
                using (Pen pen = new Pen(curve.color, curve.width))
                using (Brush dot = new SolidBrush(curve.color))
                {
                    pen.LineJoin = curve.join;
                    pen.StartCap = curve.cap;
                    pen.EndCap = curve.cap;
                    if (curve.style == DrawStyle.dsDot)
                    {
                        foreach (PointF p in points)
                        {
                            g.FillRectangle(dot, p.X - curve.width / 2f, p.Y - curve.width / 2f, curve.width, curve.width);
                        }
                    }
                    else if (count > 1)
                    {
                        g.DrawLines(pen, points);
                    }
                }
                if (curve.mesr && count > 0)
                {
                    int top = 0;
                    for (int n = 1; n < count; n++)
                    {
                        if (y[n] > y[top])
                        {
                            top = n;
                        }
                    }
                    PointF p = points[top];
                    string text = x[top].ToString("0.000") + " MHz, " + y[top].ToString("0.0") + " dBm";
                    SizeF size = g.MeasureString(text, Font);
                    float left = Math.Min(p.X + 8, area.Right - size.Width);
                    g.FillPolygon(Brushes.White, new PointF[] { p, new PointF(p.X - 5, p.Y - 9), new PointF(p.X + 5, p.Y - 9) });
                    g.DrawString(text, Font, Brushes.White, left, Math.Max(area.Top, p.Y - 12 - size.Height));
                }
            }
        }
    }
}
