/*
 * Hosts a palette that lists level groups, one ucLevelGroup per block name, stacked in a
 * MyFlowPanel. ReadLevelGroups rebuilds the list from csDictionary entries keyed with the
 * "pritevel_" prefix. The add and pick handlers build a csLevelInfo, append it through
 * AddLevelGroupToList and store it under "pritevel_" plus the upper-cased block name, refusing a
 * name already listed regardless of case. The rebuild, highlight and clear buttons give the editor
 * focus and send a command string. Each handler that touches the drawing takes a write lock first
 * and releases it at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
//
using System.Reflection;
using System.IO;
//
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace priroVio
{
    public partial class ucLevels : UserControl
    {
        public ucLevels()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets top-down flow without wrapping and hides the horizontal scrollbar, so group items
        /// only stack vertically.
        /// </summary>
        private void ucLevels_Load( object sender, EventArgs e )
        {
            MyGrpPanel.FlowDirection = FlowDirection.TopDown;
            MyGrpPanel.HorizontalScroll.Enabled = false;
            MyGrpPanel.HorizontalScroll.Visible = false;
            MyGrpPanel.WrapContents = false;
        }

        // Call this only at pallette load to initialize the UI
        public void ReadLevelGroups( Document doc )
        {
            // Clearing first means a null document leaves an empty list, and calling this again
            // does not duplicate items.
            MyGrpPanel.Controls.Clear();

            if( doc == null )
            {
                return;
            }
            DocumentLock doclock = doc.LockDocument( DocumentLockMode.Write, "read_level_group", "read_level_group", true );
            Transaction tr = doc.TransactionManager.StartTransaction();
            try
            {
                // Passes the same prefix that the add and pick handlers put in front of the key
                // they give csDictionary.Set.
                List<csLevelInfo> tempList = csDictionary.GetLevelInfoList( doc, tr, "pritevel_" );
                // A null list is treated as having no stored groups.
                if( tempList != null )
                {
                    foreach( csLevelInfo cli in tempList )
                    {
                        AddLevelGroupToList( cli );
                    }
                }
            }
            catch( System.Exception ex )
            {
                // Groups added before the failure stay in the panel.
                doc.Editor.WriteMessage( "\n*** Unexpected error: " + ex.Message + " ***\n" );
            }
            finally
            {
                // The transaction is only read through and is disposed without a commit.
                tr.Dispose();
            }
            // The lock is released only if the document still reports being locked.
            if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
            {
                doclock.Dispose();
            }
        }

        // This handler opens a dialog to select a file, inserts it as a block definition,
        // then adds a level group to the list box and dictionary
        // These dictionary items have no initial WCS transform
        private void btnGroupAdd_Click( object sender, EventArgs e )
        {
            Document doc;
            DocumentLock doclock;
            if( Application.DocumentManager.Count == 0 )
            {
                return;
            }
            // IsQuiescent is false while a command is running, and the click is then ignored.
            if( Application.IsQuiescent == false )
            {
                return;
            }
            // With no remembered folder, the dialog starts in the parent of the folder holding the
            // assembly's first module, e.g. a module in ...\plugin\bin gives ...\plugin.
            if( csSettings.liv_LastFolder.Length == 0 )
            {
                Module[] mods = Assembly.GetExecutingAssembly().GetModules();
                DirectoryInfo dinfo = new DirectoryInfo( Path.GetDirectoryName( mods[0].FullyQualifiedName ) );
                csSettings.liv_LastFolder = dinfo.Parent.FullName;
            }
            // An empty string means the dialog was cancelled.
            string pathname = StandardFileOpen();
            if( pathname.Length == 0 )
            {
                return;
            }
            // The block name is the file name without its extension, e.g. "Level A.dwg" gives
            // "Level A".
            string blockname = Path.GetFileNameWithoutExtension( pathname );

            // Don't allow two groups to share the same block name
            foreach( ucLevelGroup levelgroup in MyGrpPanel.Controls )
            {
                // The comparison ignores case, so "LEVEL A" and "level a" clash, which matches the
                // upper-cased dictionary key.
                if( String.Compare( levelgroup.m_levelinfo.m_blk_name, blockname, true ) == 0 )
                {
                    MessageBox.Show( "The selected block is already in use. You must choose a block with a unique name for each group."
                                    , "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    return;
                }
            }

            doc = Application.DocumentManager.MdiActiveDocument;
            // The write lock is needed both for inserting the block and for writing the dictionary
            // entry below.
            doclock = doc.LockDocument( DocumentLockMode.Write, "add_level_group", "add_level_group", true );
            // This is the better way to insert a DWG
            if( File.Exists( pathname ) )
            {
                Database db = doc.Database;
                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    using( Database sourceDb = new Database( false, true ) )
                    {
                        // The DWG is read into a side database with no document attached, with
                        // read sharing, code page conversion allowed and an empty password.
                        sourceDb.ReadDwgFile( pathname, System.IO.FileShare.Read, true, "" );
                        // CloseInput(true) loads the whole file so it can be released before the
                        // insert.
                        sourceDb.CloseInput( true );
                        //
                        db.Insert( blockname, sourceDb, false );
                    }
                    // The commit keeps the block definition that Insert created under blockname.
                    tr.Commit();
                }
                catch( System.Exception ex )
                {
                    // A file that can't be read or inserted is reported, and no group is added.
                    doc.Editor.WriteMessage( "\n*** Unexpected error: " + ex.Message + " ***\n" );
                    if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
                    {
                        doclock.Dispose();
                    }
                    // The lock is released before returning, so a failed insert adds no group.
                    return;
                }
                finally
                {
                    tr.Dispose();
                }
            }

            // Add a new list item AT THE END
            csLevelInfo cli = new csLevelInfo();
            // This is also reached when the file no longer exists; the insert is then skipped, but
            // the group is still listed and stored.
            cli.m_blk_name = blockname;
            cli.m_full_path = pathname;
            AddLevelGroupToList( cli );
            // Example key: block "Level A" is stored as "pritevel_LEVEL A".
            csDictionary.Set( doc, "pritevel_" + cli.m_blk_name.ToUpperInvariant(), cli );

            if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
            {
                doclock.Dispose();
            }
        }

        // This handler allows the user to select a com_ group from the current drawing
        // rather than open a dialog and insert it
        // Level info is added to the list box and dictionary
        // These dictionary items have no initial WCS transform
        private void btnGroupPick_Click( object sender, EventArgs e )
        {
            if( Application.DocumentManager.MdiActiveDocument == null )
            {
                return;
            }
            if( Application.IsQuiescent == false )
            {
                return;
            }
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The lock is taken before prompting, so it is held during the entity selection.
            DocumentLock doclock = doc.LockDocument( DocumentLockMode.Write, "pick_level_group", "pick_level_group", true );

// Use this to give the editor input focus before executing a command
csTools.ActivateEditor();

            // Only block references are accepted; false for exact match also lets classes derived
            // from BlockReference through.
            PromptEntityOptions eo = new PromptEntityOptions( "\nSelect a block suitable as level indicator" );
            eo.SetRejectMessage( "  ** not a block **" );
            eo.AddAllowedClass( typeof( BlockReference ), false );
            // Any status other than OK, such as a cancel, skips straight to releasing the lock.
            PromptEntityResult res = doc.Editor.GetEntity( eo );
            if( res.Status == PromptStatus.OK )
            {
                Transaction tr = doc.TransactionManager.StartTransaction();
                try
                {
                    BlockReference blkRef = (BlockReference)tr.GetObject( res.ObjectId, OpenMode.ForRead );
                    // A dynamic block reference points at an anonymous block record, so
                    // DynamicBlockTableRecord is used to reach the named definition the user sees.
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject( blkRef.IsDynamicBlock ? blkRef.DynamicBlockTableRecord : blkRef.BlockTableRecord, OpenMode.ForRead );
                    string blkname = btr.Name;

                    // Don't allow two groups to share the same block name
                    bool bDuplicate = false;
                    foreach( ucLevelGroup levelgroup in MyGrpPanel.Controls )
                    {
                        if( String.Compare( levelgroup.m_levelinfo.m_blk_name, blkname, true ) == 0 )
                        {
                            MessageBox.Show( "The selected block is already in use. You must choose a block with a unique name for each group."
                                            , "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            bDuplicate = true;
                            break;
                        }
                    }
                    if( !bDuplicate )
                    {
                        // No full path is set here, because the block already exists in the
                        // drawing.
                        csLevelInfo cli = new csLevelInfo();
                        cli.m_blk_name = blkname;
                        AddLevelGroupToList( cli );
                        // Add a new dictionary word item
                        csDictionary.Set( doc, "pritevel_" + cli.m_blk_name.ToUpperInvariant(), cli );
                    }
                }
                catch
                {
                    // Do nothing
                }
                finally
                {
                    // Nothing is written through this transaction, so it is disposed without a
                    // commit.
                    tr.Dispose();
                }
            }
            if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
            {
                doclock.Dispose();
            }
        }

        // This method adds a new level group to the list box
        private void AddLevelGroupToList( csLevelInfo cli )
        {
            // Items are always appended, so the panel order is the order in which groups were read
            // or added.
            ucLevelGroup item = new ucLevelGroup( cli );
            // Forces the window handle and a Graphics object to be created before the item is
            // added; the Graphics is disposed at once.
            item.CreateControl();
            item.CreateGraphics().Dispose();
            // MyFlowLayout resets the width to the panel's display width minus the item's margins
            // on every layout, so this width only holds until the next layout pass.
            item.Width = MyGrpPanel.ClientSize.Width;
            // Spaces in the control name become underscores, e.g. "Level A" becomes "Level_A".
            item.Name = cli.m_blk_name.Replace( ' ', '_' );
            MyGrpPanel.Controls.Add( item );
        }

        // Used to request the file name to insert as a new com_ group
        private string StandardFileOpen()
        {
            // The dialog opens in the remembered folder and leaves remote files where they are.
            Autodesk.AutoCAD.Windows.OpenFileDialog openFileDialog1 =
                new Autodesk.AutoCAD.Windows.OpenFileDialog(
                    "Select unique block for new group", // Dialog title
                    csSettings.liv_LastFolder, // Default folder
                    "dwg", // Default Extension
                    "AutoCAD Drawing File", // Dialog name
                    Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder |
                    Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DoNotTransferRemoteFiles |
                    Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.NoShellExtensions );

            if( openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK )
            {
                return "";
            }
            // The chosen folder is saved so the next dialog opens there.
            csSettings.liv_LastFolder = Path.GetDirectoryName( openFileDialog1.Filename );
            csSettings.Save();
            return openFileDialog1.Filename;
        }

        // Causes the level of every object to be set per the drawing state
        private void btnLevelRebuild_Click( object sender, EventArgs e )
        {
            Document doc;
            if( Application.DocumentManager.Count == 0 )
            {
                return;
            }
            if( Application.IsQuiescent == false )
            {
                return;
            }
            doc = Application.DocumentManager.MdiActiveDocument;
            if( doc == null )
            {
                return;
            }
            // The lock is held while the command string is sent to the editor.
            DocumentLock doclock = doc.LockDocument( DocumentLockMode.Write, "comslevelrebuild", "comslevelrebuild", true );

            csTools.ActivateEditor();
            // The leading underscore picks the global command name, and the trailing space acts as
            // Enter to run it.
            csTools.GenericSendCommand( "_comslevelrebuild " );

            doclock.Dispose();
        }

        // HiLite dependencies of all groups on the drawing level state
        private void btnHilight_Click( object sender, EventArgs e )
        {
            Document doc;
            if( Application.DocumentManager.Count == 0 )
            {
                return;
            }
            if( Application.IsQuiescent == false )
            {
                return;
            }
            doc = Application.DocumentManager.MdiActiveDocument;
            if( doc == null )
            {
                return;
            }
            DocumentLock doclock = doc.LockDocument( DocumentLockMode.Write, "comslevelhilite", "comslevelhilite", true );

            csTools.ActivateEditor();
            // Sends the highlight command the same way as rebuild, with a trailing space to submit
            // it.
            csTools.GenericSendCommand( "_comslevelhilite " );

            if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
            {
                doclock.Dispose();
            }
        }

        // This function allows cleanup of the dictionary if reusing the same name
        private void btnClear_Click( object sender, EventArgs e )
        {
            // The designer sets this button's Visible to false, so it starts out hidden.
            Document doc;
            if( Application.DocumentManager.Count == 0 )
            {
                return;
            }
            if( Application.IsQuiescent == false )
            {
                return;
            }
            doc = Application.DocumentManager.MdiActiveDocument;
            if( doc == null )
            {
                return;
            }
            DocumentLock doclock = doc.LockDocument( DocumentLockMode.Write, "comslevelclear", "comslevelclear", true );

            csTools.ActivateEditor();
            // Sends the clear command the same way, with a trailing space to submit it.
            csTools.GenericSendCommand( "_comslevelclear " );

            if( doc.LockMode( true ) != DocumentLockMode.NotLocked )
            {
                doclock.Dispose();
            }
        }
    }
}
