/*
 * Parses sessions of tone tests with AudiogramCurves and checks the points of meassurements,
 * flattened to ear, frequency, level and test type. It also checks the two range flags, which runs
 * and points are skipped, the earth-phon level correction and the UCL pass. The static helpers
 * IsValid, HasMaskingValues and HasNoMaskingValues are checked directly.
 */
using System.Collections.Generic;
using System.Linq;
using audtestInformationCNTLibrary;
using Xunit;
using static AudiogramChartControl.Tests.Session;

namespace AudiogramChartControl.Tests
{
    public class ToneParseTests
    {
        /// <summary>
        /// Each curve maps frequency to a pair of level and test type. Flattening keeps curve
        /// order, so the tests can compare against a fixed sequence.
        /// </summary>
        private static List<(Ear ear, int freq, int level, TestType tt)> Points(AudiogramCurves curves)
        {
            return curves.meassurements
                .SelectMany(m => m.Meassurements.Select(p => (m.ear, p.Key, p.Value.Key, p.Value.Value)))
                .ToList();
        }

        [Fact]
        public void ParsesEarsLevelsAndTestTypesOfThresholdMaskedAndUclPoints()
        {
            var curves = new AudiogramCurves(Of(
                Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 1000, 30)),
                Tone(MaskingTest2.hlMasked, 1, 21, 1, Point(1, 2000, 45)),
                Tone(MaskingTest2.hlMasked, 1, 21, 2, Point(1, 500, 60)),
                Tone(MaskingTest2.Unmasked, 1, 22, 0, Point(5, 1000, 95))));

            // For hlMasked, present type 1 gives THR_Masking and 2 gives THR_Masked. An unmasked
            // status-5 point on output 22 gives UCL_L.
            Assert.Equal(new[]
            {
                (Ear.Left, 1000, 30, TestType.THR_Masking),
                (Ear.Right, 2000, 45, TestType.THR_Masking),
                (Ear.Right, 500, 60, TestType.THR_Masked),
                (Ear.Left, 1000, 95, TestType.UCL_L),
            }, Points(curves));
            Assert.Equal(CurveMarkers.NoResp, curves.meassurements[0].MarkerType);
            Assert.False(curves.bHasMeassuremtsAbove8K);
            Assert.False(curves.bHasMeassuremtsBelow120Db);
        }

        [Fact]
        public void RangeFlagsAreSetByPointsAbove8kHzOr120dB()
        {
            // 10000 Hz sets only bHasMeassuremtsAbove8K. A level of 125 dB sets only
            // bHasMeassuremtsBelow120Db.
            var high = new AudiogramCurves(Of(Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 10000, 30))));
            var loud = new AudiogramCurves(Of(Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 1000, 125))));

            Assert.True(high.bHasMeassuremtsAbove8K);
            Assert.False(high.bHasMeassuremtsBelow120Db);
            Assert.True(loud.bHasMeassuremtsBelow120Db);
            Assert.False(loud.bHasMeassuremtsAbove8K);
        }

        [Fact]
        public void SkipsAbortedDisabledAndNonT1Points()
        {
            // A run whose tba1 is "84" and a run with Enabled 0 are each expected to yield no
            // curve. In the filtered test only the T1 point at 2000 Hz survives.
            var aborted = Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 1000, 30));
            aborted.ntest[0].tba1 = "84";
            var disabled = Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 1000, 30));
            disabled.ntest[0].Enabled = 0;
            var filtered = Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 1000, 30, TDigFilter.T2), Point(1, 2000, 40));

            Assert.Empty(new AudiogramCurves(Of(aborted)).meassurements);
            Assert.Empty(new AudiogramCurves(Of(disabled)).meassurements);
            Assert.Equal(new[] { (Ear.Left, 2000, 40, TestType.THR_Masking) }, Points(new AudiogramCurves(Of(filtered))));
        }

        [Fact]
        public void EarthPhonCorrectionLeavesTheSessionAsItWas()
        {
            // The standards array is static and shared by all tests, so the finally block resets
            // the entry to null to keep it from leaking into other tests.
            InfInstrumentEditNoHszPage2.ear4teststandardtr03[3000] = "EARTH PHON IEC60318-1";
            try
            {
                var session = Of(Tone(MaskingTest2.hlMasked, 1, 22, 1, Point(1, 3000, 40)));

                // With that standard set at 3000 Hz, a stored 40 dB comes out as 26. Parsing twice
                // gives 26 again and the stored level stays 40, so the correction is applied to
                // the output and not written back.
                Assert.Equal(26, Points(new AudiogramCurves(session))[0].level);
                Assert.Equal(26, Points(new AudiogramCurves(session))[0].level);
                Assert.Equal(40m, session.audiometry.NewTest2[0].ntest[0].pointslist2[0].pointlevel);
            }
            finally
            {
                InfInstrumentEditNoHszPage2.ear4teststandardtr03[3000] = null;
            }
        }

        [Fact]
        public void UclPassTakesOnePointOfATest()
        {
            // Both points have status 5, but only the first one is taken.
            var curves = new AudiogramCurves(Of(Tone(MaskingTest2.Unmasked, 1, 21, 0, Point(5, 1000, 90), Point(5, 2000, 95))));

            Assert.Equal(new[] { (Ear.Right, 1000, 90, TestType.UCL_R) }, Points(curves));
        }

        [Fact]
        public void IsValidTakesNullAsAnyAndEmptyAsNone()
        {
            // null allows any value, an empty array allows none, and otherwise the value must
            // appear in the array.
            Assert.True(AudiogramCurves.IsValid(7, null));
            Assert.False(AudiogramCurves.IsValid(7, new int[0]));
            Assert.True(AudiogramCurves.IsValid(7, new[] { 1, 7 }));
            Assert.False(AudiogramCurves.IsValid(7, new[] { 1, 2 }));
        }

        [Fact]
        public void MaskingValueRules()
        {
            // At 1000, 30 and 2, the two methods answer opposite ways for [2] and [3]. With a null
            // list, 1000, 10, 1 counts as no masking and 500, 10, 1 does not count as masking.
            Assert.False(AudiogramCurves.HasMaskingValues(500, 10, 1, null));
            Assert.True(AudiogramCurves.HasMaskingValues(1000, 10, 1, new[] { 1 }));
            Assert.False(AudiogramCurves.HasMaskingValues(1000, 30, 2, new[] { 2 }));
            Assert.True(AudiogramCurves.HasMaskingValues(1000, 30, 2, new[] { 3 }));

            Assert.True(AudiogramCurves.HasNoMaskingValues(1000, 10, 1, null));
            Assert.False(AudiogramCurves.HasNoMaskingValues(1000, 30, 1, null));
            Assert.True(AudiogramCurves.HasNoMaskingValues(1000, 30, 2, new[] { 2 }));
            Assert.False(AudiogramCurves.HasNoMaskingValues(1000, 30, 2, new[] { 3 }));
        }
    }
}
