/*
 * Builds a flow panel of link labels for a separator-delimited path. Rebuild recreates every child
 * control whenever Path, HomeLabel, Delim, PathSeparator or Spacer changes, and each link's Tag
 * holds the path it stands for. Clicks pass through Link_LinkClicked to the PathClicked event.
 * Color and band settings only repaint: OnPaintBackground draws a horizontal gradient strip inside
 * the top padding that UpdateBand reserves.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BraviVel
{
    /// <summary>
    /// Shows HomeLabel and one link per part of Path, joined by Delim. Clicking a link raises
    /// PathClicked with the path up to that part, "/" for home.
    /// </summary>
    public class BreadCrumb : FlowLayoutPanel
    {
        public delegate void PathClickedHandler(string path);

        /// <summary>
        /// Null while no handler is attached, which Link_LinkClicked checks before raising it.
        /// </summary>
        public event PathClickedHandler PathClicked;

        private string path;
        private string homeLabel = "Home";
        private string delim = ">";
        private char pathSeparator = '/';
        private Color color1 = SystemColors.Control;
        private Color color2 = SystemColors.Control;
        private bool headerBand;
        /// <summary>
        /// Height in pixels of the gradient strip, and also the top padding when HeaderBand is on.
        /// </summary>
        private int headerBandSize;
        /// <summary>
        /// Margin on all four sides of every link and delimiter label.
        /// </summary>
        private int spacer;
        private bool showImages;

        public BreadCrumb()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.Rebuild();
        }

        public string Path
        {
            get { return this.path; }
            set { this.path = value; this.Rebuild(); }
        }

        public string HomeLabel
        {
            get { return this.homeLabel; }
            set { this.homeLabel = value; this.Rebuild(); }
        }

        public string Delim
        {
            get { return this.delim; }
            set { this.delim = value; this.Rebuild(); }
        }

        public char PathSeparator
        {
            get { return this.pathSeparator; }
            set { this.pathSeparator = value; this.Rebuild(); }
        }

        public int Spacer
        {
            get { return this.spacer; }
            set { this.spacer = value; this.Rebuild(); }
        }

        /// <summary>
        /// Passes straight through to WrapContents, so it needs no Rebuild.
        /// </summary>
        public bool Wrap
        {
            get { return this.WrapContents; }
            set { this.WrapContents = value; }
        }

        public Color Color1
        {
            get { return this.color1; }
            set { this.color1 = value; this.Invalidate(); }
        }

        public Color Color2
        {
            get { return this.color2; }
            set { this.color2 = value; this.Invalidate(); }
        }

        public bool HeaderBand
        {
            get { return this.headerBand; }
            set { this.headerBand = value; this.UpdateBand(); }
        }

        public int HeaderBandSize
        {
            get { return this.headerBandSize; }
            set { this.headerBandSize = value; this.UpdateBand(); }
        }

        /// <summary>
        /// No images are drawn.
        /// </summary>
        public bool ShowImages
        {
            get { return this.showImages; }
            set { this.showImages = value; }
        }

        private void UpdateBand()
        {
            // The top padding pushes the links below the band, so they are not drawn over it.
            this.Padding = new Padding(0, this.headerBand ? this.headerBandSize : 0, 0, 0);
            this.Invalidate();
        }

        private void Rebuild()
        {
            this.SuspendLayout();
            this.Controls.Clear();
            // The home link always comes first and is tagged with the separator alone, for example
            // "/".
            this.AddLink(this.homeLabel, this.pathSeparator.ToString());
            if (this.path != null)
            {
                string current = "";
                // Empty parts from leading, trailing or doubled separators are skipped, so
                // "/a//b/" gives links a and b, tagged "/a" and "/a/b".
                foreach (string part in this.path.Split(this.pathSeparator))
                {
                    if (part.Length == 0)
                    {
                        continue;
                    }
                    // Each part gets a leading separator whatever Path started with, so "a/b" also
                    // yields "/a" and "/a/b".
                    current += this.pathSeparator + part;

                    Label delimLabel = new Label();
                    delimLabel.AutoSize = true;
                    delimLabel.Text = this.delim;
                    delimLabel.Margin = new Padding(this.spacer);
                    this.Controls.Add(delimLabel);
                    this.AddLink(part, current);
                }
            }
            this.ResumeLayout();
        }

        private void AddLink(string text, string linkPath)
        {
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            link.Text = text;
            link.Tag = linkPath;
            link.Margin = new Padding(this.spacer);
            link.LinkClicked += new LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(link);
        }

        private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.PathClicked != null)
            {
                // AddLink stored the link's path in Tag, so clicking link b of "/a/b" passes
                // "/a/b".
                this.PathClicked((string)((Control)sender).Tag);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // A gradient brush over a zero-width or zero-height rectangle throws, which these
            // checks rule out.
            if (this.headerBand && this.headerBandSize > 0 && this.Width > 0)
            {
                Rectangle band = new Rectangle(0, 0, this.Width, this.headerBandSize);
                using (LinearGradientBrush brush = new LinearGradientBrush(band, this.color1, this.color2, LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, band);
                }
            }
        }
    }
}
