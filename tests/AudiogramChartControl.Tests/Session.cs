/*
 * Builds sessions in the instrument's shape for the parse tests. Of wraps tone tests in a session
 * with a fresh TAudiometry. Tone, Point and Speech build the tests and points to put in it, and
 * NotSet marks a speech value that is not set.
 */
using System;
using System.Collections.Generic;
using AudiogramChartControlFormat200;
using audtestInformationCNTLibrary;

namespace AudiogramChartControl.Tests
{
    /// <summary>Builds sessions in the instrument's shape for the tests.</summary>
    internal static class Session
    {
        internal static TAudioSession200 Of(params TAudTest[] tests)
        {
            var session = new TAudioSession200 { audiometry = new TAudiometry() };
            session.audiometry.NewTest2.AddRange(tests);
            return session;
        }

        /// <summary>A tone test: the masking condition and codes of maskcond, one run of points.</summary>
        internal static TAudTest Tone(MaskingTest2 condition, int signaltype, int output, int presenttype, params TPoint2Blocks[] points)
        {
            var test = new TAudTest();
            test.maskcond.MaskingCondition = condition;
            // The parameters name what the tests take each field to carry: signaltype goes into
            // MaskFreq, output into Level1 and presenttype into MaskLevel.
            test.maskcond.MaskFreq = signaltype;
            test.maskcond.Level1 = output;
            test.maskcond.MaskLevel = presenttype;
            var run = new TNTest { Enabled = 1 };
            run.pointslist2.AddRange(points);
            test.ntest.Add(run);
            return test;
        }

        /// <summary>
        /// Each point gets exactly one result, so nresult[0] below always exists.
        /// </summary>
        internal static TPoint2Blocks Point(int status, int frequency, decimal level, TDigFilter filter = TDigFilter.T1)
        {
            var point = new TPoint2Blocks { pointstatus = status, pointfrequency = frequency, pointlevel = level };
            point.pointmeasurement.nresult.Add(new TMeasResult());
            // The default T1 is the filter the parser keeps. Passing T2 lets a test check that a
            // point is skipped.
            point.pointmeasurement.nresult[0].measrec.dpfilter = filter;
            return point;
        }

        internal static TSpeechTest Speech(int output, int thresholdtype, params int[][] points)
        {
            var test = new TSpeechTest
            {
                signaltype2 = TSignalType.Speech,
                signaloutput1 = (TSignalOutput)output,
                speechthresholdtype = thresholdtype
            };
            test.points.AddRange(points);
            return test;
        }

        internal const int NotSet = Int32.MinValue;
    }
}
