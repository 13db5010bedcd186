/*
 * Drives the main window through whole jobs against the adapter and bus traffic that Ui.Bus sets
 * up, reading results back from labels, status boxes, the event log, the INI file and logger
 * output. Each test opens a fresh window with Ui.Open, presses buttons by control name with
 * Ui.Click, and lets timers run with Ui.Pump or Ui.WaitFor. Dialogs are handled by Ui.Dialog,
 * which takes the action to run on the dialog and the click that opens it. Tests that change
 * windir, kill the server process or rewrite shared files put them back, in finally blocks or by
 * restarting the server, so later tests find them as they expect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Adapter_Validation_Tool;
using Xunit;

/// <summary>
/// One test a job, through the main window as its user drives it, on the stand-in adapter.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Every bus spec in these tests repeats this frame; the logger test expects it as PGN 00 FE
    /// CA, PRIO 06, SA 00, DA FF and data 01 02 03.
    /// </summary>
    private const string CAN_MSG = "CA FE 00 06 00 FF 01 02 03";

    [Fact]
    public void StartListsTheDevicesOrReportsAMissingRP121032Ini()
    {
        using (AdapterValidationTool window = Ui.Open())
        {
            // With the normal INI files the device list comes from the vendor INI in that order,
            // and the CAN1 speeds are the J1939 speeds with "Auto" added at the end.
            Assert.Equal(new[] { "Inline 6 USB", "Inline 5 USB" }, Ui.Find<ComboBox>(window, "cb_Device").Items.Cast<string>());
            Assert.Equal(new[] { "250", "500", "Auto" }, Ui.Find<ComboBox>(window, "cb_CAN1Baud").Items.Cast<string>());
            Assert.True(Ui.Find<Button>(window, "bt_StartTest").Enabled);
        }

        // The old windir is kept so the finally block can restore it; otherwise every later test
        // would miss RP121032.ini too.
        string windir = Environment.GetEnvironmentVariable("windir");
        Environment.SetEnvironmentVariable("windir", Ui.TempFolder());
        try
        {
            string shown = null;
            AdapterValidationTool window = null;
            // The message box is Mono's own form; its text is one of its fields.
            Ui.Dialog(f => !(f is AdapterValidationTool), f => shown = f.GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(field => field.GetValue(f) as string).FirstOrDefault(s => s != null && s.Contains("RP121032")),
                () => window = Ui.Open());
            // The box must show exactly the vendor object's own text for code 1281, the code
            // RuleTests expects when RP121032.ini is missing.
            Assert.Equal(new RP1210BVendor("I6RP1210").GetLastErrorString(1281), shown);
            Assert.StartsWith("RP121032.ini file is missing from WINDOW directory.", shown);
            // Start Test stays disabled when the INI files cannot be parsed.
            Assert.False(Ui.Find<Button>(window, "bt_StartTest").Enabled);
            window.Close();
        }
        finally
        {
            Environment.SetEnvironmentVariable("windir", windir);
        }
    }

    [Fact]
    public void MonitoringShowsTheRateAndLoadUntilStopTest()
    {
        // A frame every 2 ms is expected to show about 500 messages a second, so the rate is
        // checked only within 450 to 550.
        Ui.Bus("CAN1 250000 0 60000 2 " + CAN_MSG);
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "bt_StartTest");
            Ui.Pump(2.5);
            string count = Ui.Text(window, "lbl_CAN1MsgCnt");
            string load = Ui.Text(window, "lbl_CAN1BusLoad");
            Assert.Equal("Connected", Ui.Text(window, "lbl_CAN1DataLink"));
            Assert.EndsWith("Msg/Sec", count);
            int rate = Int32.Parse(count.Replace("Msg/Sec", ""));
            Assert.InRange(rate, 450, 550);
            // Bus load at 250K uses integer division by 1840: a rate of 500 gives 50000 / 1840 =
            // 27, shown as "27%".
            Assert.Equal((rate * 100 / 1840) + "%", load);

            // After Stop Test the label is overwritten by hand; if it still reads "stopped" after
            // 1.5 s, the reader is no longer updating it.
            Ui.Click(window, "bt_StopTest");
            Assert.True(Ui.Find<Button>(window, "bt_StartTest").Enabled);
            // No reader ticks any more to overwrite the labels.
            Ui.Find<Label>(window, "lbl_CAN1MsgCnt").Text = "stopped";
            Ui.Pump(1.5);
            Assert.Equal("stopped", Ui.Text(window, "lbl_CAN1MsgCnt"));
        }
    }

    [Fact]
    public void DisconnectsGoToTheEventLog()
    {
        // The log is deleted first so that the order check below sees only this run's events.
        File.Delete(Ui.EventLog);
        // Traffic, a gap, traffic cut by an unplug, traffic, then silence until Stop Test.
        Ui.Bus("CAN1 250000 0 2000 10 " + CAN_MSG, "CAN1 250000 4000 9500 10 " + CAN_MSG, "USB 0 6000 8000 0");
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "bt_StartTest");
            // Half a second back, every event falls in the second half of its second.
            window.Start_time -= TimeSpan.FromMilliseconds(500);
            TextBox status = Ui.Find<TextBox>(window, "tb_CAN1Status");
            // Three lines are expected: the gap before 4000, the end of traffic at 9500, and the
            // USB unplug from 6000 to 8000. The wait allows up to 16 s because the last of these
            // events comes after the traffic ends.
            Assert.True(Ui.WaitFor(() => status.Text.Split('\n').Count(l => l.Contains("Disconnected")) == 3, 16), status.Text);
            Ui.Click(window, "bt_StopTest");
            Assert.Contains("USB Disconnected", status.Text);
            Assert.Contains("Connection Restored", status.Text);
        }
        string log = File.ReadAllText(Ui.EventLog);
        string[] order =
        {
            "Logging Started at", "Firmware: 2.4.1 Bootloader: 1.0.3", "PC Driver: 1.0.0",
            "****DataLink Disconnected**** Previous 5 sec of Data is as follows",
            "CAN-1\t\t00:00:01.", "****DataLink Disconnected****" + Environment.NewLine, "****Connection Restored****",
            "****USB Disconnected**** Previous 5 sec", "****Connection Restored****",
            "****DataLink Disconnected**** Previous 5 sec", "****Test Stopped****",
        };
        // Each part is searched for only after the end of the previous match, so the log must hold
        // them in exactly this order. The bare "DataLink Disconnected" with a newline is the line
        // that follows the 5-second dump.
        int at = 0;
        foreach (string part in order)
        {
            int found = log.IndexOf(part, at);
            Assert.True(found >= 0, "no \"" + part + "\" after " + at + " in" + Environment.NewLine + log);
            at = found + part.Length;
        }
        // This is how the CAN frame appears in the dumped data: the PGN bytes are reversed (CA FE
        // 00 becomes 00 FE CA), then priority, source, destination and data, separated by tabs.
        Assert.Contains("\t  \t00 FE CA\t06\t00\tFF\t\t01 02 03", log);
        // This matches every event line stamped with a time whose fraction has four digits. Nine
        // such lines are expected, and since Start_time was moved back 500 ms, each fraction must
        // begin with 5 to 9.
        MatchCollection times = Regex.Matches(log, @"\t\t\d\d:\d\d:\d\d\.(\d{4})\t\t\*\*\*\*");
        Assert.Equal(9, times.Count);
        Assert.All(times.Cast<Match>(), m => Assert.Matches("^[5-9]", m.Groups[1].Value));
    }

    [Fact]
    public void AutoBaudFollowsTheBusAfterAReconnect()
    {
        // CAN1 runs at 250K until 2000 ms and comes back at 500K at 4000 ms, so with "Auto" the
        // channel has to find the new speed after it reconnects.
        Ui.Bus("CAN1 250000 0 2000 10 " + CAN_MSG, "CAN1 500000 4000 60000 10 " + CAN_MSG);
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Find<ComboBox>(window, "cb_CAN1Baud").SelectedItem = "Auto";
            Ui.Click(window, "bt_StartTest");
            Ui.Pump(1.5);
            // At 250K, 100 messages a second give 10000 / 1840 = 5, shown as "5%".
            Assert.Equal("5%", Ui.Text(window, "lbl_CAN1BusLoad"));
            TextBox status = Ui.Find<TextBox>(window, "tb_CAN1Status");
            Assert.True(Ui.WaitFor(() => status.Text.Contains("Baud rate: 500000"), 8), status.Text);
            Ui.Pump(2);
            // 100 messages a second: 10000/1840 at 250K, 10000/3200 at 500K.
            Assert.Equal("3%", Ui.Text(window, "lbl_CAN1BusLoad"));
            Ui.Click(window, "bt_StopTest");
        }
    }

    [Fact]
    public void LosingTheServerEndsAnIdleInline6Channel()
    {
        Ui.Bus("CAN1 250000 0 60000 10 " + CAN_MSG);
        // Every running I6Server is killed, and the test waits until none is left before it opens
        // the window.
        foreach (Process server in Process.GetProcessesByName("I6Server"))
        {
            server.Kill();
        }
        try
        {
            Assert.True(Ui.WaitFor(() => Process.GetProcessesByName("I6Server").Length == 0, 15));
            using (AdapterValidationTool window = Ui.Open())
            {
                Ui.Click(window, "bt_StartTest");
                // The J1708 channel has no traffic, and within 3 s it reports that the test has to
                // end, while CAN1 with traffic keeps running and stays Connected.
                Assert.True(Ui.WaitFor(() => Ui.Text(window, "tb_J1708Status").Contains("Test needs to be terminated."), 3));
                Ui.Pump(2);
                Assert.DoesNotContain("terminated", Ui.Text(window, "tb_CAN1Status"));
                Assert.Equal("Connected", Ui.Text(window, "lbl_CAN1DataLink"));
                // The idle J1708 reader has ended before its first tick.
                Assert.Equal("-", Ui.Text(window, "lbl_J1708DataLink"));
                Ui.Click(window, "bt_StopTest");
            }
        }
        finally
        {
            // The server is started again from Ui.StubsFolder()/bin without the shell, so the
            // tests that follow find it running.
            Process.Start(new ProcessStartInfo(Path.Combine(Ui.StubsFolder(), "bin", "I6Server")) { UseShellExecute = false });
        }
    }

    [Fact]
    public void DatalinkLoggerWritesTheChosenChannelsToCsv()
    {
        // CAN1 sends every 10 ms and J1708 every 50 ms, so both channels fill the CSV during the
        // 1.5 s of logging.
        Ui.Bus("CAN1 250000 0 60000 10 " + CAN_MSG, "J1708 9600 0 60000 50 80 54 00");
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "bt_StartTest");
            Ui.Dialog<Form3>(f =>
            {
                Ui.Click(f, "ch_CAN1");
                Ui.Click(f, "ch_J1708");
                Ui.Click(f, "radioButtonForCsv");
                Ui.Click(f, "tb_startlog");
            }, () => Ui.Click(window, "bt_Logger"));
            // The main window shows the log file path while logging runs and clears it once the
            // Stop button (button2) is pressed in the dialog.
            string path = Ui.Text(window, "lbl_LogPath");
            Assert.EndsWith(".csv", path);
            Ui.Pump(1.5);
            Ui.Dialog<Form3>(f => Ui.Click(f, "button2"), () => Ui.Click(window, "bt_Logger"));
            Assert.Equal("", Ui.Text(window, "lbl_LogPath"));
            string[] lines = File.ReadAllLines(path);
            // The file is read again 1.2 s after the stop; if it is unchanged, no rows were
            // written once logging stopped.
            Ui.Pump(1.2);
            Assert.Equal(lines, File.ReadAllLines(path));
            Ui.Click(window, "bt_StopTest");

            Assert.Equal("MSG SOURCE,TIME-STAMP,MID,PGN,PRIO,SA,DA,MESSAGE", lines[0]);
            // About 1.5 s of logging at these rates is expected to give between 120 and 240 rows;
            // each row is either the CAN-1 frame with an empty MID or the J1708 message with MID
            // 80 and empty CAN columns.
            Assert.InRange(lines.Length, 120, 240);
            Assert.All(lines.Skip(1), l => Assert.Matches(@"^(CAN-1,[0-9:.]+,,00 FE CA,06,00,FF,01 02 03|J1708,[0-9:.]+,80,,,,,54 00)$", l));
            Assert.Contains(lines, l => l.StartsWith("J1708,"));
        }
    }

    [Fact]
    public void ConfigureLogEditsInline6Ini()
    {
        // LogStatus=3 is expected to show as LogDataLink checked and LogFileSize=40 as 40 in the
        // dialog.
        File.WriteAllText(Ui.Ini, "[I6TrayApp]\nLogStatus=3\nLogFileSize=40\n");
        using (AdapterValidationTool window = Ui.Open())
        {
            bool shownOn = false;
            decimal shownSize = 0;
            Ui.Dialog<SetLogForm>(f =>
            {
                shownOn = Ui.Find<RadioButton>(f, "LogDataLink").Checked;
                shownSize = Ui.Find<NumericUpDown>(f, "LogFileSize").Value;
                // Choosing LogOff and 60, then pressing Log_Set, must write LogStatus=0 and
                // LogFileSize=60 back to the INI.
                Ui.Click(f, "LogOff");
                Ui.Find<NumericUpDown>(f, "LogFileSize").Value = 60;
                Ui.Click(f, "Log_Set");
            }, () => Ui.Click(window, "bt_ConfigureLog"));
            Assert.True(shownOn);
            Assert.Equal(40, shownSize);
            string written = File.ReadAllText(Ui.Ini);
            Assert.Contains("LogStatus=0", written);
            Assert.Contains("LogFileSize=60", written);

            // Making changes and pressing Escape hides the dialog without writing anything, so the
            // INI stays byte for byte as the first dialog left it.
            Ui.Dialog<SetLogForm>(f =>
            {
                Ui.Click(f, "LogDataLink");
                Ui.Escape(Ui.Find<Control>(f, "LogFileSize"));
                Assert.False(f.Visible);
            }, () => Ui.Click(window, "bt_ConfigureLog"));
            Assert.Equal(written, File.ReadAllText(Ui.Ini));
        }
    }

    [Fact]
    public void Inline5ConnectsWithoutCan2()
    {
        // CAN2 has traffic on the bus, yet Inline 5 must show N/A for it, because that device path
        // does not connect CAN2.
        Ui.Bus("CAN1 250000 0 60000 10 " + CAN_MSG, "CAN2 250000 0 60000 10 " + CAN_MSG);
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "rb_Inline5");
            Ui.Find<ComboBox>(window, "cb_Device").SelectedItem = "Inline 5 USB";
            Ui.Click(window, "bt_StartTest");
            // With Inline 5 the driver version reads "1.0", and firmware and bootloader versions
            // show "N/A".
            Assert.Equal("1.0", window.DriverVer.Text);
            Assert.Equal("N/A", window.AppVer.Text);
            Assert.Equal("N/A", window.BootVer.Text);
            Ui.Pump(1.5);
            Assert.Equal("Connected", Ui.Text(window, "lbl_CAN1DataLink"));
            Assert.Equal("N/A", Ui.Text(window, "lbl_CAN2DataLink"));
            Assert.Equal("N/A", Ui.Text(window, "lbl_CAN2BusLoad"));
            Ui.Click(window, "bt_StopTest");
        }
    }
}
