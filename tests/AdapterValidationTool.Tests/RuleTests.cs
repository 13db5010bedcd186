/*
 * Checks the rules of RP1210BVendor, Form3 and the event log of DataRead separately from the full
 * jobs in JobTests. Parse errors are caused by writing small INI files into a temporary folder and
 * pointing windir at it only while the vendor object is constructed. Each test then checks that
 * every later call returns that same error code. Form3 is shown with its public fields set the way
 * its caller sets them, and the flags are read back after its buttons or Escape are used. The
 * DataRead tests run a real window and fill or remove the event log's file or folder to drive its
 * size limit and open-failure paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Adapter_Validation_Tool;
using Xunit;

/// <summary>
/// RP1210BVendor on the INI files and the stand-in driver.
/// </summary>
public class RP1210BVendorRules
{
    /// <summary>
    /// The smallest files that parse: RP121032.ini lists I6RP1210, and the vendor INI has one
    /// device and one J1939 protocol. The cases below each remove or spoil one key.
    /// </summary>
    private const string RP1210_INI = "[RP1210Support]\nAPIImplementations=I6RP1210\n";
    private const string VENDOR = "[VendorInformation]\nDevices=1\nProtocols=1\n";
    private const string DEVICE = "[DeviceInformation1]\nDeviceID=1\nDeviceDescription=Inline 6 USB\n";
    private const string PROTOCOL = "[ProtocolInformation1]\nProtocolString=J1939\n";

    [Theory]
    [InlineData(null, VENDOR + DEVICE + PROTOCOL, 1281)]
    [InlineData("[RP1210Support]\nAPIImplementations=OTHER\n", VENDOR + DEVICE + PROTOCOL, 1282)]
    [InlineData(RP1210_INI, null, 1284)]
    [InlineData(RP1210_INI, "[VendorInformation]\nProtocols=1\n" + DEVICE + PROTOCOL, 1287)]
    [InlineData(RP1210_INI, VENDOR + "[DeviceInformation1]\nDeviceID=1\n" + PROTOCOL, 1291)]
    [InlineData(RP1210_INI, VENDOR + DEVICE + "[ProtocolInformation1]\nProtocolSpeed=250\n", 1292)]
    [InlineData(RP1210_INI, VENDOR + "[DeviceInformation1]\nDeviceID=one\nDeviceDescription=Inline 6 USB\n" + PROTOCOL, 1283)]
    public void EachParseErrorHasItsCode(string rp1210Ini, string vendorIni, int error)
    {
        string windir = Environment.GetEnvironmentVariable("windir");
        string folder = Ui.TempFolder();
        if (rp1210Ini != null)
        {
            File.WriteAllText(Path.Combine(folder, "RP121032.ini"), rp1210Ini);
        }
        if (vendorIni != null)
        {
            File.WriteAllText(Path.Combine(folder, "I6RP1210.ini"), vendorIni);
        }
        Environment.SetEnvironmentVariable("windir", folder);
        RP1210BVendor adapter = new RP1210BVendor("I6RP1210");
        // windir is restored right after construction, so the INI files are read in the
        // constructor, and the failure is kept for the calls below.
        Environment.SetEnvironmentVariable("windir", windir);

        // Both calls, the count and the list, must return the same stored parse error instead of
        // data.
        Assert.Equal(error, adapter.GetNumberofDevice());
        string[] devices = new string[1];
        Assert.Equal(error, adapter.GetDeviceDiscriptionList(ref devices));
    }

    [Fact]
    public void CountsAndListsComeFromTheVendorIni()
    {
        // This reads the real INI files, which list two devices and two protocols, J1939 with
        // three speeds.
        RP1210BVendor adapter = new RP1210BVendor("I6RP1210");
        int speeds = 0, channels = 0;
        Assert.Equal(2, adapter.GetNumberofDevice());
        Assert.Equal(2, adapter.GetNumberofProtol());
        Assert.Equal(0, adapter.GetNumberofProtcolSpeed("J1939", ref speeds));
        Assert.Equal(3, speeds);

        // Two slots are too few for three speeds, so 1304 is returned and the array is left
        // untouched (still all null).
        string[] tooShort = new string[2];
        Assert.Equal(1304, adapter.GetBaudRateList("J1939", ref tooShort));
        Assert.Equal(new string[2], tooShort);
        Assert.Equal("Insufficient Buffer Length", adapter.GetLastErrorString(1304));

        Assert.Equal(0, adapter.GetNumberofChannels("J1939", ref channels));
        Assert.Equal(2, channels);
        Assert.Equal(0, adapter.GetNumberofChannels("J1708", ref channels));
        Assert.Equal(1, channels);
        // J1587 is not a protocol in the vendor INI, so it gives 1296 rather than a count.
        Assert.Equal(1296, adapter.GetNumberofChannels("J1587", ref channels));
    }

    [Fact]
    public void ClinetConnectChecksDeviceProtocolChannelAndSpeed()
    {
        RP1210BVendor adapter = new RP1210BVendor("I6RP1210");
        try
        {
            // Each call breaks one input: an unknown device gives 1295, an unlisted protocol 1296,
            // channel 3 when J1939 has 2 gives 1297, and speed 125 when it is not listed gives
            // 1298.
            Assert.Equal(1295, adapter.ClinetConnect("Inline 7 USB", "J1939", "250", 1));
            Assert.Equal(1296, adapter.ClinetConnect("Inline 6 USB", "J1587", "250", 1));
            Assert.Equal(1297, adapter.ClinetConnect("Inline 6 USB", "J1939", "250", 3));
            Assert.Equal(1298, adapter.ClinetConnect("Inline 6 USB", "J1939", "125", 1));
            // Inline 5 checks every listed protocol, not only the first.
            Assert.Equal(1296, adapter.I5ClientConnect("Inline 6 USB", "J1587", 1));
            // J1708 has one channel, so channel 2 is refused here too.
            Assert.Equal(1297, adapter.I5ClientConnect("Inline 6 USB", "J1708", 2));
        }
        finally
        {
            // The library is unloaded whatever the results; the error strings below are still read
            // afterwards, without it loaded.
            adapter.UnloadLibrary();
        }
        Assert.Equal("Connect Cmd : Device description is invalid ", adapter.GetLastErrorString(1295));
        Assert.Equal("Protocol not supported", adapter.GetLastErrorString(1296));
        Assert.Equal("Connect Cmd : Invalid channel", adapter.GetLastErrorString(1297));
        Assert.Equal("Connect Cmd : Invalid baud rate", adapter.GetLastErrorString(1298));
    }

    [Fact]
    public void ClinetConnectReportsADriverThatDoesNotLoad()
    {
        string windir = Environment.GetEnvironmentVariable("windir");
        string folder = Ui.TempFolder();
        // An empty file in the system folder takes the place of the I6EMPTY driver, so the vendor
        // INI parses but loading the DLL fails, giving 1288.
        string driver = Environment.GetFolderPath(Environment.SpecialFolder.System) + "/I6EMPTY.dll";
        File.WriteAllText(Path.Combine(folder, "RP121032.ini"), "[RP1210Support]\nAPIImplementations=I6EMPTY\n");
        File.WriteAllText(Path.Combine(folder, "I6EMPTY.ini"), VENDOR + DEVICE + PROTOCOL);
        File.WriteAllText(driver, "");
        Environment.SetEnvironmentVariable("windir", folder);
        RP1210BVendor adapter = new RP1210BVendor("I6EMPTY");
        Environment.SetEnvironmentVariable("windir", windir);
        try
        {
            Assert.Equal(1288, adapter.ClinetConnect("Inline 6 USB", "J1939", null, 1));
        }
        finally
        {
            // The fake DLL is deleted even when the assertion fails.
            File.Delete(driver);
        }
        Assert.Equal("Application failed to load DLL", adapter.GetLastErrorString(1288));
    }
}

/// <summary>
/// The Datalink Logger dialog on its own, with the fields its caller sets.
/// </summary>
public class Form3Rules
{
    /// <summary>
    /// DoEvents lets the Load handler run, so the public fields set before Show are already copied
    /// onto the controls when the test reads them.
    /// </summary>
    private static Form3 Show(Form3 logger)
    {
        logger.Show();
        Application.DoEvents();
        return logger;
    }

    private static bool Checked(Form3 logger, string name)
    {
        return Ui.Find<CheckBox>(logger, name).Checked;
    }

    [Fact]
    public void AllChecksAndClearsTheChannelsAndFollowsThem()
    {
        using (Form3 logger = Show(new Form3()))
        {
            // "All" checks all three channels; clearing one clears "All", checking it again
            // restores "All", and clicking "All" again clears every channel.
            Ui.Click(logger, "ch_all");
            Assert.True(Checked(logger, "ch_CAN1") && Checked(logger, "ch_CAN2") && Checked(logger, "ch_J1708"));
            Assert.True(Checked(logger, "ch_all"));
            Ui.Click(logger, "ch_CAN2");
            Assert.False(Checked(logger, "ch_all"));
            Ui.Click(logger, "ch_CAN2");
            Assert.True(Checked(logger, "ch_all"));
            Ui.Click(logger, "ch_all");
            Assert.False(Checked(logger, "ch_CAN1") || Checked(logger, "ch_CAN2") || Checked(logger, "ch_J1708"));
        }
    }

    [Fact]
    public void TpMonitoringIsDisabledWhileTheServerRuns()
    {
        // With bServer_running set, the monitoring group and the CAN1 group are disabled even
        // though CAN1 is chosen.
        using (Form3 logger = Show(new Form3 { bCAN_1 = true }))
        {
            Assert.True(Ui.Find<GroupBox>(logger, "gp_CAN1").Enabled);
        }
        using (Form3 logger = Show(new Form3 { bCAN_1 = true, bServer_running = true }))
        {
            Assert.False(Ui.Find<GroupBox>(logger, "gp_monitoring").Enabled);
            Assert.False(Ui.Find<GroupBox>(logger, "gp_CAN1").Enabled);
        }
    }

    [Fact]
    public void StopLogClearsTheFlagsAndKeepsTpMonitoring()
    {
        // Stop (button2) hides the dialog and clears every channel and format flag, while
        // bIsAppPacketizing keeps the values it was given.
        using (Form3 logger = Show(new Form3 { bCAN_1 = true, bCsvFormat = true, bIsAppPacketizing = new[] { 1, 0 } }))
        {
            Ui.Click(logger, "rb_CAN1_Dis");
            Ui.Click(logger, "button2");
            Assert.False(logger.Visible);
            Assert.False(logger.bCAN_1 || logger.bCAN_2 || logger.bJ1708 || logger.bTextformat || logger.bCsvFormat);
            Assert.Equal(new[] { 1, 0 }, logger.bIsAppPacketizing);
        }
    }

    [Fact]
    public void EscapeKeepsTheLoadedValues()
    {
        using (Form3 logger = Show(new Form3 { bCAN_1 = true, bCsvFormat = true }))
        {
            Ui.Click(logger, "ch_CAN1");
            Ui.Click(logger, "ch_J1708");
            // After Escape the flags keep the values they had when the dialog was shown: bCAN_1
            // stays true although it was unchecked, and bJ1708 stays false although it was
            // checked.
            Ui.Escape(Ui.Find<Control>(logger, "ch_J1708"));
            Assert.False(logger.Visible);
            Assert.True(logger.bCAN_1);
            Assert.False(logger.bJ1708);
            Assert.True(logger.bCsvFormat);
        }
    }
}

public class DataReadRules
{
    [Fact]
    public void AnEventLogPastLogFileSizeIsStartedAnewWithItsHeader()
    {
        // The log is made 1,100,000 characters long, which LogFileSize=1 is expected to exceed.
        // The first event must then start the file again with its header and keep none of the old
        // x's.
        File.WriteAllText(Ui.Ini, "[I6TrayApp]\nLogFileSize=1\n");
        File.WriteAllText(Ui.EventLog, new string('x', 1100000));
        // The gap from 1500 to 3500 ms causes a disconnect and then a restore, which is the event
        // the test waits for.
        Ui.Bus("CAN1 250000 0 1500 10 CA FE 00 06 00 FF 01", "CAN1 250000 3500 60000 10 CA FE 00 06 00 FF 01");
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "bt_StartTest");
            Assert.True(Ui.WaitFor(() => Ui.Text(window, "tb_CAN1Status").Contains("Connection Restored"), 8));
            Ui.Click(window, "bt_StopTest");
        }
        string log = File.ReadAllText(Ui.EventLog);
        Assert.StartsWith("**************************************************" + Environment.NewLine + "Logging Started at", log);
        Assert.DoesNotContain("xx", log);
        Assert.Contains("****Connection Restored****", log);
    }

    [Fact]
    public void AnEventLogThatCannotBeOpenedIsShownAndTheNextEventIsWritten()
    {
        File.Delete(Ui.EventLog);
        Ui.Bus("CAN1 250000 0 1500 10 CA FE 00 06 00 FF 01", "CAN1 250000 3500 60000 10 CA FE 00 06 00 FF 01");
        string away = Ui.LogFolder.TrimEnd('/') + ".away";
        using (AdapterValidationTool window = Ui.Open())
        {
            Ui.Click(window, "bt_StartTest");
            // The log folder is moved away after the start, so writing the disconnect event cannot
            // open EventLog.txt.
            Directory.Move(Ui.LogFolder, away);
            Form box = null;
            try
            {
                // The disconnect's error box comes up on the timer's thread.
                Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != window && f.Visible)) != null, 5));
            }
            finally
            {
                // The folder is moved back even when no box appears, so later tests find their log
                // folder.
                Directory.Move(away, Ui.LogFolder);
            }
            // The box's text is read from its private string fields and must name EventLog.txt.
            Assert.Contains(box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(field => field.GetValue(box) as string), s => s != null && s.Contains("EventLog.txt"));
            // The box belongs to another thread, so it is closed through Invoke on that thread.
            box.Invoke((Action)box.Close);
            Assert.True(Ui.WaitFor(() => Ui.Text(window, "tb_CAN1Status").Contains("Connection Restored"), 8));
            Ui.Pump(0.5);
            Ui.Click(window, "bt_StopTest");
        }
        // Once the folder is back, the restore event after the failure is still written to the
        // log.
        Assert.Contains("****Connection Restored****", File.ReadAllText(Ui.EventLog));
    }
}
