/*
 * A WinForms button that paints its own rounded face and centered text, swapping fill and text
 * colors as the mouse enters or leaves. The mouse handlers set a private fill color, and OnPaint
 * passes it to the static helper, which builds the rounded shape from four corner circles, top and
 * bottom strips and a vertical gradient body.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BuildPaper_PA1
{
  public class BasiceButton : Button
    {
        //设置按钮为画图状态，并带有双个buffer避免闪烁
        private Color BoColor = Color.WhiteSmoke;

        /// <summary>
        /// Fill used while the mouse is over the button.
        /// </summary>
        public Color OnColor = Color.DodgerBlue;
        /// <summary>
        /// Fill after the mouse leaves or after RePaint; the fill before either of those is
        /// WhiteSmoke, whatever this holds.
        /// </summary>
        public Color OutColor = Color.WhiteSmoke;
      
        public BasiceButton()
        {
            // UserPaint hands all drawing to OnPaint, and ResizeRedraw repaints on resize.
            // SupportsTransparentBackColor is needed because setting BackColor to Transparent
            // below throws without it.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,true);
            MouseEnter += BasiceButton_MouseEnter;
            MouseLeave += BasiceButton_MouseLeave;

            BoColor = Color.WhiteSmoke;
            BackColor = Color.Transparent;

        }

        void BasiceButton_MouseLeave(object sender, EventArgs e)
        {
            BoColor = OutColor;
            ForeColor = Color.Black;
        }

        void BasiceButton_MouseEnter(object sender, EventArgs e)
        {
            BoColor = OnColor;
            ForeColor = Color.White;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Size = new System.Drawing.Size(100, 50);
            this.ResumeLayout(false);
            this.TextAlign = ContentAlignment.MiddleCenter;
           }

        public void RePaint()
        {
            // Resets to the non-hover colors; the handler ignores its arguments, so nulls are
            // accepted.
            BasiceButton_MouseLeave(null,null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            base.OnPaintBackground(e);
            Graphics g = e.Graphics;            
            // A radius of 5 gives 10x10 corner circles.
            DarwControl1.FillRoundTitle(g, BoColor, new Rectangle(0, 0, this.Width, this.Height), 5);
            Brush bs = new SolidBrush(this.ForeColor);
            StringFormat f = new StringFormat();
            // Text is centered on both axes within the whole client area.
            f.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            f.Alignment = StringAlignment.Center;
            f.LineAlignment = StringAlignment.Center;
            g.DrawString(this.Text, this.Font, bs, new Rectangle(0, 0, Width, Height), f);


        }
    }

    public class DarwControl1
    {
        /// <summary>
        /// round is the corner radius. A ctl of 0 gives a flat fill; any other value fades the
        /// bottom half toward a fixed gray.
        /// </summary>
        public static void FillRoundTitle(Graphics currentGraphicObject, Color lineColor, Rectangle rect,int round,int ctl=0)
        {
            currentGraphicObject.SmoothingMode = SmoothingMode.HighQuality;
            currentGraphicObject.InterpolationMode = InterpolationMode.HighQualityBicubic;
            currentGraphicObject.CompositingQuality = CompositingQuality.HighQuality;

            Color c1 = lineColor;
       
            Color c2 = ctl==0? lineColor:Color.FromArgb(204,208,213);

            // Gradient body runs between the corners, e.g. Height 50 and round 5 give y 5 to 45.
            RectangleF rect3 = new RectangleF(0,round, rect.Width, rect.Height - round*2);
            
            LinearGradientBrush l = new LinearGradientBrush(rect3, c1, c2, LinearGradientMode.Vertical);
         
           
            Pen p = new Pen(Color.DarkGray, 3);
            SolidBrush s1 = new SolidBrush(c1);
            SolidBrush s2 = new SolidBrush(c2);

            // Each corner circle has diameter round*2. The top circles use c1 and the bottom ones
            // use c2, matching the gradient ends.
            Rectangle rectTopLeft =new Rectangle(0, 0, round*2, round*2);          
            Rectangle rectButtonLeft =new Rectangle(0, rect.Height-round*2, round*2, round*2);
            Rectangle rectTopRight =new Rectangle(rect.Width-round*2, 0, round*2, round*2);
            Rectangle rectButtonRight =new Rectangle(rect.Width - round * 2, rect.Height - round * 2, round * 2, round * 2);


            currentGraphicObject.FillEllipse(s1,rectTopLeft );
            currentGraphicObject.FillEllipse(s2, rectButtonLeft);
            currentGraphicObject.FillEllipse(s1, rectTopRight);
            currentGraphicObject.FillEllipse(s2, rectButtonRight);

            // Strips are round+1 high, so each overlaps the body by one pixel, e.g. Width 100 and
            // round 5 give a top strip at x 5 to 95, y 0 to 6.
            currentGraphicObject.FillRectangle(s1, new Rectangle(round, 0, rect.Width - round*2, round+1));
            currentGraphicObject.FillRectangle(l, new Rectangle(0, round, rect.Width, rect.Height - round * 2));
            currentGraphicObject.FillRectangle(s2, new Rectangle(round, rect.Height-round-1, rect.Width - round * 2, round+1));
          
        } 
    }
}
