/*
 * Monitors one adapter channel (CAN-1, CAN-2 or J1708) through an RP1210 vendor adapter. Start
 * sets all filters to pass, then reads messages on the calling thread until bRun is cleared,
 * turning each message into a tab-separated trace line. The read loop and a one-second thread-pool
 * timer share a message counter and a per-second trace buffer under oTraceLock. Each tick turns
 * the count into messages per second and a bus-load percentage for the form, and moves that
 * second's trace into a six-slot ring. A pair of flags detects changes between silent and active
 * seconds and passes them to WriteEventLog, which appends records with the buffered trace to a
 * shared text file under a named mutex that Start must create first.
 */
using System;
using System.Windows.Forms;
using DGRVCI32_NET;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;
using System.Threading;

namespace Adapter_Validation_Tool
{

	public class DataRead
    {
		/// <summary>
		/// Holds one pending event: a ring of per-second trace text, the status and time of the
		/// last disconnect, and bEventLogged, which is false only between a disconnect and the
		/// reconnect or stop record that closes it.
		/// </summary>
		public struct AVTEventLogStruct
		{
			public string[] EventTrace;
			public string EventStatus;
			public string Disconnect_Time;
			public string Connect_Time;
			public bool bEventLogged;

			/// <summary>
			/// Every slot starts as an empty string so the emptiness checks in WriteEventLog hold
			/// from the start; bEventLogged starts true, meaning nothing is pending.
			/// </summary>
			public AVTEventLogStruct(int logsize)
			{
				this.EventTrace = new string[logsize];
				for (int i = 0; i < logsize; i++) 
				{
					this.EventTrace[i] = String.Empty;
				}
				this.EventStatus = String.Empty;
				this.Disconnect_Time = String.Empty;
				this.Connect_Time = String.Empty;
				this.bEventLogged = true;
			}
		}

        /// <summary>
        /// RP1210 command numbers passed to SendCommand in Start.
        /// </summary>
        private const short RP1210_SET_ALL_FILTERS_STATES_TO_PASS = 0x3;
        private const short RP1210_SET_ALL_FILTERS_STATES_TO_DISCARD = 0x11;
        private const short RP1210_SET_BLOCKTIMEOUT = 0xD7;

        private const short CAN_CHANNEL_1 = 1;
        private const short CAN_CHANNEL_2 = 2;
        private const short J1708_CHANNEL = 3;

        private const int BAUD_250K = 250000;
        private const int BAUD_500K = 500000;
        private const int BAUD_9600 = 9600;

        /// <summary>
        /// Message rates counted as 100% bus load for each baud; the tick divides the per-second
        /// count by the matching one, e.g. 920 messages at 250K give 920*100/1840 = 50%.
        /// </summary>
        private const short FULL_BUS_LOAD_MSG_250K = 1840;
        private const short FULL_BUS_LOAD_MSG_500K = 3200;
        private const short FULL_BUS_LOAD_MSG_9600 = 125;

		/// <summary>
		/// Number of one-second slots in the trace ring; WriteEventLog prints five of them.
		/// </summary>
		private const short EVENT_LOG_DURATION = 6;

		/// <summary>
		/// Event kinds for WriteEventLog: a disconnect only records its time and status, while
		/// reconnect and stop write the record to the file.
		/// </summary>
		private const short EVENT_LOG_DISCONNECT = 0;
		private const short EVENT_LOG_RECONNECT = 1;
		private const short EVENT_LOG_STOPPED = 2;

		/// <summary>
		/// Log size limit in megabytes when the INI key is absent; 25 means a file over 26,214,400
		/// bytes is started again.
		/// </summary>
		private const UInt32 DEFAULT_FILE_SIZE = 25;

		private const string INI_LOG_SECTION = "I6TrayApp";
		private const string KEY_LOG_STATUS = "LogStatus";
		private const string KEY_LOG_SIZE = "LogFileSize";

