// Stand-in for AutoCAD: the part of Autodesk.AutoCAD.EditorInput that the plug-in uses. The
// editor is the command line: messages go to Host's output, and a prompt takes the next input line.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { Error = -5001, Cancel = -5002, OK = 5100 }

    public class PromptEntityOptions
    {
        internal readonly List<KeyValuePair<Type, bool>> m_allowed = new List<KeyValuePair<Type, bool>>();
        internal string m_reject = "";

        public PromptEntityOptions(string message) { Message = message; }
        public string Message { get; set; }
        public void SetRejectMessage(string message) { m_reject = message; }
        public void AddAllowedClass(Type type, bool exactMatch) { m_allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch)); }

        internal bool Allows(Type type)
        {
            return m_allowed.Count == 0 || m_allowed.Exists(a => a.Value ? a.Key == type : a.Key.IsAssignableFrom(type));
        }
    }

    public class PromptEntityResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id)
        {
            Status = status;
            ObjectId = id;
        }
        public PromptStatus Status { get; private set; }
        public ObjectId ObjectId { get; private set; }
    }

    public class Editor
    {
        readonly Document m_doc;
        internal Editor(Document doc) { m_doc = doc; }

        public void WriteMessage(string message) { Host.Write(message); }

        /// <summary>
        /// Asks for an entity by its handle, as LIST shows it. An entity of a class that is not
        /// allowed gets the reject message and the question again; an empty answer cancels.
        /// </summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                string answer = Host.Prompt(options.Message + ": ");
                if (string.IsNullOrEmpty(answer))
                    return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null);
                Entity entity = Host.FindEntity(m_doc, answer);
                if (entity == null)
                    Host.Write("\nNothing selected.");
                else if (!options.Allows(entity.GetType()))
                    Host.Write("\n" + options.m_reject);
                else
                    return new PromptEntityResult(PromptStatus.OK, entity.ObjectId);
            }
        }
    }
}
