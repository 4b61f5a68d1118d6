// The rules of csLevelInfo's level text and of its stored properties.
using Xunit;

namespace priroVio.Tests
{
    public class LevelInfoTests
    {
        /// <summary>
        /// A plain group: "." before decimals, no thousands separator, plus sign, scale 1, and
        /// units 2, the Decimal format's number.
        /// </summary>
        static csLevelInfo Info(int decimals, bool half = false, int units = 2)
        {
            return new csLevelInfo { m_DecimalSep = ".", m_ThousandSep = "", m_NumDec = decimals, m_PlusPrefix = true, m_HalfPrec = half, m_AutoAlign = false, m_ScaleFactor = 1.0, m_Units = units };
        }

        [Fact]
        public void FormatQuota_CutsDecimalsAtTwelveAndShowsNoSeparatorWithoutDecimals()
        {
            // 14 decimals are asked for, but only 12 are written.
            Assert.Equal("+1.500000000000", Info(14).FormatQuota(1.5));
            Assert.Equal("+2", Info(0).FormatQuota(1.6));
        }

        [Fact]
        public void FormatQuota_HalfStepsEndInZeroOrFive()
        {
            // With half steps the last decimal becomes 0 or 5, so 1.237 gives 1.25 and 1.22 gives
            // 1.20.
            Assert.Equal("+1.25", Info(2, true).FormatQuota(1.237));
            Assert.Equal("+1.20", Info(2, true).FormatQuota(1.22));
        }

        [Fact]
        public void FormatQuota_GivesNoPlusSignToZeroOrBelow()
        {
            Assert.Equal("0.0", Info(1).FormatQuota(0));
            Assert.Equal("-2.5", Info(1).FormatQuota(-2.5));
        }

        [Fact]
        public void FormatQuota_LeavesOtherUnitFormatsToTheConverter()
        {
            // Units 4 is Architectural. With precision 1, 30.5 inches is 61 half steps, which
            // makes 2 feet of 24 steps with 13 left, written 6 1/2. The plus sign goes in front.
            Assert.Equal("+2'-6 1/2\"", Info(1, false, 4).FormatQuota(30.5));
        }

        [Fact]
        public void Description_ShowsTheSampleLabelHalfStepsAlignAndScale()
        {
            csLevelInfo cli = new csLevelInfo { m_DecimalSep = ",", m_ThousandSep = ".", m_NumDec = 2, m_PlusPrefix = false, m_HalfPrec = true, m_AutoAlign = true, m_ScaleFactor = 2, m_Units = 2 };
            // The sample label is 1000 with the group's separators and no plus sign. It is
            // followed by "0/5" for half steps, "Align" and the scale with x, all joined by "; ".
            Assert.Equal("1.000,00; 0/5; Align; 2x", cli.GetDescription());
        }

        [Fact]
        public void Properties_ReadBackWhatWasWrittenAndAShortTextKeepsTheRest()
        {
            csLevelInfo written = new csLevelInfo { m_DecimalSep = ",", m_ThousandSep = "'", m_NumDec = 3, m_PlusPrefix = false, m_HalfPrec = true, m_AutoAlign = false, m_ScaleFactor = 0.5, m_Units = 4 };
            csLevelInfo read = Info(1);
            read.SetProperties(written.GetProperties());
            Assert.Equal(written.GetProperties(), read.GetProperties());

            read = Info(1);
            read.SetProperties(",|.|x");
            // Fields are split by "|" in this order: decimal separator, thousands separator,
            // decimals, plus, half steps, align, scale, units. The unreadable "x" gives 0
            // decimals, and fields the text lacks keep their values.
            Assert.Equal(",|.|0|t|f|f|1|2", read.GetProperties());
            read.SetProperties("");
            // An empty text empties only the first field and keeps the rest.
            Assert.Equal("|.|0|t|f|f|1|2", read.GetProperties());
        }
    }
}
