// Stand-in for the docking windows of Qios.DevSuite.Components, a commercial control suite that
// no registry serves. A QDockBar at one edge of the form holds its docked windows side by side
// and a strip with a tab for each slid window; clicking a tab docks that window again.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components
{
    public enum QDockPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public enum QDockOrientation
    {
        Horizontal
    }

    public class QDockControl : Panel
    {
        public enum QWindowDockStyle
        {
            Attached,
            Slid
        }
    }

    public class QDockingWindow : QDockControl
    {
        private const int CaptionHeight = 18;

        public Form Owner;
        internal QDockBar bar;
        internal bool slid;

        public QDockingWindow()
        {
            this.Padding = new Padding(0, CaptionHeight, 0, 0);
            this.Size = new Size(200, 150);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The side of the form that the window's bar is on.
        /// </summary>
        public QDockPosition DockPosition
        {
            get
            {
                DockStyle dock = this.bar != null ? this.bar.Dock : DockStyle.Left;
                if (dock == DockStyle.Right)
                {
                    return QDockPosition.Right;
                }
                if (dock == DockStyle.Top)
                {
                    return QDockPosition.Top;
                }
                if (dock == DockStyle.Bottom)
                {
                    return QDockPosition.Bottom;
                }
                return QDockPosition.Left;
            }
        }

        public QWindowDockStyle WindowDockStyle
        {
            get { return (this.bar != null && !this.slid) ? QWindowDockStyle.Attached : QWindowDockStyle.Slid; }
        }

        public void DockWindow(QDockBar dockBar)
        {
            if (this.bar != null)
            {
                this.bar.RemoveWindow(this);
            }
            this.bar = dockBar;
            this.slid = false;
            dockBar.AddWindow(this);
        }

        public void DockWindow(QDockBar dockBar, bool activate, bool show)
        {
            this.DockWindow(dockBar);
        }

        public void DockWindow(QDockingWindow other, QDockOrientation orientation, bool activate)
        {
            this.DockWindow(other.bar);
        }

        public void SlideWindow(bool slide, bool animate)
        {
            if (this.bar != null && this.slid != slide)
            {
                this.slid = slide;
                this.bar.SlideWindow(this, slide);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.bar != null)
            {
                this.bar.UpdateSize();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, this.Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, caption);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, caption, SystemColors.ActiveCaptionText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }

    public class QDockBar : Panel
    {
        public Guid PersistGuid;
        private FlowLayoutPanel tabs;
        private int stripSize = -1;
        private bool updating;

        private bool IsSide
        {
            get { return this.Dock == DockStyle.Left || this.Dock == DockStyle.Right; }
        }

        internal void AddWindow(QDockingWindow window)
        {
            if (this.tabs == null)
            {
                this.stripSize = this.IsSide ? this.Width : this.Height;
                this.tabs = new FlowLayoutPanel();
                this.tabs.FlowDirection = this.IsSide ? FlowDirection.TopDown : FlowDirection.LeftToRight;
                this.tabs.Dock = this.Dock;
                this.tabs.Size = new Size(this.stripSize, this.stripSize);
                this.tabs.Visible = false;
                this.Controls.Add(this.tabs);
            }
            window.Dock = this.Dock;
            window.Visible = true;
            this.Controls.Add(window);
            // The newest window sits innermost, next to the middle of the form.
            window.BringToFront();
            this.UpdateSize();
        }

        internal void RemoveWindow(QDockingWindow window)
        {
            this.RemoveTab(window);
            this.Controls.Remove(window);
            this.UpdateSize();
        }

        internal void SlideWindow(QDockingWindow window, bool slide)
        {
            window.Visible = !slide;
            if (slide)
            {
                Button tab = new Button();
                tab.Text = window.Text;
                tab.Tag = window;
                tab.Margin = new Padding(1);
                if (this.IsSide)
                {
                    tab.Size = new Size(this.stripSize - 2, 90);
                }
                else
                {
                    tab.Size = new Size(120, this.stripSize - 2);
                }
                tab.Click += new EventHandler(this.Tab_Click);
                this.tabs.Controls.Add(tab);
            }
            else
            {
                this.RemoveTab(window);
            }
            this.UpdateSize();
        }

        private void RemoveTab(QDockingWindow window)
        {
            if (this.tabs == null)
            {
                return;
            }
            foreach (Control tab in this.tabs.Controls)
            {
                if (tab.Tag == window)
                {
                    this.tabs.Controls.Remove(tab);
                    break;
                }
            }
        }

        private void Tab_Click(object sender, EventArgs e)
        {
            QDockingWindow window = (QDockingWindow)((Control)sender).Tag;
            window.SlideWindow(false, false);
        }

        /// <summary>
        /// The bar takes the room of its docked windows plus the tab strip while any window is
        /// slid; with neither it keeps its designer size.
        /// </summary>
        internal void UpdateSize()
        {
            if (this.updating || this.tabs == null)
            {
                return;
            }
            this.updating = true;
            bool hasTabs = this.tabs.Controls.Count != 0;
            this.tabs.Visible = hasTabs;
            int size = hasTabs ? this.stripSize : 0;
            bool docked = false;
            foreach (Control control in this.Controls)
            {
                QDockingWindow window = control as QDockingWindow;
                if (window != null && !window.slid)
                {
                    size += this.IsSide ? window.Width : window.Height;
                    docked = true;
                }
            }
            if (!docked && !hasTabs)
            {
                size = this.stripSize;
            }
            if (this.IsSide)
            {
                this.Width = size;
            }
            else
            {
                this.Height = size;
            }
            this.updating = false;
        }
    }
}
