using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Adapter_Validation_Tool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program's windows as a user would: finds controls by name, clicks them, and pumps
/// the message loop so that what the DataReads BeginInvoke reaches the window.
/// </summary>
static class Ui
{
    public static readonly string LogFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Torlalor/Inline6/";
    public static readonly string EventLog = LogFolder + "EventLog.txt";
    public static readonly string Ini = LogFolder + "Inline6.ini";

    public static AdapterValidationTool Open()
    {
        AdapterValidationTool window = new AdapterValidationTool();
        window.Show();
        Application.DoEvents();
        return window;
    }

    public static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    public static string Text(Control root, string name)
    {
        return Find<Control>(root, name).Text;
    }

    /// <summary>
    /// A click as the mouse gives it: a check box or radio button toggles, then Click is raised.
    /// </summary>
    public static void Click(Control root, string name)
    {
        Control control = Find<Control>(root, name);
        Assert.True(control.Enabled, name + " is disabled");
        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        Application.DoEvents();
    }

    /// <summary>
    /// Escape typed while the control has the focus: the key-down message goes to that control.
    /// </summary>
    public static void Escape(Control focused)
    {
        Message keyDown = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(focused, new object[] { keyDown });
        Application.DoEvents();
    }

    public static void Pump(double seconds)
    {
        WaitFor(() => false, seconds);
    }

    public static bool WaitFor(Func<bool> done, double seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end)
            {
                return false;
            }
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    /// <summary>
    /// Runs open, which shows a modal dialog, and acts on that dialog once it is up. What act
    /// throws is thrown here after the dialog is closed.
    /// </summary>
    public static void Dialog(Func<Form, bool> match, Action<Form> act, Action open)
    {
        Exception failure = null;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
            if (dialog == null)
            {
                return;
            }
            timer.Stop();
            try
            {
                act(dialog);
            }
            catch (Exception e)
            {
                failure = e;
            }
            if (dialog.Visible)
            {
                dialog.Close();
            }
        };
        timer.Start();
        open();
        timer.Dispose();
        if (failure != null)
        {
            throw new Exception("in the dialog", failure);
        }
    }

    public static void Dialog<T>(Action<T> act, Action open) where T : Form
    {
        Dialog(f => f is T, f => act((T)f), open);
    }

    /// <summary>
    /// The bus the I6RP1210 stand-in plays from its next load.
    /// </summary>
    public static void Bus(params string[] lines)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        Environment.SetEnvironmentVariable("I6RP1210_BUS", path);
    }

    public static string TempFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(path);
        return path;
    }

    public static string StubsFolder()
    {
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "stubs");
    }
}
