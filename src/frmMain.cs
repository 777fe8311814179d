/*
 * Lets the user pick a signature-pad provider, open one of its devices and draw the pen input into
 * a picture box. Providers come from two sources: those listed by the AxGIIEPad control, and one
 * extra entry backed by a service assembly whose types, event, methods and properties are all
 * reached through reflection. The flags g_fConnected (provider chosen and its devices listed) and
 * g_fOpened (device opened) turn the main button into a staged sequence: the first click lists
 * devices, the second opens the chosen device, and the close path tears both down. Pen samples
 * arrive through the control's PadData event or the reflected SignatureDataEvent. They are scaled
 * from the device range in g_xMin..g_yMax to box pixels and drawn on screen and into a bitmap that
 * ResizePictureBox creates.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

/* 
 * A simple example that shows how to use generic ePad
 * To run, choose the device you want to get data from using the drop down menu on the main screen. 
 * After clicking the “Open Device” button, you need to sign on the signature box. 
 * Clear the box by clicking “clear”. 
 */

namespace GenericEPadDemo
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Index of the appended service entry in cmbDeviceList, or -1 when it is not listed.
        /// g_useVision becomes true once that entry's devices are listed, and it sends open, close
        /// and resize down the service path.
        /// </summary>
        private int g_visIndx=-1;
        private bool g_useVision=false;

        /// <summary>
        /// Both flags true means a device is open, so the next pass through ClickFor_cmdOpenDevice
        /// closes instead of opening.
        /// </summary>
        private bool g_fConnected;
        private bool g_fOpened;
        /// <summary>
        /// Device coordinate range, filled when a device opens and used as the divisor when scaling
        /// samples to pixels.
        /// </summary>
        private Int64 g_xMin = 0, g_xMax = 0, g_yMin = 0, g_yMax = 0;
        /// <summary>
        /// The bitmap and both Graphics objects are made together in ResizePictureBox and stay null
        /// until a device is opened with a nonzero size.
        /// </summary>
        private Bitmap g_bmp = null;
        private Graphics g_PicGraphics;
        private Graphics imgraph = null;
        /// <summary>
        /// True after a pen-up, so the next touching sample draws a dot instead of a line from a
        /// stale point.
        /// </summary>
        private bool g_fFirstTouch;
        /// <summary>
        /// Last scaled point, the start of the next stroke segment.
        /// </summary>
        private Int64 g_lastX, g_lastY;
        /// <summary>
        /// Both values are passed by reference to SetDebugParam. Load sets them to "exclusiveOpen"
        /// and "0", the checkbox switches the value between "1" and "2", and only "1" is sent.
        /// </summary>
        private string g_sExclusiveCmd = "";
        private string g_sOpenVal = "";
        /// <summary>
        /// Holds the full list text "classID - description", not just the class ID.
        /// </summary>
        private string g_strGUID = "";
        /// <summary>
        /// Filled in Load; only the first name is read, to decide whether the exclusive checkbox is
        /// shown.
        /// </summary>
        private string[] g_EpadNames = new string[4];
        /// <summary>
        /// Reflection handles for the service assembly. They stay null when the assembly cannot be
        /// loaded, and m_visionInstance is the single object that every later reflected call
        /// targets.
        /// </summary>
        private Assembly m_vis = null;
        private Type m_vision = null;
        private Type m_datadel = null;
        private object m_visionInstance = null;
        /// <summary>
        /// Sign area in inches read from the service's PadInfo. ResizePictureBox uses it for the
        /// aspect ratio in place of the control's physical size.
        /// </summary>
        private double m_signareaX = 0;
        private double m_signareaY = 0;

        
        /// <summary>
        /// Only builds the controls; device setup waits for the Load event.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Single-threaded apartment is needed for the ActiveX control and for WinForms.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
        
        /// <summary>
        /// Wipes only the on-screen surface. The bitmap behind imgraph keeps its strokes, and
        /// g_PicGraphics is null until a device has been opened and sized.
        /// </summary>
        private void cmdClear_Click(object sender, EventArgs e)
        {
            if (g_PicGraphics != null)
            {
                g_PicGraphics.Clear(this.picSignature.BackColor);
            }
        }

        /// <summary>
        /// "1" asks for an exclusive open on the next open, and "2" means unchecked. The "0" set in
        /// Load stays until the box is first toggled.
        /// </summary>
        private void chkExclusive_CheckedChanged(object sender, EventArgs e)
        {
            g_sOpenVal = chkExclusive.Checked ? "1" : "2";
        }

        /// <summary>
        /// Hides the exclusive option when the first name appears after the start of the entry
        /// text. For example, "{id} - RS232 pad" matches at a position above 0 and hides it.
        /// </summary>
        private void cmbDeviceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDeviceList.SelectedIndex != -1)
            {
                g_strGUID = cmbDeviceList.Items[cmbDeviceList.SelectedIndex].ToString();

                if (g_strGUID.IndexOf(g_EpadNames[0]) > 0) 
                {
                    chkExclusive.Visible = false;
                }
                else
                {
                    chkExclusive.Visible=true;
                    chkExclusive.Enabled = true;
                }

                // Setting Checked raises CheckedChanged only when the box was checked, so
                // g_sOpenVal changes to "2" only in that case.
                chkExclusive.Checked = false;
            }
        }

        private void cmdOpenDevice_Click(object sender, EventArgs e)
        {
            ClickFor_cmdOpenDevice();
        }

        /// <summary>
        /// With a provider listed but no device opened, this releases the provider and returns the
        /// form to provider selection. Otherwise it clears the exclusive request and reruns the
        /// open logic, which closes an open device, or lists devices again when nothing is
        /// connected.
        /// </summary>
        private void cmdReset_Click(object sender, EventArgs e)
        {
            if (g_fConnected && !g_fOpened)
            {
                // frmMain_Closing does not read its event arguments, so null is passed. With
                // g_fConnected set, it closes the connection or service and then the provider.
                frmMain_Closing(sender, null);

                // g_fOpened is already false here, so clearing g_fConnected puts the button back
                // to its first stage.
                g_fConnected = false;
                cmbDeviceList.Enabled = true;
                cmbDeviceNum.Items.Clear();
                cmdOpenDevice.Text = "Select Provider";

                cmbDeviceList.Enabled = true;
                cmbDeviceNum.Enabled = false;
                cmdOpenDevice.Enabled = true;
                cmdClear.Enabled = false;
                cmdReset.Enabled = false;
                lblInfo.Text = "";
            }
            else
            {
                // The assignment to g_sOpenVal covers the case where the box was already unchecked
                // and no CheckedChanged event fired.
                chkExclusive.Enabled = true;
                chkExclusive.Checked = false;
                g_sOpenVal = "2";
                ClickFor_cmdOpenDevice();
            }
        }

        /// <summary>
        /// Resets the flags, tries to load the service assembly and hook its data event, lists the
        /// control's providers and then the service entry, and selects the first entry.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            g_fConnected = false;
            g_fOpened = false;

            g_fFirstTouch = true;
            g_sExclusiveCmd = "exclusiveOpen";
            g_sOpenVal = "0";

            this.g_EpadNames[0] = "RS232";
            this.g_EpadNames[1] = "USB";
            this.g_EpadNames[2] = "Wedge";
            this.g_EpadNames[3] = "ePadID";

            cmbDeviceList.SelectedIndex = -1;
            cmbDeviceNum.SelectedIndex = -1;
            cmdClear.Enabled = false;

            // Counted before the service entry is appended. It is incremented later, so a list
            // holding only the service entry still gets selected.
            int numProviders = axGIIEPad1.GetNumProviders();

            string fileName = string.Empty;

            try
            {
                // The pointer size picks the GAC folder that matches the process bitness. Any
                // other size leaves fileName empty, and LoadFrom then throws into the empty catch.
                if (IntPtr.Size == 4)
                {
                    // 32-bit system
                    fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Microsoft.NET\assembly\GAC_32\ePadService\v4.0_1.0.0.0__0a583d79be1f9c57\ePadService.dll");
                }
                else if (IntPtr.Size == 8)
                {
                    // 64-bit system
                    fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Microsoft.NET\assembly\GAC_64\ePadService\v4.0_1.0.0.0__0a583d79be1f9c57\ePadService.dll");
                }

                // A missing or unloadable assembly is swallowed here: m_vis stays null and the
                // form offers only the control's providers.
                m_vis = System.Reflection.Assembly.LoadFrom(fileName);

            }
            catch (Exception)
            {
            }
            if (m_vis != null)
            {
                m_vision = m_vis.GetType("Interlink.ePad.ePadVision.ePadVision");
                m_datadel= m_vis.GetType("Interlink.ePad.ePadCore.SignatureDataDelegate");

                // One instance for the form's whole lifetime; the event, the properties and the
                // Open/Close calls all use it.
                m_visionInstance = Activator.CreateInstance(m_vision);

                // Look up and attach the event handler

                EventInfo ev = m_vision.GetEvent("SignatureDataEvent");
                // When the event is absent, no handler is attached and loading goes on.
                if (ev == null)
                {
                }
                else
                {
                    // The lookup needs the exact four-Int32 signature of SignatureDataHandler.
                    // CreateDelegate also needs m_datadel to accept that signature, so changing
                    // either side breaks the binding.
                    Type[] paramTypes = new Type[] { typeof(Int32), typeof(Int32), typeof(Int32), typeof(Int32) };
                    MethodInfo handlerMethod = typeof (frmMain).GetMethod("SignatureDataHandler", 
                                             BindingFlags.NonPublic | BindingFlags.Instance,
                                             null, paramTypes, null);
                    // Returning here also skips the provider enumeration below, so the device list
                    // stays empty.
                    if (handlerMethod == null)
                    {
                        Console.WriteLine("Handler method 'SignatureDataHandler' not found.");
                        return;
                    }

                    // Binds the delegate to this form instance, so the event calls
                    // SignatureDataHandler with this form's state.
                    Delegate dgt = Delegate.CreateDelegate(m_datadel, this, handlerMethod);

                    ev.AddEventHandler(m_visionInstance, dgt);
                    Console.WriteLine("Event handler successfully attached.");
                }
            }
            g_visIndx = -1;
            g_useVision = false;

            // The list starts empty, so entry i lines up with provider index i. Each entry is
            // "classID - description", the same shape OpenProvider later receives.
            for (int i = 0; i < numProviders; i++)
            {
                string classID = axGIIEPad1.GetProviderClassID(System.Convert.ToInt16(i));
                // GetProviderDescription takes the class ID by reference.
                string description = axGIIEPad1.GetProviderDescription(ref classID);
                cmbDeviceList.Items.Add(classID + " - " + description);
            }
            //append Vision device
            if(m_vision!=null)
            {
                // The entry is added only for a non-empty description. Add returns the new row's
                // position, which is kept in g_visIndx so the open logic can recognise a selection
                // of this entry.
                PropertyInfo description = m_vision.GetProperty("ProviderDescription");
                string providerDescription = (string)description.GetValue(m_visionInstance);
                if (providerDescription.Length > 0)
                {
                    g_visIndx=cmbDeviceList.Items.Add("{AC57EF90-C108-417f-A43B-E01613A93BD5}" + " - " + providerDescription);
                    numProviders++;
                }
            }
            // Selecting row 0 raises SelectedIndexChanged, which sets the exclusive checkbox
            // visibility for that entry.
            if (numProviders > 0)
            {
                cmbDeviceList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Keeps the box at half the form width whenever the form is resized.
        /// </summary>
        private void frmMain_Resize(object sender, System.EventArgs e)
        {
            ResizePictureBox();
        }

        /// <summary>
        /// Closes the open device, either through the service or the control connection, when
        /// either flag is set, and then closes the provider when one is connected. cmdReset_Click
        /// also calls this, with null arguments.
        /// </summary>
        private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (g_fOpened || g_fConnected)
            {
                if(g_useVision)
                {
                    Do_visionClose();
                    g_useVision = false;
                }
                else
                {
                    axGIIEPad1.CloseConnection();
                }
            }
            if (g_fConnected)
            {
                axGIIEPad1.CloseProvider();
            }
        }

        /// <summary>
        /// Handler for the service's SignatureDataEvent, found by name and signature in Load. It
        /// scales each sample to box pixels with integer Int64 arithmetic. For example, with a
        /// range of 0..2000, a 350-pixel box and xAxis 1000, 350*1000/2000 gives 175.
        /// </summary>
        private void SignatureDataHandler(Int32 xAxis, Int32 yAxis, Int32 pressure, Int32 timeStamp)
        {
            Int64 lx, ly;
            Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.0f);

            lx = picSignature.Width * (xAxis - g_xMin) / (g_xMax - g_xMin);
            ly = picSignature.Height * (yAxis - g_yMin) / (g_yMax - g_yMin);
            if (lx > picSignature.Width || lx < 0)
            {
                MessageBox.Show("problem");
            }

            // A pressure of zero means the pen is up, which ends the current stroke.
            if (pressure != 0)
            {
                if (g_fFirstTouch)
                {
                    // A zero-length line marks the first point of a stroke as a dot.
                    g_PicGraphics.DrawLine(pen, lx, ly, lx, ly);
                    imgraph.DrawLine(pen, lx, ly, lx, ly);
                    g_fFirstTouch = false;
                }
                else
                {
                    // Continues the stroke from the previous point, on screen and in the bitmap
                    // copy alike.
                    g_PicGraphics.DrawLine(pen, g_lastX, g_lastY, lx, ly);
                    imgraph.DrawLine(pen, g_lastX, g_lastY, lx, ly);
                }
            }
            else
            {
                g_fFirstTouch = true;
            }
            // The point is stored even on pen-up, but it is not used because the next touch starts
            // with a dot.
            g_lastX = lx;
            g_lastY = ly;
        }

        /// <summary>
        /// Handler for the control's PadData event. It uses the same scaling as
        /// SignatureDataHandler but ignores samples outside the box on either axis, without
        /// updating the last point. The next in-range sample therefore joins the last in-range one.
        /// </summary>
        private void axGIIEPad1_PadData(object sender, AxGIIEPADLib._DGIIEPadEvents_PadDataEvent e)
        {
            Int64 lx, ly;
            bool bInRange = true;
            Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.0f);

            lx = picSignature.Width * (e.abs_x - g_xMin) / (g_xMax - g_xMin);
            ly = picSignature.Height * (e.abs_y - g_yMin) / (g_yMax - g_yMin);
            if (lx > picSignature.Width || lx < 0)
            {
                bInRange = false;
            }

            if (ly > picSignature.Height || ly < 0)
            {
                bInRange = false;
            }

            if (bInRange)
            {
                // A nonzero fTouch means the pen is touching the pad.
                if (Convert.ToBoolean(e.fTouch))
                {
                    if (g_fFirstTouch)
                    {
                        g_PicGraphics.DrawLine(pen, lx, ly, lx, ly);
                        imgraph.DrawLine(pen, lx, ly, lx, ly);
                        g_fFirstTouch = false;
                    }
                    else
                    {
                        g_PicGraphics.DrawLine(pen, g_lastX, g_lastY, lx, ly);
                        imgraph.DrawLine(pen, g_lastX, g_lastY, lx, ly);
                    }
                }
                else
                {
                    g_fFirstTouch = true;
                }
                g_lastX = lx;
                g_lastY = ly;
            }
        }

        /// <summary>
        /// Runs only with a device open. It sizes the box from the control's physical size or from
        /// the service sign area, then rebuilds the screen and bitmap surfaces. A zero in either
        /// dimension leaves everything unchanged.
        /// </summary>
        private void ResizePictureBox()
        {
            if (g_fConnected && g_fOpened)
            {
                double lRX, lRY;

                if (g_useVision == false)
                {
                    lRX = axGIIEPad1.ConnGetPhysicalX();
                    lRY = axGIIEPad1.ConnGetPhysicalY();
                }
                else
                {
                    lRX = m_signareaX;
                    lRY = m_signareaY;
                }
                if ((lRX * lRY) != 0)
                {
                    // Width is half the form and height follows the pad's aspect ratio. For
                    // example, a 700-pixel form on a 4 by 3 inch pad gives a 350 by 262 box.
                    picSignature.Width = this.Width / 2;
                    // Casting truncates the height. For example, an 800-pixel form on a 5 by 3
                    // inch pad gives a 400 by 240 box.
                    picSignature.Height = (int)(picSignature.Width * lRY / lRX);
                    if (g_PicGraphics != null)
                    {
                        // The old screen Graphics and bitmap are released before new ones are made
                        // for the new size.
                        g_PicGraphics.Dispose();
                        imgraph.Dispose();
                        g_bmp.Dispose();
                        if (picSignature.Image != null)
                        {
                            picSignature.Image.Dispose();
                        }
                    }

                    // The new bitmap matches the box and starts white, so strokes from before the
                    // resize are dropped. Drawing through CreateGraphics is not retained by the
                    // control, so a repaint clears what is visible while the bitmap keeps it.
                    g_bmp = new Bitmap(picSignature.Width, picSignature.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    g_PicGraphics = picSignature.CreateGraphics();
                    imgraph = Graphics.FromImage(g_bmp);
                    imgraph.Clear(Color.White);
                }
            }
        }


        /// <summary>
        /// Reads the named range field, then its Max and Min fields, public or not, and writes them
        /// to the two references. nMax comes before nMin. A null field or null range, or a missing
        /// Max or Min, leaves that reference unchanged.
        /// </summary>
        void GetMaxMinFromRange(FieldInfo rangeField, Object dataRange, ref Int64 nMax,ref Int64 nMin)
        {
            if (rangeField != null)
            {
                // Assign the field's value (a ValueRange object) to a variable
                Object valueRange = rangeField.GetValue(dataRange);
                if (valueRange != null)
                {
                    // Get information from within ValueRange
                    Type valueRangeType = valueRange.GetType();
                    
                    FieldInfo maxField = valueRangeType.GetField("Max", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                    FieldInfo minField = valueRangeType.GetField("Min", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

                    if (maxField != null)
                    {
                        // Unboxing to int succeeds only if the field holds an int; any other type
                        // throws, and the caller's catch handles it. The value is then widened to
                        // Int64.
                        nMax = (int) maxField.GetValue(valueRange);
                        Console.WriteLine($"XRange.Max: {nMax}");
                    }
                    else
                    {
                        Console.WriteLine("Error: 'Max' field not found on ValueRange.");
                    }
                    if (minField != null)
                    {
                        nMin = (int) minField.GetValue(valueRange);
                        Console.WriteLine($"XRange.Min: {nMin}");
                    }
                    else
                    {
                        Console.WriteLine("Error: 'Min' field not found on ValueRange.");
                    }
                }
            }

        }
        /// <summary>
        /// Looks up the parameterless public Close on each call and invokes it on the shared
        /// instance. Failures are only logged, so callers go on to clear their flags either way.
        /// </summary>
        void Do_visionClose()
        {
            // Find the Close method
            MethodInfo closeMethod = m_vision.GetMethod("Close", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);

            if (closeMethod == null)
            {
                Console.WriteLine("Could not find the close method.");
                return;
            }

            // Call the Close method and show results
            try
            {
                closeMethod.Invoke(m_visionInstance, null);
                Console.WriteLine("Successfully called 'Close' method.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred while calling 'Close': " + ex.Message);
            }
        }

        /// <summary>
        /// Main open/close logic. With both flags set it closes everything. With only g_fConnected
        /// set it opens the selected device. With neither set it lists the selected provider's
        /// devices. After a successful open the button stays disabled and shows "---", so the close
        /// path is reached through Reset, which calls this method again.
        /// </summary>
        private void ClickFor_cmdOpenDevice()
        {
            if (g_fConnected && g_fOpened)
            {
                if (g_useVision == true)
                {
                    Do_visionClose();
                    g_useVision = false;
                }
                else
                {
                    // The control path closes the device connection before the provider.
                    axGIIEPad1.CloseConnection();
                    axGIIEPad1.CloseProvider();
                }
                if (g_PicGraphics != null)
                {
                    // Only the screen is cleared; the bitmap keeps its strokes until the next
                    // resize.
                    g_PicGraphics.Clear(this.picSignature.BackColor);
                }
                g_fConnected = false;
                g_fOpened = false;
                cmbDeviceList.Enabled = true;
                cmbDeviceNum.Items.Clear();
                cmdOpenDevice.Text = "Select Provider";

                cmbDeviceList.Enabled = true;
                cmbDeviceNum.Enabled = false;
                cmdOpenDevice.Enabled = true;
                cmdClear.Enabled = false;
                cmdReset.Enabled = false;
                lblInfo.Text = "";
            }
            else
            {
                if (g_fConnected)
                {
                    cmdOpenDevice.Enabled = false;
                    // The exclusive request goes to the control before the connection is opened,
                    // and only when the box is checked.
                    if (g_sOpenVal == "1")
                    {
                        axGIIEPad1.SetDebugParam(ref g_sExclusiveCmd, ref g_sOpenVal);
                    }
                    int nIdx =  cmbDeviceNum.SelectedIndex;
                    if (nIdx != -1)
                    {
                        if (this.g_useVision)
                        {
                            try
                            {
                                // Find the Open method
                                Type[] signatureTypes = new Type[] { typeof(byte) };

                                MethodInfo openMethod = m_vision.GetMethod("Open", BindingFlags.Public | BindingFlags.Instance, null, signatureTypes, null);
                                // Each early return leaves g_fOpened false and the open button
                                // disabled.
                                if (openMethod == null)
                                {
                                    Console.WriteLine("Could not find the 'Open' method with the specified signature.");
                                    return;
                                }

                                // Call the Open method and show results
                                try
                                {
                                    Byte pDev = 0;
                                    // Create the arguments array
                                    object[] openArgs = { pDev };

                                    openMethod.Invoke(m_visionInstance, openArgs);
                                    Console.WriteLine("Successfully called 'Open' method.");

                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("An error occurred while calling 'Open': " + ex.Message);
                                    return;
                                }

                                // The property is read through its getter name,
                                // get_SignatureDataRange.
                                MethodInfo getxyRange = m_vision.GetMethod("get_SignatureDataRange", BindingFlags.Instance | BindingFlags.Public);
                                if (getxyRange == null)
                                {
                                    Console.WriteLine("Could not find the 'get_SignatureDataRange' method.");
                                    return;
                                }
                                try
                                {
                                    // Retrieve the 'SignatureDataRange' value from the instance
                                    object signatureDataRange = getxyRange.Invoke(m_visionInstance, null);

                                    if (signatureDataRange == null)
                                    {
                                        Console.WriteLine("Error: 'SignatureDataRange' value is null.");
                                        return;
                                    }

                                    // Get the Type of the property value
                                    Type signatureDataRangeType = signatureDataRange.GetType();
                                    // Extract the 'XRange' field
                                    FieldInfo xRangeField = signatureDataRangeType.GetField("XRange", BindingFlags.Instance | BindingFlags.Public);
                                    // The argument order is max then min, matching
                                    // GetMaxMinFromRange.
                                    GetMaxMinFromRange(xRangeField, signatureDataRange, ref g_xMax, ref g_xMin);
                                    Console.WriteLine($"XRange.Max: {g_xMax}, Min={g_xMin}");

                                    FieldInfo yRangeField = signatureDataRangeType.GetField("YRange", BindingFlags.Instance | BindingFlags.Public);
                                    GetMaxMinFromRange(yRangeField, signatureDataRange, ref g_yMax, ref g_yMin);
                                    Console.WriteLine($"XRange.Max: {g_yMax}, Min={g_yMin}");

                                }
                                catch (Exception ex)
                                {
                                    // A failure while reading the range closes the service and
                                    // leaves the device unopened.
                                    Console.WriteLine("got exception during opening "+ex.Message);
                                    Do_visionClose();
                                    return;
                                }

                                // The device counts as open from here, before PadInfo is read. If
                                // the sign area stays 0, ResizePictureBox does nothing and no
                                // drawing surfaces exist.
                                g_fOpened = true;
                                cmbDeviceList.Enabled = false;
                                cmdOpenDevice.Text = "---";
                                string str = "";
                                //property PadInfo
                                MethodInfo getpadinfoMethod = m_vision.GetMethod("get_PadInfo", BindingFlags.Instance | BindingFlags.Public);
                                if (getpadinfoMethod == null)
                                {
                                    Console.WriteLine("Could not find the 'get_getPadInfoMethod' method.");
                                    return;
                                }
                                try
                                {
                                    // Retrieve the 'PadInfo' value from the instance
                                    object padinfoObj = getpadinfoMethod.Invoke(m_visionInstance, null);

                                    if (padinfoObj == null)
                                    {
                                        Console.WriteLine("Error: 'padinfoObj' object is null.");
                                        return;
                                    }
                                    // Get the Type of the property value
                                    Type signAreaType = padinfoObj.GetType();
                                    // Extract the sign area fields
                                    FieldInfo xSignareaField = signAreaType.GetField("SignAreaWidthInInch", BindingFlags.Instance | BindingFlags.Public);
                                    // If a named field is absent, GetValue throws. The catch below
                                    // then leaves the info label and the sign area unchanged.
                                    FieldInfo ySignareaField = signAreaType.GetField("signAreaHeightInInch", BindingFlags.Instance | BindingFlags.Public);
                                    // Unboxing needs the fields to hold doubles exactly.
                                    m_signareaX = (double)xSignareaField.GetValue(padinfoObj); // Get the value of the field;
                                    m_signareaY = (double)ySignareaField.GetValue(padinfoObj); // Get the value of the field;
                                    Console.WriteLine($"PadInfo.signarea: {this.m_signareaX}, {this.m_signareaY}");
                                    // Values are rounded to two decimals, so 4.1234 shows as 4.12,
                                    // in the current culture's number format.
                                    str = "Device is " + Convert.ToString(Math.Round(m_signareaX,2)) + " inches by ";
                                    str += Convert.ToString(Math.Round(m_signareaY, 2)) + " inches";
                                    lblInfo.Text = str;


                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("getpadinfo exception " + ex.Message);
                                }
                                ResizePictureBox();
                                cmbDeviceNum.Enabled = false;
                                chkExclusive.Enabled = false;
                            }
                            catch (Exception e)
                            {
                                // Any other failure on the service path reports it and leaves the
                                // button disabled with the flags unchanged.
                                cmdOpenDevice.Enabled = false;
                                MessageBox.Show("ePadVision Open failed " + e.Message);
                            }
                        }
                        else
                        {
                            // A nonzero result from OpenConnection means success. The device index
                            // is passed as Int16.
                            if (Convert.ToBoolean(axGIIEPad1.OpenConnection(Convert.ToInt16(nIdx))))
                            {
                                // The range must be set before the first PadData sample, because
                                // scaling divides by it.
                                g_xMin = axGIIEPad1.ConnGetDataRangeMinX();
                                g_xMax = axGIIEPad1.ConnGetDataRangeMaxX();
                                g_yMin = axGIIEPad1.ConnGetDataRangeMinY();
                                g_yMax = axGIIEPad1.ConnGetDataRangeMaxY();
                                g_fOpened = true;
                                cmbDeviceList.Enabled = false;
                                cmdOpenDevice.Text = "---";
                                string str = "Device is " + Convert.ToString(Math.Round(axGIIEPad1.ConnGetPhysicalX(), 2)) + " inches by ";
                                str += Convert.ToString(Math.Round(axGIIEPad1.ConnGetPhysicalY(), 2)) + " inches";
                                lblInfo.Text = str;
                                ResizePictureBox();
                                cmbDeviceNum.Enabled = false;
                                chkExclusive.Enabled = false;
                            }
                            else
                            {
                                // On failure the flags stay as they are, so Reset goes back to
                                // provider selection.
                                cmdOpenDevice.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // With no device selected, the button stays usable.
                        cmdOpenDevice.Enabled = true;
                    }
                }
                else
                {
                    // The service entry has its own device enumeration and is never opened through
                    // OpenProvider. g_visIndx stays -1 when the service is not listed.
                    if (g_visIndx != -1 && this.cmbDeviceList.SelectedIndex == g_visIndx)
                    {
                        // The count comes from the service's DeviceCount property. Entries are
                        // "Dev -0" upward, so two devices give "Dev -0" and "Dev -1".
                        int nDevCount;
                        PropertyInfo devcnt = m_vision.GetProperty("DeviceCount");
                        nDevCount = (int)devcnt.GetValue(m_visionInstance);
                        cmbDeviceNum.Items.Clear();
                        for (Int64 i = 0; i <= nDevCount - 1; i++)
                        {
                            cmbDeviceNum.Items.Add("Dev -" + i.ToString());
                        }
                        // With no devices found, the form stays at provider selection and nothing
                        // needs closing.
                        if (nDevCount > 0)
                        {
                            g_fConnected = true;
                            cmbDeviceList.Enabled = false;
                            cmdClear.Enabled = true;
                            cmdReset.Enabled = true;
                            cmbDeviceNum.SelectedIndex = 0;
                            cmbDeviceNum.Enabled = true;
                            cmdOpenDevice.Text = "Open Device";
                            // This is the only place g_useVision is turned on; the close paths
                            // turn it off.
                            g_useVision=true;
                        }

                    }
                    else
                    {
                        if (cmbDeviceList.SelectedIndex != -1)
                        {
                            g_strGUID = cmbDeviceList.Items[cmbDeviceList.SelectedIndex].ToString();
                            // OpenProvider receives the full "classID - description" text by
                            // reference.
                            if (Convert.ToBoolean(axGIIEPad1.OpenProvider(ref g_strGUID)))
                            {
                                int nDevCount = axGIIEPad1.GetNumDevices();
                                cmbDeviceNum.Items.Clear();
                                for (Int64 i = 0; i <= nDevCount - 1; i++)
                                {
                                    cmbDeviceNum.Items.Add("Dev -" + i.ToString());
                                }
                                if (nDevCount > 0)
                                {
                                    g_fConnected = true;
                                    cmbDeviceList.Enabled = false;
                                    cmdClear.Enabled = true;
                                    cmdReset.Enabled = true;
                                    cmbDeviceNum.SelectedIndex = 0;
                                    cmbDeviceNum.Enabled = true;
                                    cmdOpenDevice.Text = "Open Device";
                                }
                                else
                                {
                                    // A provider with no devices is closed at once, so the form
                                    // stays at provider selection.
                                    axGIIEPad1.CloseProvider();
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
