// Stand-in for AutoCAD: the part of Autodesk.AutoCAD.ApplicationServices (and .Core) that the
// plug-in uses. Both Application classes show the one session that Host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get { return Host.Session.Documents; } }
        public static bool IsQuiescent { get { return Host.Session.IsQuiescent; } }
        public static UserConfigurationManager UserConfigurationManager { get { return Host.Session.Configuration; } }
        public static object GetSystemVariable(string name) { return Host.Session.Variables[name.ToUpperInvariant()]; }
        public static event EventHandler BeginQuit
        {
            add { Host.Session.BeginQuit += value; }
            remove { Host.Session.BeginQuit -= value; }
        }
        public static event SystemVariableChangedEventHandler SystemVariableChanged
        {
            add { Host.Session.SystemVariableChanged += value; }
            remove { Host.Session.SystemVariableChanged -= value; }
        }
    }

    /// <summary>What Host keeps for one run of AutoCAD: a Reset starts a new one.</summary>
    internal class Session
    {
        public readonly DocumentCollection Documents = new DocumentCollection();
        public readonly Dictionary<string, object> Variables = new Dictionary<string, object> { { "COLORTHEME", (short)0 } };
        public readonly UserConfigurationManager Configuration;
        public bool IsQuiescent = true;
        public EventHandler BeginQuit;
        public SystemVariableChangedEventHandler SystemVariableChanged;

        public Session(string settingsFile) { Configuration = new UserConfigurationManager(settingsFile); }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; private set; }
    }
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentDestroyedEventArgs : EventArgs
    {
        public DocumentDestroyedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
    }
    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string globalCommandName) { GlobalCommandName = globalCommandName; }
        public string GlobalCommandName { get; private set; }
    }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name) { Name = name; }
        public string Name { get; private set; }
    }
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public class DocumentCollection : IEnumerable
    {
        internal readonly List<Document> m_documents = new List<Document>();

        public int Count { get { return m_documents.Count; } }
        public Document MdiActiveDocument { get; internal set; }
        public Document GetDocument(Database db) { return m_documents.Find(d => d.Database == db); }
        public IEnumerator GetEnumerator() { return m_documents.GetEnumerator(); }

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentBecameCurrent;
        public event DocumentDestroyedEventHandler DocumentDestroyed;

        /// <summary>A new or opened drawing: DocumentCreated, then DocumentBecameCurrent.</summary>
        internal void Add(Document doc)
        {
            m_documents.Add(doc);
            MdiActiveDocument = doc;
            if (DocumentCreated != null)
                DocumentCreated(this, new DocumentCollectionEventArgs(doc));
            if (DocumentBecameCurrent != null)
                DocumentBecameCurrent(this, new DocumentCollectionEventArgs(doc));
        }

        /// <summary>DocumentDestroyed while the drawing is still counted, then DocumentBecameCurrent for the next one.</summary>
        internal void Close(Document doc)
        {
            if (DocumentDestroyed != null)
                DocumentDestroyed(this, new DocumentDestroyedEventArgs(doc.Name));
            m_documents.Remove(doc);
            MdiActiveDocument = m_documents.Count > 0 ? m_documents[m_documents.Count - 1] : null;
            if (MdiActiveDocument != null && DocumentBecameCurrent != null)
                DocumentBecameCurrent(this, new DocumentCollectionEventArgs(MdiActiveDocument));
        }
    }

    public enum DocumentLockMode { NotLocked = 0, Write = 4 }

    public class DocumentLock : IDisposable
    {
        Document m_doc;
        internal DocumentLock(Document doc)
        {
            m_doc = doc;
            doc.m_locks++;
        }
        public void Dispose()
        {
            if (m_doc != null)
                m_doc.m_locks--;
            m_doc = null;
        }
    }

    public class Document
    {
        internal int m_locks;

        internal Document(Database db, string name)
        {
            Database = db;
            Name = name;
            Editor = new Editor(this);
            Window = new DocumentWindow();
        }
        public string Name { get; internal set; }
        public Database Database { get; private set; }
        public Editor Editor { get; private set; }
        public DocumentWindow Window { get; private set; }
        public TransactionManager TransactionManager { get { return Database.TransactionManager; } }

        public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails)
        {
            return new DocumentLock(this);
        }
        public DocumentLockMode LockMode(bool includeMyLocks) { return m_locks > 0 ? DocumentLockMode.Write : DocumentLockMode.NotLocked; }

        /// <summary>Queues the text for the command line: it runs once the current command or click is over.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            Host.Send(command);
        }

        public event CommandEventHandler CommandWillStart;
        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;

        internal void Raise(string which, CommandEventArgs e)
        {
            CommandEventHandler handler = which == "WillStart" ? CommandWillStart : which == "Ended" ? CommandEnded
                : which == "Cancelled" ? CommandCancelled : CommandFailed;
            if (handler != null)
                handler(this, e);
        }
    }

    public interface IConfigurationSection
    {
        bool ContainsSubsection(string name);
        IConfigurationSection OpenSubsection(string name);
        IConfigurationSection CreateSubsection(string name);
        object ReadProperty(string name, object defaultValue);
        void WriteProperty(string name, object value);
        void Close();
    }

    /// <summary>
    /// The user's settings, kept in a text file: a line "[section path]" opens a section, and
    /// each "name=Type:value" line below it is a value, read back boxed as the type it was
    /// written with.
    /// </summary>
    public class UserConfigurationManager
    {
        readonly string m_file;
        internal readonly Dictionary<string, Dictionary<string, object>> m_sections =
            new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        internal UserConfigurationManager(string file)
        {
            m_file = file;
            m_sections[""] = new Dictionary<string, object>();
            if (file == null || !File.Exists(file))
                return;
            Dictionary<string, object> section = m_sections[""];
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    m_sections[line.Substring(1, line.Length - 2)] = section = new Dictionary<string, object>();
                else if (line.Contains("=") && line.Contains(":"))
                {
                    int eq = line.IndexOf('='), colon = line.IndexOf(':', eq);
                    Type type = Type.GetType("System." + line.Substring(eq + 1, colon - eq - 1));
                    section[line.Substring(0, eq)] = Convert.ChangeType(line.Substring(colon + 1), type, CultureInfo.InvariantCulture);
                }
            }
        }

        public IConfigurationSection OpenGlobalSection() { return new ConfigurationSection(this, ""); }

        internal void Save()
        {
            if (m_file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, object>> section in m_sections)
            {
                if (section.Key.Length > 0)
                    lines.Add("[" + section.Key + "]");
                foreach (KeyValuePair<string, object> value in section.Value)
                    lines.Add(value.Key + "=" + value.Value.GetType().Name + ":" + Convert.ToString(value.Value, CultureInfo.InvariantCulture));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_file)));
            File.WriteAllLines(m_file, lines);
        }
    }

    internal class ConfigurationSection : IConfigurationSection
    {
        readonly UserConfigurationManager m_manager;
        readonly string m_path;

        public ConfigurationSection(UserConfigurationManager manager, string path)
        {
            m_manager = manager;
            m_path = path;
        }
        string PathOf(string name) { return m_path.Length == 0 ? name : m_path + "\\" + name; }

        public bool ContainsSubsection(string name) { return m_manager.m_sections.ContainsKey(PathOf(name)); }
        public IConfigurationSection OpenSubsection(string name)
        {
            return ContainsSubsection(name) ? new ConfigurationSection(m_manager, PathOf(name)) : null;
        }
        public IConfigurationSection CreateSubsection(string name)
        {
            if (!ContainsSubsection(name))
                m_manager.m_sections[PathOf(name)] = new Dictionary<string, object>();
            return OpenSubsection(name);
        }
        public object ReadProperty(string name, object defaultValue)
        {
            object value;
            return m_manager.m_sections[m_path].TryGetValue(name, out value) ? value : defaultValue;
        }
        public void WriteProperty(string name, object value) { m_manager.m_sections[m_path][name] = value; }
        public void Close() { m_manager.Save(); }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>The newer API's Application: the same session as the older one.</summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager { get { return Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager; } }
        public static bool IsQuiescent { get { return Autodesk.AutoCAD.ApplicationServices.Application.IsQuiescent; } }
        public static UserConfigurationManager UserConfigurationManager { get { return Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager; } }
        public static object GetSystemVariable(string name) { return Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(name); }
        public static event EventHandler BeginQuit
        {
            add { Host.Session.BeginQuit += value; }
            remove { Host.Session.BeginQuit -= value; }
        }
        public static event SystemVariableChangedEventHandler SystemVariableChanged
        {
            add { Host.Session.SystemVariableChanged += value; }
            remove { Host.Session.SystemVariableChanged -= value; }
        }
    }
}
