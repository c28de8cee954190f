/*
 * Checks the lookups of the shared LocaleMapper instance: the marker, the curve style with its
 * optional forced right-ear style, whether a test type is defined, and the legend text. Each
 * lookup takes a test type and a numeric code.
 */
using Xunit;

namespace AudiogramChartControl.Tests
{
    public class LocaleMapperTests
    {
        private static LocaleMapper Mapper => LocaleMapper.Instance;

        [Fact]
        public void LooksUpSymbolAndCurveOfATestType()
        {
            CurveType? forced;

            Assert.Equal(CurveMarkers.Sign1, Mapper.LookupActualMarkerForLocale(TestType.UCL_L, 44826));
            // A test type without a symbol of its own is expected to give DefaultMarker rather
            // than throw.
            Assert.Equal(CurveMarkers.DefaultMarker, Mapper.LookupActualMarkerForLocale(TestType.SpeechDL, 44826));
            Assert.Equal(CurveType.Free, Mapper.LookupDrawCurveForLocale(TestType.THR_SFP, 44826, out forced));
            Assert.Null(forced);
            // SpeechSRT is drawn as Specs, which means markers without a joining line.
            Assert.Equal(CurveType.Specs, Mapper.LookupDrawCurveForLocale(TestType.SpeechSRT, 44826, out forced));
        }

        [Theory]
        [InlineData(TestType.Masking_Continuum)]
        [InlineData(TestType.Masking_Speech)]
        [InlineData(TestType.Masking_Narrow)]
        public void MaskingTypesTakeTheLineOfThrMasking(TestType tt)
        {
            CurveType? forced;

            // All three masking types are expected to give Interrupted with no forced style, the
            // same as THR_Masking.
            Assert.Equal(CurveType.Interrupted, Mapper.LookupDrawCurveForLocale(tt, 44826, out forced));
            Assert.Null(forced);
        }

        [Fact]
        public void ForcesTheRightEarLineWhereTheEntryAsks()
        {
            CurveType? forced;

            // The out parameter carries a second curve type that applies to the right ear. It is
            // null when the entry asks for nothing.
            Assert.Equal(CurveType.Specs, Mapper.LookupDrawCurveForLocale(TestType.THR_Masked, 44826, out forced));
            Assert.Equal(CurveType.Specs, forced);
        }

        [Theory]
        [InlineData(840)]
        [InlineData(64526)]
        public void UnknownAndMappedCodesDrawWithThe44826Set(int code)
        {
            CurveType? forced;

            // Code 840 (RegionCode.US) and 64526 are both expected to give the same THR results as
            // 44826.
            Assert.Equal(CurveMarkers.Circum, Mapper.LookupActualMarkerForLocale(TestType.THR, code));
            Assert.Equal(CurveType.Line, Mapper.LookupDrawCurveForLocale(TestType.THR, code, out forced));
            Assert.True(Mapper.IsTestDefinedForLocale(TestType.THR, code));
        }

        [Fact]
        public void LegendTextFollowsTheLanguageCode()
        {
            var thr = Mapper.LookupActualLegendTextForLocale(TestType.THR, 44826);
            var masked = Mapper.LookupActualLegendTextForLocale(TestType.THR_Masked, 44826);

            Assert.Equal("Tonschwelle,LL", thr.GetText(1031));
            // 9999 has no field of its own, so this is the text GetText gives for an unlisted
            // code.
            Assert.Equal("Toon,AC", thr.GetText(9999));
            Assert.Equal("Tone,AC(M),MM", masked.GetText(9999));
            // A test type with no legend entry returns null, so callers must check for null before
            // calling GetText.
            Assert.Null(Mapper.LookupActualLegendTextForLocale(TestType.SpeechDL, 44826));
        }
    }
}
