/*
 * Ties a levels palette and automatic level updates into AutoCAD. On load it reads settings, may
 * show the palette and hooks every open and future document. For each document it watches command
 * start and database save. When one of the listed move-style commands runs, it records every block
 * reference opened for modify (attribute edits count as their owning block) into a shared static
 * collection. When the command ends, it refreshes each recorded block in one transaction, while
 * saves trigger a full level rebuild under a write lock. The palette, its levels control and the
 * closing flag are static and shared by all documents.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using priroVio.Properties;

namespace priroVio
{
    public class ThisPlugin : IExtensionApplication
    {
        public const string THISPLUGIN_GUID = "D1DB078F-C672-4170-99E1-13756493F28C";
        public const string THISPLUGIN_SECTION = @"Applications\priroVio";

        /// <summary>
        /// Set only when AutoCAD begins quitting, and never reset.
        /// </summary>
        public static bool m_isClosing = false;
        public static PaletteSet m_PaletteSet = null;
        public static ucLevels m_ucLivelli = null;

        /// <summary>
        /// Settings must load before the palette check, because bShowPalette comes from them.
        /// Documents already open get hooked in the loop, since DocumentCreated only fires for
        /// documents opened later.
        /// </summary>
        void IExtensionApplication.Initialize()
        {
            csSettings.Load();

            // Show the palette if the settings require it
            if (csSettings.bShowPalette)
                comsal_show();

            Autodesk.AutoCAD.ApplicationServices.Application.BeginQuit += new EventHandler(Application_BeginQuit);

            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated += 
                new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);

            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentBecameCurrent +=
                new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);

            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentDestroyed +=
                new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);

            //manage existing documents
            foreach (Autodesk.AutoCAD.ApplicationServices.Document doc in Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
                ManageNewDocument(doc);

        }

        void IExtensionApplication.Terminate() { }

        public bool IsClosing
        {
            get { return m_isClosing; }
        }

        /// <summary>
        /// Any exception from saving settings is discarded, so the quit continues.
        /// </summary>
        private void Application_BeginQuit(object sender, EventArgs e)
        {
            try
            {
                m_isClosing = true;
                csSettings.Save();
            }
            catch { }
        }

        /// <summary>
        /// Reloads the level groups of the document now current, but only once the palette control
        /// has been built by comsal_show.
        /// </summary>
        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            if (m_ucLivelli != null)
                m_ucLivelli.ReadLevelGroups(e.Document);
        }

        /// <summary>
        /// Each new document re-applies the stored palette visibility before its own events are
        /// hooked.
        /// </summary>
        void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            if (m_PaletteSet != null)
                m_PaletteSet.Visible = csSettings.bShowPalette;

            ManageNewDocument(e.Document);
        }

        private void ManageNewDocument(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            doc.CommandWillStart += new CommandEventHandler(Document_CommandWillStart);
            doc.Database.BeginSave +=new DatabaseIOEventHandler(Database_BeginSave);
        }

        /// <summary>
        /// While any document is still counted, the palette's current visibility is copied into the
        /// settings, or false if the palette was never built, so Save at quit writes it. When the
        /// count is exactly one, the palette is hidden.
        /// </summary>
        void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            if (Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count > 0)
            {
                if (m_PaletteSet != null)
                    csSettings.bShowPalette = m_PaletteSet.Visible;
                else
                    csSettings.bShowPalette = false;
            }
            if ((Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 1) && (m_PaletteSet != null))
                //there's only one doc left, hide the palette
                m_PaletteSet.Visible = false;
        }

        /// <summary>
        /// Saves to file names containing '$' are skipped. A database that GetDocument cannot map
        /// to an open document is also left alone.
        /// </summary>
        private void Database_BeginSave(object sender, DatabaseIOEventArgs e)
        {
            if (e.FileName.IndexOf('$') > -1)
                return;

            Database db = (Database)sender;
            Autodesk.AutoCAD.ApplicationServices.Document doc = 
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.GetDocument(db);

            if (doc == null)
                return;

            try
            {
                //lock the document
                DocumentLock acLckDoc = doc.LockDocument(
                        DocumentLockMode.Write,
                        "pritevelLevelRebuild", "pritevelLevelRebuild", false);

                // The lock is disposed in finally, so the document is unlocked even when
                // DoLevelRebuild throws.
                try
                {
                    csLivelli.DoLevelRebuild(doc, false);
                }
                finally
                {
                    //unlock the document, also when the rebuild failed
                    acLckDoc.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                // Errors only go to the command line and are not rethrown, so the save itself goes
                // on.
                doc.Editor.WriteMessage("\n*** Unexpected error in [pritevelLevelRebuild]: " + ex.Message + " ***");
            }
        }

#region Document_CommandWillStart
        //List of possible commands that must refresh level position
        static List<string> lstMoveCommands = new List<string>(new[] 
        { 
            "COPY",
            "MOVE",
            "STRETCH",
            "GRIP_STRETCH",
            "GRIP_MOVE",
            "EATTEDIT",
        });

        /// <summary>
        /// Shared by all documents and cleared at the start of each matching command. It holds the
        /// ids of the block references to refresh when that command ends.
        /// </summary>
        static ObjectIdCollection vIDS = new ObjectIdCollection();

        /// <summary>
        /// Matching is on GlobalCommandName with a case-sensitive List.Contains, so the entries
        /// must stay uppercase. The four handlers attached here are removed again by whichever of
        /// ended, cancelled or failed fires.
        /// </summary>
        void Document_CommandWillStart(object sender, CommandEventArgs e)
        {
            //we're sure that the event comes form the doc since we've hooked it
            Autodesk.AutoCAD.ApplicationServices.Document doc = ((Autodesk.AutoCAD.ApplicationServices.Document)sender);

            //the command must refresh the levels layers
            if (lstMoveCommands.Contains(e.GlobalCommandName))
            {
                //initialize the ObjectIdCollection
                vIDS.Clear();

                //hook the object being modified
                doc.Database.ObjectOpenedForModify += new ObjectEventHandler(_db_ObjectOpenedForModify);
                //register for the command events
                doc.CommandCancelled += new CommandEventHandler(_doc_MoveCommandCancel);
                doc.CommandEnded += new CommandEventHandler(_doc_MoveCommandEnded);
                doc.CommandFailed += new CommandEventHandler(_doc_MoveCommandCancel);
            }
        }

        /// <summary>
        /// The modify hook is removed before refreshing, so objects opened for write by
        /// RefreshLevelAuto do not add ids to vIDS while it is being enumerated.
        /// </summary>
        void _doc_MoveCommandEnded(object sender, CommandEventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = ((Autodesk.AutoCAD.ApplicationServices.Document)sender);

            //unregister from the document
            doc.CommandCancelled -= new CommandEventHandler(_doc_MoveCommandCancel);
            doc.CommandEnded -= new CommandEventHandler(_doc_MoveCommandEnded);
            doc.CommandFailed -= new CommandEventHandler(_doc_MoveCommandCancel);
            doc.Database.ObjectOpenedForModify -= new ObjectEventHandler(_db_ObjectOpenedForModify);
            //update stuff
            if (vIDS.Count > 0)
            {
                // Start a transaction
                using (Transaction acTr = doc.TransactionManager.StartTransaction())
                {
                    // One transaction covers every id. If any refresh throws, Commit is skipped
                    // and disposing the transaction undoes the refreshes already made.
                    try
                    {
                        foreach (ObjectId id in vIDS)
                            csLivelli.RefreshLevelAuto(doc, acTr, id);

                        //commit
                        acTr.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        doc.Editor.WriteMessage("\n*** Unexpected error in [pritevelLevelRebuild]: " + ex.Message + " ***\n");
                    }
                }
            }
        }

        /// <summary>
        /// Only unhooks; ids left in vIDS are discarded by the Clear at the next matching command
        /// start.
        /// </summary>
        void _doc_MoveCommandCancel(object sender, CommandEventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = ((Autodesk.AutoCAD.ApplicationServices.Document)sender);
            //unregistering from the document
            doc.CommandCancelled -= new CommandEventHandler(_doc_MoveCommandCancel);
            doc.CommandEnded -= new CommandEventHandler(_doc_MoveCommandEnded);
            doc.CommandFailed -= new CommandEventHandler(_doc_MoveCommandCancel);
            doc.Database.ObjectOpenedForModify -= new ObjectEventHandler(_db_ObjectOpenedForModify);
        }

        /// <summary>
        /// Only block references are recorded; other modified objects are ignored.
        /// </summary>
        void _db_ObjectOpenedForModify(object sender, ObjectEventArgs e)
        {
            //filtering BlockReference and AttributeReference
            if (e.DBObject is BlockReference)
            {
                //the collection must have all and only the block being moved
                ObjectId vID = ((BlockReference)e.DBObject).Id;

                // Duplicates are skipped, so each block is refreshed once. For example, a MOVE
                // that opens a block and two of its attributes for modify adds just one id.
                if (!vIDS.Contains(vID))
                    vIDS.Add(vID);
            }
            else if (e.DBObject is AttributeReference)
            {
                //the collection must contains only the owner of the block
                AttributeReference vObj = e.DBObject as AttributeReference;

                // An attribute edit stands for its owning block; an attribute without an owner is
                // ignored.
                if (vObj.OwnerId != ObjectId.Null)
                    if (!vIDS.Contains(vObj.OwnerId))
                        vIDS.Add(vObj.OwnerId);
            }
        }

#endregion

#region Commands
        /// <summary>
        /// The Session flag runs this command in application context. The palette and its control
        /// are built once, on the first call. Later calls only make the palette visible.
        /// </summary>
        [CommandMethod("COMSPLUGINS", "priroVio", CommandFlags.Session)]
        public void comsal_show()
        {
            if (m_PaletteSet == null)
            {
                // The fixed GUID identifies this palette set, so AutoCAD can keep its position and
                // docking between sessions.
                m_PaletteSet = new PaletteSet("priroVio!", new Guid(THISPLUGIN_GUID));
                m_PaletteSet.Icon = Resources.priroVio_mono;
                m_PaletteSet.Text = "priroVio!";

                m_ucLivelli = new ucLevels();
                m_PaletteSet.Add("Levels", m_ucLivelli);
                // Fills the new control from the active document; after that,
                // DocumentBecameCurrent keeps it in step.
                m_ucLivelli.ReadLevelGroups(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument);
            }
            m_PaletteSet.Visible = true;
        }
#endregion
    }
}
