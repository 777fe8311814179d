// Stand-in for the pad vendor's add-on signature service, which can't be had here. It holds only what
// frmMain reaches by reflection, under the type names frmMain_Load asks for: one device, a data range
// of 0..2000 in x and 0..1500 in y, a sign area of 5 by 3 inches; the pen comes from PenFeed
// (EPAD_PEN_FILE) once Open has been called. Open and Close write one line to standard output.
using System;
using Interlink.ePad.ePadCore;
using PadStandIns;

namespace Interlink.ePad.ePadCore
{
    public delegate void SignatureDataDelegate(Int32 x, Int32 y, Int32 pressure, Int32 timeStamp);

    public class ValueRange
    {
        public int Max;
        public int Min;
    }

    public class SignatureDataRange
    {
        public ValueRange XRange = new ValueRange { Min = 0, Max = 2000 };
        public ValueRange YRange = new ValueRange { Min = 0, Max = 1500 };
    }

    public class PadInfo
    {
        public double SignAreaWidthInInch = 5;
        public double signAreaHeightInInch = 3;
    }
}

namespace Interlink.ePad.ePadVision
{
    public class ePadVision
    {
        private readonly PenFeed pen;
        private int timeStamp;

        public event SignatureDataDelegate SignatureDataEvent;

        public ePadVision()
        {
            pen = new PenFeed((x, y, pressure) =>
            {
                timeStamp += 10;
                if (SignatureDataEvent != null)
                {
                    SignatureDataEvent(x, y, pressure, timeStamp);
                }
            });
        }

        public string ProviderDescription
        {
            get { return "Signature service pad"; }
        }

        public int DeviceCount
        {
            get { return 1; }
        }

        public SignatureDataRange SignatureDataRange { get; } = new SignatureDataRange();

        public PadInfo PadInfo { get; } = new PadInfo();

        public void Open(byte device)
        {
            Console.WriteLine("Open " + device);
            pen.Start();
        }

        public void Close()
        {
            pen.Stop();
            Console.WriteLine("Close");
        }
    }
}
