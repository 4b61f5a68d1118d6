// One test for each job of the plug-in, run through the stand-in host as AutoCAD would run it.
using System.Text.RegularExpressions;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.ApplicationServices;
using Xunit;

namespace priroVio.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Settings text in the file's own section format, key=Type:Value. With bShowPalette false,
        /// the plug-in loads without building its palette.
        /// </summary>
        const string PaletteHidden = "[Applications\\priroVio]\nbShowPalette=Boolean:False\n";

        [Fact]
        public void Load_ShowsThePaletteWithTheDrawingsGroupsAndHooksOpenedDrawings()
        {
            Acad.Start(null, Acad.Plan);
            Assert.True(ThisPlugin.m_PaletteSet.Visible);
            Assert.Equal(new[] { "LEVEL" }, Acad.Rows());

            // Plan's group has no reference block, so a marker's level is its own y. Moving 21 by
            // 1 from 3.5 gives 4.5, written with the group's 2 decimals and plus sign.
            Acad.Run("MOVE 21 0 1");
            Assert.Equal("+4.50", Acad.Text("21"));

            // A drawing opened after the load must be hooked too. Its own marker 20, moved from y
            // 0 to 2, reads "+2.00".
            Acad.Run("OPEN " + Acad.Write("other.dwg", Acad.Plan));
            Acad.Run("MOVE 20 0 2");
            Assert.Equal("+2.00", Acad.Text("20"));
        }

        [Fact]
        public void PriroVio_BuildsThePaletteOnceAndShowsItAgain()
        {
            Acad.Start(PaletteHidden);
            Assert.Null(ThisPlugin.m_PaletteSet);
            // After this load the host does not know COMSPLUGINS, so it answers with its
            // unknown-command text.
            Assert.Contains("Unknown command", Acad.Run("COMSPLUGINS"));

            Acad.Run("priroVio");
            var palette = ThisPlugin.m_PaletteSet;
            Assert.True(palette.Visible);
            palette.Visible = false;
            // The command is matched in lower case and with the underscore prefix alike. A second
            // run reuses the palette built by the first and only shows it again.
            Acad.Run("_PRIROVIO");
            Assert.Same(palette, ThisPlugin.m_PaletteSet);
            Assert.True(palette.Visible);
        }

        [Fact]
        public void AddFromFile_InsertsTheBlockListsAndStoresTheGroup()
        {
            Acad.Start();
            string file = Acad.Write("MARK.dwg", "ATTDEF 0 0 H 0\n");
            // The click answers the file prompt with a full path, which the prompt takes as it is.
            // The new row is named after the file, MARK.
            Acad.Click("btnGroupAdd", file);
            Assert.Equal(new[] { "MARK" }, Acad.Rows());

            string handle = Regex.Match(Acad.Run("INSERT MARK 1 2"), "Inserted (\\w+)").Groups[1].Value;
            Acad.Run("comslevelrebuild");
            // Once rebuilt, the inserted marker at y 2 reads "+2", with no decimal part.
            Assert.Equal("+2", Acad.Text(handle));

            Acad.Run("SAVE " + Acad.Dir + "/saved.dwg");
            Acad.Run("CLOSE");
            Acad.Run("OPEN " + Acad.Dir + "/saved.dwg");
            // The group is listed again after save, close and reopen, so it is stored in the
            // drawing and read back when the drawing opens.
            Assert.Equal(new[] { "MARK" }, Acad.Rows());

            // A file that is no drawing is reported, and no group is listed for it.
            Assert.Contains("Unexpected error", Acad.Click("btnGroupAdd", Acad.Write("BAD.dwg", "not a drawing\n")));
            Assert.Equal(new[] { "MARK" }, Acad.Rows());
        }

        [Fact]
        public void PickFromDrawing_RejectsWhatIsNoBlockAndNamesTheGroupAfterTheBlock()
        {
            Acad.Start(null, "BLOCK MARK\nATTDEF 0 0 H 0\nEND\nINSERT 30 1 2 MARK\nATTRIB H ?\nATTDEF 4 4 NOTE x\n");
            // The first answer, the handle of the loose ATTDEF, is refused and the prompt asks
            // again. The second, insert 30, names the group after its block.
            string output = Acad.Click("btnPickAdd", Acad.HandleOf("ATTDEF NOTE"), "30");
            Assert.Contains("** not a block **", output);
            Assert.Equal(new[] { "MARK" }, Acad.Rows());
        }

        [Fact]
        public void RebuildButton_SetsEveryMarker()
        {
            Acad.Start(null, Acad.Plan);
            // Both markers are counted. 20 at y 0 gets no plus sign, while 21 at y 3.5 gets one.
            Assert.Contains("2 level(s) set.", Acad.Click("btnLevelRebuild"));
            Assert.Equal("0.00", Acad.Text("20"));
            Assert.Equal("+3.50", Acad.Text("21"));
        }

        [Fact]
        public void HiliteButton_HighlightsAndCountsEachGroupsMarkers()
        {
            Acad.Start(null, Acad.Plan + "BLOCK OTHER\nEND\nINSERT 40 0 9 OTHER\n");
            // The insert of OTHER at y 9 belongs to no group, so only the two LEVEL inserts are
            // counted and highlighted.
            Assert.Contains("LEVEL: 2 reference(s)", Acad.Click("btnHilight"));
            string list = Acad.Run("LIST");
            Assert.Equal(2, Regex.Matches(list, "highlighted").Count);
            Assert.DoesNotContain("(highlighted)", Regex.Match(list, "\\n40 [^\\n]*").Value);
        }

        [Fact]
        public void Comslevelclear_RemovesGroupsWithoutMarkersAndListsTheRest()
        {
            Acad.Start(null, Acad.Markers + "BLOCK UNUSED\nEND\n" + Acad.Groups(Acad.Group("LEVEL"), Acad.Group("UNUSED")));
            Assert.Equal(new[] { "LEVEL", "UNUSED" }, Acad.Rows());
            // UNUSED has a block but no inserts, so it leaves both the stored groups and the
            // palette.
            Assert.Contains("Removed unused group UNUSED", Acad.Run("comslevelclear"));
            Assert.Equal(new[] { "LEVEL" }, Acad.Rows());
        }

        [Fact]
        public void MoveCopyAndAttributeEdit_SetTheLevelsOfTheMarkersTheyTouch()
        {
            Acad.Start(null, Acad.Plan);
            Acad.Run("MOVE 21 0 1");
            Assert.Equal("+4.50", Acad.Text("21"));
            // The copy of 20 moved down 2 sits at y -2 and reads "-2.00", without a plus sign.
            string copy = Regex.Match(Acad.Run("COPY 20 0 -2"), "Copied to (\\w+)").Groups[1].Value;
            Assert.Equal("-2.00", Acad.Text(copy));
            // A hand edit of the level text is overwritten with the level of the marker's place,
            // 0.00 for y 0.
            Acad.Run("EATTEDIT 20 QUOTA wrong");
            Assert.Equal("0.00", Acad.Text("20"));
        }

        [Fact]
        public void Save_WritesTheRebuiltLevels()
        {
            Acad.Start(null, Acad.Plan);
            Acad.Run("SAVE " + Acad.Dir + "/saved.dwg");
            // The file holds the rebuilt level, although every marker in the opened drawing held
            // "?".
            Assert.Contains("ATTRIB QUOTA +3.50", Acad.Read("saved.dwg"));

            // A rebuild that fails (the group's reference is an attribute, 22) still unlocks the drawing.
            Acad.Run("OPEN " + Acad.Write("badref.dwg", Acad.Markers + Acad.Groups(Acad.Group("LEVEL", "22"))));
            Assert.Contains("Unexpected error", Acad.Run("SAVE"));
            // After the failed save, the active drawing is not left locked.
            Assert.Equal(DocumentLockMode.NotLocked, Application.DocumentManager.MdiActiveDocument.LockMode(true));
        }

        [Fact]
        public void Palette_ListsTheCurrentDrawingsGroupsAndANewDrawingResetsIt()
        {
            Acad.Start(null, Acad.Plan);
            ThisPlugin.m_PaletteSet.Visible = false;
            // The palette was hidden by hand, yet a new drawing empties its rows and shows it
            // again.
            Acad.Run("NEW");
            Assert.Empty(Acad.Rows());
            Assert.True(ThisPlugin.m_PaletteSet.Visible);
            Acad.Run("OPEN " + Acad.Write("other.dwg", Acad.Plan));
            Assert.Equal(new[] { "LEVEL" }, Acad.Rows());
        }

        [Fact]
        public void Settings_AreLoadedAtStartAndSavedAtQuit()
        {
            Acad.Start("[Applications\\priroVio]\nliv_NumDecimals=String:3\nliv_DecimalSep=String:,\n");
            // A new csLevelInfo takes its decimals from the loaded settings.
            Assert.Equal(3, new csLevelInfo().m_NumDec);
            Assert.Equal(",", csSettings.liv_DecimalSep);

            csSettings.liv_ThousandSep = "'";
            // QUIT writes the settings file, including the value changed in memory.
            Acad.Run("QUIT");
            Assert.Contains("liv_ThousandSep=String:'", Acad.Read("settings.txt"));

            // SaveSetting reports success, and the value can be read back at once.
            Assert.True(csSettings.SaveSetting("liv_ActiveBlock", "MARK"));
            Assert.Equal("MARK", csSettings.GetSetting("liv_ActiveBlock", ""));
        }

        [Fact]
        public void FormatQuota_UsesTheGroupsSeparatorsDecimalsAndPlusSign()
        {
            csLevelInfo cli = new csLevelInfo { m_DecimalSep = ",", m_ThousandSep = ".", m_NumDec = 2, m_PlusPrefix = true, m_HalfPrec = false, m_Units = 2 };
            // 1234.567 rounds to 1234.57 at 2 decimals, then gets "." between thousands, ","
            // before the decimals and the plus sign in front.
            Assert.Equal("+1.234,57", cli.FormatQuota(1234.567));
        }
    }
}
