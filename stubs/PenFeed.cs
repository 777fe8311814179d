// Stand-in pen, shared by the stand-ins in stubs/ for the pad control and the add-on service: no pad
// can be had here, so the samples come from the text file that EPAD_PEN_FILE names, one "x y pressure"
// line a sample in device units (pressure 0 is the pen lifted), played in order on a Windows Forms timer.
using System;
using System.IO;
using System.Windows.Forms;

namespace PadStandIns
{
    internal sealed class PenFeed
    {
        private readonly Timer timer = new Timer();
        private readonly Action<int, int, int> sample;
        private string[] lines = new string[0];
        private int next;

        public PenFeed(Action<int, int, int> sample)
        {
            this.sample = sample;
            timer.Interval = 10;
            timer.Tick += Tick;
        }

        public void Start()
        {
            string path = Environment.GetEnvironmentVariable("EPAD_PEN_FILE");
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            lines = File.ReadAllLines(path);
            next = 0;
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private void Tick(object sender, EventArgs e)
        {
            while (next < lines.Length)
            {
                string[] f = lines[next++].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 3)
                {
                    sample(int.Parse(f[0]), int.Parse(f[1]), int.Parse(f[2]));
                    return;
                }
            }
            timer.Stop();
        }
    }
}
