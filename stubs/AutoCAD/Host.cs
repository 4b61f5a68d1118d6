// Stand-in for AutoCAD: the program. It opens drawings, loads a plug-in as NETLOAD does, and
// gives it a command line on standard input, one command a line:
//   NEW | OPEN file | CLOSE | SAVE [file] | INSERT block x y | MOVE handle dx dy | COPY handle dx dy
//   EATTEDIT handle tag text | LIST | SETVAR name value | QUIT, and the plug-in's commands.
// Output and prompts go to standard output. Tests drive the same class through Reset, Load and Run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using WinForms = System.Windows.Forms;

namespace Autodesk.AutoCAD
{
    public static class Host
    {
        /// <summary>Where the command line writes; standard output unless a test sets another.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>The user's settings file (UserConfigurationManager), read at each Reset.</summary>
        public static string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AutoCAD-stand-in", "settings.txt");

        internal static Session Session = new Session(null);
        internal static readonly List<PaletteSet> Palettes = new List<PaletteSet>();
        static readonly Queue<string> s_input = new Queue<string>(), s_sent = new Queue<string>();
        static readonly Dictionary<string, MethodInfo> s_commands = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, object> s_instances = new Dictionary<string, object>();
        static readonly HashSet<string> s_pluginFolders = new HashSet<string>();
        static bool s_interactive, s_endOfInput, s_cancelled;
        static int s_busy, s_drawings;

