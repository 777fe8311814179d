using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenericEPadDemo.Tests
{
    // Drives frmMain as Main creates it, under a display, with the pad stand-ins from stubs/.
    // What the program asks of the pad is read from the stand-ins' lines on standard output.
    public class FormTests : IDisposable
    {
        private static readonly string NL = Environment.NewLine;
        private readonly TextWriter stdout = Console.Out;
        private readonly StringWriter padLog = new StringWriter();
        /// <summary>
        /// GetTempFileName creates an empty file at once; Pen overwrites it and Dispose deletes it.
        /// </summary>
        private readonly string penFile = Path.GetTempFileName();
        private frmMain form;

        public FormTests()
        {
            Console.SetOut(padLog);
            // Cleared so that PenFeed.Start returns without starting its timer unless the test
            // calls Pen, and so an earlier test's file cannot leak in.
            Environment.SetEnvironmentVariable("EPAD_PEN_FILE", null);
        }

        public void Dispose()
        {
            // Close_ClosesTheOpenConnectionAndProvider closes the form itself, hence the
            // IsDisposed check.
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
            Console.SetOut(stdout);
            File.Delete(penFile);
        }

        private void Show()
        {
            form = new frmMain();
            form.Show();
            // Lets queued layout and paint messages run before the test reads the controls.
            Application.DoEvents();
        }

        private void Start(int provider)
        {
            Show();
            // Setting SelectedIndex raises the form's SelectedIndexChanged handling, which
            // ExclusiveOpen_IsHiddenForTheRs232Entry depends on.
            Find<ComboBox>("cmbDeviceList").SelectedIndex = provider;
        }

        private T Find<T>(string name) where T : Control
        {
            // Looks only among the form's direct child controls, by their Name.
            return (T)form.Controls[name];
        }

        private void Click(string button)
        {
            Find<Button>(button).PerformClick();
            Application.DoEvents();
        }

        private void Pen(string samples)
        {
            File.WriteAllText(penFile, samples);
            // PenFeed reads the file when the device opens, so this must come before Open or the
            // second cmdOpenDevice click.
            Environment.SetEnvironmentVariable("EPAD_PEN_FILE", penFile);
        }

        private void Open(int provider, int device)
        {
            Start(provider);
            // The same button steps along: the first click opens the provider and lists its
            // devices, the second opens the chosen device.
            Click("cmdOpenDevice");
            Find<ComboBox>("cmbDeviceNum").SelectedIndex = device;
            Click("cmdOpenDevice");
        }

        private Bitmap OffscreenCopy()
        {
            // Reads frmMain's private off-screen bitmap by reflection, to see what was drawn apart
            // from what reached the screen.
            return (Bitmap)typeof(frmMain).GetField("g_bmp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private Bitmap ScreenCopy()
        {
            PictureBox box = Find<PictureBox>("picSignature");
            // CopyFromScreen needs screen coordinates, so the box's client area is converted
            // first; the window must be visible on the display.
            Rectangle r = box.RectangleToScreen(new Rectangle(Point.Empty, box.Size));
            Bitmap shot = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            }
            return shot;
        }

        // Whether there is ink near the pad point (x, y) of a 0..2000 by 0..1500 pad, scaled to the box.
        private bool Ink(Func<Bitmap> copy, int x, int y)
        {
            PictureBox box = Find<PictureBox>("picSignature");
            Bitmap b = copy();
            // For example, a 400 by 160 box and pad point (600, 300) give px 120 and py 32; the 3
            // by 3 block around it tolerates a pixel of rounding in the drawn line.
            int px = box.Width * x / 2000, py = box.Height * y / 1500;
            for (int i = px - 1; i <= px + 1; i++)
            {
                for (int j = py - 1; j <= py + 1; j++)
                {
                    if (b.GetPixel(i, j).GetBrightness() < 0.3)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void PumpUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Gives up after 5 seconds without failing, so the asserts that follow report a
            // timeout.
            while (!done() && clock.ElapsedMilliseconds < 5000)
            {
                // Pen samples arrive on a Windows Forms timer on this thread, so they only fire
                // while messages are pumped.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private void AssertAtProviderSelection()
        {
            Assert.Equal("Select Provider", Find<Button>("cmdOpenDevice").Text);
            Assert.True(Find<ComboBox>("cmbDeviceList").Enabled);
            Assert.Empty(Find<ComboBox>("cmbDeviceNum").Items);
            Assert.False(Find<Button>("cmdReset").Enabled);
        }

        [Fact]
        public void Start_ListsEachProviderAndSelectsTheFirst()
        {
            Show();

            ComboBox list = Find<ComboBox>("cmbDeviceList");
            Assert.Equal(4, list.Items.Count);
            Assert.All(list.Items.Cast<string>(), entry => Assert.Matches(@"^\{[0-9A-Fa-f-]{36}\} - \S", entry));
            Assert.Equal(0, list.SelectedIndex);
        }

        [Fact]
        public void SelectProvider_ListsItsDevices()
        {
            Start(0);
            Click("cmdOpenDevice");

            Assert.Equal(new[] { "Dev -0", "Dev -1" }, Find<ComboBox>("cmbDeviceNum").Items.Cast<string>());
            Assert.Equal("Open Device", Find<Button>("cmdOpenDevice").Text);
            Assert.True(Find<Button>("cmdClear").Enabled);
            Assert.True(Find<Button>("cmdReset").Enabled);
        }

        [Fact]
        public void SelectProvider_WithNoDevice_IsClosedAgain()
        {
            // Provider 2 has no devices, so GetNumDevices returns 0.
            Start(2);
            Click("cmdOpenDevice");

            AssertAtProviderSelection();
            Assert.EndsWith("CloseProvider" + NL, padLog.ToString());
        }

        [Fact]
        public void SelectProvider_WithNoneSelectedAndNoService_DoesNothing()
        {
            // The service is looked for under the current folder, so it is absent from another one.
            string folder = Environment.CurrentDirectory;
            // Changed only around Show, where the service is looked for, so only three providers
            // are listed.
            Environment.CurrentDirectory = Path.GetTempPath();
            Show();
            Environment.CurrentDirectory = folder;
            Assert.Equal(3, Find<ComboBox>("cmbDeviceList").Items.Count);
            // An index of -1 means no provider is selected.
            Find<ComboBox>("cmbDeviceList").SelectedIndex = -1;

            Click("cmdOpenDevice");

            AssertAtProviderSelection();
            Assert.DoesNotContain("OpenProvider", padLog.ToString());
        }

        [Fact]
        public void OpenDevice_ShowsItsSizeAndShapesTheBox()
        {
            Open(0, 1);

            Assert.Equal("Device is 5 inches by 2 inches", Find<Label>("lblInfo").Text);
            Assert.Equal("---", Find<Button>("cmdOpenDevice").Text);
            PictureBox box = Find<PictureBox>("picSignature");
            Assert.Equal(form.Width / 2, box.Width);
            // The height keeps the pad's shape: a 400-wide box is 400 * 2 / 5 = 160 high.
            Assert.Equal(box.Width * 2 / 5, box.Height);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExclusiveOpen_IsSentBeforeTheOpenOnlyWhenTicked(bool ticked)
        {
            Start(0);
            Click("cmdOpenDevice");
            Find<CheckBox>("chkExclusive").Checked = ticked;
            Click("cmdOpenDevice");

            string log = padLog.ToString();
            Assert.Contains("OpenConnection 0", log);
            if (ticked)
            {
                // IndexOf gives -1 when the line is absent, which fails the lower bound; the upper
                // bound requires it to precede the open.
                Assert.InRange(log.IndexOf("SetDebugParam exclusiveOpen=1" + NL), 0, log.IndexOf("OpenConnection"));
            }
            else
            {
                Assert.DoesNotContain("SetDebugParam", log);
            }
        }

        [Fact]
        public void ExclusiveOpen_IsHiddenForTheRs232Entry()
        {
            Start(1);
            Assert.False(Find<CheckBox>("chkExclusive").Visible);

            Find<ComboBox>("cmbDeviceList").SelectedIndex = 0;
            Assert.True(Find<CheckBox>("chkExclusive").Visible);
        }

        [Fact]
        public void Sign_DrawsStrokesAndDropsSamplesOutsideTheBox()
        {
            // Stroke one runs along y=300 with an off-pad sample in it; the pen lifts; stroke two runs along y=900.
            Pen("200 300 1\n4000 300 1\n600 300 1\n600 300 0\n200 900 1\n600 900 1\n");
            Open(0, 0);
            // Waits for the last point of stroke two to show in both the off-screen bitmap and on
            // screen.
            PumpUntil(() => Ink(OffscreenCopy, 600, 900) && Ink(ScreenCopy, 600, 900));

            foreach (Func<Bitmap> copy in new Func<Bitmap>[] { OffscreenCopy, ScreenCopy })
            {
                Assert.True(Ink(copy, 400, 300));
                Assert.True(Ink(copy, 400, 900));
                // Ink here would mean the off-pad sample at x=4000 had been joined to the stroke
                // along y=300.
                Assert.False(Ink(copy, 1000, 300));
                // The segment from (600, 300) to (200, 900) passes through (400, 600), so ink here
                // would mean the pen lift was ignored.
                Assert.False(Ink(copy, 400, 600));
            }
        }

        [Fact]
        public void Clear_EmptiesTheSignatureBox()
        {
            Pen("200 300 1\n600 300 1\n");
            Open(0, 0);
            PumpUntil(() => Ink(ScreenCopy, 400, 300));
            // Repeated because PumpUntil does not fail on a timeout.
            Assert.True(Ink(ScreenCopy, 400, 300));

            Click("cmdClear");
            // Checked straight after the click, without pumping for a repaint.
            Assert.False(Ink(ScreenCopy, 400, 300));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ResetSelection_ClosesWhatIsOpen(bool deviceOpened)
        {
            Start(0);
            Click("cmdOpenDevice");
            if (deviceOpened)
            {
                Click("cmdOpenDevice");
            }
            Click("cmdReset");

            AssertAtProviderSelection();
            // Both cases expect both lines, so the form calls CloseConnection even when no device
            // was opened.
            Assert.EndsWith("CloseConnection" + NL + "CloseProvider" + NL, padLog.ToString());
        }

        [Fact]
        public void Resize_WhileOpen_ResizesTheBox()
        {
            Open(0, 1);
            // Half of 900 gives 450, so the box should become 450 by 180.
            form.Width = 900;
            Application.DoEvents();

            PictureBox box = Find<PictureBox>("picSignature");
            Assert.Equal(450, box.Width);
            Assert.Equal(450 * 2 / 5, box.Height);
        }

        [Fact]
        public void Close_ClosesTheOpenConnectionAndProvider()
        {
            Open(0, 0);
            form.Close();

            Assert.EndsWith("CloseConnection" + NL + "CloseProvider" + NL, padLog.ToString());
        }

        [Fact]
        public void Service_IsListedLastAndOpensSignsAndResets()
        {
            Pen("200 300 1\n600 300 1\n600 300 0\n");
            Start(3);
            Assert.StartsWith("{AC57EF90-C108-417f-A43B-E01613A93BD5} - ", (string)Find<ComboBox>("cmbDeviceList").Items[3]);

            Click("cmdOpenDevice");
            Assert.Equal(new[] { "Dev -0" }, Find<ComboBox>("cmbDeviceNum").Items.Cast<string>());
            Assert.Equal("Open Device", Find<Button>("cmdOpenDevice").Text);

            Click("cmdOpenDevice");
            Assert.Equal("Device is 5 inches by 3 inches", Find<Label>("lblInfo").Text);
            PictureBox box = Find<PictureBox>("picSignature");
            Assert.Equal(form.Width / 2, box.Width);
            Assert.Equal(box.Width * 3 / 5, box.Height);

            PumpUntil(() => Ink(OffscreenCopy, 600, 300));
            Assert.True(Ink(OffscreenCopy, 400, 300));

            Click("cmdReset");
            AssertAtProviderSelection();
            // The surrounding NLs keep CloseConnection and CloseProvider from matching "Close".
            Assert.Contains(NL + "Close" + NL, padLog.ToString());
        }
    }
}
