/*
 * Wires this AutoCAD plugin into the application: settings are loaded and the palette is
 * optionally shown at load, then application and document events are hooked. A theme change
 * repaints the palette, and a document save rebuilds levels under a write lock. While a listed
 * edit command runs, the ids of modified block references are gathered into one static collection
 * shared by all documents. When that command ends they are refreshed in a single transaction. The
 * palette and its control are static, built lazily by comsal_show, and each handler checks them
 * for null first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace priroVio
{
    public class ThisPlugin : IExtensionApplication
    {

        /// <summary>
        /// Identity passed to the PaletteSet constructor in comsal_show.
        /// </summary>
        public const string THISPLUGIN_GUID = "D1DB078F-C672-4170-99E1-13756493F28C";
        public const string THISPLUGIN_SECTION = "Applications\\priroVio";

        static public bool m_IsDark = false;

        static public bool m_isClosing = false;
        /// <summary>
        /// Matched against GlobalCommandName, so only these commands, including grip variants and
        /// attribute editing, start block tracking.
        /// </summary>
        static private List<string> lstMoveCommands = new List<string>(new string[] { "COPY", "MOVE", "STRETCH", "GRIP_STRETCH", "GRIP_MOVE", "EATTEDIT" });
        /// <summary>
        /// Block reference ids gathered during one tracked command; cleared when each tracked
        /// command starts.
        /// </summary>
        static private ObjectIdCollection vIDS = new ObjectIdCollection();

        /// <summary>
        /// Null until comsal_show first runs; it is created only once and then reused.
        /// </summary>
        static public PaletteSet m_PaletteSet = null;
        static public ucLevels m_ucLivelli = null;

        /// <summary>
        /// Settings are loaded first because bShowPalette decides whether the palette opens.
        /// </summary>
        public void Initialize()
        {
            // Loading UserSettings
            csSettings.Load();

            // Open Palette Tool
            if (csSettings.bShowPalette) { comsal_show(); }

            // Capture this event to set isClosing and save the settings.
            Application.BeginQuit += new EventHandler(Application_BeginQuit);

            // Capture events for the Theme Changed and manage the UI.
            Application.SystemVariableChanged += new SystemVariableChangedEventHandler(Application_SystemVariableChanged);

            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            Application.DocumentManager.DocumentBecameCurrent += new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);
            Application.DocumentManager.DocumentDestroyed += new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);

            // DocumentCreated only covers documents created later, so documents already open get
            // their handlers here.
            foreach (Autodesk.AutoCAD.ApplicationServices.Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager)
            { ManageNewDocument(doc); }
        }

        public void Terminate()
        {
        }


        #region Eventi di AutoCAD

        private void Application_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (e.Name == "COLORTHEME") { CheckTheme(); }
        }

        private void CheckTheme()
        {
            Int32 _iCOLORTHEME = csTools.ToInt(Application.GetSystemVariable("COLORTHEME"));
            // Reset first so that any value other than 0 counts as light.
            m_IsDark = false;
            if (_iCOLORTHEME == 0) { m_IsDark = true; } // Dark


            // Before the palette exists there is nothing to repaint; comsal_show calls CheckTheme
            // once it has built the control.
            if (m_ucLivelli != null)
            {
                m_ucLivelli.RefreshImages(m_IsDark);
                csTheme.ApplyTheme(m_ucLivelli, m_IsDark);
            }
        }

        public Boolean IsClosing { get { return m_isClosing; } }



        private void Application_BeginQuit(object sender, EventArgs e)
        {
            try
            {
                // Set before saving, so IsClosing already reports true even if Save throws; that
                // exception is swallowed so quitting goes on.
                m_isClosing = true;
                csSettings.Save();
            }
            catch { }
        }

        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            if (m_ucLivelli != null) { m_ucLivelli.ReadLevelGroups(e.Document); }
        }

        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            // Restores the saved visibility, since DocumentDestroyed hides the palette when one
            // document is left.
            if (m_PaletteSet != null) { m_PaletteSet.Visible = csSettings.bShowPalette; }

            ManageNewDocument(e.Document);
        }

        private void ManageNewDocument(Document doc)
        {
            doc.CommandWillStart += new CommandEventHandler(Document_CommandWillStart);
            doc.Database.BeginSave += new Autodesk.AutoCAD.DatabaseServices.DatabaseIOEventHandler(Database_BeginSave);
        }

        void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            // Visibility is recorded while the manager still counts documents; with no palette
            // built it is stored as false.
            if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Count > 0)
            {
                if (m_PaletteSet != null) { csSettings.bShowPalette = m_PaletteSet.Visible; }
                else { csSettings.bShowPalette = false; }
            }

            if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Count == 1 && m_PaletteSet != null)
            { m_PaletteSet.Visible = false; }
        }


        private void Database_BeginSave(object sender, DatabaseIOEventArgs e)
        {
            // Saves whose file name contains '$' skip the rebuild.
            if (e.FileName.IndexOf('$') > -1) { return; }

            Database edb = (Database)sender;
            Autodesk.AutoCAD.ApplicationServices.Document doc = Application.DocumentManager.GetDocument(edb);

            // A database with no open document has nothing to lock or rebuild.
            if (doc == null) { return; }

            try
            {
                // Write lock because the rebuild changes the database; it is released when the
                // using block ends.
                using (DocumentLock acLckDoc = doc.LockDocument(DocumentLockMode.Write, "pritevelLevelRebuild", "pritevelLevelRebuild", false))
                {
                    csLivelli.DoLevelRebuild(doc, false);
                }
            }
            catch (System.Exception ex)
            {
                // The error is printed rather than rethrown, so the save itself goes on.
                doc.Editor.WriteMessage("\n*** Unexpected error in [pritevelLevelRebuild]: " + ex.Message + " ***");
            }
        }

        private void Document_CommandWillStart(object sender, CommandEventArgs e)
        {

            Document doc = (Document)sender;

            // The handlers are added per command and removed again by the ended or cancel handler;
            // a failed command goes to the cancel handler, so it triggers no refresh.
            if (lstMoveCommands.Contains(e.GlobalCommandName))
            {
                // Drops ids left over from an earlier command, including one that was cancelled.
                vIDS.Clear();

                doc.Database.ObjectOpenedForModify += _db_ObjectOpenedForModify;

                doc.CommandCancelled += _doc_MoveCommandCancel;
                doc.CommandEnded += _doc_MoveCommandEnded;
                doc.CommandFailed += _doc_MoveCommandCancel;
            }
        }

        void _doc_MoveCommandEnded(object sender, CommandEventArgs e)
        {
            Document doc = (Document)sender;

            // Unsubscribing before the refresh keeps the refresh's own opens for modify out of
            // vIDS.
            doc.CommandCancelled -= _doc_MoveCommandCancel;
            doc.CommandEnded -= _doc_MoveCommandEnded;
            doc.CommandFailed -= _doc_MoveCommandCancel;

            doc.Database.ObjectOpenedForModify -= _db_ObjectOpenedForModify;

            if (vIDS.Count > 0)
            {
                // Commit runs only after every id is refreshed; on an exception the transaction is
                // disposed without commit, which aborts all changes.
                using (Transaction t = doc.TransactionManager.StartTransaction())
                {
                    try
                    {
                        foreach (ObjectId id in vIDS)
                        {
                            csLivelli.RefreshLevelAuto(doc, t, id);
                        }

                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        doc.Editor.WriteMessage("\n*** Unexpected error in [pritevelLevelRebuild]: " + ex.Message + " ***\n");
                    }
                }
            }
        }

        /// <summary>
        /// Only detaches the handlers; ids gathered so far stay in vIDS until the next tracked
        /// command clears them.
        /// </summary>
        void _doc_MoveCommandCancel(object sender, CommandEventArgs e)
        {
            Document doc = (Document)sender;

            doc.CommandCancelled -= _doc_MoveCommandCancel;
            doc.CommandEnded -= _doc_MoveCommandEnded;
            doc.CommandFailed -= _doc_MoveCommandCancel;

            doc.Database.ObjectOpenedForModify -= _db_ObjectOpenedForModify;
        }

        void _db_ObjectOpenedForModify(object sender, Autodesk.AutoCAD.DatabaseServices.ObjectEventArgs e)
        {
            // Blocks and their attributes both reduce to the block's id, once only: moving a block
            // with two attributes opens three objects yet stores one id.
            if (e.DBObject is BlockReference)
            {
                ObjectId id = ((BlockReference)e.DBObject).Id;
                if (vIDS.Contains(id) == false) { vIDS.Add(id); }
            }
            else if (e.DBObject is AttributeReference)
            {
                AttributeReference ar = e.DBObject as AttributeReference;
                // Attributes with a null owner are skipped.
                if (ar.OwnerId != ObjectId.Null && vIDS.Contains(ar.OwnerId) == false) { vIDS.Add(ar.OwnerId); }
            }
        }

        #endregion


        #region Livelli


        /// <summary>
        /// Registered with the Session flag, so it runs in application context; repeat calls only
        /// make the existing palette visible again.
        /// </summary>
        [CommandMethod("COMSPLUGINS", "priroVio", CommandFlags.Session)]
        public void comsal_show()
        {
            //Instantiate PaletteSet
            if (m_PaletteSet == null)
            {
                m_PaletteSet = new PaletteSet("priroVio!", new Guid(THISPLUGIN_GUID));
                m_PaletteSet.Icon = Properties.Resources.priroVio_mono;
                m_PaletteSet.Text = "priroVio!";



                m_ucLivelli = new ucLevels();

                m_PaletteSet.Add("Levels", m_ucLivelli);
                // Fills the new control from the active document and then applies the current
                // theme.
                m_ucLivelli.ReadLevelGroups(Application.DocumentManager.MdiActiveDocument);
                CheckTheme();
            }

            m_PaletteSet.Visible = true;
        }


        #endregion
    }
}
