/*
 * Builds sessions that hold only speech tests, parses them with AudiogramCurves and checks
 * speechmeassurements. Each parsed curve has an ear and maps each speech level to a pair of score
 * and test type. The tests cover the ear and type codes, the masking filter, and tests that are
 * ignored.
 */
using System.Linq;
using AudiogramChartControlFormat200;
using audtestInformationCNTLibrary;
using Xunit;
using static AudiogramChartControl.Tests.Session;

namespace AudiogramChartControl.Tests
{
    public class SpeechParseTests
    {
        /// <summary>
        /// Of() gives a session with no tone tests, so only the speech lists below are parsed.
        /// </summary>
        private static AudiogramCurves Parse(params TSpeechTest[] tests)
        {
            TAudioSession200 session = Of();
            session.audiometry.SpeechTests.AddRange(tests);
            return new AudiogramCurves(session);
        }

        [Fact]
        public void ParsesEarLevelScoreAndTestTypeOfEachPoint()
        {
            var srt = Speech(21, 0, new[] { 40, NotSet, 80, 25 });
            srt.auxparam1 = TAUXParm.SRT;

            var curves = Parse(
                Speech(22, 1, new[] { 30, NotSet, 50, 25 }, new[] { 45, NotSet, NotSet, NotSet }),
                srt,
                Speech(20, 2, new[] { 60, NotSet, 90, 25 }),
                Speech(1, 6, new[] { 100, NotSet, 10, 25 }));

            // Output 22 gives Left, 21 Right, 20 Binural and 1 NoEar. Threshold type 1 gives
            // SpeechDL, 2 SpeechMCL, 6 SpeechUCL, and 0 with auxparam1 SRT gives SpeechSRT. An
            // unset score stays NotSet.
            Assert.Equal(new[]
            {
                (Ear.Left, 30, 50, TestType.SpeechDL),
                (Ear.Left, 45, NotSet, TestType.SpeechDL),
                (Ear.Right, 40, 80, TestType.SpeechSRT),
                (Ear.Binural, 60, 90, TestType.SpeechMCL),
                (Ear.NoEar, 100, 10, TestType.SpeechUCL),
            }, curves.speechmeassurements.SelectMany(m => m.Meassurements.Select(p => (m.ear, p.Key, p.Value.Key, p.Value.Value))));
        }

        [Fact]
        public void UnmaskedEntryTakesOnlyPointsWithoutMasking()
        {
            // The point with masking 40 is dropped and masking 0 counts as unmasked. The third
            // point has no speech level, so only 35 is left.
            var curves = Parse(Speech(22, 1, new[] { 30, 40, 50, 25 }, new[] { 35, 0, 60, 25 }, new[] { NotSet, NotSet, 70, 25 }));

            Assert.Equal(new[] { 35 }, curves.speechmeassurements.Select(m => m.Meassurements.Keys.Single()));
        }

        [Fact]
        public void TestWithOtherCodesIsNotParsed()
        {
            var other = Speech(22, 1, new[] { 30, NotSet, 50, 25 });
            other.signaltype2 = TSignalType.SpeechNoise;

            // A SpeechNoise signal type and threshold type 3 each produce no curve.
            Assert.Empty(Parse(other, Speech(22, 3, new[] { 30, NotSet, 50, 25 })).speechmeassurements);
        }
    }
}
