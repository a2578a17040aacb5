/*
 * Progress bar that draws itself: UserPaint sends painting to OnPaint, which draws the themed
 * empty bar when visual styles allow it, then fills a dark gray strip sized by Value/Maximum.
 */
using System.Drawing;
using System.Windows.Forms;

namespace elriLix
{
    class NewProgressBar : ProgressBar
    {
        public NewProgressBar()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = ClientRectangle;

            // Width 200, Value 50 and Maximum 100 give 100 - 4 = 96 px, drawn inset 2 px from the
            // left and top.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, ClientRectangle);
            rec.Height = rec.Height - 4;
            e.Graphics.FillRectangle(Brushes.DarkGray, 2, 2, rec.Width, rec.Height);

        }
    }
}
