/*
 * Draws a rectangle over its whole area in its BackColor, either blended with Alpha or solid.
 * Because the control is marked opaque, whatever the parent painted beneath it shows through the
 * translucent fill. Changing TransparentBG or Alpha asks the parent to repaint the region under
 * the control, so the new fill is drawn over fresh content. Assigning Image places a centred
 * PictureBox child, which is typically used as a loading indicator. CreateParams adds an extended
 * window style when the window is created.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Calrebex.Controls
{
    [ToolboxBitmap(typeof(OpaqueLayer))]
    public class OpaqueLayer : Control
    {
        /// <summary>
        /// When true, OnPaint uses BackColor with _alpha as its alpha channel; when false it paints
        /// BackColor as given.
        /// </summary>
        private bool _transparentBG = true;

        [Category("OpaqueLayer")]
        [Description("是否使用透明,默认为True")]
        public bool TransparentBG
        {
            set
            {
                _transparentBG = value;
                // Invalidates the parent's area under this control, children included, so the
                // content behind is redrawn before the fill is laid over it again.
                if (Parent != null) Parent.Invalidate(Bounds, true);
            }
            get
            {
                return _transparentBG;
            }
        }

        /// <summary>
        /// Passed to Color.FromArgb, which accepts only 0–255; the setter stores any int, so an
        /// out-of-range value only fails at the next paint.
        /// </summary>
        private int _alpha = 125;

        [Category("OpaqueLayer")]
        [Description("设置透明度")]
        public int Alpha
        {
            set
            {
                _alpha = value;
                if (Parent != null) Parent.Invalidate(Bounds, true);
            }
            get
            {
                return _alpha;
            }
        }

        private Bitmap _image = null;
        [Category("OpaqueLayer")]
        [Description("设置透明度")]
        public Bitmap Image
        {
            get { return _image; }
            // Each assignment replaces the PictureBox of the one before; null leaves none.
            set 
            { 
                _image = value;
                // Searches direct children only, by name, so user-added controls with other names
                // are kept.
                foreach (Control old in Controls.Find("pictureBox_Loading", false)) old.Dispose();
                if (value == null) return;

                //动态添加一个pictrueBox
                var pictrue = new PictureBox();
                pictrue.BackColor = System.Drawing.Color.White;
                // Reads back through the getter, which already returns the value just stored.
                pictrue.Image = Image;
                pictrue.Name = "pictureBox_Loading";
                pictrue.Size = new System.Drawing.Size(48, 48);
                pictrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;

                // Centred using the picture's size at this point; AutoSize may already have
                // resized it to the image.
                Point point = new Point((Width - pictrue.Width) / 2, (Height - pictrue.Height) / 2);
                // Example: a 200×100 layer with a 48×48 picture gives a location of (76, 26).
                pictrue.Location = point;
                // With no anchors the picture keeps its position relative to the centre as the
                // layer is resized.
                pictrue.Anchor = System.Windows.Forms.AnchorStyles.None;


                this.Controls.Add(pictrue);
            }
        }

        private System.ComponentModel.Container components = new System.ComponentModel.Container();
        public OpaqueLayer()
        {
            // With Opaque set the control paints no background of its own, so OnPaint's fill is
            // the only layer drawn over the parent's pixels.
            SetStyle(ControlStyles.Opaque, true);
            CreateControl();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            float w, h; Pen drawPen; SolidBrush drawBrush;
            if (_transparentBG)
            {
                // Example: Alpha 125 with a white BackColor gives ARGB (125, 255, 255, 255).
                Color color = Color.FromArgb(_alpha, this.BackColor);
                drawPen = new Pen(color, 0); drawBrush = new SolidBrush(color);
            }
            else
            {
                drawPen = new Pen(BackColor, 0); drawBrush = new SolidBrush(BackColor);
            }
            base.OnPaint(e);
            w = this.Size.Width; h = this.Size.Height;
            e.Graphics.DrawRectangle(drawPen, 0, 0, w, h);
            e.Graphics.FillRectangle(drawBrush, 0, 0, w, h);
            drawPen.Dispose(); drawBrush.Dispose();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x20;
                return cp;
            }
        }
    }
}
