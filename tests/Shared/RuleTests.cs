// The rules and error paths that the jobs rest on: stored groups, refreshes, saves, drawings
// closing, settings, and the palette's refusals.
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace priroVio.Tests
{
    public class RuleTests
    {
        [Fact]
        public void Dictionary_DropsGroupsWhoseBlockIsGoneAndReadsAStaleReferenceAsNone()
        {
            // LEVEL refers to handle 99, which no entity has, and the block of GONE is never
            // defined.
            Acad.Start(null, Acad.Markers + Acad.Groups(Acad.Group("LEVEL", "99"), Acad.Group("GONE")));
            Assert.Equal(new[] { "LEVEL" }, Acad.Rows());
            Acad.Run("comslevelrebuild");
            // The stale reference counts as none, so 21 reads its own y.
            Assert.Equal("+3.50", Acad.Text("21"));
            Acad.Run("SAVE " + Acad.Dir + "/saved.dwg");
            // The dropped group is left out of the stored groups when the drawing is saved.
            Assert.DoesNotContain("GONE", Acad.Read("saved.dwg"));
        }

        [Fact]
        public void Dictionary_AnswersForMissingEntries()
        {
            Acad.Start();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Assert.False(csDictionary.Delete(doc, "pritevel_NONE"));
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                Assert.Equal(ObjectId.Null, csDictionary.GetObjectId(doc, tr, "pritevel_NONE"));
                // An unknown entry still yields a csLevelInfo that carries the asked block name.
                Assert.Equal("None", csDictionary.GetLevelInfo(doc, tr, "None").m_blk_name);
            }
        }

        [Fact]
        public void Refresh_MovingTheReferenceBlockSetsItsWholeGroupAndOtherBlocksAreLeftAlone()
        {
            Acad.Start(null, Acad.Markers + "BLOCK OTHER\nATTDEF 0 0 T keep\nEND\nINSERT 40 0 9 OTHER\nATTRIB T keep\n" + Acad.Groups(Acad.Group("LEVEL", "20")));
            // 20 is the group's reference, so its level stays 0.00 wherever it goes. 21 is now 2.5
            // above it and reads "+2.50".
            Acad.Run("MOVE 20 0 1");
            Assert.Equal("0.00", Acad.Text("20"));
            Assert.Equal("+2.50", Acad.Text("21"));
            // 40 belongs to a block that no group lists, so its attribute keeps its text.
            Acad.Run("MOVE 40 0 1");
            Assert.Equal("keep", Acad.Text("40"));
        }

        [Fact]
        public void Save_ToANameWithDollarIsLeftAlone()
        {
            Acad.Start(null, Acad.Plan);
            // A name with "$" is saved without a rebuild, so the markers still hold "?".
            Acad.Run("SAVE " + Acad.Dir + "/auto$save.dwg");
            Assert.Contains("ATTRIB QUOTA ?", Acad.Read("auto$save.dwg"));
        }

        [Fact]
        public void ClosingDrawings_HidesThePaletteWithTheLastAndRemembersItsVisibility()
        {
            Acad.Start(null, Acad.Plan);
            // Closing the last drawing hides the palette but leaves bShowPalette true, so the next
            // drawing shows it again.
            Acad.Run("CLOSE");
            Assert.False(ThisPlugin.m_PaletteSet.Visible);
            Assert.True(csSettings.bShowPalette);
            Acad.Run("NEW");
            Assert.True(ThisPlugin.m_PaletteSet.Visible);

            Acad.Run("NEW");
            ThisPlugin.m_PaletteSet.Visible = false;
            // With the palette hidden by hand, closing a drawing stores bShowPalette false, and
            // the next new drawing leaves the palette hidden.
            Acad.Run("CLOSE");
            Assert.False(csSettings.bShowPalette);
            Acad.Run("NEW");
            Assert.False(ThisPlugin.m_PaletteSet.Visible);
        }

        [Fact]
        public void Settings_AValueStoredWithAnotherTypeIsNotRead()
        {
            // liv_Units is stored as a String and liv_ScaleFactor as a Double, and neither is the
            // type these reads take.
            Acad.Start("[Applications\\priroVio]\nliv_DecimalSep=String:,\nliv_Units=String:x\nliv_ScaleFactor=Double:2\n");
            Assert.Equal(",", csSettings.liv_DecimalSep);
            // The stored Double 2 is not read, so the scale keeps its default 1.0.
            Assert.Equal(1.0, csSettings.liv_ScaleFactor);
            // A read whose default has another type than the stored value gives back that default.
            Assert.Equal(5.0, csSettings.GetSetting("liv_Units", 5.0));
            Assert.True(csSettings.GetSetting("liv_DecimalSep", true));
        }

        [Fact]
        public void Palette_RefusesANameAlreadyListedWithAWarning()
        {
            Acad.Start(null, Acad.Plan);
            // The block LEVEL picked through 21, and a file whose name differs from it only in
            // case, are each refused with one message box titled Warning!.
            Assert.Equal("Warning!;", Acad.ClickClosingMessages("btnPickAdd", "21"));
            Assert.Equal("Warning!;", Acad.ClickClosingMessages("btnGroupAdd", Acad.Write("level.dwg", "ATTDEF 0 0 Q 0\n")));
            Assert.Equal(new[] { "LEVEL" }, Acad.Rows());
        }

        [Fact]
        public void Palette_RemembersTheChosenFolderAndACancelledPromptChangesNothing()
        {
            Acad.Start();
            Acad.Click("btnGroupAdd", Acad.Write("MARK.dwg", "ATTDEF 0 0 H 0\n"));
            // The chosen file's folder reaches the settings file right after the add, without a
            // QUIT.
            Assert.Contains("liv_LastFolder=String:" + Acad.Dir + "\n", Acad.Read("settings.txt"));

            // An empty answer cancels either prompt and leaves the rows as they were.
            Acad.Click("btnGroupAdd", "");
            Acad.Click("btnPickAdd", "");
            Assert.Equal(new[] { "MARK" }, Acad.Rows());
        }
    }
}