		/// <summary>
		/// Win32 INI reader; it returns nDefault when the key or the file is missing.
		/// </summary>
		[DllImport("kernel32.dll")]
		extern static uint GetPrivateProfileInt
		(
			string lpAppName,
			string lpKeyName,
			int nDefault,
			string lpFileName
		);
		/// <summary>
		/// Static, so shared by every reader; cleared when a run ends or the file is truncated, so
		/// each run or fresh file gets one header.
		/// </summary>
		public static bool bHeaderPrinted = false;

		/// <summary>
		/// Static; each constructor overwrites it, so the last reader built decides which form all
		/// readers update.
		/// </summary>
		public static AdapterValidationTool CurrentForm;
        private bool bRun;
        /// <summary>
        /// Messages read since the last tick; guarded by oTraceLock and zeroed by each tick.
        /// </summary>
        private UInt64 nMsgCnt;
        private Int16 nSelected_channel;
        private int nBaud;
        /// <summary>
        /// Messages per second counted as full load for the current baud; 65535 for any rate not
        /// listed.
        /// </summary>
        private int nBus_Load_Divisor;
        public bool bLog;
		public delegate void dBaudRate(short channel);
        private dBaudRate TestBaudRate;
        /// <summary>
        /// Edge flags for the tick: each is set when its event fires and cleared by a tick in the
        /// opposite state, so disconnect and reconnect fire only on the first tick after a change.
        /// Both start true, so the first tick fires neither.
        /// </summary>
        private bool bDataLinkConnect_Status_updated=true;
        private bool bDataLinkDisConnect_Status_updated=true;
		public delegate int dTestConnection(short channel);
        private dTestConnection TestConnection;
		private AVTEventLogStruct EventStruct = new AVTEventLogStruct(EVENT_LOG_DURATION);
		/// <summary>
		/// Next ring slot the tick fills, which is also the oldest slot once the ring has wrapped.
		/// </summary>
		private short nEventTrace_index;
		/// <summary>
		/// Trace lines of the current second; appended by the read loop and moved into the ring by
		/// the tick, both under oTraceLock.
		/// </summary>
		private string SecEventData = String.Empty;
		public StreamWriter EventLogger;
		/// <summary>
		/// Label written into trace lines and event records; set by the read loop, so it stays
		/// empty until the first message arrives.
		/// </summary>
		private string Type_of_msg = String.Empty;
		private Mutex _mEvent;
		private readonly object oTraceLock = new object();

