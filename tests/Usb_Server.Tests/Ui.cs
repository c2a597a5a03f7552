using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Usb_Server;

namespace Usb_Server.Tests
{
    /// <summary>Runs the tests in the test folder, with the console's INI beside them.</summary>
    [SetUpFixture]
    public class TestFolder
    {
        [OneTimeSetUp]
        public void Enter()
        {
            Directory.SetCurrentDirectory(TestContext.CurrentContext.TestDirectory);
            // config reads Environment.SystemDirectory + "\ServerConfig.ini", which under Mono is this file.
            File.Copy(Path.Combine(Ui.RepoRoot, "stubs", "ServerConfig.ini"), "\\ServerConfig.ini", true);
        }
    }

    /// <summary>Drives the WinForms pages on the test thread and answers their message boxes.</summary>
    public static class Ui
    {
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", ".."));
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>Texts of the message boxes shown since the last Answer call.</summary>
        public static readonly List<string> Messages = new List<string>();
        static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        static System.Windows.Forms.Timer answerer;

        /// <summary>Starts answering message boxes: with the given results in turn, then OK or Yes.</summary>
        public static List<string> Answer(params DialogResult[] results)
        {
            Messages.Clear();
            answers.Clear();
            foreach (DialogResult r in results) answers.Enqueue(r);
            if (answerer == null)
            {
                answerer = new System.Windows.Forms.Timer { Interval = 30 };
                answerer.Tick += delegate
                {
                    foreach (Form f in new List<Form>(Application.OpenForms.OfType<Form>()))
                    {
                        if (f.GetType().Name != "MessageBoxForm" || !f.Visible || f.DialogResult != DialogResult.None) continue;
                        Messages.Add((string)Get(f, "msgbox_text"));
                        MessageBoxButtons buttons = (MessageBoxButtons)Get(f, "msgbox_buttons");
                        f.DialogResult = answers.Count > 0 ? answers.Dequeue()
                            : buttons == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
                    }
                };
            }
            answerer.Start();
            return Messages;
        }

        /// <summary>Pumps messages until done() holds or the time is up; returns done().</summary>
        public static bool Pump(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        public static void Pump(int ms)
        {
            Pump(() => false, ms);
        }

        static FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>A field of an object, or a static field when o is a Type.</summary>
        public static object Get(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            return Field(t, name).GetValue(o is Type ? null : o);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        public static void Set(object o, string name, object value)
        {
            Type t = o as Type ?? o.GetType();
            Field(t, name).SetValue(o is Type ? null : o, value);
        }

        /// <summary>Calls a method of an object, or a static method when o is a Type.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            return t.GetMethod(name, All).Invoke(o is Type ? null : o, args);
        }

        /// <summary>Raises a click handler as the control would.</summary>
        public static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>Starts the console behind the trial check, with the trial setting off in memory.</summary>
        public static UsbServer Console()
        {
            Properties.Settings.Default["On_trial"] = false;
            UsbServer console = new UsbServer();
            console.Show();
            Pump(800);
            return console;
        }

        /// <summary>The page the console hosts now.</summary>
        public static Form Page(UsbServer console)
        {
            return (Form)Get<Panel>(console, "pal_mian").Controls[0];
        }

        public static T Control<T>(object form, string name) where T : Control
        {
            return Get<T>(form, name);
        }
    }

    /// <summary>The stand-in drives: a file of the test's own, named by USB_DRIVES_FILE.</summary>
    public static class Drives
    {
        public static void Attach(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "drives-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("USB_DRIVES_FILE", path);
        }

        /// <summary>letter|kind|vendor|product|serial|realMB|volumeMB|policy|permission|access</summary>
        public static string[] Of(char letter)
        {
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("USB_DRIVES_FILE")))
                if (line.StartsWith(letter + "|")) return line.Split('|');
            return null;
        }

        /// <summary>Changes one field of a drive's line, as the device would.</summary>
        public static void Set(char letter, int index, string value)
        {
            string path = Environment.GetEnvironmentVariable("USB_DRIVES_FILE");
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith(letter + "|")) continue;
                string[] fields = lines[i].Split('|');
                fields[index] = value;
                lines[i] = string.Join("|", fields);
            }
            File.WriteAllLines(path, lines);
        }
    }

    /// <summary>The test database, reached through the console's own INI.</summary>
    public static class Db
    {
        public static void Reset()
        {
            foreach (string t in new[] { "device_tbl", "device_person_tbl", "device_group_tbl", "person_tbl", "group_person_tbl", "group_machine_tbl", "machine_tbl", "journal_tbl" })
                Exec("truncate table " + t);
        }

        public static void Exec(string sql)
        {
            Assert.True(new Mysql().Sql_execute(sql), sql);
        }

        public static string[] Column(string sql)
        {
            string[] rows;
            Assert.True(new Mysql().Sql_strs_column(out rows, sql), sql);
            return rows;
        }

        public static string Value(string sql)
        {
            string[] rows = Column(sql);
            return rows.Length > 0 ? rows[0] : null;
        }
    }
}
