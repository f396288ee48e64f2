// Stand-in for the menu, tool bar and panel controls of Qios.DevSuite.Components, a commercial
// control suite that no registry serves. Built on Windows Forms menu and tool strips; only the
// members the program calls. Designer-only settings are stored and have no effect.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components
{
    public delegate void QMenuEventHandler(object sender, QMenuEventArgs e);

    public class QMenuEventArgs : EventArgs
    {
        private QMenuItem menuItem;

        public QMenuEventArgs(QMenuItem menuItem)
        {
            this.menuItem = menuItem;
        }

        public QMenuItem MenuItem
        {
            get { return this.menuItem; }
        }
    }

    public class QColorScheme
    {
        private static QColorScheme global = new QColorScheme();

        public string CurrentTheme;

        public static QColorScheme Global
        {
            get { return global; }
        }
    }

    public class QMenuConfiguration
    {
        public bool ActiveMdiChildIconVisible;
        public bool CanCustomize;
        public bool MdiCloseButtonVisible;
        public bool MdiMinimizeButtonVisible;
        public bool MdiRestoreButtonVisible;
    }

    public class QPanel : Panel
    {
    }

    public class QMenuItem : Component
    {
        public string Title;
        public string ToolTip;
        public bool IsSeparator;
        public Icon Icon;
        public List<QMenuItem> MenuItems = new List<QMenuItem>();

        public QMenuItem(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Builds the strip item once the designer has set the properties; a leaf raises click.
        /// </summary>
        internal ToolStripItem CreateItem(bool button, EventHandler click)
        {
            if (this.IsSeparator)
            {
                return new ToolStripSeparator();
            }

            ToolStripItem item;
            if (button)
            {
                item = new ToolStripButton(this.Title);
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            else
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(this.Title);
                foreach (QMenuItem child in this.MenuItems)
                {
                    menuItem.DropDownItems.Add(child.CreateItem(false, click));
                }
                item = menuItem;
            }

            if (this.Icon != null)
            {
                item.Image = this.Icon.ToBitmap();
            }
            item.ToolTipText = this.ToolTip;
            item.Tag = this;
            if (this.MenuItems.Count == 0)
            {
                item.Click += click;
            }
            return item;
        }
    }

    public class QToolItem : QMenuItem
    {
        public QToolItem(IContainer container) : base(container)
        {
        }
    }

    public class QMainMenu : MenuStrip, ISupportInitialize
    {
        public QMenuConfiguration Configuration = new QMenuConfiguration();
        public List<QMenuItem> MenuItems = new List<QMenuItem>();
        public Guid PersistGuid;

        public event QMenuEventHandler MenuItemActivated;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (QMenuItem item in this.MenuItems)
            {
                this.Items.Add(item.CreateItem(false, new EventHandler(this.Item_Click)));
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            if (this.MenuItemActivated != null)
            {
                this.MenuItemActivated(this, new QMenuEventArgs((QMenuItem)((ToolStripItem)sender).Tag));
            }
        }
    }

    public class QToolBar : ToolStrip
    {
        public QMenuConfiguration Configuration = new QMenuConfiguration();
        public List<QMenuItem> ToolItems = new List<QMenuItem>();
        public Guid PersistGuid;
        public int RequestedPosition;
        public int RowIndex;
        private int toolBarIndex;

        public event QMenuEventHandler MenuItemActivated;

        public int ToolBarIndex
        {
            get { return this.toolBarIndex; }
            set { this.toolBarIndex = value; }
        }

        public QToolBar()
        {
            this.Dock = DockStyle.None;
            this.GripStyle = ToolStripGripStyle.Hidden;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (QMenuItem item in this.ToolItems)
            {
                this.Items.Add(item.CreateItem(true, new EventHandler(this.Item_Click)));
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            if (this.MenuItemActivated != null)
            {
                this.MenuItemActivated(this, new QMenuEventArgs((QMenuItem)((ToolStripItem)sender).Tag));
            }
        }
    }

    /// <summary>
    /// Lays its tool bars out side by side in the order of their ToolBarIndex.
    /// </summary>
    public class QToolBarHost : Panel, ISupportInitialize
    {
        public Guid PersistGuid;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<QToolBar> bars = new List<QToolBar>();
            foreach (Control control in this.Controls)
            {
                QToolBar bar = control as QToolBar;
                if (bar != null)
                {
                    bars.Add(bar);
                }
            }
            bars.Sort(new Comparison<QToolBar>(CompareIndex));

            int x = 2;
            foreach (QToolBar bar in bars)
            {
                bar.Location = new Point(x, 2);
                x += bar.Width + 2;
            }
        }

        private static int CompareIndex(QToolBar a, QToolBar b)
        {
            return a.ToolBarIndex.CompareTo(b.ToolBarIndex);
        }
    }
}