        static bool s_quit;

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: mono AutoCAD.exe <plug-in .dll> [drawing files]");
                return 2;
            }
            Reset();
            s_interactive = true;
            for (int i = 1; i < args.Length; i++)
                Run("OPEN " + args[i]);
            if (Session.Documents.Count == 0)
                Run("NEW");
            Load(args[0]);
            new Thread(ReadInput) { IsBackground = true }.Start();
            WinForms.Timer timer = new WinForms.Timer { Interval = 20 };
            timer.Tick += (s, e) => RunPending();
            timer.Start();
            WinForms.Application.Run();
            return 0;
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                lock (s_input)
                    s_input.Enqueue(line);
            lock (s_input)
                s_endOfInput = true;
        }

        // Runs what the plug-in sent, then the typed lines, while no command or prompt is under way.
        static void RunPending()
        {
            while (s_busy == 0 && !s_quit)
            {
                string line = null;
                lock (s_input)
                {
                    if (s_sent.Count > 0)
                        line = s_sent.Dequeue();
                    else if (s_input.Count > 0)
                        line = s_input.Dequeue();
                    else if (s_endOfInput)
                        line = "QUIT";
                }
                if (line == null)
                    return;
                Execute(line);
            }
        }

        /// <summary>A new session: no drawing, no palette, no plug-in, the settings read again from SettingsFile.</summary>
        public static void Reset()
        {
            foreach (PaletteSet palette in Palettes)
                palette.m_form.Dispose();
            Palettes.Clear();
            s_input.Clear();
            s_sent.Clear();
            s_commands.Clear();
            s_instances.Clear();
            s_drawings = 0;
            s_quit = false;
            Session = new Session(SettingsFile);
        }

        /// <summary>As NETLOAD: each IExtensionApplication is made and initialized, each CommandMethod becomes a command.</summary>
        public static void Load(string assemblyPath)
        {
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(assemblyPath));
            if (s_pluginFolders.Count == 0)
                AppDomain.CurrentDomain.AssemblyResolve += ResolveBesidePlugins;
            s_pluginFolders.Add(Path.GetDirectoryName(assembly.Location));
            foreach (Type type in assembly.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                    foreach (CommandMethodAttribute command in method.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                        s_commands[command.GlobalName.ToUpperInvariant()] = method;
            foreach (Type type in assembly.GetTypes())
                if (typeof(IExtensionApplication).IsAssignableFrom(type) && !type.IsAbstract)
                    ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();
        }

        // A plug-in's own dependencies are found beside it, whatever version it names.
        static Assembly ResolveBesidePlugins(object sender, ResolveEventArgs e)
        {
            foreach (string folder in s_pluginFolders)
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                if (File.Exists(file))
                    return Assembly.LoadFrom(file);
            }
            return null;
        }

        /// <summary>Runs one command line, then the commands that it sent to the command line.</summary>
        public static void Run(string commandLine)
        {
            Execute(commandLine);
            Idle();
        }

        /// <summary>Runs the commands sent with SendStringToExecute, as AutoCAD does once it is idle again.</summary>
        public static void Idle()
        {
            while (s_sent.Count > 0)
                Execute(s_sent.Dequeue());
        }

        /// <summary>Lines for the prompts to come, in order; a prompt with none left is cancelled.</summary>
        public static void Answer(params string[] lines)
        {
            lock (s_input)
                foreach (string line in lines)
                    s_input.Enqueue(line);
        }

        internal static void Send(string text)
        {
            lock (s_input)
                foreach (string line in text.Split('\n'))
                    if (line.Trim().Length > 0)
                        s_sent.Enqueue(line.Trim());
        }

        internal static void Write(string text) { Out.Write(text); }

        /// <summary>Shows the prompt and takes the next input line; null or an empty line cancels the command.</summary>
        internal static string Prompt(string prompt)
        {
            Write("\n" + prompt);
            s_busy++;
            try
            {
                while (true)
                {
                    lock (s_input)
                    {
                        if (s_input.Count > 0)
                        {
                            string answer = s_input.Dequeue();
                            Out.WriteLine(answer);
                            s_cancelled |= answer.Length == 0;
                            return answer;
                        }
                        if (s_endOfInput || !s_interactive)
                        {
                            Out.WriteLine("*Cancel*");
                            s_cancelled = true;
                            return null;
                        }
                    }
                    WinForms.Application.DoEvents();
                    Thread.Sleep(20);
                }
            }
            finally
            {
                s_busy--;
            }
        }

        internal static Entity FindEntity(Document doc, string handle)
        {
            long value;
            if (!long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return null;
            Entity entity = doc.Database.Find(value) as Entity;
            return entity != null && entity.OwnerId == doc.Database.ModelSpace.ObjectId ? entity : null;
        }

        // A command runs between CommandWillStart and CommandEnded (CommandCancelled when a prompt
        // of it was cancelled, CommandFailed when it threw), with IsQuiescent false.
        static void Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            Write("\nCommand: " + line.Trim());
            string name = words[0].TrimStart('_', '.').ToUpperInvariant();
            Document doc = Session.Documents.MdiActiveDocument;
            if (!s_commands.ContainsKey(name) && Array.IndexOf(HostCommands, name) < 0)
            {
                Write("\nUnknown command \"" + name + "\".");
                return;
            }
            // With no drawing only NEW, OPEN, QUIT and the commands flagged Session can run.
            bool session = name == "NEW" || name == "OPEN" || name == "QUIT" || (s_commands.ContainsKey(name) &&
                ((CommandMethodAttribute)s_commands[name].GetCustomAttributes(typeof(CommandMethodAttribute), false)[0]).Flags.HasFlag(CommandFlags.Session));
            if (doc == null && !session)
            {
                Write("\nNo drawing is open.");
                return;
            }
            CommandEventArgs e = new CommandEventArgs(name);
            s_busy++;
            Session.IsQuiescent = false;
            s_cancelled = false;
            if (doc != null)
                doc.Raise("WillStart", e);
            try
            {
                if (s_commands.ContainsKey(name))
                    RunPluginCommand(s_commands[name], doc);
                else
                    RunHostCommand(name, words, line, doc);
                if (doc != null)
                    doc.Raise(s_cancelled ? "Cancelled" : "Ended", e);
            }
            catch (System.Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                Write("\n" + name + " failed: " + ex.Message);
                if (doc != null)
                    doc.Raise("Failed", e);
            }
            finally
            {
                s_busy--;
                Session.IsQuiescent = s_busy == 0;
            }
            if (s_quit && s_interactive)
            {
                Out.WriteLine();
                WinForms.Application.Exit();
            }
        }

        // An instance method runs on an instance of its class for each drawing, as in AutoCAD.
        static void RunPluginCommand(MethodInfo method, Document doc)
        {
            object target = null;
            if (!method.IsStatic)
            {
                string key = method.DeclaringType.FullName + "|" + (doc == null ? "" : doc.Name);
                if (!s_instances.TryGetValue(key, out target))
                    s_instances[key] = target = Activator.CreateInstance(method.DeclaringType);
            }
            method.Invoke(target, null);
        }

        static readonly string[] HostCommands = { "NEW", "OPEN", "CLOSE", "SAVE", "INSERT", "MOVE", "COPY", "EATTEDIT", "LIST", "SETVAR", "QUIT" };

        static void RunHostCommand(string name, string[] words, string line, Document doc)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (name)
            {
                case "NEW":
                    Session.Documents.Add(new Document(new Database(true, false), "Drawing" + (++s_drawings) + ".dwg"));
                    break;
                case "OPEN":
                    {
                        string file = Rest(line, 1);
                        Database db = new Database(false, false);
                        db.ReadDwgFile(file, FileShare.Read, true, "");
                        Session.Documents.Add(new Document(db, file));
                        break;
                    }
                case "CLOSE":
                    Session.Documents.Close(doc);
                    break;
                case "SAVE":
                    {
                        string file = words.Length > 1 ? Rest(line, 1) : doc.Name;
                        doc.Database.SaveAs(file);
                        doc.Name = file;
                        Write("\nSaved " + file);
                        break;
                    }
                case "INSERT":
                    {
                        BlockTable bt = doc.Database.BlockTable;
                        if (words.Length < 4 || !bt.Has(words[1]))
                            throw new ArgumentException("INSERT block x y, with a block that the drawing defines");
                        BlockReference br = doc.Database.InsertReference(bt[words[1]], new Point3d(double.Parse(words[2], inv), double.Parse(words[3], inv), 0));
                        Write("\nInserted " + br.Handle);
                        break;
                    }
                case "MOVE":
                case "COPY":
                    {
                        BlockReference br = Reference(doc, words, 4);
                        double dx = double.Parse(words[2], inv), dy = double.Parse(words[3], inv);
                        using (Transaction tr = doc.TransactionManager.StartTransaction())
                        {
                            if (name == "COPY")
                            {
                                BlockReference copy = new BlockReference(br.Position, br.BlockTableRecord);
                                doc.Database.ModelSpace.AppendEntity(copy);
                                foreach (ObjectId id in br.AttributeCollection)
                                {
                                    AttributeReference ar = (AttributeReference)id.GetObject();
                                    doc.Database.AddAttribute(copy, ar.Tag, ar.TextString);
                                }
                                Write("\nCopied to " + copy.Handle);
                                br = copy;
                            }
                            br = (BlockReference)tr.GetObject(br.ObjectId, OpenMode.ForWrite);
                            br.Position = new Point3d(br.Position.X + dx, br.Position.Y + dy, br.Position.Z);
                            tr.Commit();
                        }
                        break;
                    }
                case "EATTEDIT":
                    {
                        BlockReference br = Reference(doc, words, 3);
                        string text = Rest(line, 3);
                        using (Transaction tr = doc.TransactionManager.StartTransaction())
                        {
                            foreach (ObjectId id in br.AttributeCollection)
                                if (string.Equals(((AttributeReference)id.GetObject()).Tag, words[2], StringComparison.OrdinalIgnoreCase))
                                    ((AttributeReference)tr.GetObject(id, OpenMode.ForWrite)).TextString = text;
                            tr.Commit();
                        }
                        break;
                    }
                case "LIST":
                    Write(List(doc));
                    break;
                case "SETVAR":
                    {
                        string variable = words.Length > 1 ? words[1].ToUpperInvariant() : "";
                        if (words.Length < 3 || !Session.Variables.ContainsKey(variable))
                            throw new ArgumentException("SETVAR name value, with a known variable");
                        Session.Variables[variable] = Convert.ChangeType(words[2], Session.Variables[variable].GetType(), inv);
                        if (Session.SystemVariableChanged != null)
                            Session.SystemVariableChanged(null, new SystemVariableChangedEventArgs(variable));
                        break;
                    }
                // QUIT here only sets the quit flag and raises BeginQuit. Terminate is never
                // called on the IExtensionApplication instances that Load made. AutoCAD, by
                // contrast, calls Terminate on each loaded extension application as it shuts down.
                case "QUIT":
                    s_quit = true;
                    if (Session.BeginQuit != null)
                        Session.BeginQuit(null, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>Each entity of model space: handle, what it is, position, attributes, and whether it is highlighted.</summary>
        static string List(Document doc)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ObjectId id in doc.Database.ModelSpace)
            {
                Entity entity = (Entity)id.GetObject();
                BlockReference br = entity as BlockReference;
                AttributeDefinition def = entity as AttributeDefinition;
                Point3d at = br != null ? br.Position : def != null ? def.Position : new Point3d();
                sb.AppendFormat(CultureInfo.InvariantCulture, "\n{0} {1} at {2:0.####},{3:0.####}", entity.Handle,
                    br != null ? "INSERT " + br.Name : "ATTDEF " + def.Tag, at.X, at.Y);
                if (br != null)
                    foreach (ObjectId attId in br.AttributeCollection)
                    {
                        AttributeReference ar = (AttributeReference)attId.GetObject();
                        sb.Append(' ').Append(ar.Tag).Append('=').Append(ar.TextString);
                    }
                if (entity.IsHighlighted)
                    sb.Append(" (highlighted)");
            }
            return sb.ToString();
        }

        static BlockReference Reference(Document doc, string[] words, int count)
        {
            BlockReference br = words.Length > 1 ? FindEntity(doc, words[1]) as BlockReference : null;
            if (words.Length < count || br == null)
                throw new ArgumentException(words[0].ToUpperInvariant() + " needs the handle of a block reference, as LIST shows it, and its values");
            return br;
        }

        // The line from its word number 'from' on, with its own spacing.
        static string Rest(string line, int from)
        {
            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, from + 1, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length <= from)
                throw new ArgumentException("a value is missing");
            return parts[from].Trim();
        }
    }
}
