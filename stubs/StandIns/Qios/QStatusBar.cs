// Stand-in for the status bar of Qios.DevSuite.Components, a commercial control suite that no
// registry serves. Panels are laid out left to right and drawn by the bar itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components
{
    public class QPadding
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public QPadding(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }

    public class QPanelAppearance
    {
        public int GradientAngle;
        public int GradientBlendPosition;
        public bool ShowBorderBottom;
        public bool ShowBorderRight;
        public bool ShowBorderTop;
    }

    public class QStatusBarPanel
    {
        public StatusBarPanelAutoSize AutoSize = StatusBarPanelAutoSize.None;
        public StringAlignment Alignment = StringAlignment.Near;
        public Icon Icon;
        public int MinWidth = 10;
        public int Width = 100;
        public QPadding Padding = new QPadding(1, 1, 1, 1);
        internal QStatusBar bar;
        private bool visible = true;
        internal Rectangle bounds;
        private string text = "";

        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                if (this.bar != null)
                {
                    this.bar.PerformLayout();
                }
            }
        }

        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;
                if (this.bar != null)
                {
                    this.bar.PerformLayout();
                    this.bar.Invalidate();
                }
            }
        }
    }

    public class QStatusBarPanelControlContainer : QStatusBarPanel
    {
        private Control control;

        public Control Control
        {
            get { return this.control; }
            set
            {
                this.control = value;
                if (this.bar != null)
                {
                    this.bar.Controls.Add(value);
                    this.bar.PerformLayout();
                }
            }
        }
    }

    public class QStatusBarPanelCollection : List<QStatusBarPanel>
    {
        private QStatusBar bar;

        internal QStatusBarPanelCollection(QStatusBar bar)
        {
            this.bar = bar;
        }

        public new void AddRange(IEnumerable<QStatusBarPanel> panels)
        {
            foreach (QStatusBarPanel panel in panels)
            {
                panel.bar = this.bar;
                this.Add(panel);
            }
        }
    }

    public class QStatusBar : Control
    {
        public QPanelAppearance PanelAppearance = new QPanelAppearance();
        public int PanelMarginLeft;
        public int PanelMarginRight;
        public int TextVerticalMargin;
        public QStatusBarPanelCollection Panels;

        public QStatusBar()
        {
            this.Panels = new QStatusBarPanelCollection(this);
            this.Dock = DockStyle.Bottom;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Contents fits the icon and text, None keeps Width, Spring shares the free width; each
        /// panel keeps at least its MinWidth.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int[] widths = new int[this.Panels.Count];
            int used = 0;
            int springs = 0;
            for (int i = 0; i < this.Panels.Count; i++)
            {
                QStatusBarPanel panel = this.Panels[i];
                if (!panel.Visible)
                {
                    continue;
                }
                int width = panel.Width;
                if (panel.AutoSize == StatusBarPanelAutoSize.Contents)
                {
                    width = TextRenderer.MeasureText(panel.Text, this.Font).Width + panel.Padding.Left + panel.Padding.Right + 6;
                    if (panel.Icon != null)
                    {
                        width += 18;
                    }
                }
                else if (panel.AutoSize == StatusBarPanelAutoSize.Spring)
                {
                    width = 0;
                    springs++;
                }
                widths[i] = Math.Max(width, panel.MinWidth);
                used += widths[i] + this.PanelMarginLeft + this.PanelMarginRight;
            }

            int free = Math.Max(0, this.ClientSize.Width - used);
            int x = 0;
            for (int i = 0; i < this.Panels.Count; i++)
            {
                QStatusBarPanel panel = this.Panels[i];
                if (!panel.Visible)
                {
                    panel.bounds = Rectangle.Empty;
                    continue;
                }
                if (panel.AutoSize == StatusBarPanelAutoSize.Spring)
                {
                    widths[i] += free / springs;
                }
                x += this.PanelMarginLeft;
                panel.bounds = new Rectangle(x, 1, widths[i], this.ClientSize.Height - 2);
                x += widths[i] + this.PanelMarginRight;

                QStatusBarPanelControlContainer container = panel as QStatusBarPanelControlContainer;
                if (container != null && container.Control != null)
                {
                    container.Control.Bounds = Rectangle.Inflate(panel.bounds, -2, -2);
                }
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (QStatusBarPanel panel in this.Panels)
            {
                if (!panel.Visible)
                {
                    continue;
                }
                Rectangle r = panel.bounds;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                int left = r.X + panel.Padding.Left;
                if (panel.Icon != null)
                {
                    e.Graphics.DrawIcon(panel.Icon, new Rectangle(left, r.Y + (r.Height - 16) / 2, 16, 16));
                    left += 18;
                }
                using (StringFormat format = new StringFormat())
                {
                    format.Alignment = panel.Alignment;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    RectangleF textBounds = new RectangleF(left, r.Y, r.Right - panel.Padding.Right - left, r.Height);
                    e.Graphics.DrawString(panel.Text, this.Font, SystemBrushes.ControlText, textBounds, format);
                }
            }
        }
    }
}
