using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Search_Control
{
    /// <summary>
    /// Saves a PNG of the screen in the working folder when started and once a minute after,
    /// until Stop.
    /// </summary>
    public class ScreenShort
    {
        private System.Timers.Timer timer1;

        public void Start()
        {
            Capture();
            timer1 = new System.Timers.Timer(60000);
            timer1.Elapsed += (source, e) => Capture();
            timer1.Enabled = true;
        }

        public void Stop()
        {
            timer1.Stop();
        }

        private void Capture()
        {
            try
            {
                Rectangle r = Screen.PrimaryScreen.Bounds;
                using (Bitmap bmp = new Bitmap(r.Width, r.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                    }
                    bmp.Save(Path.Combine(Directory.GetCurrentDirectory(), "Screen_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png"), ImageFormat.Png);
                }
            }
            catch (Exception ex)
            { }
        }
    }
}
