// Drives the plug-in as the AutoCAD stand-in loads it: each test starts a new AutoCAD session
// in a folder of its own, with the plug-in loaded, and reads results from the command line,
// the palette and the drawing.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using priroVio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace priroVio.Tests
{
    static class Acad
    {
        public static string Dir;
        static StringWriter s_out;

        // Marker block LEVEL, two markers: 20 at y 0 and 21 at y 3.5.
        public const string Markers =
            "BLOCK LEVEL\nATTDEF 0 0 QUOTA ?\nEND\nINSERT 20 0 0 LEVEL\nATTRIB QUOTA ?\nINSERT 21 5 3.5 LEVEL\nATTRIB QUOTA ?\n";

        // The stored groups, as the plug-in stores them.
        public static string Groups(params string[] groups) { return "DICTIONARY PRITEVEL_DB\n" + string.Concat(groups) + "END\n"; }

        // A group with 2 decimals and plus sign, and its reference block's handle (0: none).
        public static string Group(string name, string reference = "0")
        {
            return "XRECORD pritevel_" + name + "\nVALUE 5 " + reference + "\nVALUE 1 .||2|t|f|t|1|2\nVALUE 1 \nVALUE 1 " + name + "\n";
        }

        // The markers and their group LEVEL.
        public static readonly string Plan = Markers + Groups(Group("LEVEL"));

        /// <summary>
        /// A new session, as a new start of AutoCAD in a new folder: the plug-in's static state as
        /// at its first load, the settings file with settingsText (none when null), the drawings
        /// (texts, saved as drawing0.dwg, drawing1.dwg, …) opened, or a new one, then the plug-in loaded.
        /// </summary>
        public static void Start(string settingsText = null, params string[] drawings)
        {
            Dir = Path.Combine(Path.GetTempPath(), "priroVio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Host.SettingsFile = Path.Combine(Dir, "settings.txt");
            if (settingsText != null)
                File.WriteAllText(Host.SettingsFile, settingsText);
            Host.Out = s_out = new StringWriter();
            Host.Reset();
            typeof(ThisPlugin).TypeInitializer.Invoke(null, null);
            typeof(csSettings).TypeInitializer.Invoke(null, null);
            for (int i = 0; i < drawings.Length; i++)
                Host.Run("OPEN " + Write("drawing" + i + ".dwg", drawings[i]));
            if (drawings.Length == 0)
                Host.Run("NEW");
            Host.Load(typeof(ThisPlugin).Assembly.Location);
        }

        /// <summary>Writes a file in the test's folder and gives its path.</summary>
        public static string Write(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        public static string Read(string name) { return File.ReadAllText(Path.Combine(Dir, name)); }

        /// <summary>The handle of the first entity that LIST shows with that text.</summary>
        public static string HandleOf(string what)
        {
            return Regex.Match(Run("LIST"), "\\n(\\w+) " + Regex.Escape(what)).Groups[1].Value;
        }

        /// <summary>Runs a command line and gives what it wrote.</summary>
        public static string Run(string command)
        {
            int from = s_out.GetStringBuilder().Length;
            Host.Run(command);
            return s_out.ToString().Substring(from);
        }

        /// <summary>The attribute text of the block reference with that handle, as LIST shows it.</summary>
        public static string Text(string handle)
        {
            Match m = Regex.Match(Run("LIST"), "\n" + handle + " INSERT [^\n]*? \\w+=([^ \n]*)");
            return m.Success ? m.Groups[1].Value : null;
        }

        public static Control Palette(string name)
        {
            return ThisPlugin.m_ucLivelli.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks a palette button, with the prompt answers ready, and lets the host run what it sent.</summary>
        public static string Click(string button, params string[] answers)
        {
            int from = s_out.GetStringBuilder().Length;
            Host.Answer(answers);
            ((Button)Palette(button)).PerformClick();
            Host.Idle();
            return s_out.ToString().Substring(from);
        }

        /// <summary>The block names of the palette's rows.</summary>
        public static string[] Rows()
        {
            return Palette("MyGrpPanel").Controls.Cast<ucLevelGroup>().Select(r => r.m_levelinfo.m_blk_name).ToArray();
        }

        /// <summary>Runs the click while closing every message box that it opens; gives their titles.</summary>
        public static string ClickClosingMessages(string button, params string[] answers)
        {
            string titles = "";
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.Modal)
                    {
                        titles += f.Text + ";";
                        f.Close();
                    }
            };
            timer.Start();
            Click(button, answers);
            timer.Stop();
            return titles;
        }
    }
}
