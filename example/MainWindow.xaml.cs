/*
 * Builds a demo session in code and shows it in the window's controls. The constructor fills the
 * session's tone and speech test lists through the ToneTest and SpeechTest helpers. It then wraps
 * the session in one AudiogramData object and gives that same object to the chart, legend, speech
 * and words controls. The speech table gets its rows as ready-made strings and does not read the
 * session.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using AudiogramChartControl;
using AudiogramChartControlFormat200;
using audtestInformationCNTLibrary;

namespace AudiogramChartExample
{
    /// <summary>
    /// One window that shows a session built in code, as a host application would hand it over.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // audiometry has to be set here, because TAudiometry is a class and the struct's field
            // starts out null, so the Add calls below would throw.
            var session = new TAudioSession200 { audiometry = new TAudiometry() };
            int[] frequencies = { 250, 500, 1000, 2000, 4000, 8000 };
            int[] left = { 15, 20, 30, 40, 55, 65 };
            int[] right = { 10, 10, 20, 35, 45, 60 };
            // The three arrays are read in parallel by index, so they must all have the same
            // length.
            for (int i = 0; i < frequencies.Length; i++)
            {
                // Output 22 is TSignalOutput.AirLeft and 21 is AirRight, so each frequency gets
                // one left and one right hlMasked point.
                session.audiometry.NewTest2.Add(ToneTest(MaskingTest2.hlMasked, 22, 1, frequencies[i], left[i]));
                session.audiometry.NewTest2.Add(ToneTest(MaskingTest2.hlMasked, 21, 1, frequencies[i], right[i]));
            }
            // These two unmasked tests use point status 5 and hold one 1000 Hz point each, at 100
            // dB on the left and 95 dB on the right.
            session.audiometry.NewTest2.Add(ToneTest(MaskingTest2.Unmasked, 22, 5, 1000, 100));
            session.audiometry.NewTest2.Add(ToneTest(MaskingTest2.Unmasked, 21, 5, 1000, 95));
            // Each int[] is speech level, masking level, score and words, and Int32.MinValue
            // leaves the masking level unset.
            session.audiometry.SpeechTests.Add(SpeechTest(TSignalOutput.AirLeft, 1, new[] { 40, Int32.MinValue, 30, 25 }, new[] { 60, Int32.MinValue, 80, 25 }));
            session.audiometry.SpeechTests.Add(SpeechTest(TSignalOutput.AirRight, 1, new[] { 35, Int32.MinValue, 40, 25 }, new[] { 55, Int32.MinValue, 90, 25 }));
            session.audiometry.SpeechTests.Add(SpeechTest(TSignalOutput.AirRight, 2, new[] { 70, Int32.MinValue, 100, 25 }));

            // All four controls share one AudiogramData instance, so they all read the same
            // session.
            var data = new AudiogramData(session);
            chart.MarkerSize = 10;
            chart.AudiogramAction = data;
            legend.AudiogramAction = data;
            speech.AudiogramAction = data;
            words.AudiogramAction = data;
            table.rightEar = new List<TabularSpeech.SpeechTableColumn>
            {
                new TabularSpeech.SpeechTableColumn { dBlevel = "35", Pct = "40", Masking = "-" },
                new TabularSpeech.SpeechTableColumn { dBlevel = "55", Pct = "90", Masking = "-" }
            };
            table.leftEar = new List<TabularSpeech.SpeechTableColumn>
            {
                new TabularSpeech.SpeechTableColumn { dBlevel = "40", Pct = "30", Masking = "-" },
                new TabularSpeech.SpeechTableColumn { dBlevel = "60", Pct = "80", Masking = "40" }
            };
        }

        /// <summary>
        /// Builds one test holding one enabled run with one point. MaskFreq and MaskLevel are fixed
        /// at 1, the codes the tone parse tests pass as signal type and present type.
        /// </summary>
        private static TAudTest ToneTest(MaskingTest2 condition, int output, int status, int frequency, int level)
        {
            var test = new TAudTest();
            test.maskcond.MaskingCondition = condition;
            test.maskcond.MaskFreq = 1;
            test.maskcond.Level1 = output;
            test.maskcond.MaskLevel = 1;
            var run = new TNTest { Enabled = 1 };
            var point = new TPoint2Blocks { pointstatus = status, pointfrequency = frequency, pointlevel = level };
            // The result's measrec keeps its default dpfilter, T1, the first enum member. The tone
            // parse tests expect points with any other filter to be skipped.
            point.pointmeasurement.nresult.Add(new TMeasResult());
            run.pointslist2.Add(point);
            test.ntest.Add(run);
            return test;
        }

        private static TSpeechTest SpeechTest(TSignalOutput output, int thresholdtype, params int[][] points)
        {
            // signaltype2 is set to Speech because the speech parse tests expect a test with
            // SpeechNoise there to be ignored.
            var test = new TSpeechTest { signaloutput1 = output, signaltype2 = TSignalType.Speech, speechthresholdtype = thresholdtype };
            test.points.AddRange(points);
            return test;
        }
    }
}
