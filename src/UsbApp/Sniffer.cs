/*
 * Drives a USB HID spectrum analyzer from a Windows form and plots its sweeps. At construction it
 * loads calibration tables from CSV files, and it checks the device's identity strings when the
 * device arrives. btn_Apply_click turns the center, span and reference choices into sweep geometry
 * and attenuator settings, then calls send_settings, which packs them into a config feature report
 * and starts the device; that order matters because send_settings and the data handler read
 * start_val, step_val, cal_cur and the attenuator values that apply computes. Each incoming report
 * becomes calibrated dBm points for the current, averaged, max-hold and density curves in zGraph.
 * A background TCP listener accepts one remote client whose "$Start" and "$Stop" orders are
 * marshalled onto the UI thread and replayed as button clicks, and finished sweeps and warnings
 * are written back to that client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using UsbLibrary;
using ZhengJuyin.UI;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Net.Sockets;
using System.Text;

namespace UsbApp
{
    // Summary description for Sniffer.
    public class Sniffer : System.Windows.Forms.Form
    {

        /// <summary>
        /// Sweep geometry, set only in btn_Apply_click: start = center − span/2, stop = center +
        /// span/2 and step = span/500, so 501 points include both ends; for example center 2400
        /// with span 100 gives start 2350, stop 2450 and step 0.2.
        /// </summary>
        public float start_val;
        public float stop_val;
        public float step_val;
        public float center_val;
        public float span_val;
        /// <summary>
        /// Resolution bandwidth chosen from the span in btn_Apply_click; send_settings multiplies
        /// it by 1000 and truncates it to an unsigned integer, so 541.667 goes out as 541667.
        /// </summary>
        public float resBW_val;
        /// <summary>
        /// Terms added to every sample conversion: cal1 is reset to -12 on each apply, and cal2 is
        /// reloaded from cal_cur for the index being converted, so it always holds the most recent
        /// point's correction.
        /// </summary>
        public float cal1 = 0f;
        public float cal2 = 0f;
        /// <summary>
        /// att_cal_val is ref_val + 60 and ext_att_val is 30 or 0, depending on the external
        /// attenuator checkbox; both are added to every converted sample and density row.
        /// </summary>
        public float att_cal_val = 0f;
        public float ext_att_val = 0f;
        /// <summary>
        /// Reference level from ref_lvl, lowered by 30 when the external attenuator is checked;
        /// btn_Apply_click splits it into att1_val and att2_val, which go out at bytes 17 and 18 of
        /// the config report.
        /// </summary>
        public int ref_val = 0;
        public int att1_val = 0;
        public int att2_val = 0;
        /// <summary>
        /// Index 0..6 of the reference level; CALUtil.Cal_point2line receives it along with cal_mat
        /// when it builds cal_cur.
        /// </summary>
        public byte att_enum;
        /// <summary>
        /// Byte written at offset 19 of the config report; send_settings picks it per oversmpl
        /// selection.
        /// </summary>
        public byte oversmpl_val = 0;
        /// <summary>
        /// Cleared when a sweep is applied or a stop begins, and set true once the stop command has
        /// been sent and the wait is over.
        /// </summary>
        public bool stopped = false;
        /// <summary>
        /// Staging structure: send_settings fills cfg_data and then copies each field by hand into
        /// data, so the wire layout comes from those copies and not from the struct's own layout.
        /// </summary>
        public sys_cmd_type sys_cmd = default(sys_cmd_type);

        /// <summary>
        /// Point lists for curves 0, 1 and 2, passed to zGraph by ref. The first sweep after an
        /// apply fills them with Add, and later sweeps replace entries in place, so list position
        /// always equals point index.
        /// </summary>
        public List<float> cur_x = new List<float>();
        public List<float> cur_y = new List<float>();
        public List<float> avg_x = new List<float>();
        public List<float> avg_y = new List<float>();
        public List<float> max_x = new List<float>();
        public List<float> max_y = new List<float>();

        /// <summary>
        /// Density layers, registered as curves 3..18: pair k holds the cells whose hit count is k,
        /// and pair 16 also takes every count above 16.
        /// </summary>
        public List<float> x1 = new List<float>();
        public List<float> y1 = new List<float>();
        public List<float> x2 = new List<float>();
        public List<float> y2 = new List<float>();
        public List<float> x3 = new List<float>();
        public List<float> y3 = new List<float>();
        public List<float> x4 = new List<float>();
        public List<float> y4 = new List<float>();
        public List<float> x5 = new List<float>();
        public List<float> y5 = new List<float>();
        public List<float> x6 = new List<float>();
        public List<float> y6 = new List<float>();
        public List<float> x7 = new List<float>();
        public List<float> y7 = new List<float>();
        public List<float> x8 = new List<float>();
        public List<float> y8 = new List<float>();
        public List<float> x9 = new List<float>();
        public List<float> y9 = new List<float>();
        public List<float> x10 = new List<float>();
        public List<float> y10 = new List<float>();
        public List<float> x11 = new List<float>();
        public List<float> y11 = new List<float>();
        public List<float> x12 = new List<float>();
        public List<float> y12 = new List<float>();
        public List<float> x13 = new List<float>();
        public List<float> y13 = new List<float>();
        public List<float> x14 = new List<float>();
        public List<float> y14 = new List<float>();
        public List<float> x15 = new List<float>();
        public List<float> y15 = new List<float>();
        public List<float> x16 = new List<float>();
        public List<float> y16 = new List<float>();

        //history frames count for mv average
        public int frame_cnt = 0;

        /// <summary>
        /// Fields rather than locals, shared by the loops in send_settings and usb_OnDataRecieved;
        /// both run on the UI thread, so their loops never interleave.
        /// </summary>
        public int i; 	//for loop counter
        public int j;   //for loop counter

        /// <summary>
        /// Per-point moving average: a running mean over the first 20 frames, then the mean of the
        /// 20 rows in mvavg_buf.
        /// </summary>
        public float[] avg = new float[501];		//for moving average
        /// <summary>
        /// Ring of the last 20 sweeps, one row per frame; once 20 frames exist, row frame_cnt % 20
        /// is overwritten.
        /// </summary>
        public float[,] mvavg_buf = new float[20, 501];
        /// <summary>
        /// Max-hold per point: the first sweep after an apply seeds it, and later sweeps only raise
        /// it.
        /// </summary>
        public float[] max = new float[501];		//for max-hold
        public float[] cur = new float[501];		//for current sweep
        /// <summary>
        /// Hit counts indexed by point and raw ADC byte (0..255); enrg_color keeps the 1..16 level
        /// each nonzero cell was last drawn with.
        /// </summary>
        public int[,] enrg_den = new int[501, 256];	//for energy density
        public int[,] enrg_color = new int[501, 256];

        /// <summary>
        /// Subtracted in every byte-to-dBm conversion, in both the sample and the density paths.
        /// </summary>
        public float RSSI_offset = 71f;		//adc not sufficient for linearity. a corection according to ADC2016
        /// <summary>
        /// First field of the last row of the frequency offset file; the start frequency sent is
        /// start_val × 1000 + freq_cal × start_val, so its effect grows with the start frequency.
        /// </summary>
        public float freq_cal = 0f;			//ppb injection

        /// <summary>
        /// Point index: reloaded from bytes 1 and 2 of each report and incremented once per sample
        /// byte consumed.
        /// </summary>
        public int sample_cnt = 0; //sampled points recieved.
        /// <summary>
        /// Points received since the last apply. Below 500 the handler builds the lists with Add; 8
        /// full reports bring it to 488 and the 13-sample final report brings it to 501, after
        /// which every sweep updates in place.
        /// </summary>
        public int sum_cnt = 0; //sampled points recieved.
        /// <summary>
        /// Range of the nonzero density counts, found in the steady-state path and reset to 1 at
        /// the end of the first sweep.
        /// </summary>
        public int min_den = 1;
        public int max_den = 1;

        /// <summary>
        /// Gate for the data handler: false while settings are changing, and true only once
        /// send_settings has rebuilt and registered every curve.
        /// </summary>
        public bool drawing_ena = false;
        /// <summary>
        /// Cleared by a failed identity check or by device removal; the start path refuses to apply
        /// while it is false.
        /// </summary>
        public bool dev_ready = true;
        /// <summary>
        /// Allows one overload warning per apply; btn_Apply_click re-arms it.
        /// </summary>
        public bool amp_warning_showed = false;

        /// <summary>
        /// Relative paths, resolved against the process working directory.
        /// </summary>
        public string lic_file_name = "lic.dat";
        public string freq_ofst_file_name = "freq_ofst.dat";
        public string buf_file_name = "buf.data";

        /// <summary>
        /// Seven rows of 68 values, read from license CSV rows 1..7 with one row per att_enum;
        /// handed whole to CALUtil.Cal_point2line.
        /// </summary>
        public float[,] cal_mat = new float[7, 68];		//4bytes*(Att1 + Att2) * 67 point
        /// <summary>
        /// Forty linearity corrections, indexed by how many whole dB a sample sits below the top of
        /// the graph, with the index clamped to 39.
        /// </summary>
        public float[] cal_amp = new float[40];			//4bytes*40			   linearity adjust for amplitude
        /// <summary>
        /// Correction chosen for the sample being converted, from cal_amp, or 0 when the sample is
        /// above the graph top.
        /// </summary>
        public float linearity_cal = 0f;		//dependent on current amplitude

        /// <summary>
        /// Per-point correction filled by CALUtil.Cal_point2line for the current start and step;
        /// the converters read entry sample_cnt as cal2.
        /// </summary>
        public float[] cal_cur = new float[501];			//for current trace start-stop freq span
        
        /// <summary>
        /// First row of the license CSV; after the constructor decodes element 0, it is compared
        /// with the device serial number.
        /// </summary>
        public string[] lic_id;

        /// <summary>
        /// Sweep history as string rows, written to buf_file_name and cleared on stop; in steady
        /// state it stops growing at 10000 rows and overwrites slot frame_cnt % 10000.
        /// </summary>
        private List<string[]> ls = new List<string[]>();
     
        /// <summary>
        /// Curve index whose marker is toggled with f_SetMesrEnable; mesr_button_Click sets it to
        /// 0, 1 or 2 according to Curves.
        /// </summary>
        private int mesr_idx = 3;

        /// <summary>
        /// Latest dBm text for each of the 501 points; at the end of each sweep it is cloned into
        /// ls and comma-joined for the TCP client.
        /// </summary>
        public string[] rowStringArray = new string[501];

        /// <summary>
        /// 32-byte feature report whose first two bytes equal the ID and CMD that send_settings
        /// sets in sys_cmd.stop_cmd; it is sent before every reconfiguration and on stop.
        /// </summary>
        public byte[] stop_cmd_data = { 0x53, 0x85, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Same 32-byte form; sent right after the config report so that the device begins sweeping
        /// with the new settings.
        /// </summary>
        public byte[] start_cmd_data = { 0x53, 0x89, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Config report buffer: bytes 0..2 hold ID, CMD and Length, 3..6 start, 7..10 step, 11..14
        /// resolution bandwidth, 15..16 sample count, and 17, 18 and 19 hold att1, att2 and
        /// oversample, with multi-byte values in BitConverter's machine byte order.
        /// </summary>
        public byte[] data = new byte[32];

        /// <summary>
        /// XOR byte applied by the constructor to the license id characters from index 2 onward.
        /// </summary>
        public byte lic_key = 0x48;
        /// <summary>
        /// Ticks every 100 ms; the tick handler re-enables stop_button once 2000 ms have
        /// accumulated in milliseconds.
        /// </summary>
        private System.Windows.Forms.Timer doubleClickTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Time accumulated by doubleClickTimer_Tick, in steps of 100.
        /// </summary>
        private int milliseconds = 0;

        /// <summary>
        /// Created and started in the constructor only when the license file exists; Listen_Port
        /// blocks on it in a background thread.
        /// </summary>
        private TcpListener Lis;         //用于监听客户端的控制
        /// <summary>
        /// The send paths declare their own local Stream inside using blocks, which shadows this
        /// field.
        /// </summary>
        private NetworkStream Stream;
        /// <summary>
        /// Lis_socket is the one client being served: Listen_Port replaces it on the background
        /// thread, and UI-thread code reads it to decide whether text goes to a MessageBox or to
        /// the client.
        /// </summary>
        Socket socket, Lis_socket;
        private bool blnstop = false;
        /// <summary>
        /// True after send_settings has sent the start command, and false after the stop path
        /// completes; a remote "$Start" is ignored while it is true.
        /// </summary>
        private bool running_state = false;
        /// <summary>
        /// Tables parallel to the Span, oversmpl and ref_lvl item lists; oversample_val holds, in
        /// decimal, the same bytes that send_settings writes for each oversmpl index.
        /// </summary>
        private float[] span_array = new float[] {     1, 5, 10, 20, 50, 100, 500, 1000};
        private int[] oversample_val = new int[] {     0,  24,  35,  60,  93,  135,  193 };
        private int[] ref_lvl_val =    new int[] { -60,-50,-40,-30,-20,-10,   0 };

        /// <summary>
        /// Designer container; Dispose releases it, and the usb component is created inside it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lb_recieved;
        private System.Windows.Forms.Label lb_vendor;
        private System.Windows.Forms.Label lb_product;
        private System.Windows.Forms.Label lb_senddata;
        private System.Windows.Forms.Label lb_messages;
        private System.Windows.Forms.GroupBox gb_filter;
        private System.Windows.Forms.ListBox lb_message;
        /// <summary>
        /// HID port filtered by the VendorId and ProductId set in InitializeComponent; its events
        /// call the usb_On handlers, and it needs RegisterHandle plus WndProc forwarding to see
        /// device notifications.
        /// </summary>
        private UsbLibrary.UsbHidPort usb;
        private System.Windows.Forms.ListBox lb_read;
        /// <summary>
        /// Plot control: index 0 is current, 1 average, 2 max-hold, and 3..18 are density levels
        /// 1..16, in the order that send_settings registers them.
        /// </summary>
        private ZhengJuyin.UI.ZGraph zGraph;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Center;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// The item texts are whole numbers of MHz; btn_Apply_click and send_settings parse
        /// Span.Text directly with Int32.Parse and float.Parse.
        /// </summary>
        private System.Windows.Forms.ComboBox Span;
        private System.Windows.Forms.Button stop_button;
        private System.Windows.Forms.ComboBox ref_lvl;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox Ext_ATT;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox Curves;
        private System.Windows.Forms.CheckBox Cur_btn;
        private System.Windows.Forms.CheckBox Avg_btn;
        private System.Windows.Forms.CheckBox Max_btn;
        private System.Windows.Forms.CheckBox Den_btn;
        private System.Windows.Forms.Panel logo;
        private System.Windows.Forms.Button mesr_button;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// Read-only labels showing derived values: start and stop in MHz, step in kHz, a copy of
        /// the center, and the bandwidth and sweep time texts.
        /// </summary>
        private System.Windows.Forms.Label Start;
        private System.Windows.Forms.Label Step;
        private System.Windows.Forms.Label cen_cpy;
        private System.Windows.Forms.Label ResBW;
        private System.Windows.Forms.Label Stop;
        /// <summary>
        /// Shows the sweep time text that send_settings picks from oversample and span.
        /// </summary>
        private System.Windows.Forms.Label swp_time;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox oversmpl;



        /// <summary>
        /// Builds the form, disables the curve toggles until a sweep is configured, loads the
        /// license and calibration files and starts the TCP listener thread; without the license
        /// file it shows a message and closes instead.
        /// </summary>
        public Sniffer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // 100 ms tick; the tick handler counts to 2000 ms before it re-enables stop_button.
            doubleClickTimer.Interval = 100;
            doubleClickTimer.Tick += new System.EventHandler(doubleClickTimer_Tick);  
 

            // No curves exist before send_settings registers them, so the toggles stay disabled
            // until then.
            Cur_btn.Enabled = false;
            Avg_btn.Enabled = false;
            Max_btn.Enabled = false;
            Den_btn.Enabled = false;

            //targatet amplitude calibration			
            if (System.IO.File.Exists(lic_file_name))
            {
                // The license CSV is expected as row 0 license id, rows 1..Count−2 calibration
                // rows of 68 values, and a last row of 40 amplitude corrections; nine rows exactly
                // fill cal_mat's seven rows, and more rows would index past it.
                List<string[]> dlist = CSVUtil.ReadCSV(lic_file_name);

                lic_id = dlist[0];

                ASCIIEncoding encoding = new ASCIIEncoding(); //return byte
                // ASCII bytes of the stored id so that each character can be XORed as a byte.
                byte[] inBytearr = encoding.GetBytes(lic_id[0].ToCharArray());

                // The first two characters are kept and every later byte is XORed with lic_key;
                // XOR with the same key undoes itself, so this recovers the text written by the
                // matching encoder.
                for (int tt = 2; tt < inBytearr.Length; tt++)
                {
                    inBytearr[tt] ^= lic_key;
                }
                // The decoded text replaces element 0, so usb_OnSpecifiedDeviceArrived can compare
                // it directly with the serial string.
                lic_id[0] = encoding.GetString(inBytearr);

                // Row tt fills cal_mat row tt−1, so CSV row 1 becomes att_enum 0.
                for (int tt = 1; tt < dlist.Count - 1; tt++)
                {
                    string[] rowStrArray = dlist[tt];

                    for (int ttt = 0; ttt < 68; ttt++)
                    {
                        // float.Parse throws on a malformed field, and that exception escapes the
                        // constructor.
                        cal_mat[tt - 1, ttt] = float.Parse(rowStrArray[ttt]);
                    }
                }
                // The last row supplies the 40 linearity values that cal_amp indexes by dB below
                // the graph top.
                string[] lastrow = dlist[dlist.Count - 1];

                for (int tt = 0; tt < 40; tt++)
                {
                    cal_amp[tt] = float.Parse(lastrow[tt]);
                }
                //frequency known offset calibration.				
                dlist = CSVUtil.ReadCSV(freq_ofst_file_name);

                // Only the first field of the last row is used; earlier rows in the offset file
                // are ignored.
                freq_cal = float.Parse(dlist[dlist.Count - 1][0]);

                // Defaults are Span "5", reference "0", oversample x1 and marker curve Current, so
                // the first Start works without any user input.
                Span.SelectedIndex = 1;
                ref_lvl.SelectedIndex = 6;
                oversmpl.SelectedIndex = 0;
                Curves.SelectedIndex = 0;
                // Globle supplies the address and port; the listener exists only on this licensed
                // path.
                Lis = new TcpListener(Globle.Lis_Address, Globle.Lis_Port);     //在实例化监听端口的时候吧实例化对应的端口号给确定了，总不能一边监听一边让端口随机生成吧

                Lis.Start();                                //启动监听

                // Background thread, so a blocking AcceptSocket never keeps the process alive.
                Thread th = new Thread(Listen_Port);
                th.IsBackground = true;
                th.Start();

            }
            else
            {
                // Without the license file there is no calibration and no listener; the form is
                // closed and any error from Close is ignored.
                MessageBox.Show("Sorry but can't find your license file!! ");
                try
                {
                    Close();
                }
                catch (Exception)
                {
                }           
            }
            // The designer sets "Stop"; it is overwritten here because stop_button_Click and
            // Order_Catcher decide the next action from this text.
            stop_button.Text = "Start";

        }

        /// <summary>
        /// Raised for any HID arrival, not only the filtered device; it only logs.
        /// </summary>
        private void usb_OnDeviceArrived(object sender, EventArgs e)
        {
            this.lb_message.Items.Insert(0, "Found USB Device");
        }

        /// <summary>
        /// Removal events may come from a non-UI thread, so the handler re-invokes itself on the
        /// form's thread before touching the list box.
        /// </summary>
        private void usb_OnDeviceRemoved(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler tmpDelegate = new EventHandler(usb_OnDeviceRemoved);
                this.Invoke(tmpDelegate, new object[] { sender, e });
            }
            else
            {

                this.lb_message.Items.Insert(0, "USB Device Removed");
            }
        }

        /// <summary>
        /// Reads the manufacturer, product and serial strings over HID, shows the serial and
        /// firmware version, sets dev_ready from the checks, and then puts the device into the
        /// stopped state.
        /// </summary>
        private void usb_OnSpecifiedDeviceArrived(object sender, System.EventArgs e)
        {
            //verify device
            byte[] buf1 = new byte[32];
            byte[] buf2 = new byte[32];
            byte[] buf3 = new byte[32];
            string vender_str, product_str, serial_str, majversion;
            // The HID string functions return UTF-16 text, so each 32-byte buffer holds at most 16
            // characters and is trimmed of the NUL padding.
            UnicodeEncoding encoding = new UnicodeEncoding();//"Unicode (UTF-16)"
            this.lb_message.Items.Insert(0, "Mini Spectrum Analyzer Connected");

            HidD_GetManufacturerString(usb.SpecifiedDevice.GetHandle(), buf1, 32);
            vender_str = encoding.GetString(buf1);
            vender_str = vender_str.Trim('\0');
            HidD_GetProductString(usb.SpecifiedDevice.GetHandle(), buf2, 32);
            product_str = encoding.GetString(buf2);
            product_str = product_str.Trim('\0');
            HidD_GetSerialNumberString(usb.SpecifiedDevice.GetHandle(), buf3, 32);
            serial_str = encoding.GetString(buf3);

            serial_str = serial_str.Trim('\0');

            // The serial string carries the serial in characters 0..9 and the firmware in
            // characters 10..12; for example firmware "123" becomes "1.23" after the dot is
            // inserted at index 1, and strings shorter than 13 characters throw here.
            majversion = serial_str.Substring(10, 3);

            majversion = majversion.Insert(1, ".");

            serial_str = serial_str.Substring(0, 10);
            label15.Text = serial_str;

            label19.Text = majversion;

            // Vendor and product strings must equal exact literals; a mismatch shows "Invalid" in
            // the UI and clears dev_ready.
            if (vender_str == "ZenverixTech")
            {
                this.label14.Text = "Zenverix Technologies Corp.";
            }
            else
            {
                this.label14.Text = "Invalid Corp";
                dev_ready = false;
            }
            if (product_str == "Mini-Spectrum")
            {
                this.gb_filter.Text = "USB Mini Spectrum Analyzer Device";
            }
            else
            {
                this.gb_filter.Text = "Invalid Device";
                dev_ready = false;
            }
            // The serial comparison runs last, and its result alone decides the final value of
            // dev_ready.
            if (lic_id[0] == serial_str)
            {
                dev_ready = true;
            }
            else
            {
                MessageBox.Show("Invalid Serial Number!!!");
                dev_ready = false;
            }

            try
            {
                // A stop report is sent so that the device stays idle until send_settings
                // configures it; any failure is only logged.
                HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), stop_cmd_data, 32);
            }
            catch (Exception Exc)
            {
                Console.WriteLine(Exc.ToString());
            }
            // The 200 ms pause gives the device time to act on the stop before other reports
            // follow.
            Thread.Sleep(200);
        }

        /// <summary>
        /// The usb component registers for device notifications only once a window handle exists,
        /// which is why this runs in OnHandleCreated and not in the constructor.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            usb.RegisterHandle(this.Handle);
        }

        protected override void WndProc(ref Message m)
        {
            // Every message goes to usb first so it can detect arrivals and removals, and then
            // goes on to the normal form processing.
            usb.ParseMessages(ref m);
            base.WndProc(ref m);		// pass message on to base form
        }

        /// <summary>
        /// Sends stop, packs the current settings into the config report, resets every curve list
        /// and density table, re-registers the 19 curves in index order and sends config then
        /// start; btn_Apply_click must have filled the sweep fields before this runs.
        /// </summary>
        private void send_settings()
        {
            // The data handler ignores reports while the lists are being rebuilt, and the flag is
            // set again only after every curve has been registered.
            drawing_ena = false;
            try
            {
                if (usb.SpecifiedDevice != null)
                {
                    // These stop_cmd fields are staged only; the bytes actually sent come from
                    // stop_cmd_data.
                    sys_cmd.stop_cmd.ID = 0x53;
                    sys_cmd.stop_cmd.Length = 3;
                    sys_cmd.stop_cmd.CMD = 0x85;
                    // The device is stopped before the new config arrives.
                    HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), stop_cmd_data, 32);
                    //-----------config parameters------------------

                    sys_cmd.cfg_data.ID = 0x53;
                    sys_cmd.cfg_data.CMD = 0x10;
                    sys_cmd.cfg_data.Length = 17;
                    sys_cmd.cfg_data.att2 = (byte)att2_val;
                    sys_cmd.cfg_data.num_samples = 501;
                    // Example: start 2350, step 0.2, bandwidth 541.667 and freq_cal 0 give
                    // 2350000, 200000 and 541667, and the casts truncate any fraction.
                    sys_cmd.cfg_data.Start_freq = (uint)(start_val * 1000 + freq_cal * start_val);
                    sys_cmd.cfg_data.Step_freq = (uint)(step_val * 1000000);
                    sys_cmd.cfg_data.Res_BW = (uint)(resBW_val * 1000);

                   sys_cmd.cfg_data.att1 = (byte)att1_val;
                    

                    // Each oversmpl index maps to a register byte and a sweep time text; spans up
                    // to 100 use the first figure, span 500 the second, and span 1000 twice that,
                    // for example x4 at span 500 shows "32".
                    switch (oversmpl.SelectedIndex)
                    {
                        case 0://x1
                            {
                                oversmpl_val = 0;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "2"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "8"; //ms
                                    else
                                        swp_time.Text = "16"; //ms
                                }
                            }
                            break;
                        case 1://x1.5
                            {
                                oversmpl_val = 0x18;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "3"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "12"; //ms
                                    else
                                        swp_time.Text = "24"; //ms
                                }
                            }
                            break;
                        case 2://x2
                            {
                                oversmpl_val = 0x23;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "4"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "16"; //ms
                                    else
                                        swp_time.Text = "32"; //ms
                                }
                            }
                            break;
                        case 3://x4
                            {
                                oversmpl_val = 0x3C;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "8"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "32"; //ms
                                    else
                                        swp_time.Text = "64"; //ms
                                }
                            }
                            break;
                        case 4://x8
                            {
                                oversmpl_val = 0x5d;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "16"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "64"; //ms
                                    else
                                        swp_time.Text = "128"; //ms
                                }
                            }
                            break;
                        case 5://x16
                            {
                                oversmpl_val = 0x87;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "32"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "128"; //ms
                                    else
                                        swp_time.Text = "256"; //ms
                                }
                            }
                            break;
                        case 6://x32
                            {
                                oversmpl_val = 0xC1;
                                if (Int32.Parse(Span.Text) <= 100)
                                {
                                    swp_time.Text = "64"; //us
                                }
                                else
                                {
                                    if (Int32.Parse(Span.Text) == 500)
                                        swp_time.Text = "256"; //ms
                                    else
                                        swp_time.Text = "512"; //ms
                                }
                            }
                            break;
                    }
                    // The chosen byte goes into the struct and then into byte 19 of data.
                    sys_cmd.cfg_data.oversmplrate = oversmpl_val;
                    // Header bytes 0..2 precede the packed fields.
                    data[0] = sys_cmd.cfg_data.ID;
                    data[1] = sys_cmd.cfg_data.CMD;
                    data[2] = sys_cmd.cfg_data.Length;

                    // Each uint contributes its four BitConverter bytes at fixed offsets 3, 7 and
                    // 11.
                    Byte[] b1 = BitConverter.GetBytes(sys_cmd.cfg_data.Start_freq);
                    Array.Copy(b1, 0, data, 3, 4);
                    Byte[] b2 = BitConverter.GetBytes(sys_cmd.cfg_data.Step_freq);
                    Array.Copy(b2, 0, data, 7, 4);
                    Byte[] b3 = BitConverter.GetBytes(sys_cmd.cfg_data.Res_BW);
                    Array.Copy(b3, 0, data, 11, 4);
                    // Only the first two bytes of num_samples are copied; 501 fits in 16 bits.
                    Byte[] b4 = BitConverter.GetBytes(sys_cmd.cfg_data.num_samples);
                    Array.Copy(b4, 0, data, 15, 2);

                    data[17] = sys_cmd.cfg_data.att1;
                    data[18] = sys_cmd.cfg_data.att2;
                    data[19] = sys_cmd.cfg_data.oversmplrate;
                    
                    // The lists are emptied so that the first-sweep path can rebuild them with Add
                    // in index order.
                    cur_x.Clear();
                    cur_y.Clear();
                    avg_x.Clear();
                    avg_y.Clear();
                    max_x.Clear();
                    max_y.Clear();

                    x1.Clear();
                    y1.Clear();
                    x2.Clear();
                    y2.Clear();
                    x3.Clear();
                    y3.Clear();
                    x4.Clear();
                    y4.Clear();
                    x5.Clear();
                    y5.Clear();
                    x6.Clear();
                    y6.Clear();
                    x7.Clear();
                    y7.Clear();
                    x8.Clear();
                    y8.Clear();
                    x9.Clear();
                    y9.Clear();
                    x10.Clear();
                    y10.Clear();
                    x11.Clear();
                    y11.Clear();
                    x12.Clear();
                    y12.Clear();
                    x13.Clear();
                    y13.Clear();
                    x14.Clear();
                    y14.Clear();
                    x15.Clear();
                    y15.Clear();
                    x16.Clear();
                    y16.Clear();

                    // The density counts restart from zero for the new settings.
                    i = 0;
                    for (i = 0; i < 501; i++)
                    {
                        j = 0;
                        for (j = 0; j < 256; j++)
                        {
                            enrg_den[i, j] = 0;
                            enrg_color[i, j] = 0;
                        }
                    }
                    // Curves are registered in a fixed order: f_LoadOnePix makes current index 0,
                    // average becomes 1, max 2, and the sixteen density layers 3..18; f_SetEnable
                    // and the toggle handlers depend on these indices.
                    zGraph.f_reXY();
                    zGraph.f_LoadOnePix(ref cur_x, ref cur_y, Color.FromArgb(249, 245, 0), 1);
                    zGraph.f_AddPix(ref avg_x, ref avg_y, Color.FromArgb(100, 189, 99), 1);
                    zGraph.f_AddPix(ref max_x, ref max_y, Color.FromArgb(235, 107, 155), 1);

                    // Density layers draw as width-2 dotted lines, each level with its own color,
                    // running from layer 1 to layer 16.
                    zGraph.f_AddPix(ref x1, ref y1, Color.FromArgb(0xff, 0x20, 0x00, 0xff), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x2, ref y2, Color.FromArgb(0xff, 0x00, 0x26, 0xff), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x3, ref y3, Color.FromArgb(0xff, 0x00, 0x6c, 0xff), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x4, ref y4, Color.FromArgb(0xff, 0x00, 0xb3, 0xff), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x5, ref y5, Color.FromArgb(0xff, 0x00, 0xe6, 0xff), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x6, ref y6, Color.FromArgb(0xff, 0x00, 0xff, 0x93), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x7, ref y7, Color.FromArgb(0xff, 0x00, 0xff, 0x60), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x8, ref y8, Color.FromArgb(0xff, 0x13, 0xff, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x9, ref y9, Color.FromArgb(0xff, 0x60, 0xff, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x10, ref y10, Color.FromArgb(0xff, 0xa6, 0xff, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x11, ref y11, Color.FromArgb(0xff, 0xdf, 0xff, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x12, ref y12, Color.FromArgb(0xff, 0xff, 0xe6, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x13, ref y13, Color.FromArgb(0xff, 0xff, 0xac, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x14, ref y14, Color.FromArgb(0xff, 0xff, 0x73, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x15, ref y15, Color.FromArgb(0xff, 0xff, 0x39, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);
                    zGraph.f_AddPix(ref x16, ref y16, Color.FromArgb(0xff, 0xff, 0x00, 0x00), 2, LineJoin.Round, LineCap.Flat, ZGraph.DrawStyle.dsDot);

                    zGraph.f_Refresh();
                    
                    // New reports are accepted only now that every list the handler touches is
                    // registered and empty.
                    drawing_ena = true;

                    // After a reconfiguration only the current trace is shown and checked, and the
                    // toggles are usable.
                    Cur_btn.Enabled = true;
                    Avg_btn.Enabled = true;
                    Max_btn.Enabled = true;
                    Den_btn.Enabled = true;
                    Cur_btn.Checked = true;
                    Avg_btn.Checked = false;
                    Max_btn.Checked = false;
                    Den_btn.Checked = false;

                    // Curve 0 is enabled and all others hidden, matching the toggle states set
                    // just above.
                    zGraph.f_SetEnable(0, true);
                    zGraph.f_SetEnable(1, false);
                    zGraph.f_SetEnable(2, false);
                    zGraph.f_SetEnable(3, false);
                    zGraph.f_SetEnable(4, false);
                    zGraph.f_SetEnable(5, false);
                    zGraph.f_SetEnable(6, false);
                    zGraph.f_SetEnable(7, false);
                    zGraph.f_SetEnable(8, false);
                    zGraph.f_SetEnable(9, false);
                    zGraph.f_SetEnable(10, false);
                    zGraph.f_SetEnable(11, false);
                    zGraph.f_SetEnable(12, false);
                    zGraph.f_SetEnable(13, false);
                    zGraph.f_SetEnable(14, false);
                    zGraph.f_SetEnable(15, false);
                    zGraph.f_SetEnable(16, false);
                    zGraph.f_SetEnable(17, false);
                    zGraph.f_SetEnable(18, false);

                    // Config goes first and start second, and running_state is set only after both
                    // calls return.
                    HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), data, 32);
                    HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), start_cmd_data, 32);
                    running_state = true;
                }
                else
                {
                    // With no device, running_state stays false and the controls remain as they
                    // were.
                    MessageBox.Show("Sorry but your device is not present. Plug it in!! ");
                    return;
                }

            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.ToString());
            }             
            // Restores the cursor that btn_Apply_click set to a wait cursor; the no-device return
            // leaves before this line.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Marshals to the UI thread like usb_OnDeviceRemoved, then clears dev_ready so the next
        /// Start is refused until a valid device arrives again.
        /// </summary>
        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler tmpDelegate = new EventHandler(usb_OnSpecifiedDeviceRemoved);
                this.Invoke(tmpDelegate, new object[] { sender, e });
            }
            else
            {

                this.lb_message.Items.Insert(0, "Mini Spectrum Analyzer Disconnected");
                dev_ready = false;
            }
        }

        /// <summary>
        /// Converts one HID report into calibrated points. Bytes 1..2 give the first point index
        /// and bytes 3..63 carry 61 samples, except the final report of a sweep, which carries 13
        /// (indexes 488..500). The first sweep after an apply appends to the lists, and later
        /// sweeps update averages, max-hold, density, history and the TCP client.
        /// </summary>
        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {
            float rssi_val;
            // Reports come from the USB read thread, so processing is re-invoked on the UI thread;
            // an exception from Invoke, such as one while the form is closing, is only logged.
            if (this.InvokeRequired)
            {
                try
                {
                    DataRecievedEventHandler tmpDelegate = new DataRecievedEventHandler(usb_OnDataRecieved);
                    this.Invoke(tmpDelegate, new object[] { sender, args });
                }
                catch (Exception Exc)
                {
                    Console.WriteLine(Exc.ToString());
                }
            }
            else
            {
                // Logs the raw report with each byte padded to three decimal digits, so 7 becomes
                // "007".
                string strDataRead = "Data: ";
                foreach (byte data in args.data)//8bit
                {
                    if (data.ToString().Length == 1) { strDataRead += "00"; }
                    if (data.ToString().Length == 2) { strDataRead += "0"; }
                    strDataRead += data.ToString() + " ";
                }
                //add message to listbox
                this.lb_read.Items.Insert(0, strDataRead);

                // Reports that arrive before send_settings finishes are logged but not plotted.
                if (drawing_ena)
                {
                    // At 500 or more the first sweep is complete and the lists have all 501
                    // entries, so values are replaced in place.
                    if (sum_cnt >= 500)
                    {
                        // Little-endian index: bytes 232 and 1 give 232 + 256 = 488.
                        sample_cnt = args.data[1] + args.data[2] * 256;
                        // A starting index below 488 means a full 61-sample report; 488 means the
                        // 13-sample report that ends the sweep.
                        if (sample_cnt < 488)
                        {

                            for (i = 3; i < 64; i++)
                            {

                                cal2 = cal_cur[sample_cnt];
                                // The ADC byte is centered at 128 with half a dB per count; byte
                                // 200 at reference 0 with no external attenuator gives 36 − 71 +
                                // 60 − 12 + 0 + cal2 = 13 + cal2.
                                rssi_val = ((float)args.data[i] - 128) / 2 - RSSI_offset + att_cal_val + cal1 + ext_att_val + cal2;

                                int tt;
                                // tt is the whole number of dB below the graph top; at top 0 a
                                // sample at −25.4 gives tt 25 and uses cal_amp[25], anything 39 or
                                // more uses cal_amp[39], and samples above the top get no
                                // correction.
                                tt = (int)(zGraph.m_fYEndSYS - rssi_val);
                                if (tt >= 39)//暂定，see LabView labview code for more range!
                                    tt = 39;

                                if (tt < 0)
                                    linearity_cal = 0;
                                else
                                    linearity_cal = cal_amp[tt];

                                rssi_val += linearity_cal;
                                // A sample more than 20 dB above the graph top triggers a single
                                // warning per apply, sent to the TCP client when one is connected
                                // and shown in a MessageBox otherwise.
                                if (rssi_val > (zGraph.m_fYEndSYS + 20) && !amp_warning_showed)
                                {
                                    if (Lis_socket == null || !Lis_socket.Connected)
                                    {
                                        MessageBox.Show("Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.");
                                    }
                                    else
                                    {
                                        string err = "Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.";

                                        try
                                        {
                                            // A NetworkStream built from a Socket does not own it
                                            // by default, so disposing the stream leaves the
                                            // client connection open.
                                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                            {
                                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                                Stream.Flush();
                                            }
                                           
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                                        }
                                        //end of listener socket
                                    }
                                    amp_warning_showed = true;
                                }

                                // Remove and insert at the same index keeps the list length at 501
                                // and keeps its positions aligned with point indexes.
                                cur_y.RemoveAt(sample_cnt);
                                cur_y.Insert(sample_cnt, rssi_val);//index=sample_cnt;object=rssi_val
                                cur[sample_cnt] = rssi_val;

                                //moving average--------------------------------------------------
                                if (frame_cnt < 20)
                                {
                                    // Running mean for the first 20 frames: with frame_cnt 2, avg
                                    // −50 and a new value of −53, the result is (−100 − 53)/3 =
                                    // −51.
                                    avg[sample_cnt] = (avg[sample_cnt] * frame_cnt + rssi_val) / (frame_cnt + 1);
                                    mvavg_buf[frame_cnt, sample_cnt] = rssi_val;
                                }
                                else
                                {
                                    // From frame 20 on, the oldest row is replaced (frame 25
                                    // writes row 5) and the average becomes the plain mean of all
                                    // 20 rows.
                                    int n = frame_cnt % 20;
                                    float fsum = 0;
                                    mvavg_buf[n, sample_cnt] = rssi_val;
                                    for (int n1 = 0; n1 < 20; n1++)
                                    {
                                        fsum += mvavg_buf[n1, sample_cnt];
                                    }
                                    avg[sample_cnt] = fsum / 20;
                                }
                                //end mv avg -----------------------------------------------------

                                max[sample_cnt] = (max[sample_cnt] >= rssi_val) ? max[sample_cnt] : rssi_val;

                                // The average and max lists mirror the arrays at the same index,
                                // so zGraph sees the updated values.
                                avg_y.RemoveAt(sample_cnt);
                                avg_y.Insert(sample_cnt, avg[sample_cnt]);
                                max_y.RemoveAt(sample_cnt);
                                max_y.Insert(sample_cnt, max[sample_cnt]);

                                // energy density
                                if (sample_cnt % 2 == 0 && args.data[i] == 0)
                                {
                                    // Density bins pair neighbours: points 2k and 2k+1 share
                                    // column 2k, byte values 0 and 1 share row 0, and any other
                                    // byte v counts in row v−1.
                                    enrg_den[sample_cnt, args.data[i]]++;
                                }
                                else if (sample_cnt % 2 != 0 && args.data[i] == 0)
                                {
                                    enrg_den[sample_cnt - 1, args.data[i]]++;
                                }
                                else if (sample_cnt % 2 != 0 && (args.data[i] != 0))
                                {
                                    enrg_den[sample_cnt - 1, args.data[i] - 1]++;
                                }
                                else if (sample_cnt % 2 == 0 && (args.data[i] != 0))
                                {
                                    enrg_den[sample_cnt, args.data[i] - 1]++;
                                }
                                // Recorded as text for the history row and the client message sent
                                // at the end of the sweep.
                                rowStringArray[sample_cnt] = rssi_val.ToString();
                                sample_cnt++;
                            }//for					

                            //find the max and min energy density for color.
                            if (sample_cnt <= 61)
                            {
                                // After the loop sample_cnt is the starting index plus 61, so this
                                // block runs only for the report that began at index 0, once per
                                // sweep. It finds the count range and rebuilds the density layers
                                // from the whole table.
                                foreach (int den in enrg_den)
                                {
                                    if (den != 0)
                                    {
                                        if (den > max_den)
                                            max_den = den;
                                        if (den < min_den)
                                            min_den = den;
                                    }
                                }

                                // The layers are rebuilt from scratch, so each cell appears in
                                // exactly one level list.
                                x1.Clear(); y1.Clear();
                                x2.Clear(); y2.Clear();
                                x3.Clear(); y3.Clear();
                                x4.Clear(); y4.Clear();
                                x5.Clear(); y5.Clear();
                                x6.Clear(); y6.Clear();
                                x7.Clear(); y7.Clear();
                                x8.Clear(); y8.Clear();
                                x9.Clear(); y9.Clear();
                                x10.Clear(); y10.Clear();
                                x11.Clear(); y11.Clear();
                                x12.Clear(); y12.Clear();
                                x13.Clear(); y13.Clear();
                                x14.Clear(); y14.Clear();
                                x15.Clear(); y15.Clear();
                                x16.Clear(); y16.Clear();

                                float step_x, step_y;
                                int state;
                                // Every nonzero cell of the 501 × 256 table becomes one point in
                                // the layer for its count.
                                for (i = 0; i < 501; i++)
                                {
                                    for (j = 0; j < 256; j++)
                                    {
                                        if (enrg_den[i, j] != 0)
                                        {
                                            state = 1;
                                            // Counts are clamped to 16, so a cell hit 5 times goes
                                            // to layer 5 and one hit 40 times goes to layer 16.
                                            if (enrg_den[i, j] < 16)
                                            {
                                                state = enrg_den[i, j];
                                            }
                                            else
                                            {
                                                state = 16;
                                            }
                                            // x comes from the column index in the same MHz units
                                            // as the traces.
                                            step_x = start_val + step_val * i;
                                            cal2 = cal_cur[i];
                                            // y applies the sample conversion to the row's byte
                                            // value without the linearity term, so row 128 maps to
                                            // −RSSI_offset plus the offsets and cal2.
                                            step_y = ((float)j - 128) / 2 - RSSI_offset + att_cal_val + cal1 + ext_att_val + cal2;

                                            // Records the level each cell was drawn with.
                                            enrg_color[i, j] = state;

                                            switch (state)
                                            {
                                                case 1:
                                                    x1.Add(step_x);
                                                    y1.Add(step_y);
                                                    break;
                                                case 2:
                                                    x2.Add(step_x);
                                                    y2.Add(step_y);
                                                    break;
                                                case 3:
                                                    x3.Add(step_x);
                                                    y3.Add(step_y);
                                                    break;
                                                case 4:
                                                    x4.Add(step_x);
                                                    y4.Add(step_y);
                                                    break;
                                                case 5:
                                                    x5.Add(step_x);
                                                    y5.Add(step_y);
                                                    break;
                                                case 6:
                                                    x6.Add(step_x);
                                                    y6.Add(step_y);
                                                    break;
                                                case 7:
                                                    x7.Add(step_x);
                                                    y7.Add(step_y);
                                                    break;
                                                case 8:
                                                    x8.Add(step_x);
                                                    y8.Add(step_y);
                                                    break;
                                                case 9:
                                                    x9.Add(step_x);
                                                    y9.Add(step_y);
                                                    break;
                                                case 10:
                                                    x10.Add(step_x);
                                                    y10.Add(step_y);
                                                    break;
                                                case 11:
                                                    x11.Add(step_x);
                                                    y11.Add(step_y);
                                                    break;
                                                case 12:
                                                    x12.Add(step_x);
                                                    y12.Add(step_y);
                                                    break;
                                                case 13:
                                                    x13.Add(step_x);
                                                    y13.Add(step_y);
                                                    break;
                                                case 14:
                                                    x14.Add(step_x);
                                                    y14.Add(step_y);
                                                    break;
                                                case 15:
                                                    x15.Add(step_x);
                                                    y15.Add(step_y);
                                                    break;
                                                case 16:
                                                    x16.Add(step_x);
                                                    y16.Add(step_y);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Redraws once per report rather than once per sample.
                            zGraph.f_Refresh();
                        }//if sample_cnt<488
                        else
                        {
                            // The final report of a sweep carries samples only in bytes 3..15, for
                            // indexes 488..500.
                            for (i = 3; i < 16; i++)
                            {

                                cal2 = cal_cur[sample_cnt];
                                rssi_val = ((float)args.data[i] - 128) / 2 - RSSI_offset + att_cal_val + cal1 + ext_att_val + cal2;

                                int tt;
                                tt = (int)(zGraph.m_fYEndSYS - rssi_val);
                                if (tt >= 39)//暂定，see LabView labview code for more range!
                                    tt = 39;

                                if (tt < 0)
                                    linearity_cal = 0;
                                else
                                    linearity_cal = cal_amp[tt];

                                rssi_val += linearity_cal;

                                if (rssi_val > (zGraph.m_fYEndSYS + 20) && !amp_warning_showed)
                                {
                                    if (Lis_socket == null || !Lis_socket.Connected)
                                    {
                                        MessageBox.Show("Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.");
                                    }
                                    else
                                    {
                                        string err = "Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.";
                                        try
                                        {
                                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                            {
                                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                                Stream.Flush();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                                        }

                                    }
                                    amp_warning_showed = true;
                                }

                                cur_y.RemoveAt(sample_cnt);
                                cur_y.Insert(sample_cnt, rssi_val);//index=sample_cnt;object=rssi_val
                                cur[sample_cnt] = rssi_val;

                                //moving average--------------------------------------------------
                                if (frame_cnt < 20)
                                {
                                    avg[sample_cnt] = (avg[sample_cnt] * frame_cnt + rssi_val) / (frame_cnt + 1);
                                    mvavg_buf[frame_cnt, sample_cnt] = rssi_val;
                                }
                                else
                                {
                                    int n = frame_cnt % 20;
                                    float fsum = 0;
                                    mvavg_buf[n, sample_cnt] = rssi_val;
                                    for (int n1 = 0; n1 < 20; n1++)
                                    {
                                        fsum += mvavg_buf[n1, sample_cnt];
                                    }
                                    avg[sample_cnt] = fsum / 20;
                                }
                                //end mv avg -----------------------------------------------------

                                max[sample_cnt] = (max[sample_cnt] >= rssi_val) ? max[sample_cnt] : rssi_val;

                                avg_y.RemoveAt(sample_cnt);
                                avg_y.Insert(sample_cnt, avg[sample_cnt]);
                                max_y.RemoveAt(sample_cnt);
                                max_y.Insert(sample_cnt, max[sample_cnt]);

                                // energy density
                                enrg_den[sample_cnt, args.data[i]]++;

                                // The row text is complete after this report, so it can be saved
                                // and sent below.
                                rowStringArray[sample_cnt] = rssi_val.ToString();
                                sample_cnt++;
                            }//for

                            // History grows until 10000 rows and then overwrites in a ring, so
                            // frame 10003 replaces slot 3.
                            if (frame_cnt < 10000)
                            {
                                ls.Add((string[])rowStringArray.Clone());
                            }
                            else
                            {
                                int c = (frame_cnt % 10000);
                                ls.RemoveAt(c);
                                ls.Insert(c, (string[])rowStringArray.Clone());
                            }
                            //server socket
                            if (Lis_socket != null)
                            {
                                if (Lis_socket.Connected)
                                {
                                    // The client receives one line of 501 comma-separated values
                                    // per sweep, with no terminator, written in Encoding.Default.
                                    string message = string.Join(",", rowStringArray);
                                    try
                                    {
                                        using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                        {
                                            Stream.Write(Encoding.Default.GetBytes(message), 0, Encoding.Default.GetBytes(message).Length);
                                            Stream.Flush();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("try sending data back via listener socket : " + ex.Message);

                                    }
                                }
                            }

                            // One redraw per completed sweep, after the client send.
                            zGraph.f_Refresh();

                            // frame_cnt counts completed sweeps and drives both the moving average
                            // and the history ring.
                            frame_cnt++;
						}
					}
					else
					{
                        // First sweep after an apply: the lists are empty, so each sample is
                        // appended; this relies on reports arriving in index order from 0, so that
                        // list positions match sample_cnt.
                        sample_cnt = args.data[1] + args.data[2] * 256;

                        // This path tests sum_cnt, not the report's index, to tell a full report
                        // from the final one.
                        if (sum_cnt < 488)
                        {

                            for (i = 3; i < 64; i++)
                            {
                                cal2 = cal_cur[sample_cnt];
                                rssi_val = ((float)args.data[i] - 128) / 2 - RSSI_offset + att_cal_val + cal1 + ext_att_val + cal2;

                                int tt;
                                tt = (int)(zGraph.m_fYEndSYS - rssi_val);
                                if (tt >= 39)//暂定，see LabView labview code for more range!
                                    tt = 39;

                                if (tt < 0)
                                    linearity_cal = 0;
                                else
                                    linearity_cal = cal_amp[tt];

                                rssi_val += linearity_cal;
                                if (rssi_val > (zGraph.m_fYEndSYS + 20) && !amp_warning_showed)
                                {
                                    if (Lis_socket == null || !Lis_socket.Connected)
                                    {
                                        MessageBox.Show("Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.");
                                    }
                                    else
                                    {
                                       string err = "Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.";
                                        try
                                        {
                                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                            {
                                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                                Stream.Flush();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                                        }

                                    }
                                    amp_warning_showed = true;
                                }

                                // Append rather than replace, because the lists start empty after
                                // an apply; x is computed from start and step for each index.
                                cur_y.Add(rssi_val);//index=sample_cnt;object=rssi_val
                                cur[sample_cnt] = rssi_val;
                                cur_x.Add(start_val + (step_val * sample_cnt));

                                // Seeds the average, row 0 of the ring and the max-hold with the
                                // first value, so the steady-state formulas start from real data.
                                avg[sample_cnt] = rssi_val;
                                mvavg_buf[0, sample_cnt] = rssi_val;

                                avg_y.Add(rssi_val);
                                avg_x.Add(start_val + (step_val * sample_cnt));

                                max[sample_cnt] = rssi_val;
                                max_y.Add(rssi_val);
                                max_x.Add(start_val + (step_val * sample_cnt));

                                // In the first sweep the density count uses the raw byte as the
                                // row, and the level is marked as 1.
                                enrg_den[sample_cnt, args.data[i]]++;
                                enrg_color[sample_cnt, args.data[i]] = 1;
                                rowStringArray[sample_cnt] = rssi_val.ToString();

                                sample_cnt++;
                            }
                            zGraph.f_Refresh();
                            // Eight full reports bring sum_cnt to 488, which routes the next
                            // report into the final-report branch.
                            sum_cnt += 61;
                        }
                        else
                        {
                            // Final report of the first sweep: sum_cnt rises by one per sample,
                            // 488 + 13 = 501, which switches later reports to the in-place path.
                            for (i = 3; i < 16; i++)
                            {
                                cal2 = cal_cur[sample_cnt];
                                rssi_val = ((float)args.data[i] - 128) / 2 - RSSI_offset + att_cal_val + cal1 + ext_att_val + cal2;

                                int tt;
                                tt = (int)(zGraph.m_fYEndSYS - rssi_val);
                                if (tt >= 39)//暂定，see LabView labview code for more range!
                                    tt = 39;

                                if (tt < 0)
                                    linearity_cal = 0;
                                else
                                    linearity_cal = cal_amp[tt];

                                rssi_val += linearity_cal;

                                if (rssi_val > (zGraph.m_fYEndSYS + 20) && !amp_warning_showed)
                                {
                                    if (Lis_socket == null || !Lis_socket.Connected)
                                    {
                                        MessageBox.Show("Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.");
                                    }
                                    else
                                    {
                                        string err = "Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.";
                                        try
                                        {
                                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                            {
                                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                                Stream.Flush();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                                        }

                                    }
                                    amp_warning_showed = true;
                                }

                                cur_y.Add(rssi_val);//index=sample_cnt;object=rssi_val
                                cur[sample_cnt] = rssi_val;
                                cur_x.Add(start_val + (step_val * sample_cnt));

                                avg[sample_cnt] = rssi_val;
                                mvavg_buf[0, sample_cnt] = rssi_val;
                                avg_y.Add(rssi_val);
                                avg_x.Add(start_val + (step_val * sample_cnt));

                                max[sample_cnt] = rssi_val;
                                max_y.Add(rssi_val);
                                max_x.Add(start_val + (step_val * sample_cnt));

                                enrg_den[sample_cnt, args.data[i]]++;
                                enrg_color[sample_cnt, args.data[i]] = 1;
                                rowStringArray[sample_cnt] = rssi_val.ToString();

                                sample_cnt++;
                                sum_cnt++;
                            }

                            // The first sweep's row becomes the first entry of the history.
                            ls.Add((string[])rowStringArray.Clone());
                            //server socket
                            if (Lis_socket != null)
                            {
                                if (Lis_socket.Connected)
                                {
                                    string message = string.Join(",", rowStringArray);
                                    try
                                    {
                                        using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                        {
                                            Stream.Write(Encoding.Default.GetBytes(message), 0, Encoding.Default.GetBytes(message).Length);
                                            Stream.Flush();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                                    }
                                }
                            }

                            zGraph.f_Refresh();

                            // frame_cnt becomes 1 here, so the moving average in the next sweep
                            // weights this first frame correctly.
                            min_den = 1; max_den = 1;
                            frame_cnt++;
                        }
                    }							
                }
            }
        }//Data Resieve

        /// <summary>
        /// Logs each completed send reported by the usb component.
        /// </summary>
        private void usb_OnDataSend(object sender, EventArgs e)
        {
            this.lb_message.Items.Insert(0, "USB Data Sent");
        }

        /// <summary>
        /// Validates the center and span, derives the sweep geometry, bandwidth, graph range,
        /// attenuators and per-point calibration, clears every trace, stops the device, waits, then
        /// calls send_settings; it returns false on rejected input or when the stop report cannot
        /// be sent.
        /// </summary>
        private bool btn_Apply_click()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The checkbox state fixes the 30 dB offset that is added to every sample and to the
            // graph range.
            if (Ext_ATT.Checked)
            {
                //30dB external attenuator		
                ext_att_val = 30;
            }
            else
            {//no external attenuator
                ext_att_val = 0;
            }

            stopped = false;

            // The center must parse and the whole span must fit in 0..5400; center 100 with span
            // 500 gives a start of −150 and is rejected.
            if (float.TryParse(Center.Text, out center_val) && (center_val - (0.5) * float.Parse(Span.Text) >= 0) && (center_val + (0.5) * float.Parse(Span.Text) <= 5400))
            {
                // For spans of 500 and 1000 the range may not straddle 850: center 800 with span
                // 500 (550..1050) is rejected, while center 600 (350..850) passes because the stop
                // is not above 850.
                if ((Int32.Parse(Span.Text) == 1000) || (Int32.Parse(Span.Text) == 500))
                {
                    if (float.Parse(Center.Text) - (0.5) * float.Parse(Span.Text) >= 0 && float.Parse(Center.Text) - (0.5) * float.Parse(Span.Text) < 850 && float.Parse(Center.Text) + (0.5) * float.Parse(Span.Text) > 850)
                    {                      
                        // Errors go back to the TCP client when one is connected, so a remote
                        // caller sees why its start failed.
                        if (Lis_socket == null || !Lis_socket.Connected)
                        {
                            MessageBox.Show("For Span 500MHz and 1000MHz, Start-Stop Frequency Range must be within 0-850MHz or 850MHz-5350MHz. Refill please!! ");
                        }
                        else
                        {
                            string err = "For Span 500MHz and 1000MHz, Start-Stop Frequency Range must be within 0-850MHz or 850MHz-5350MHz. Refill please!! ";
                            try
                            {
                                using (NetworkStream Stream = new NetworkStream(Lis_socket))
                                {
                                    Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                    Stream.Flush();
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                            }

                        }
                        return false;
                    }
                }
                // Values are parsed again from the controls and become the fields that
                // send_settings and the data handler read.
                center_val = float.Parse(Center.Text);
                cen_cpy.Text = Center.Text;
                span_val = float.Parse(Span.Text);
                ref_val = Int32.Parse(ref_lvl.Text);
                // With the external attenuator, the offered items run from −30 to 30, so
                // subtracting 30 brings ref_val back into −60..0, for example 10 becomes −20.
                if (Ext_ATT.Checked)
                {
                    ref_val -= 30;
                }
                // Start and stop are shown as MHz; Step shows kHz, so a step of 0.2 displays as
                // 200.
                start_val = center_val - span_val / 2;
                this.Start.Text = start_val.ToString();
                stop_val = center_val + span_val / 2;
                this.Stop.Text = stop_val.ToString();
                step_val = (stop_val - start_val) / 500;
                this.Step.Text = (1000 * step_val).ToString();

                // Span picks the bandwidth: 1 and 5 use 58.036 (shown 50), 10 uses 101.563, 20
                // uses 203.125, and 50 and above use 541.667 (shown 500).
                if (span_val == 1)
                {
                    resBW_val = 58.036f;
                    ResBW.Text = "50";
                }
                if (span_val == (0))
                {
                    resBW_val = 58.036f;
                    ResBW.Text = "50";
                }
                if (span_val == (5))
                {
                    resBW_val = 58.036f;
                    ResBW.Text = "50";
                }
                if (span_val == (10))
                {
                    resBW_val = 101.563f;
                    ResBW.Text = "100";
                }
                if (span_val == (20))
                {
                    resBW_val = 203.125f;
                    ResBW.Text = "200";
                }
                if (span_val == (50))
                {
                    resBW_val = 541.667f;
                    ResBW.Text = "500";
                }
                if (span_val >= (100))
                {
                    resBW_val = 541.667f;
                    ResBW.Text = "500";
                }

                // Each reference level sets att_enum and an 80 dB graph range whose top is the
                // level plus ext_att_val; −20 with the external attenuator gives 10 down to −70.
                if (ref_val == -60)
                {
                    att_enum = 0;
                    zGraph.m_fYEndSYS = -60 + ext_att_val;
                    zGraph.m_fYBeginSYS = -140 + ext_att_val;

                }
                else if (ref_val == -50)
                {
                    att_enum = 1;
                    zGraph.m_fYEndSYS = -50 + ext_att_val;
                    zGraph.m_fYBeginSYS = -130 + ext_att_val;
                }
                else if (ref_val == -40)
                {
                    att_enum = 2;
                    zGraph.m_fYEndSYS = -40 + ext_att_val;
                    zGraph.m_fYBeginSYS = -120 + ext_att_val;
                }
                else if (ref_val == -30)
                {
                    att_enum = 3;
                    zGraph.m_fYEndSYS = -30 + ext_att_val;
                    zGraph.m_fYBeginSYS = -110 + ext_att_val;
                }
                else if (ref_val == -20)
                {
                    att_enum = 4;
                    zGraph.m_fYEndSYS = -20 + ext_att_val;
                    zGraph.m_fYBeginSYS = -100 + ext_att_val;
                }
                else if (ref_val == -10)
                {
                    att_enum = 5;
                    zGraph.m_fYEndSYS = -10 + ext_att_val;
                    zGraph.m_fYBeginSYS = -90 + ext_att_val;
                }
                else if (ref_val == 0)
                {
                    att_enum = 6;
                    zGraph.m_fYEndSYS = 0 + ext_att_val;
                    zGraph.m_fYBeginSYS = -80 + ext_att_val;
                }
                else
                {
                    // Any level outside the seven listed values falls back to the −60 settings.
                    att_enum = 0;
                    zGraph.m_fYEndSYS = -60 + ext_att_val;
                    zGraph.m_fYBeginSYS = -140 + ext_att_val;
                }

                // The attenuation is split across two stages: below −30, att1 takes ref + 60
                // (0..20) and att2 0; otherwise att1 is 30 and att2 takes ref + 30, so −50 gives
                // att1 10 and −10 gives att2 20.
                if (ref_val < -30)
                {
                    att1_val = ref_val + 60;
                    att2_val = 0;
                }
                else
                {//-30~0
                    att1_val = 30;
                    att2_val = ref_val + 30;
                }

                cal1 = -12f;

                // Adds back the attenuation in the conversion; for example ref −40 gives 20.
                att_cal_val = ref_val + 60;

            }
            else
            {
                // Input that fails to parse or lies out of range is reported to the client or
                // shown, and nothing is sent to the device.
                if (Lis_socket == null || !Lis_socket.Connected)
                {
                    MessageBox.Show("Sorry but your settings are not acceptable. Refill please!! ");
                }
                else
                {
                    string err = "Sorry but your settings are not acceptable. Refill please!! ";
                    try
                    {
                        using (NetworkStream Stream = new NetworkStream(Lis_socket))
                        {
                            Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                            Stream.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                    }

                }
                return false;
            }

            // Fills cal_cur for the chosen att_enum, using the step and start converted from MHz
            // to Hz.
            CALUtil.Cal_point2line(att_enum, cal_mat, 1.0e8f, 1.0e8f, step_val * 1000000,
                                   start_val * 1000000, cal_cur);

            // The x axis matches the sweep range exactly.
            zGraph.m_fXBeginSYS = start_val;
            zGraph.m_fXEndSYS = stop_val;

            cur_x.Clear();
            cur_y.Clear();
            avg_x.Clear();
            avg_y.Clear();
            max_x.Clear();
            max_y.Clear();

            x1.Clear();
            y1.Clear();
            x2.Clear();
            y2.Clear();
            x3.Clear();
            y3.Clear();
            x4.Clear();
            y4.Clear();
            x5.Clear();
            y5.Clear();
            x6.Clear();
            y6.Clear();
            x7.Clear();
            y7.Clear();
            x8.Clear();
            y8.Clear();
            x9.Clear();
            y9.Clear();
            x10.Clear();
            y10.Clear();
            x11.Clear();
            y11.Clear();
            x12.Clear();
            y12.Clear();
            x13.Clear();
            y13.Clear();
            x14.Clear();
            y14.Clear();
            x15.Clear();
            y15.Clear();
            x16.Clear();
            y16.Clear();

            zGraph.f_reXY();

            zGraph.f_Refresh();

            // sum_cnt at 0 sends the next reports through the append path; frame_cnt at 0 restarts
            // averaging and the history ring.
            sum_cnt = 0;

            frame_cnt = 0;

            // Reports are ignored until send_settings enables drawing again, and the overload
            // warning is re-armed.
            drawing_ena = false;
            amp_warning_showed = false;

            try
            {
                // With no device, SpecifiedDevice is null and the call throws; the catch logs it
                // and returns false, so the caller keeps the button at "Start".
                HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), stop_cmd_data, 32);
            }
            catch (Exception Exc)
            {
                Console.WriteLine(Exc.ToString());
                return false;
            }
            // Waits 1400 ms after the stop before the new configuration is sent.
            System.Threading.Thread.Sleep(1400);
            send_settings();
            return true;
        }

        /// <summary>
        /// Handles both the UI click and remote orders: the text "Stop" means a sweep is running
        /// and it should stop; any other text means apply and start.
        /// </summary>
        private void stop_button_Click(object sender, System.EventArgs e)
        {
            // Stop path: saves the history, stops the device, waits, and unlocks the parameter
            // controls.
            if (stop_button.Text == "Stop")
            {
                Cursor.Current = Cursors.WaitCursor;
                drawing_ena = false;
                stopped = false;

                // The history is written to buf_file_name and cleared only when it holds rows.
                if (ls.Count != 0)
                {
                    CSVUtil.WriteCSV(buf_file_name, false, ls);
                    ls.Clear();
                }
                try
                {
                    // If the stop report cannot be sent, the method returns with the button still
                    // reading "Stop" and the controls locked.
                    HidD_SetFeature(usb.SpecifiedDevice.GetHandle(), stop_cmd_data, 32);
                }
                catch (Exception Exc)
                {
                    Console.WriteLine(Exc.ToString());
                    return;
                }


                // Waits 1200 ms for the device to finish the stop before the UI is unlocked.
                System.Threading.Thread.Sleep(1200);
                Cursor.Current = Cursors.Default;
                // Restores the start state so the parameter controls can be edited again.
                stopped = true;
                stop_button.Text = "Start";
                Ext_ATT.Enabled = true;
                Center.Enabled = true;
                Span.Enabled = true;
                ref_lvl.Enabled = true;
                oversmpl.Enabled = true;

                running_state = false;
            }
            else
            {
                // Start path: an invalid or absent device is reported and nothing is sent.
                if (!dev_ready)
                {
                    if (Lis_socket == null || !Lis_socket.Connected)
                    {
                        MessageBox.Show("Sorry but the valid device is not present. Plug it in!! ");
                    }
                    else
                    {
                        string err = "Sorry but the valid device is not present. Plug it in!! ";
                        try
                        {
                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                            {
                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                Stream.Flush();
                            }
                             
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                        }
                    }
                      

                }
                else
                {

                    // A marker that is still on is turned off first, so the toggles are usable
                    // once a new sweep begins.
                    if (mesr_button.Text == "Off")
                    {
                        mesr_button.Text = "On";
                        zGraph.f_SetMesrEnable(mesr_idx, false);//disabel marker test start		
                        Cur_btn.Enabled = true;
                        Avg_btn.Enabled = true;
                        Max_btn.Enabled = true;
                        Den_btn.Enabled = true;
                        Curves.Enabled = true;
                		Avg_btn.Checked = false;
                        Max_btn.Checked = false;
                        Den_btn.Checked = false;
                    }

                    // Only a successful apply switches the button to "Stop" and locks the
                    // parameter controls, since they must stay fixed while sweeping.
                    if (btn_Apply_click())
                    {
                        stop_button.Text = "Stop";
                        mesr_button.Text = "On";
                        zGraph.f_SetMesrEnable(mesr_idx, false);//disabel marker test start		                
                        Ext_ATT.Enabled = false;
                        Center.Enabled = false;
                        Span.Enabled = false;
                        ref_lvl.Enabled = false;
                        oversmpl.Enabled = false;

                    }
                }
            }
        }

        /// <summary>
        /// Closes the client connection, stops the listener and ends the process.
        /// </summary>
        private void Sniffer_FormClosing(object sender, FormClosingEventArgs e)
        {
           
            try
            {
                // With no client ever connected Lis_socket is null; the exception is swallowed so
                // that closing continues.
                if (Lis_socket.Connected)
                {
                    Lis_socket.Disconnect(false);
                }
                Lis_socket.Close();
            }
            catch (System.Exception )
            { }
            Lis.Stop();
            // Environment.Exit also ends the foreground Res_Message threads, which would otherwise
            // keep the process running.
            System.Environment.Exit(0);
        }



        /// <summary>
        /// Shows or hides curve 0; the bright color means shown and a darker shade means hidden.
        /// </summary>
        private void Cur_btn_CheckedChanged(object sender, EventArgs e)
        {
            if (Cur_btn.Checked)
            {
                zGraph.f_SetEnable(0, true);
                Cur_btn.BackColor = System.Drawing.Color.FromArgb(249, 245, 0);
            }
            else
            {
                zGraph.f_SetEnable(0, false);
                Cur_btn.BackColor = System.Drawing.Color.FromArgb(192, 192, 0);
            }
            zGraph.f_Refresh();
        }

        /// <summary>
        /// Same pattern for the average curve, index 1.
        /// </summary>
        private void Avg_btn_CheckedChanged(object sender, EventArgs e)
        {
            if (Avg_btn.Checked)
            {
                zGraph.f_SetEnable(1, true);
                Avg_btn.BackColor = System.Drawing.Color.FromArgb(100, 189, 99);
            }
            else
            {
                zGraph.f_SetEnable(1, false);
                Avg_btn.BackColor = System.Drawing.Color.FromArgb(44, 101, 44);
            }
            zGraph.f_Refresh();
        }

        /// <summary>
        /// Same pattern for the max-hold curve, index 2.
        /// </summary>
        private void Max_btn_CheckedChanged(object sender, EventArgs e)
        {
            if (Max_btn.Checked)
            {
                zGraph.f_SetEnable(2, true);
                Max_btn.BackColor = System.Drawing.Color.FromArgb(235, 107, 155);
            }
            else
            {
                zGraph.f_SetEnable(2, false);
                Max_btn.BackColor = System.Drawing.Color.FromArgb(150, 20, 69);
            }
            zGraph.f_Refresh();
        }

        /// <summary>
        /// Density spans sixteen curves, indices 3..18, which are all shown or hidden together.
        /// </summary>
        private void Den_btn_CheckedChanged(object sender, EventArgs e)
        {
            if (Den_btn.Checked)
            {
                zGraph.f_SetEnable(3, true);
                zGraph.f_SetEnable(4, true);
                zGraph.f_SetEnable(5, true);
                zGraph.f_SetEnable(6, true);
                zGraph.f_SetEnable(7, true);
                zGraph.f_SetEnable(8, true);
                zGraph.f_SetEnable(9, true);
                zGraph.f_SetEnable(10, true);
                zGraph.f_SetEnable(11, true);
                zGraph.f_SetEnable(12, true);
                zGraph.f_SetEnable(13, true);
                zGraph.f_SetEnable(14, true);
                zGraph.f_SetEnable(15, true);
                zGraph.f_SetEnable(16, true);
                zGraph.f_SetEnable(17, true);
                zGraph.f_SetEnable(18, true);
                Den_btn.BackColor = System.Drawing.Color.FromArgb(155, 157, 234);
            }
            else
            {
                zGraph.f_SetEnable(3, false);
                zGraph.f_SetEnable(4, false);
                zGraph.f_SetEnable(5, false);
                zGraph.f_SetEnable(6, false);
                zGraph.f_SetEnable(7, false);
                zGraph.f_SetEnable(8, false);
                zGraph.f_SetEnable(9, false);
                zGraph.f_SetEnable(10, false);
                zGraph.f_SetEnable(11, false);
                zGraph.f_SetEnable(12, false);
                zGraph.f_SetEnable(13, false);
                zGraph.f_SetEnable(14, false);
                zGraph.f_SetEnable(15, false);
                zGraph.f_SetEnable(16, false);
                zGraph.f_SetEnable(17, false);
                zGraph.f_SetEnable(18, false);
                Den_btn.BackColor = System.Drawing.Color.FromArgb(159, 157, 91);
            }
            zGraph.f_Refresh();
        }

        /// <summary>
        /// Toggles the marker on the curve chosen in Curves; while it is on, only that curve is
        /// shown and the curve toggles are locked.
        /// </summary>
        private void mesr_button_Click(object sender, System.EventArgs e)
        {
            #region 
            // No marker until the first sweep has filled all three lists.
            if ((cur_y.Count == 0) || (avg_y.Count == 0) || (max_y.Count == 0))
            {
                return;
            }

            // "On" means the marker is currently off and should be turned on.
            if (mesr_button.Text == "On")
            {
                mesr_button.Text = "Off";


                Cur_btn.Checked = false;
                Avg_btn.Checked = false;
                Max_btn.Checked = false;
                Den_btn.Checked = false;
                // The curve text fixes both the shown curve and mesr_idx: Current 0, Average 1,
                // Max 2.
                if (Curves.Text == "Current")
                {
                    Cur_btn.Checked = true;
                    mesr_idx = 0;
                }

                if (Curves.Text == "Average")
                {
                    Avg_btn.Checked = true;
                    mesr_idx = 1;
                }

                if (Curves.Text == "Max")
                {
                    Max_btn.Checked = true;
                    mesr_idx = 2;
                }
                zGraph.f_SetMesrEnable(mesr_idx, true);


                // The toggles are locked so the marked curve cannot be hidden while its marker is
                // active.
                Cur_btn.Enabled = false;
                Avg_btn.Enabled = false;
                Max_btn.Enabled = false;
                Den_btn.Enabled = false;
                Curves.Enabled = false;

            }
            else
            {
                // The marker is turned off on the same index it was turned on for, and the toggles
                // are unlocked.
                mesr_button.Text = "On";
                zGraph.f_SetMesrEnable(mesr_idx, false);//disabel marker test start		

                Cur_btn.Enabled = true;
                Avg_btn.Enabled = true;
                Max_btn.Enabled = true;
                Den_btn.Enabled = true;
                Curves.Enabled = true;

            }
            zGraph.f_Refresh();
            #endregion
        }

        /// <summary>
        /// Swaps the reference level list between the external attenuator and direct ranges, and
        /// warns about the attenuator when it is checked.
        /// </summary>
        private void Ext_ATT_CheckedChanged(object sender, EventArgs e)
        {
            #region
            if (Ext_ATT.Checked)
            {
                if (Lis_socket == null || !Lis_socket.Connected)
                {
                    MessageBox.Show("Warning: Please make sure you connect the 30dB external attenuator with device before starting. Or the device may be damaged by high power in test. ");
                }
                else
                {
                    string err = "Warning: Please make sure you connect the 30dB external attenuator with device before starting. Or the device may be damaged by high power in test. ";
                    try
                    {
                        using (NetworkStream Stream = new NetworkStream(Lis_socket))
                        {
                            Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                            Stream.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                    }


                }
             
                // The external attenuator range is the direct range raised by 30; index 3 selects
                // "0".
                ref_lvl.Items.Clear();
                ref_lvl.Items.Add("-30");
                ref_lvl.Items.Add("-20");
                ref_lvl.Items.Add("-10");
                ref_lvl.Items.Add("0");
                ref_lvl.Items.Add("10");
                ref_lvl.Items.Add("20");
                ref_lvl.Items.Add("30");
                ref_lvl.SelectedIndex = 3;
            }
            else
            {
                // The direct range; index 6 also selects "0".
                ref_lvl.Items.Clear();
                ref_lvl.Items.Add("-60");
                ref_lvl.Items.Add("-50");
                ref_lvl.Items.Add("-40");
                ref_lvl.Items.Add("-30");
                ref_lvl.Items.Add("-20");
                ref_lvl.Items.Add("-10");
                ref_lvl.Items.Add("0");
                ref_lvl.SelectedIndex = 6;
            }
            #endregion
        }

        /// <summary>
        /// Accumulates 100 ms per tick and stops at 2000, re-enabling stop_button.
        /// </summary>
        private void doubleClickTimer_Tick(object sender, EventArgs e)
        {
            milliseconds += 100;

            if (milliseconds >= 2000)
            {
                this.doubleClickTimer.Stop();
                stop_button.Enabled = true;
            }
        }

        private void logo_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Runs on the background thread: each accepted connection becomes the served client, the
        /// previous one is closed, and a new Res_Message thread reads orders from it.
        /// </summary>
        public void Listen_Port()
        {

            while (Globle._IsListen_Port)
            {
                try
                {
                    // The old socket is kept so that it can be closed after the new one is
                    // installed.
                    Socket last = Lis_socket;
                    Lis_socket = Lis.AcceptSocket();//创建连接客户端的socket实例
                    // Closing the old socket makes its reader's Read fail, and the reader then
                    // leaves its loop because its socket is no longer Lis_socket.
                    if (last != null)
                    {//only the newest client is served.
                        last.Close();
                    }
                    // One reader thread per client, each given its own socket.
                    Thread th = new Thread(Res_Message);
                    th.Start(Lis_socket);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Reads orders from one client until the socket closes, a newer client replaces it, or the
        /// Globle flag is cleared; read errors are swallowed and the loop tries again.
        /// </summary>
        public void Res_Message(object client)
        {
            Socket client_socket = (Socket)client;
            // Checking against Lis_socket ends this loop once Listen_Port has accepted a newer
            // client.
            while (Globle._IsResvice_Message && client_socket == Lis_socket && client_socket.Connected)
            {
                try
                {
                    using (NetworkStream Stream = new NetworkStream(client_socket))
                    {
                        byte[] bytes = new byte[1024];//用于记录接收客户端信息的字节数组。
                        // Reads at most 1024 bytes, so one read may hold part of an order or
                        // several orders.
                        int len = Stream.Read(bytes, 0, bytes.Length);
                        // A read of zero bytes means the client closed its side.
                        if (len == 0)
                        {//the client has closed the connection.
                            client_socket.Close();
                            break;
                        }
                        // Orders are separated by "||"; for example "$Start||2400,5,0,6,0" splits
                        // into "$Start" and its argument string.
                        string result = Encoding.Default.GetString(bytes, 0, len);
                        string[] Order_Set = result.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        Order_Catcher(Order_Set, len);
                    }

                }
                catch (Exception)
                {

                }

            }
        }

        /// <summary>
        /// Applies one remote order on the UI thread: "$Start" sets the controls from the arguments
        /// and presses start, and "$Stop" presses stop; other orders are ignored.
        /// </summary>
        public void Order_Catcher(string[] Order_Set, int len)
        {
            // Called from a reader thread, so it blocks until the UI thread has run the order.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string[], int>(Order_Catcher), new object[] { Order_Set, len });
                return;
            }
            // Only the first element is used as the order; later elements other than the argument
            // string are ignored.
            string order = Order_Set[0];
            switch (order)
            {
                case "$Start":
                    // A second start while running gets a reply and changes nothing.
                    if (stop_button.Text == "Stop")
                    {//the device is already running.

                        string err = "Already started.Please stop running first.";

                        try
                        {
                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                            {
                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                Stream.Flush();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                        }
                        break;
                    }

                    // Arguments: center MHz, Span index 0..7, external attenuator 0 or 1, ref_lvl
                    // index 0..6, and oversmpl index 0..6.
                    string[] tmp = Order_Set[1].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                 
                    // Out-of-range arguments end the order silently, with no reply to the client.
                    if ((Int32.Parse(tmp[1]) > 7) || (Int32.Parse(tmp[1]) < 0))
                    {
                        break;
                    }
                    if ((Int32.Parse(tmp[3]) > 6) || (Int32.Parse(tmp[3]) < 0))
                    {
                        break;
                    }
                    if ((Int32.Parse(tmp[4]) > 6) || (Int32.Parse(tmp[4]) < 0))
                    {
                        break;
                    }
                    if ((tmp[2] != "1")&&(tmp[2] != "0"))
                    {
                        break;
                    }
                    // A running sweep also rejects a start without replying.
                    if (running_state)
                    {//device is sweeping
                        break;
                    }

                    // The controls are set as a user would set them, so btn_Apply_click reads them
                    // the same way.
                    Center.Text = tmp[0];
                    Span.SelectedIndex = (Int32.Parse(tmp[1]));
                    oversmpl.SelectedIndex = Int32.Parse(tmp[4]);
                    // Ext_ATT is set before ref_lvl because its change handler rebuilds the
                    // ref_lvl items and resets the selection; setting the index afterwards keeps
                    // the requested level.
                    if(tmp[2]== "1")
                    {
                        Ext_ATT.Checked = true;
                    }
                    else
                    {
                        Ext_ATT.Checked = false;
                    }
                    // With the external attenuator the same index picks from the shifted list, so
                    // index 3 means "0" instead of "−30".
                    ref_lvl.SelectedIndex = Int32.Parse(tmp[3]);
                    // The button text is "Start" here, so the click runs the apply-and-start path.
                    stop_button_Click(null, null);
                    stop_button.Enabled = true;
                    break;

                case "$Stop":
                  

                    // A stop while already stopped gets a reply and changes nothing.
                    if (stop_button.Text == "Start")
                    {//the device is not running.

                        string err = "Already stopped.Ready for start.";

                        try
                        {
                            using (NetworkStream Stream = new NetworkStream(Lis_socket))
                            {
                                Stream.Write(Encoding.Default.GetBytes(err), 0, Encoding.Default.GetBytes(err).Length);
                                Stream.Flush();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("try sending data back via listener socket : " + ex.Message);
                        }

                        break;
                    }

                    // The button text is "Stop" here, so the click runs the save-and-stop path.
                    stop_button_Click(null, null);
                    stop_button.Enabled = true;

                    break;
            }
        }


		/// <summary>
		/// Disposes the designer components, including the usb port.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sniffer));
            this.lb_recieved = new System.Windows.Forms.Label();
            this.lb_vendor = new System.Windows.Forms.Label();
            this.lb_product = new System.Windows.Forms.Label();
            this.lb_senddata = new System.Windows.Forms.Label();
            this.lb_messages = new System.Windows.Forms.Label();
            this.gb_filter = new System.Windows.Forms.GroupBox();
            this.lb_read = new System.Windows.Forms.ListBox();
            this.lb_message = new System.Windows.Forms.ListBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.oversmpl = new System.Windows.Forms.ComboBox();
            this.Ext_ATT = new System.Windows.Forms.CheckBox();
            this.stop_button = new System.Windows.Forms.Button();
            this.ref_lvl = new System.Windows.Forms.ComboBox();
            this.Span = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Center = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mesr_button = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.Curves = new System.Windows.Forms.ComboBox();
            this.Cur_btn = new System.Windows.Forms.CheckBox();
            this.Avg_btn = new System.Windows.Forms.CheckBox();
            this.Max_btn = new System.Windows.Forms.CheckBox();
            this.Den_btn = new System.Windows.Forms.CheckBox();
            this.logo = new System.Windows.Forms.Panel();
            this.Start = new System.Windows.Forms.Label();
            this.Step = new System.Windows.Forms.Label();
            this.cen_cpy = new System.Windows.Forms.Label();
            this.ResBW = new System.Windows.Forms.Label();
            this.Stop = new System.Windows.Forms.Label();
            this.swp_time = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.zGraph = new ZhengJuyin.UI.ZGraph();
            this.usb = new UsbLibrary.UsbHidPort(this.components);
            this.gb_filter.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_recieved
            // 
            this.lb_recieved.Location = new System.Drawing.Point(9, 127);
            this.lb_recieved.Name = "lb_recieved";
            this.lb_recieved.Size = new System.Drawing.Size(55, 13);
            this.lb_recieved.TabIndex = 4;
            this.lb_recieved.Text = "USB Data";
            this.lb_recieved.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lb_vendor
            // 
            this.lb_vendor.Location = new System.Drawing.Point(9, 22);
            this.lb_vendor.Name = "lb_vendor";
            this.lb_vendor.Size = new System.Drawing.Size(81, 13);
            this.lb_vendor.TabIndex = 5;
            this.lb_vendor.Text = "Device Vendor ";
            this.lb_vendor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lb_product
            // 
            this.lb_product.Location = new System.Drawing.Point(9, 45);
            this.lb_product.Name = "lb_product";
            this.lb_product.Size = new System.Drawing.Size(64, 13);
            this.lb_product.TabIndex = 6;
            this.lb_product.Text = "Device S/N";
            this.lb_product.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lb_senddata
            // 
            this.lb_senddata.ForeColor = System.Drawing.Color.White;
            this.lb_senddata.Location = new System.Drawing.Point(0, 478);
            this.lb_senddata.Name = "lb_senddata";
            this.lb_senddata.Size = new System.Drawing.Size(35, 13);
            this.lb_senddata.TabIndex = 5;
            this.lb_senddata.Text = "Start";
            this.lb_senddata.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lb_messages
            // 
            this.lb_messages.AutoSize = true;
            this.lb_messages.Location = new System.Drawing.Point(9, 97);
            this.lb_messages.Name = "lb_messages";
            this.lb_messages.Size = new System.Drawing.Size(80, 13);
            this.lb_messages.TabIndex = 7;
            this.lb_messages.Text = "USB Messages";
            this.lb_messages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_filter
            // 
            this.gb_filter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.gb_filter.Controls.Add(this.lb_recieved);
            this.gb_filter.Controls.Add(this.lb_read);
            this.gb_filter.Controls.Add(this.lb_message);
            this.gb_filter.Controls.Add(this.lb_messages);
            this.gb_filter.Controls.Add(this.label15);
            this.gb_filter.Controls.Add(this.label19);
            this.gb_filter.Controls.Add(this.label18);
            this.gb_filter.Controls.Add(this.lb_product);
            this.gb_filter.Controls.Add(this.label14);
            this.gb_filter.Controls.Add(this.lb_vendor);
            this.gb_filter.ForeColor = System.Drawing.Color.White;
            this.gb_filter.Location = new System.Drawing.Point(573, 18);
            this.gb_filter.Name = "gb_filter";
            this.gb_filter.Size = new System.Drawing.Size(341, 153);
            this.gb_filter.TabIndex = 5;
            this.gb_filter.TabStop = false;
            this.gb_filter.Text = "Unknown Device";
            // 
            // lb_read
            // 
            this.lb_read.FormattingEnabled = true;
            this.lb_read.Location = new System.Drawing.Point(111, 123);
            this.lb_read.Name = "lb_read";
            this.lb_read.Size = new System.Drawing.Size(212, 17);
            this.lb_read.TabIndex = 8;
            // 
            // lb_message
            // 
            this.lb_message.FormattingEnabled = true;
            this.lb_message.Location = new System.Drawing.Point(111, 95);
            this.lb_message.Name = "lb_message";
            this.lb_message.Size = new System.Drawing.Size(212, 17);
            this.lb_message.TabIndex = 6;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(114, 45);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(100, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "N/A";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(115, 71);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(99, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "N/A";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(9, 71);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(87, 13);
            this.label18.TabIndex = 6;
            this.label18.Text = "Firmware Version";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(114, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(120, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "Unknown";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.oversmpl);
            this.groupBox1.Controls.Add(this.Ext_ATT);
            this.groupBox1.Controls.Add(this.stop_button);
            this.groupBox1.Controls.Add(this.ref_lvl);
            this.groupBox1.Controls.Add(this.Span);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.Center);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Location = new System.Drawing.Point(573, 186);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(344, 169);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Parameter Setting";
            // 
            // oversmpl
            // 
            this.oversmpl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oversmpl.FormattingEnabled = true;
            this.oversmpl.Items.AddRange(new object[] {
            "x1    (CW Mode)",
            "x1.5 (Burst Mode)",
            "x2    (Burst Mode)",
            "x4    (Burst Mode)",
            "x8    (Burst Mode)",
            "x16  (Burst Mode)",
            "x32  (Burst Mode)"});
            this.oversmpl.Location = new System.Drawing.Point(100, 126);
            this.oversmpl.Name = "oversmpl";
            this.oversmpl.Size = new System.Drawing.Size(110, 21);
            this.oversmpl.TabIndex = 102;
            // 
            // Ext_ATT
            // 
            this.Ext_ATT.AutoSize = true;
            this.Ext_ATT.Location = new System.Drawing.Point(219, 95);
            this.Ext_ATT.Name = "Ext_ATT";
            this.Ext_ATT.Size = new System.Drawing.Size(119, 17);
            this.Ext_ATT.TabIndex = 101;
            this.Ext_ATT.Text = "External ATT(30dB)";
            this.Ext_ATT.UseVisualStyleBackColor = true;
            this.Ext_ATT.CheckedChanged += new System.EventHandler(this.Ext_ATT_CheckedChanged);
            // 
            // stop_button
            // 
            this.stop_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.stop_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.stop_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.stop_button.ForeColor = System.Drawing.Color.Black;
            this.stop_button.Location = new System.Drawing.Point(219, 22);
            this.stop_button.Name = "stop_button";
            this.stop_button.Size = new System.Drawing.Size(112, 55);
            this.stop_button.TabIndex = 11;
            this.stop_button.Text = "Stop";
            this.stop_button.UseVisualStyleBackColor = true;
            this.stop_button.Click += new System.EventHandler(this.stop_button_Click);
            // 
            // ref_lvl
            // 
            this.ref_lvl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ref_lvl.FormattingEnabled = true;
            this.ref_lvl.Items.AddRange(new object[] {
            "-60",
            "-50",
            "-40",
            "-30",
            "-20",
            "-10",
            "0"});
            this.ref_lvl.Location = new System.Drawing.Point(100, 91);
            this.ref_lvl.Name = "ref_lvl";
            this.ref_lvl.Size = new System.Drawing.Size(110, 21);
            this.ref_lvl.TabIndex = 10;
            // 
            // Span
            // 
            this.Span.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Span.FormattingEnabled = true;
            this.Span.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "20",
            "50",
            "100",
            "500",
            "1000"});
            this.Span.Location = new System.Drawing.Point(100, 56);
            this.Span.Name = "Span";
            this.Span.Size = new System.Drawing.Size(110, 21);
            this.Span.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Center-Freq(MHz)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 129);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(66, 13);
            this.label20.TabIndex = 4;
            this.label20.Text = "Sweep Time";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 95);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(80, 13);
            this.label12.TabIndex = 4;
            this.label12.Text = "Amplitude(dBm)";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Span(MHz)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Center
            // 
            this.Center.Location = new System.Drawing.Point(100, 22);
            this.Center.Name = "Center";
            this.Center.Size = new System.Drawing.Size(110, 20);
            this.Center.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(416, 477);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Stop";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.Color.White;
            this.label11.Location = new System.Drawing.Point(322, 510);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(27, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "KHz";
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(103, 508);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(27, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "KHz";
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(103, 479);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "MHz";
            // 
            // label5
            // 
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(527, 476);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "MHz";
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(204, 507);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "Res BW";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(0, 507);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Step";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(320, 478);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "MHz";
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(204, 478);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Center";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.Color.White;
            this.label13.Location = new System.Drawing.Point(527, 504);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(26, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Sec";
            // 
            // label16
            // 
            this.label16.ForeColor = System.Drawing.Color.White;
            this.label16.Location = new System.Drawing.Point(416, 505);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(40, 13);
            this.label16.TabIndex = 9;
            this.label16.Text = "Sweep";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mesr_button);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.Curves);
            this.groupBox2.ForeColor = System.Drawing.Color.White;
            this.groupBox2.Location = new System.Drawing.Point(573, 369);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(344, 92);
            this.groupBox2.TabIndex = 101;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Marker / Bandwidth";
            // 
            // mesr_button
            // 
            this.mesr_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.mesr_button.ForeColor = System.Drawing.Color.Black;
            this.mesr_button.Location = new System.Drawing.Point(222, 19);
            this.mesr_button.Name = "mesr_button";
            this.mesr_button.Size = new System.Drawing.Size(112, 55);
            this.mesr_button.TabIndex = 10;
            this.mesr_button.Text = "On";
            this.mesr_button.UseVisualStyleBackColor = true;
            this.mesr_button.Click += new System.EventHandler(this.mesr_button_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(9, 30);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(68, 13);
            this.label17.TabIndex = 4;
            this.label17.Text = "Select Curve";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Curves
            // 
            this.Curves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Curves.FormattingEnabled = true;
            this.Curves.Items.AddRange(new object[] {
            "Current",
            "Average",
            "Max"});
            this.Curves.Location = new System.Drawing.Point(100, 27);
            this.Curves.Name = "Curves";
            this.Curves.Size = new System.Drawing.Size(110, 21);
            this.Curves.TabIndex = 9;
            // 
            // Cur_btn
            // 
            this.Cur_btn.Appearance = System.Windows.Forms.Appearance.Button;
            this.Cur_btn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(245)))), ((int)(((byte)(0)))));
            this.Cur_btn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Cur_btn.Location = new System.Drawing.Point(236, -1);
            this.Cur_btn.Name = "Cur_btn";
            this.Cur_btn.Size = new System.Drawing.Size(80, 23);
            this.Cur_btn.TabIndex = 104;
            this.Cur_btn.Text = "Current     ";
            this.Cur_btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Cur_btn.UseVisualStyleBackColor = false;
            this.Cur_btn.CheckedChanged += new System.EventHandler(this.Cur_btn_CheckedChanged);
            // 
            // Avg_btn
            // 
            this.Avg_btn.Appearance = System.Windows.Forms.Appearance.Button;
            this.Avg_btn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(101)))), ((int)(((byte)(44)))));
            this.Avg_btn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Avg_btn.Location = new System.Drawing.Point(315, -1);
            this.Avg_btn.Name = "Avg_btn";
            this.Avg_btn.Size = new System.Drawing.Size(80, 23);
            this.Avg_btn.TabIndex = 104;
            this.Avg_btn.Text = "Average     ";
            this.Avg_btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Avg_btn.UseVisualStyleBackColor = false;
            this.Avg_btn.CheckedChanged += new System.EventHandler(this.Avg_btn_CheckedChanged);
            // 
            // Max_btn
            // 
            this.Max_btn.Appearance = System.Windows.Forms.Appearance.Button;
            this.Max_btn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(20)))), ((int)(((byte)(69)))));
            this.Max_btn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Max_btn.Location = new System.Drawing.Point(395, -1);
            this.Max_btn.Name = "Max_btn";
            this.Max_btn.Size = new System.Drawing.Size(80, 23);
            this.Max_btn.TabIndex = 104;
            this.Max_btn.Text = "Max";
            this.Max_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Max_btn.UseVisualStyleBackColor = false;
            this.Max_btn.CheckedChanged += new System.EventHandler(this.Max_btn_CheckedChanged);
            // 
            // Den_btn
            // 
            this.Den_btn.Appearance = System.Windows.Forms.Appearance.Button;
            this.Den_btn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(157)))), ((int)(((byte)(91)))));
            this.Den_btn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Den_btn.Location = new System.Drawing.Point(473, -1);
            this.Den_btn.Name = "Den_btn";
            this.Den_btn.Size = new System.Drawing.Size(80, 23);
            this.Den_btn.TabIndex = 104;
            this.Den_btn.Text = "Density     ";
            this.Den_btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Den_btn.UseVisualStyleBackColor = false;
            this.Den_btn.CheckedChanged += new System.EventHandler(this.Den_btn_CheckedChanged);
            // 
            // logo
            // 
            this.logo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.logo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("logo.BackgroundImage")));
            this.logo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.logo.Location = new System.Drawing.Point(45, 3);
            this.logo.Name = "logo";
            this.logo.Size = new System.Drawing.Size(251, 48);
            this.logo.TabIndex = 105;
            // 
            // Start
            // 
            this.Start.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Start.Location = new System.Drawing.Point(36, 475);
            this.Start.Name = "Start";
            this.Start.Size = new System.Drawing.Size(64, 20);
            this.Start.TabIndex = 9;
            this.Start.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Step
            // 
            this.Step.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Step.Location = new System.Drawing.Point(36, 504);
            this.Step.Name = "Step";
            this.Step.Size = new System.Drawing.Size(64, 20);
            this.Step.TabIndex = 9;
            this.Step.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cen_cpy
            // 
            this.cen_cpy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cen_cpy.Location = new System.Drawing.Point(254, 475);
            this.cen_cpy.Name = "cen_cpy";
            this.cen_cpy.Size = new System.Drawing.Size(64, 20);
            this.cen_cpy.TabIndex = 9;
            this.cen_cpy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ResBW
            // 
            this.ResBW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ResBW.Location = new System.Drawing.Point(254, 504);
            this.ResBW.Name = "ResBW";
            this.ResBW.Size = new System.Drawing.Size(64, 20);
            this.ResBW.TabIndex = 9;
            this.ResBW.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Stop
            // 
            this.Stop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Stop.Location = new System.Drawing.Point(460, 472);
            this.Stop.Name = "Stop";
            this.Stop.Size = new System.Drawing.Size(64, 20);
            this.Stop.TabIndex = 9;
            this.Stop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // swp_time
            // 
            this.swp_time.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.swp_time.Location = new System.Drawing.Point(460, 501);
            this.swp_time.Name = "swp_time";
            this.swp_time.Size = new System.Drawing.Size(64, 20);
            this.swp_time.TabIndex = 9;
            this.swp_time.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.logo);
            this.panel1.Location = new System.Drawing.Point(618, 472);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(299, 54);
            this.panel1.TabIndex = 106;
            // 
            // panel2
            // 
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.zGraph);
            this.panel2.Location = new System.Drawing.Point(6, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(550, 440);
            this.panel2.TabIndex = 107;
            // 
            // zGraph
            // 
            this.zGraph.BackColor = System.Drawing.Color.Maroon;
            this.zGraph.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.zGraph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.zGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zGraph.Location = new System.Drawing.Point(0, 0);
            this.zGraph.m_backColorH = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.zGraph.m_backColorL = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zGraph.m_BigXYBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.zGraph.m_BigXYButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.zGraph.m_BigXYButtonForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zGraph.m_ControlButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zGraph.m_ControlButtonForeColorH = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.zGraph.m_ControlButtonForeColorL = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.zGraph.m_ControlItemBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zGraph.m_coordinateLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zGraph.m_coordinateStringColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zGraph.m_coordinateStringTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zGraph.m_DirectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.zGraph.m_DirectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.zGraph.m_fXBeginSYS = 0F;
            this.zGraph.m_fXEndSYS = 1000F;
            this.zGraph.m_fYBeginSYS = -140F;
            this.zGraph.m_fYEndSYS = -60F;
            this.zGraph.m_GraphBackColor = System.Drawing.Color.Black;
            this.zGraph.m_iLineShowColor = System.Drawing.Color.White;
            this.zGraph.m_iLineShowColorAlpha = 100;
            this.zGraph.m_SySnameX = "Frequency[MHz]";
            this.zGraph.m_SySnameY = "Ref[dBm]";
            this.zGraph.m_SyStitle = "";
            this.zGraph.m_titleBorderColor = System.Drawing.Color.White;
            this.zGraph.m_titleColor = System.Drawing.Color.Black;
            this.zGraph.m_titlePosition = 0.18F;
            this.zGraph.m_titleSize = 9;
            this.zGraph.Margin = new System.Windows.Forms.Padding(0);
            this.zGraph.MinimumSize = new System.Drawing.Size(390, 292);
            this.zGraph.Name = "zGraph";
            this.zGraph.Size = new System.Drawing.Size(550, 440);
            this.zGraph.TabIndex = 7;
            // 
            // usb
            // 
            this.usb.ProductId = 1705;
            this.usb.VendorId = 5840;
            this.usb.OnSpecifiedDeviceRemoved += new System.EventHandler(this.usb_OnSpecifiedDeviceRemoved);
            this.usb.OnDeviceArrived += new System.EventHandler(this.usb_OnDeviceArrived);
            this.usb.OnDeviceRemoved += new System.EventHandler(this.usb_OnDeviceRemoved);
            this.usb.OnDataRecieved += new UsbLibrary.DataRecievedEventHandler(this.usb_OnDataRecieved);
            this.usb.OnSpecifiedDeviceArrived += new System.EventHandler(this.usb_OnSpecifiedDeviceArrived);
            this.usb.OnDataSend += new System.EventHandler(this.usb_OnDataSend);
            // 
            // Sniffer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.ClientSize = new System.Drawing.Size(927, 536);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Den_btn);
            this.Controls.Add(this.Max_btn);
            this.Controls.Add(this.Avg_btn);
            this.Controls.Add(this.Cur_btn);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gb_filter);
            this.Controls.Add(this.Stop);
            this.Controls.Add(this.swp_time);
            this.Controls.Add(this.ResBW);
            this.Controls.Add(this.cen_cpy);
            this.Controls.Add(this.Step);
            this.Controls.Add(this.Start);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lb_senddata);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label11);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximumSize = new System.Drawing.Size(933, 564);
            this.MinimumSize = new System.Drawing.Size(933, 564);
            this.Name = "Sniffer";
            this.Text = "TSA5G35 USB Mini Spectrum Analyzer version 2.3 - Zenverix Technologies Corp.  ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Sniffer_FormClosing);
            this.gb_filter.ResumeLayout(false);
            this.gb_filter.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region USB Hid OCX functions

        /// <summary>
        /// Sends a feature report to the device; the 32-byte buffers passed here begin with the
        /// report ID.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        protected static extern Boolean HidD_SetFeature(IntPtr HidDeviceObject, Byte[] ReportBuffer, Int32 ReportBufferLength);

        /// <summary>
        /// These three fill the buffer with the device's UTF-16 string, up to the given byte
        /// length, for usb_OnSpecifiedDeviceArrived to decode.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        protected static extern Boolean HidD_GetSerialNumberString(IntPtr HidDeviceObject, Byte[] ReportBuffer, Int32 ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        protected static extern Boolean HidD_GetManufacturerString(IntPtr HidDeviceObject, Byte[] ReportBuffer, Int32 ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        protected static extern Boolean HidD_GetProductString(IntPtr HidDeviceObject, Byte[] ReportBuffer, Int32 ReportBufferLength);
  
        #endregion



    }
}