        /// <summary>
        /// Binds the form's TestBaudRate and TestConnection as delegates and picks the load
        /// divisor; a J1708 channel always gets the 9600 divisor.
        /// </summary>
        public DataRead(AdapterValidationTool form, Int16 channel, int Baud, bool logging)
        {
			CurrentForm = form;
            nSelected_channel = channel;
            nBaud = Baud;
            bLog = logging;
            TestBaudRate = new dBaudRate(CurrentForm.TestBaudRate);
            TestConnection = new dTestConnection(CurrentForm.TestConnection);

            if (channel == J1708_CHANNEL)
            {
                Baud = BAUD_9600;
            }

            if (Baud == BAUD_250K)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_250K;
            }
            else if (Baud == BAUD_500K)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_500K;
            }
            else if (Baud == BAUD_9600)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_9600;
            }
            else
                nBus_Load_Divisor = 65535;
			for (int i = 0; i < EVENT_LOG_DURATION; i++)
			{
				EventStruct.EventTrace[i] = String.Empty;
			}
        }//end constructor		
            
		// assumes Port already set with RPV1210SetCommunicationMedia
        public void Start(RP1210BVendor Adapter, Int16 ClientID)
        {
			// Blocks the calling thread until RequestStop or a failed server check clears bRun;
			// the 5120-byte buffer is reused for the commands and for every read.
			string tracemsg = String.Empty;
            byte[] msg = new byte[5120];            
            Int16 nBytesRx = 0;
            string Time = String.Empty;
            string rcvdmid = String.Empty;
            string rcvdPGN = String.Empty;
            string rcvdPriority = String.Empty;
            string rcvdSA = String.Empty;
            string rcvdDA = String.Empty;
            string rcvdData = String.Empty;

			// This named mutex serialises writes to the shared event log across processes.
			// WriteEventLog opens and closes its own handle by name for each event, so Start must
			// run first; this handle keeps the name open while the reader runs.
			_mEvent = new Mutex(false, "INLINE_6_MUTEX_4_EVENT_LOG");
			// The offset from the form's start time is added to a Stopwatch, so trace times count
			// from Start_time with Stopwatch resolution.
			TimeSpan TimeDiff_atstart = DateTime.Now - CurrentForm.Start_time;
			Stopwatch Timestamp = new Stopwatch();
			Timestamp.Start();
			Adapter.SendCommand(RP1210_SET_ALL_FILTERS_STATES_TO_PASS, ClientID, ref msg);
            // These two bytes are the argument of the block-timeout command that follows.
            msg[0] = 125;
            msg[1] = 0x18;
        	Adapter.SendCommand(RP1210_SET_BLOCKTIMEOUT, ClientID, ref msg);

            // Fires every 1000 ms on a thread-pool thread, first after one second, running
            // ReadingTime_Tick alongside this loop.
            System.Threading.Timer TimerBase = new System.Threading.Timer(ReadingTime_Tick, null, 1000, 1000);
            bRun = true;
			nEventTrace_index = 0; //initialize
            while (bRun)
            {
                nBytesRx = Adapter.ReadMssage(ClientID, ref msg, 1);
                if (nBytesRx > 0)
                {
                   // Counted under the lock because the timer thread reads and zeroes nMsgCnt.
                   lock (oTraceLock)
                   {
                       nMsgCnt++;
                   }
                    if (nSelected_channel == J1708_CHANNEL)
                    {
	                    Type_of_msg = "J1708";
                        // Byte 4 is the MID and the data runs from byte 5 to the received length;
                        // the CAN-only columns get two spaces to keep the columns aligned.
                        rcvdmid = BitConverter.ToString(msg, 4, 1);
                        rcvdPGN = "  ";
                        rcvdPriority = "  ";
                        rcvdSA = "  ";
                        rcvdDA = "  ";
                        rcvdData = "\t" + BitConverter.ToString(msg, 5, nBytesRx - 5).Replace("-", " ") + "\t";
                    }
					else if (nSelected_channel == CAN_CHANNEL_1 || nSelected_channel == CAN_CHANNEL_2) {
						if (nSelected_channel == CAN_CHANNEL_1)
						{
							Type_of_msg = "CAN-1";
						}
						else if (nSelected_channel == CAN_CHANNEL_2)
						{
							Type_of_msg = "CAN-2";
						}
						rcvdmid = "  ";
						// Swapping bytes 4 and 6 reverses the three PGN bytes, so A B C prints as
						// C B A; priority, source and destination are bytes 7 to 9 and data starts
						// at byte 10.
						byte t0 = msg[6];
						msg[6] = msg[4];//swap CAN bytes to make sense
						msg[4] = t0;
						rcvdPGN = BitConverter.ToString(msg, 4, 3).Replace("-", " ");
						rcvdPriority = BitConverter.ToString(msg, 7, 1);
						rcvdSA = BitConverter.ToString(msg, 8, 1);
						rcvdDA = BitConverter.ToString(msg, 9, 1);
						rcvdData = BitConverter.ToString(msg, 10, nBytesRx - 10).Replace("-", " ");
					}
					TimeSpan CalcTime = TimeDiff_atstart.Add(Timestamp.Elapsed);
					Time = CalcTime.ToString();
					// TimeSpan prints seven fraction digits when the fraction is nonzero; dropping
					// three leaves ten-thousandths, e.g. 00:01:02.1234567 becomes 00:01:02.1234.
					Time = Time.Remove(Time.Length - 3);
					tracemsg = Type_of_msg + "\t\t" + Time + "\t" + rcvdmid + "\t" + rcvdPGN + "\t" + rcvdPriority + "\t" + rcvdSA + "\t" + rcvdDA + "\t\t" + rcvdData;
					lock (oTraceLock)
					{
						// The tick moves this into the ring, giving the seconds of trace printed
						// before an event.
						SecEventData = SecEventData + tracemsg + Environment.NewLine;
					}
                    if (bLog)
                    {

						// Queues the line on the form and sets Data_available so a thread waiting
						// on that event wakes to take it.
						CurrentForm.Log_Queue.Enqueue(tracemsg);
						CurrentForm.Data_available.Set();
                    }//end logging

                }//end Message received
                else
                {
					// When bAdapterTypeInline5 is false, an empty read also checks that the server
					// is running; if it is not, the channel's status box asks the user to end the
					// test and the loop stops.
					if (!CurrentForm.bAdapterTypeInline5)
					{
						UInt32 hres = 0;
						if (!CurrentForm.IsI6ServerRunning(ref hres))
						{
							switch (nSelected_channel)
							{
								case CAN_CHANNEL_1:
									CurrentForm.UpdateCAN1StatusBox("Test needs to be terminated.");
									break;
								case CAN_CHANNEL_2:
									CurrentForm.UpdateCAN2StatusBox("Test needs to be terminated.");
									break;
								case J1708_CHANNEL:
									CurrentForm.UpdateJ1708StatusBox("Test needs to be terminated.");
									break;
								default:
									break;
							}
							bRun = false;
						}
					}
					// Pause after an empty read.
					Thread.Sleep(10);
                }//end no message received
             }//end bRun

			// Dispose stops further ticks but does not wait for one already running.
			try { TimerBase.Dispose(); }
			catch { }

			// A disconnect still pending when the loop ends is closed with a Test Stopped record.
			if (!EventStruct.bEventLogged) {
				WriteEventLog(EVENT_LOG_STOPPED);
			}
			bHeaderPrinted = false; //reset for next time
	    }//end Start()		  

        /// <summary>
        /// Swaps out the count under the lock, then works only on the local copy, so messages read
        /// meanwhile count toward the next second.
        /// </summary>
        private void ReadingTime_Tick(Object state)
        {
            string strMsgCntCalc = String.Empty;
            float fBusLoadCalc = 0.0f;
            UInt64 nMsgDump;
            lock (oTraceLock)
            {
                nMsgDump = nMsgCnt;
                nMsgCnt = 0;
            }
			strMsgCntCalc = Convert.ToString(nMsgDump) + "Msg/Sec";
            // Integer division happens before the float conversion, so the load is a whole
            // percent: 100 messages at 9600 give 100*100/125 = 80.
            fBusLoadCalc = (nMsgDump*100)/(UInt64)nBus_Load_Divisor;
			// Seconds without traffic leave the ring unchanged, so its slots hold the last six
			// seconds that had messages.
			if (SecEventData != String.Empty) {
				lock (oTraceLock)
				{
					EventStruct.EventTrace[nEventTrace_index] = SecEventData;
					SecEventData = String.Empty;
				}
				nEventTrace_index++;
				if (nEventTrace_index >= EVENT_LOG_DURATION) {
					nEventTrace_index = 0;
				}
			}

			if (nSelected_channel == CAN_CHANNEL_1)
			{
				if (nMsgDump == 0)
				{
					// Only the first silent tick after traffic logs the disconnect and runs the
					// form's baud test; later silent ticks just repaint the fields red.
					if (!bDataLinkDisConnect_Status_updated)
					{
						bDataLinkDisConnect_Status_updated = true;
						WriteEventLog(EVENT_LOG_DISCONNECT);
						TestBaudRate(nSelected_channel);
					}
					bDataLinkConnect_Status_updated = false;
					CurrentForm.UpdateCAN1DataLinkStatus("Not Connected");
					CurrentForm.UpdateCAN1DataLinkStatusColor(Color.Red);
					CurrentForm.UpdateCAN1MsgCnt("N/A");
					CurrentForm.UpdateCAN1MsgCntColor(Color.Red);
					CurrentForm.UpdateCAN1BusLoad("N/A");
					CurrentForm.UpdateCAN1BusLoadColor(Color.Red);
				}
				else
				{
					// The first active tick after a silent one reports the restore, writes the
					// reconnect record and runs the baud test again.
					if (!bDataLinkConnect_Status_updated)
					{
						CurrentForm.UpdateCAN1StatusBox("Connection Restored");
						WriteEventLog(EVENT_LOG_RECONNECT);
						bDataLinkConnect_Status_updated = true;
						TestBaudRate(nSelected_channel);                        
					}
					bDataLinkDisConnect_Status_updated = false;
				    CurrentForm.UpdateCAN1DataLinkStatus("Connected");
                    CurrentForm.UpdateCAN1DataLinkStatusColor(Color.Lime);
                    CurrentForm.UpdateCAN1MsgCnt(strMsgCntCalc);
                    CurrentForm.UpdateCAN1MsgCntColor(Color.Lime);
                    CurrentForm.UpdateCAN1BusLoad(Convert.ToString(fBusLoadCalc) + "%");
                    CurrentForm.UpdateCAN1BusLoadColor(Color.Lime);
				}				
			}//end channel 1
			else if (nSelected_channel == CAN_CHANNEL_2)
			{
				// When bAdapterTypeInline5 is true, CAN-2 shows N/A on every tick and raises no
				// events.
				if (CurrentForm.bAdapterTypeInline5)
				{
					CurrentForm.UpdateCAN2DataLinkStatus("N/A");
					CurrentForm.UpdateCAN2DataLinkStatusColor(Color.Red);
					CurrentForm.UpdateCAN2MsgCnt("N/A");
					CurrentForm.UpdateCAN2MsgCntColor(Color.Red);
					CurrentForm.UpdateCAN2BusLoad("N/A");
					CurrentForm.UpdateCAN2BusLoadColor(Color.Red);
				}
				else
				{
					if (nMsgDump == 0)
					{
						if (!bDataLinkDisConnect_Status_updated)
						{						
							bDataLinkDisConnect_Status_updated = true;
							WriteEventLog(EVENT_LOG_DISCONNECT);
							TestBaudRate(nSelected_channel);
						}
						bDataLinkConnect_Status_updated = false;
						CurrentForm.UpdateCAN2DataLinkStatus("Not Connected");
						CurrentForm.UpdateCAN2DataLinkStatusColor(Color.Red);
						CurrentForm.UpdateCAN2MsgCnt("N/A");
						CurrentForm.UpdateCAN2MsgCntColor(Color.Red);
						CurrentForm.UpdateCAN2BusLoad("N/A");
						CurrentForm.UpdateCAN2BusLoadColor(Color.Red);
						
					}
					else
					{
						if (!bDataLinkConnect_Status_updated)
						{
							CurrentForm.UpdateCAN2StatusBox("Connection Restored");
							WriteEventLog(EVENT_LOG_RECONNECT);
							bDataLinkConnect_Status_updated = true;
							TestBaudRate(nSelected_channel);                             						
						}
						bDataLinkDisConnect_Status_updated = false;						
						CurrentForm.UpdateCAN2DataLinkStatus("Connected");
						CurrentForm.UpdateCAN2DataLinkStatusColor(Color.Lime);
						CurrentForm.UpdateCAN2MsgCnt(strMsgCntCalc);
						CurrentForm.UpdateCAN2MsgCntColor(Color.Lime);
						CurrentForm.UpdateCAN2BusLoad(Convert.ToString(fBusLoadCalc) + "%");
						CurrentForm.UpdateCAN2BusLoadColor(Color.Lime);
					}
				}
			}//end channel 2
			else if (nSelected_channel == J1708_CHANNEL)//must be J1708CHANNEL == 3
			{
				if (nMsgDump == 0)
				{
					if (!bDataLinkDisConnect_Status_updated)
					{
						bDataLinkDisConnect_Status_updated = true;
						WriteEventLog(EVENT_LOG_DISCONNECT);
						TestBaudRate(nSelected_channel);						
					}   
					bDataLinkConnect_Status_updated = false;             
					CurrentForm.UpdateJ1708DataLinkStatus("Not Connected");
					CurrentForm.UpdateJ1708DataLinkStatusColor(Color.Red);
					CurrentForm.UpdateJ1708MsgCnt("N/A");
					CurrentForm.UpdateJ1708MsgCntColor(Color.Red);
					CurrentForm.UpdateJ1708BusLoad("N/A");
					CurrentForm.UpdateJ1708BusLoadColor(Color.Red);
				}
				else
				{
					if (!bDataLinkConnect_Status_updated)
					{
						CurrentForm.UpdateJ1708StatusBox("Connection Restored");
						WriteEventLog(EVENT_LOG_RECONNECT);
						bDataLinkConnect_Status_updated = true;
						TestBaudRate(nSelected_channel);                         						
					}
					bDataLinkDisConnect_Status_updated = false;
					CurrentForm.UpdateJ1708DataLinkStatus("Connected");
                    CurrentForm.UpdateJ1708DataLinkStatusColor(Color.Lime);
                    CurrentForm.UpdateJ1708MsgCnt(strMsgCntCalc);
                    CurrentForm.UpdateJ1708MsgCntColor(Color.Lime);
                    CurrentForm.UpdateJ1708BusLoad(Convert.ToString(fBusLoadCalc) + "%");
                    CurrentForm.UpdateJ1708BusLoadColor(Color.Lime);
				}
			}//end J1708 channel 3
        }//end ReadingTime_Tick

        /// <summary>
        /// Only clears the flag; Start leaves its loop after the current read or sleep, then writes
        /// any pending stop record.
        /// </summary>
        public void RequestStop()
        {
            bRun = false;
        }
        /// <summary>
        /// Same baud-to-divisor mapping as the constructor, without the J1708 override, so a J1708
        /// reader given another rate gets 65535.
        /// </summary>
        public void SetBaud(int Baud)
        {
            nBaud = Baud;
            if (Baud == BAUD_250K)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_250K;
            }
            else if (Baud == BAUD_500K)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_500K;
            }
            else if (Baud == BAUD_9600)
            {
                nBus_Load_Divisor = FULL_BUS_LOAD_MSG_9600;
            }
            else
                nBus_Load_Divisor = 65535;
        }//end SetBaud()

		/// <summary>
		/// Called by the tick for disconnect and reconnect and by Start for stop. OpenExisting
		/// throws if no handle holds the mutex name; if the wait times out after 5 seconds nothing
		/// is written.
		/// </summary>
		public void WriteEventLog(short eventState) 
		{
			int k = nEventTrace_index;
			int j = 0;
			int connstate = -1;

			Mutex mEvent = Mutex.OpenExisting("INLINE_6_MUTEX_4_EVENT_LOG");
			if (mEvent.WaitOne(5000))
			{
				string path = Environment.GetFolderPath(
									Environment.SpecialFolder.CommonApplicationData);
				path += "\\Torlalor\\Inline6";
				string inipath = path + "\\Inline6.ini";
				// Size limit in megabytes from the INI file, default 25.
				long IlogLimit = GetPrivateProfileInt(INI_LOG_SECTION, KEY_LOG_SIZE, (int)DEFAULT_FILE_SIZE, inipath);

				// A missing folder or a locked file is shown like any other error, and the mutex
				// is still released.
				try
				{
					EventLogger = new StreamWriter(path + "\\EventLog.txt", true);
					long fileSize = EventLogger.BaseStream.Length;
					// Over the limit, the file is reopened with append off, which empties it, and
					// the header is printed again.
					if (fileSize > (IlogLimit * 1024L * 1024L))
					{
						EventLogger.Close();
						EventLogger.Dispose();
						EventLogger = new StreamWriter(path + "\\EventLog.txt", false);
						bHeaderPrinted = false;
					}
					EventLogger.AutoFlush = true;
					string MessageDataTag = "MSG SOURCE\tTIME-STAMP\tMID\tPGN\t\tPRIO\tSA\tDA\t\tMESSAGE" + Environment.NewLine;
					string SperatorLine= new string('-', 120);
					MessageDataTag = SperatorLine + Environment.NewLine + MessageDataTag + SperatorLine + Environment.NewLine;

					// Stop skips the connection test, so connstate stays -1.
					if (eventState != EVENT_LOG_STOPPED)
					{
						connstate = TestConnection(nSelected_channel);
					}

					// A disconnect writes nothing to the file; it keeps the time and status for
					// the later record and shows the status in the channel's box.
					if (eventState == EVENT_LOG_DISCONNECT)
					{
						EventStruct.bEventLogged = false;
						TimeSpan DisConnectTime = DateTime.Now - CurrentForm.Start_time;

						// Hours come from TotalHours so runs past a day keep counting, e.g.
						// 27:05:03.0042. The fraction is in ten-thousandths of a second, as in the trace.
						if (DisConnectTime.Hours < 99) {
							EventStruct.Disconnect_Time =
								Convert.ToInt16(Math.Floor(DisConnectTime.TotalHours)).ToString("D2") + ":" + DisConnectTime.Minutes.ToString("D2") + ":" + DisConnectTime.Seconds.ToString("D2") + "." + (DisConnectTime.Ticks / 1000 % 10000).ToString("D4");
						}
						else {
							EventStruct.Disconnect_Time =
								Convert.ToInt16(Math.Floor(DisConnectTime.TotalHours)).ToString("D2") + ":" + DisConnectTime.Minutes.ToString("D2") + ":" + DisConnectTime.Seconds.ToString("D2") + "." + (DisConnectTime.Ticks / 1000 % 10000).ToString("D4");
						}

						// A TestConnection result of 142 selects the USB status text; any other
						// result selects the data-link text.
						if (connstate == 142) {
							EventStruct.EventStatus = "USB Disconnected";
							if (nSelected_channel == CAN_CHANNEL_1) {
								CurrentForm.UpdateCAN1StatusBox(EventStruct.EventStatus);
							}
							else if (nSelected_channel == CAN_CHANNEL_2) {
								CurrentForm.UpdateCAN2StatusBox(EventStruct.EventStatus);
							}
							else if (nSelected_channel == J1708_CHANNEL) {
								CurrentForm.UpdateJ1708StatusBox(EventStruct.EventStatus);
							}
						}
						else {
							EventStruct.EventStatus = "DataLink Disconnected";
							if (nSelected_channel == CAN_CHANNEL_1) {
								CurrentForm.UpdateCAN1StatusBox(EventStruct.EventStatus);
							}
							else if (nSelected_channel == CAN_CHANNEL_2) {
								CurrentForm.UpdateCAN2StatusBox(EventStruct.EventStatus);
							}
							else if (nSelected_channel == J1708_CHANNEL) {
								CurrentForm.UpdateJ1708StatusBox(EventStruct.EventStatus);
							}
						}
					}//end state == 0
					else
					{
						// Reconnect or stop: header once, column titles, the event line, the
						// buffered trace, then the closing lines.
						if (!bHeaderPrinted)
						{
							EventLogger.Write("**************************************************" + Environment.NewLine
							+ "Logging Started at " + DateTime.Now.ToString() + Environment.NewLine
							+ "Firmware: " + CurrentForm.AppVer.Text + " Bootloader: " + CurrentForm.BootVer.Text + Environment.NewLine
							+ "PC Driver: " + CurrentForm.DriverVer.Text + Environment.NewLine
							+ "**************************************************" + Environment.NewLine
							+ Environment.NewLine);
							bHeaderPrinted = true;
						}
						EventLogger.WriteLine(MessageDataTag);
						EventLogger.Write(Environment.NewLine + Type_of_msg + "\t\t" + EventStruct.Disconnect_Time +
							"\t\t****" + EventStruct.EventStatus + "**** Previous 5 sec of Data is as follows" +
							Environment.NewLine + Environment.NewLine);
						// Walks five of the six slots from the oldest, wrapping at six: index 2
						// gives slots 2, 3, 4, 5, 0. Each printed slot is cleared so it is not
						// printed again.
						for (; j < (EVENT_LOG_DURATION-1); j++)
						{
							if (EventStruct.EventTrace[k] != String.Empty)
							{
								EventLogger.Write(EventStruct.EventTrace[k]);
								EventStruct.EventTrace[k] = String.Empty;
							}
							k++;
							if (k >= EVENT_LOG_DURATION)
							{
								k = 0;
							}
						}
						// Same format as the disconnect time.
						TimeSpan ConnectTime = DateTime.Now - CurrentForm.Start_time;
						if (ConnectTime.Hours < 99) {
							EventStruct.Connect_Time =
								Convert.ToInt16(Math.Floor(ConnectTime.TotalHours)).ToString("D2") + ":" + ConnectTime.Minutes.ToString("D2") + ":" + ConnectTime.Seconds.ToString("D2") + "." + (ConnectTime.Ticks / 1000 % 10000).ToString("D4");
						}
						else {
							EventStruct.Connect_Time =
								Convert.ToInt16(Math.Floor(ConnectTime.TotalHours)).ToString("D2") + ":" + ConnectTime.Minutes.ToString("D2") + ":" + ConnectTime.Seconds.ToString("D2") + "." + (ConnectTime.Ticks / 1000 % 10000).ToString("D4");
						}

						// The disconnect line is repeated after the trace so the record shows
						// disconnect and restore or stop times together.
						EventLogger.Write(Type_of_msg + "\t\t" + EventStruct.Disconnect_Time + "\t\t****" + EventStruct.EventStatus + "****"
							+ Environment.NewLine);
						if (eventState == EVENT_LOG_RECONNECT) {
							EventLogger.Write(Type_of_msg + "\t\t" + EventStruct.Connect_Time + "\t\t****Connection Restored****"
								+ Environment.NewLine + Environment.NewLine);
						}
						else if (eventState == EVENT_LOG_STOPPED) {
							EventLogger.Write(Type_of_msg + "\t\t" + EventStruct.Connect_Time + "\t\t****Test Stopped****"
								+ Environment.NewLine + Environment.NewLine);
						}
						EventStruct.bEventLogged = true;
					}

				}
				catch (Exception err)
				{
					// Any failure, including hours above the Int16 range in the time format, is
					// shown in a message box; the finally block still closes the writer and
					// releases the mutex.
					MessageBox.Show(err.ToString());
				}
				finally
				{
					// The writer is public but reset to null here, so it is open only during this
					// call.
					if (EventLogger != null)
					{
						EventLogger.Flush();
						EventLogger.Close();
						EventLogger.Dispose();
						EventLogger = null;
					}
					mEvent.ReleaseMutex();
				}
			}
			// Releases only this call's handle; the one Start holds keeps the named mutex alive.
			mEvent.Dispose();
		}//end log
    }//end class(DataRead)
}//end namespace
