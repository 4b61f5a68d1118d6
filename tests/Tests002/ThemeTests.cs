// 002 only: the palette follows AutoCAD's colour theme (COLORTHEME 0 dark, 1 light).
using Xunit;

namespace priroVio.Tests
{
    /// <summary>
    /// Opens the LEVEL palette in a new session, checks that it starts in dark colours, switches
    /// the theme, then checks that the same control and row turn light.
    /// </summary>
    public class ThemeTests
    {
        [Fact]
        public void Palette_OpensInTheCurrentThemeAndFollowsItsChanges()
        {
            Acad.Start(null, Acad.Plan);
            var row = Acad.Palette("LEVEL");
            Assert.Equal(csTheme._dark_background, ThisPlugin.m_ucLivelli.BackColor);
            Assert.Equal(csTheme._dark_foreground, row.ForeColor);

            // The palette is not reopened, so the row fetched above must update its own colours
            // when the variable changes.
            Acad.Run("SETVAR COLORTHEME 1");
            Assert.Equal(csTheme._light_background, ThisPlugin.m_ucLivelli.BackColor);
            Assert.Equal(csTheme._light_foreground, row.ForeColor);
        }
    }
}
