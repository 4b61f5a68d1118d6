/*
 * Keeps a panel of level groups for the active AutoCAD drawing, each group shown as a ucLevelGroup
 * row. ReadLevelGroups rebuilds the panel from the groups stored with a document, and the add and
 * pick buttons create a new group from a drawing file or a selected block and store it under a
 * "pritevel_" key built from the upper-cased block name. The rows in the panel are the state both
 * buttons check for duplicate names, so the panel must be read before groups are added. The
 * rebuild, highlight and clear buttons do not touch the panel; they send commands to the AutoCAD
 * command line. Each handler that works on a document takes a write lock first and disposes it
 * before it ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;

using AcE = Autodesk.AutoCAD.Executive;
using AcAp = Autodesk.AutoCAD.ApplicationServices;

namespace priroVio
{
    public partial class ucLevels : UserControl
    {
        /// <summary>
        /// Only the designer layout is built here; group rows arrive later through ReadLevelGroups
        /// or the add buttons.
        /// </summary>
        public ucLevels()
        {
            InitializeComponent();
        }
        private void ucLevels_Load(object sender, EventArgs e)
        {
            // Makes the panel a single vertical column with no wrapping and no horizontal
            // scrollbar, so each row keeps the width set in AddLevelGroupToList.
            MyGrpPanel.FlowDirection = FlowDirection.TopDown;
            MyGrpPanel.HorizontalScroll.Enabled = false;
            MyGrpPanel.HorizontalScroll.Visible = false;
            MyGrpPanel.WrapContents = false;
        }

        public void ReadLevelGroups(AcAp.Document doc)
        {
            // The panel is cleared before the null check, so a null document leaves it empty and
            // repeated calls never pile up duplicate rows.
            MyGrpPanel.Controls.Clear();
            if (doc == null) return;

            // The document must be locked before a transaction can be started on it from this
            // control.
            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "read_level_group", "read_level_group", true);
            
            using (Transaction trans = doc.TransactionManager.StartTransaction())
            {
                try
                {
                    // Only entries whose keys start with "pritevel_" are read; a null result means
                    // no groups are stored and leaves the panel empty.
                    List<csLevelInfo> cliList = csDictionary.GetLevelInfoList(doc, trans, "pritevel_");
                    if (cliList != null)
                    {
                        foreach (csLevelInfo cli in cliList)
                        {
                            AddLevelGroupToList(cli);
                        }
                    }
                }
                catch(System.Exception ex)
                {
                    // Errors are written to the command line instead of being thrown, and rows
                    // added before the failure stay in the panel.
                    doc.Editor.WriteMessage("\n*** Unexpected error: " + ex.Message + " ***\n");
                }
            }

            // close the document lock, if it succeeded
            if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                doclock.Dispose();
        }

        private void btnGroupAdd_Click(object sender, EventArgs e)
        {
            // The click does nothing when no drawing is open or when AutoCAD is busy with another
            // command.
            if (AcAp.Core.Application.DocumentManager.Count == 0) return;
            if (!AcAp.Core.Application.IsQuiescent) return;

            // create the starting folder if not defined
            if (csSettings.liv_LastFolder.Length == 0)
            {
                // The default folder is the parent of the folder that holds the assembly's first
                // module, so an assembly in C:\x\bin starts the dialog in C:\x.
                Module[] mods = Assembly.GetExecutingAssembly().GetModules();
                DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(mods[0].FullyQualifiedName));
                csSettings.liv_LastFolder = di.Parent.FullName;
            }

            string sFilePath = StandardFileOpen();
            // An empty string means the dialog was cancelled.
            if (sFilePath.Length == 0) return;

            // The group is named after the file, so "Level A.dwg" becomes block "Level A".
            string blkname = Path.GetFileNameWithoutExtension(sFilePath);

            // check that it's not a duplicate
            foreach (ucLevelGroup grp in MyGrpPanel.Controls)
            {
                // The comparison ignores case, which matches the upper-cased dictionary key, so
                // "LEVEL" and "level" count as the same group.
                if (string.Compare(grp.m_levelinfo.m_blk_name, blkname, true) == 0)
                {
                    MessageBox.Show("The selected block is already in use. You must choose a block with a unique name for each group.",
                        "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            AcAp.Document doc = AcAp.Core.Application.DocumentManager.MdiActiveDocument;
            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "add_level_group", "add_level_group", true);
            
            // The block is inserted only when the file still exists, and the group is registered
            // and stored with the drawing even when it doesn't; a failed read or insert is
            // reported, skips the commit and adds no group.
            if (File.Exists(sFilePath))
            {
                Database db = doc.Database;
                Transaction trans = db.TransactionManager.StartTransaction();
                try
                {
                    using (Database sourceDb = new Database(false, true))
                    {
                        // The source file is read in full and its input closed before Insert
                        // copies it into the drawing as a block definition named blkname.
                        sourceDb.ReadDwgFile(sFilePath, FileShare.Read, true, "");
                        sourceDb.CloseInput(true);
                        db.Insert(blkname, sourceDb, false);
                    }
                    trans.Commit();
                }
                catch (System.Exception ex)
                {
                    doc.Editor.WriteMessage("\n*** Unexpected error: " + ex.Message + " ***\n");
                    // This path returns early and skips the lock release at the end of the method,
                    // so the lock is released here.
                    if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                        doclock.Dispose();
                    return;
                }
                finally
                {
                    // Disposing the transaction on both paths ends it; on the error path nothing
                    // has been committed.
                    trans.Dispose();
                }
            }

            // A group added from a file records both its block name and its full path, while a
            // picked group records only the name.
            csLevelInfo cli = new csLevelInfo();
            cli.m_blk_name = blkname;
            cli.m_full_path = sFilePath;
            AddLevelGroupToList(cli);

            // For block "Level A" the key becomes "pritevel_LEVEL A", the prefix that
            // ReadLevelGroups filters on.
            csDictionary.Set(doc, "pritevel_" + cli.m_blk_name.ToUpperInvariant(), cli);

            if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                doclock.Dispose();
        }

        private void btnGroupPick_Click(object sender, EventArgs e)
        {
            if (AcAp.Core.Application.DocumentManager.MdiActiveDocument == null) return;
            if (!AcAp.Core.Application.IsQuiescent) return;

            AcAp.Document doc = AcAp.Core.Application.DocumentManager.MdiActiveDocument;
            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "pick_level_group", "pick_level_group", true);
            
            // Focus moves to the drawing editor so the selection prompt can take input there.
            csTools.ActivateEditor();

            PromptEntityOptions entOpts = new PromptEntityOptions("\nSelect a block suitable as level indicator");
            entOpts.SetRejectMessage("  ** not a block **");
            // With exactMatch set to false, BlockReference and any class derived from it are
            // accepted.
            entOpts.AddAllowedClass(typeof(BlockReference), false);

            PromptEntityResult entRes = doc.Editor.GetEntity(entOpts);
            // A cancel or any other non-OK status releases the lock and ends before a transaction
            // is opened.
            if (entRes.Status != PromptStatus.OK)
            {
                if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                    doclock.Dispose();
                return;
            }

            using (Transaction trans = doc.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference bref = (BlockReference)trans.GetObject(entRes.ObjectId, OpenMode.ForRead);
                    // For a dynamic block the definition name is used instead of the reference's
                    // own record, so every variant of one dynamic block maps to the same group
                    // name.
                    BlockTableRecord btr = (BlockTableRecord)trans.GetObject(
                        bref.IsDynamicBlock ? bref.DynamicBlockTableRecord : bref.BlockTableRecord, OpenMode.ForRead);

                    string blkname = btr.Name;

                    // check that it's not a duplicate
                    bool bDuplicate = false;
                    // The duplicate check runs inside the transaction, so the warning box appears
                    // while the document is still locked.
                    foreach (ucLevelGroup grp in MyGrpPanel.Controls)
                    {
                        if (string.Compare(grp.m_levelinfo.m_blk_name, blkname, true) == 0)
                        {
                            MessageBox.Show("The selected block is already in use. You must choose a block with a unique name for each group.",
                                "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            bDuplicate = true;
                            break;
                        }
                    }

                    if (!bDuplicate)
                    {
                        csLevelInfo cli = new csLevelInfo();
                        cli.m_blk_name = blkname;
                        AddLevelGroupToList(cli);

                        csDictionary.Set(doc, "pritevel_" + cli.m_blk_name.ToUpperInvariant(), cli);
                    }
                }
                catch
                {
                }
            }

            if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                doclock.Dispose();
        }

        /// <summary>
        /// Creating the control and a Graphics object makes the row's handle exist before it is
        /// sized and added to the panel.
        /// </summary>
        private void AddLevelGroupToList(csLevelInfo cli)
        {
            ucLevelGroup newGroup = new ucLevelGroup(cli);
            newGroup.CreateControl();
            newGroup.CreateGraphics().Dispose();
            newGroup.Width = MyGrpPanel.ClientSize.Width;
            // Spaces are replaced in the control name, so "Level A" becomes "Level_A"; the block
            // name itself keeps its spaces.
            newGroup.Name = cli.m_blk_name.Replace(' ', '_');
            MyGrpPanel.Controls.Add(newGroup);
        }
        private string StandardFileOpen()
        {
            // The dialog starts in the remembered folder and lists only dwg files.
            Autodesk.AutoCAD.Windows.OpenFileDialog fOpen_File_Dlg = new Autodesk.AutoCAD.Windows.OpenFileDialog(
                "Select unique block for new group",
                csSettings.liv_LastFolder,
                "dwg",
                "AutoCAD Drawing File",
                Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder |
                Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DoNotTransferRemoteFiles |
                Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.NoShellExtensions
            );

            if (fOpen_File_Dlg.ShowDialog() != DialogResult.OK)
            {
                return "";
            }

            // The remembered folder changes and is saved only after a file is chosen with OK.
            csSettings.liv_LastFolder = Path.GetDirectoryName(fOpen_File_Dlg.Filename);
            csSettings.Save();

            return fOpen_File_Dlg.Filename;
        }
        private void btnLevelRebuild_Click(object sender, EventArgs e)
        {
            if (AcAp.Core.Application.DocumentManager.Count == 0) return;
            if (!AcAp.Core.Application.IsQuiescent) return;

            AcAp.Document doc = AcAp.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;

            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "comslevelrebuild", "comslevelrebuild", true);
            
            csTools.ActivateEditor();
            // The trailing space works as Enter, so the command runs as soon as it is sent; here
            // the lock is disposed without checking whether the document is still locked.
            csTools.GenericSendCommand("_comslevelrebuild ");

            doclock.Dispose();
        }
        private void btnHilight_Click(object sender, EventArgs e)
        {
            if (AcAp.Core.Application.DocumentManager.Count == 0) return;
            if (!AcAp.Core.Application.IsQuiescent) return;

            AcAp.Document doc = AcAp.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;

            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "comslevelhilite", "comslevelhilite", true);
            
            csTools.ActivateEditor();
            csTools.GenericSendCommand("_comslevelhilite ");

            // close the document lock, if it succeeded
            if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                doclock.Dispose();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (AcAp.Core.Application.DocumentManager.Count == 0) return;
            if (!AcAp.Core.Application.IsQuiescent) return;

            AcAp.Document doc = AcAp.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;

            AcAp.DocumentLock doclock = doc.LockDocument(
                AcAp.DocumentLockMode.Write, "comslevelclear", "comslevelclear", true);
            
            csTools.ActivateEditor();
            csTools.GenericSendCommand("_comslevelclear ");

            // close the document lock, if it succeeded
            if (doc.LockMode(true) != AcAp.DocumentLockMode.NotLocked)
                doclock.Dispose();
        }

        /// <summary>
        /// Dark themes get the IDD images and light themes get the IDL images, which are also the
        /// ones set in the designer.
        /// </summary>
        internal void RefreshImages(bool bIsDark)
        {
            if (bIsDark)
            {
                btnGroupAdd.Image = Properties.Resources.IDD_LEVEL_ADDGROUP;
                btnPickAdd.Image = Properties.Resources.IDD_LEVEL_PICKGROUP;
                btnHilight.Image = Properties.Resources.IDD_LEVEL_HILITE;
                btnLevelRebuild.Image = Properties.Resources.IDD_LEVEL_RECALC;
                btnClear.Image = Properties.Resources.IDD_LEVEL_CLEAR;
            }
            else
            {
                btnGroupAdd.Image = Properties.Resources.IDL_LEVEL_ADDGROUP;
                btnPickAdd.Image = Properties.Resources.IDL_LEVEL_PICKGROUP;
                btnHilight.Image = Properties.Resources.IDL_LEVEL_HILITE;
                btnLevelRebuild.Image = Properties.Resources.IDL_LEVEL_RECALC;
                btnClear.Image = Properties.Resources.IDL_LEVEL_CLEAR;
            }
        }
    }
}
