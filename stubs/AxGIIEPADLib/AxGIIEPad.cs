// Stand-in for the signature pad's ActiveX control, its providers and the pad device, none of which can
// be had here. Mono's AxHost can't make its handle, so this is a plain Control. It holds only what
// frmMain calls, over a small fixed table of providers; the pen comes from PenFeed (EPAD_PEN_FILE).
// Each call that changes its state writes one line to standard output.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PadStandIns;

namespace AxGIIEPADLib
{
    public delegate void _DGIIEPadEvents_PadDataEventHandler(object sender, _DGIIEPadEvents_PadDataEvent e);

    public class _DGIIEPadEvents_PadDataEvent
    {
        public int abs_x;
        public int abs_y;
        public int fTouch;

        public _DGIIEPadEvents_PadDataEvent(int abs_x, int abs_y, int fTouch)
        {
            this.abs_x = abs_x;
            this.abs_y = abs_y;
            this.fTouch = fTouch;
        }
    }

    public class AxGIIEPad : Control, ISupportInitialize
    {
        private sealed class Provider
        {
            public string ClassID;
            public string Description;
            public double[][] DeviceInches;
        }

        private static readonly Provider[] providers =
        {
            new Provider { ClassID = "{6F1D2A30-5B7C-4E21-9A43-0C5E7B1D2F01}", Description = "USB signature pad",
                           DeviceInches = new[] { new[] { 4.0, 3.0 }, new[] { 5.0, 2.0 } } },
            new Provider { ClassID = "{6F1D2A30-5B7C-4E21-9A43-0C5E7B1D2F02}", Description = "RS232 signature pad",
                           DeviceInches = new[] { new[] { 4.0, 3.0 } } },
            new Provider { ClassID = "{6F1D2A30-5B7C-4E21-9A43-0C5E7B1D2F03}", Description = "Wedge signature pad",
                           DeviceInches = new double[0][] },
        };

        private Provider openProvider;
        private double[] openDevice;
        private readonly PenFeed pen;

        public event _DGIIEPadEvents_PadDataEventHandler PadData;

        public AxGIIEPad()
        {
            pen = new PenFeed((x, y, pressure) =>
            {
                if (PadData != null)
                {
                    PadData(this, new _DGIIEPadEvents_PadDataEvent(x, y, pressure != 0 ? 1 : 0));
                }
            });
        }

        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public int GetNumProviders()
        {
            return providers.Length;
        }

        public string GetProviderClassID(short index)
        {
            return providers[index].ClassID;
        }

        public string GetProviderDescription(ref string classID)
        {
            string id = classID;
            Provider p = Array.Find(providers, q => q.ClassID == id);
            return p == null ? "" : p.Description;
        }

        public int OpenProvider(ref string entry)
        {
            string text = entry;
            openProvider = Array.Find(providers, q => text.StartsWith(q.ClassID));
            Console.WriteLine("OpenProvider " + entry);
            return openProvider == null ? 0 : 1;
        }

        public int GetNumDevices()
        {
            return openProvider == null ? 0 : openProvider.DeviceInches.Length;
        }

        public int OpenConnection(short index)
        {
            Console.WriteLine("OpenConnection " + index);
            if (openProvider == null || index < 0 || index >= openProvider.DeviceInches.Length)
            {
                return 0;
            }
            openDevice = openProvider.DeviceInches[index];
            pen.Start();
            return 1;
        }

        public int ConnGetDataRangeMinX()
        {
            return 0;
        }

        public int ConnGetDataRangeMaxX()
        {
            return openDevice == null ? 0 : 2000;
        }

        public int ConnGetDataRangeMinY()
        {
            return 0;
        }

        public int ConnGetDataRangeMaxY()
        {
            return openDevice == null ? 0 : 1500;
        }

        public double ConnGetPhysicalX()
        {
            return openDevice == null ? 0 : openDevice[0];
        }

        public double ConnGetPhysicalY()
        {
            return openDevice == null ? 0 : openDevice[1];
        }

        public int SetDebugParam(ref string name, ref string value)
        {
            Console.WriteLine("SetDebugParam " + name + "=" + value);
            return 1;
        }

        public void CloseConnection()
        {
            pen.Stop();
            openDevice = null;
            Console.WriteLine("CloseConnection");
        }

        public void CloseProvider()
        {
            pen.Stop();
            openDevice = null;
            openProvider = null;
            Console.WriteLine("CloseProvider");
        }
    }
}
