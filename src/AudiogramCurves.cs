using System;
using System.Collections.Generic;
using System.Globalization;
using AudiogramChartControlFormat200;
using audtestInformationCNTLibrary;

namespace AudiogramChartControl
{
    /// <summary>
    /// Builds the plotted tone and speech curves from a session. The tables below act as filters: an int[]
    /// that is null accepts any value for that field.
    /// </summary>
    internal class AudiogramCurves
    {
        internal List<AudiogramMeassurements> meassurements;
        internal List<AudiogramSpeechMeassurements> speechmeassurements;
        
        internal bool bHasMeassuremtsAbove8K;
        internal bool bHasMeassuremtsBelow120Db;

        /// <summary>
        /// Filters for the threshold curve. Within one session test, the table is tried in order
        /// and the first entry that produces a point wins. The catch-all THR entry for NoEar
        /// therefore has to stay last.
        /// </summary>
        private readonly AudTests[] audtestsToneTHRAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Binural,
                tt = TestType.BMLD_OSN90,
                tpointstatus = new int[] {
                    1
                    },
                tsignaltype1 = new int[] {
                    7
                    },
                tsignaloutput1 = new int[] {
                    19
                    },
                tpresenttype = new int[] {
                    2,
                    6
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.Unmasked,
                ear = Ear.Binural,
                tt = TestType.BMLD_SNO90,
                tpointstatus = new int[] {
                    1
                    },
                tsignaltype1 = new int[] {
                    9
                },
                tsignaloutput1 = new int[] {
                    20
                },
                tpresenttype = new int[] {
                    2,
                    6
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Binural,
                tt = TestType.BMLD_SNO500H,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    9
                },
                tsignaloutput1 = new int[] {
                    20
                },
                tpresenttype = new int[] {
                    2,
                    6
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.Masked,
                ear = Ear.Binural,
                tt = TestType.Masking_Continuum,
                tsignaltype2 = new int[] {
                    7
                },
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    20
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.Masked,
                ear = Ear.Binural,
                tt = TestType.Masking_Speech,
                tsignaltype2 = new int[] {
                    12
                },
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    2
                },
                tsignaloutput1 = new int[] {
                    20
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.Masked,
                ear = Ear.Binural,
                tt = TestType.Masking_Narrow,
                tsignaltype2 = new int[] {
                    13
                },
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    20
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Binural,
                tt = TestType.OBLUrban12,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    5
                },
                tsignaloutput1 = new int[] {
                    19
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Left,
                tt = TestType.THR_Masking,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    22
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Right,
                tt = TestType.THR_Masking,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    21
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Left,
                tt = TestType.THR_SFP,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    2,
                    3,
                    4
                },
                tsignaloutput1 = new int[] {
                    22
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Right,
                tt = TestType.THR_SFP,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    2,
                    3,
                    4
                },
                tsignaloutput1 = new int[] {
                    21
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Binural,
                tt = TestType.THR_SFP,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    2,
                    3,
                    4
                },
                tsignaloutput1 = new int[] {
                    20
                },
                tpresenttype = new int[] {
                    1
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Left,
                tt = TestType.THR_Masked,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    22
                },
                tpresenttype = new int[] {
                    2
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Right,
                tt = TestType.THR_Masked,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    21
                },
                tpresenttype = new int[] {
                    2
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Left,
                tt = TestType.THR_Ipsi,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    22
                },
                tpresenttype = new int[] {
                    4
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Right,
                tt = TestType.THR_Ipsi,
                tpointstatus = new int[] {
                    1
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    21
                },
                tpresenttype = new int[] {
                    4
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Left,
                tt = TestType.THR_Contra,
                tpointstatus = new int[] {
                    5
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    22
                }
                ,
                tpresenttype = new int[] {
                    3
                }
            },
            new AudTests
            {
                maskingtest = MaskingTest2.hlMasked,
                ear = Ear.Right,
                tt = TestType.THR_Contra,
                tpointstatus = new int[] {
                    5
                },
                tsignaltype1 = new int[] {
                    1
                },
                tsignaloutput1 = new int[] {
                    21
                }
                ,
                tpresenttype = new int[] {
                    3
                }
            },
            new AudTests{
                maskingtest=MaskingTest2.hlMasked,
                ear=Ear.Left,
                tt=TestType.THR_Contra_SFP,
                tpointstatus=new int[] {
                    5
                },
                tsignaltype1=new int[] {
                    2,3,4
                },
                tsignaloutput1=new int[] {
                    22
                }
                ,
                tpresenttype =new int[] {
                    3
                }
            },
            new AudTests
            {
                maskingtest=MaskingTest2.hlMasked,
                ear=Ear.Right,
                tt=TestType.THR_Contra_SFP,
                tpointstatus=new int[] {
                    5
                },
                tsignaltype1=new int[] {
                    2,3,4
                },
                tsignaloutput1=new int[] {
                    21
                }
                ,
                tpresenttype =new int[] {
                    3
                }
            },
            new AudTests{
                maskingtest=MaskingTest2.hlMasked,
                ear=Ear.NoEar,
                tt=TestType.THR,
                tsignaltype2=new int[] {
                    1,2,3,4,11
                },
                tpointstatus=new int[] {
                    1
                },
                tsignaloutput1=new int[] {
                    1,5,4,7,8,20
                },
                tsignaltype1=new int[] {
                    1
                }

            }
        };

        /// <summary>
        /// Filters for the uncomfortable loudness level (UCL), one entry per ear. Output 22 is used
        /// for the left ear and 21 for the right.
        /// </summary>
        private readonly AudTests[] audtestsToneUCLAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest=MaskingTest2.Unmasked,
                ear=Ear.Left,
                tt=TestType.UCL_L,
                tpointstatus=new int[] {
                    5
                },
                tsignaltype1=new int[] {
                    1
                },
                tsignaloutput1=new int[] {
                    22
                }
            },
            new AudTests
            {
                maskingtest=MaskingTest2.Unmasked,
                ear=Ear.Right,
                tt=TestType.UCL_R,
                tpointstatus=new int[] {
                    5
                },
                tsignaltype1=new int[] {
                    1
                },
                tsignaloutput1=new int[] {
                    21
                }
            }
        };

        private readonly AudTests[] audtests_SpeechDLAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest=MaskingTest2.Unmasked,
                ear=Ear.NoEar,
                tt=TestType.SpeechDL,
                tsignaltype2=new int[] {
                    10
                },
                tspeechthresholdtype=new int[] {
                    1
                }
            }
        };

        private readonly AudTests[] audtests_SpeechSRTAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest=MaskingTest2.Unmasked,
                ear=Ear.NoEar,
                tt=TestType.SpeechSRT,
                tsignaltype2=new int[] {
                    10
                },
                tauxparam1=new int[] {
                    1
                }
            }
        };

        private readonly AudTests[] audtests_SpeechMCLAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest=MaskingTest2.NoMasking,
                ear=Ear.NoEar,
                tt=TestType.SpeechMCL,
                tsignaltype2=new int[] {
                    10
                },
                tspeechthresholdtype=new int[] {
                    2
                }
            }
        };

        private readonly AudTests[] audtests_SpeechUCLAudiogram = new AudTests[]{
            new AudTests
            {
                maskingtest=MaskingTest2.NoMasking,
                ear=Ear.NoEar,
                tt=TestType.SpeechUCL,
                tsignaltype2=new int[] {
                    10
                },
                tspeechthresholdtype=new int[] {
                    6
                }
            }
        };

        /// <summary>
        /// Parses threshold curves first and UCL curves second, all into the same meassurements
        /// list, then the speech tests into speechmeassurements. Each entry it adds holds exactly
        /// one point.
        /// </summary>
        internal AudiogramCurves(TAudioSession200 audiogram)
        {
            {
                TAudTest atest;

                meassurements = new List<AudiogramMeassurements>();
                // tone metingen ophalen
                for (int i = 1; i <= audiogram.audiometry.NewTest2.Count; i++)
                {
                    atest = audiogram.audiometry.NewTest2[i - 1];

                    bool bHasData = false;
                    // probeer op masking ear te matchen
                    foreach (AudTests audtests in audtestsToneTHRAudiogram)
                    {
                        if (audtests.maskingtest != atest.maskcond.MaskingCondition)
                            continue;

                        int Ix;
                        // Only the last ntest entry of a test is looked at. A test with no entries
                        // is skipped.
                        if ((Ix = atest.ntest.Count) < 1)
                            continue;

                        if (atest.ntest[Ix - 1].Enabled != 1)
                            continue;

                        //Stop Loop als Fout afbreuklevel
                        if (atest.ntest[Ix - 1].tba1 == "84")
                            break;

                        for (int p = 1; p <= atest.ntest[Ix - 1].pointslist2.Count; p++)
                        {
                            TPoint2Blocks tpb;
                            tpb = atest.ntest[Ix - 1].pointslist2[p - 1];

                            if (IsValid(tpb.pointstatus, audtests.tpointstatus))
                            {
                                // if not we had 83 Error Signal A which has not been filtered out.  
                                AudiogramMeassurements am = new AudiogramMeassurements();
                                am.MarkerType = CurveMarkers.DefaultMarker;
                                if (tpb.pointmeasurement.nresult.Count >= 1)
                                {
                                    TMeasCond mc;
                                    // The last result of the point holds the measurement
                                    // conditions that count.
                                    mc = tpb.pointmeasurement.nresult[tpb.pointmeasurement.nresult.Count - 1].measrec;
                                    DumpMeassurementConditions(mc);

                                    //Stop Loop als Geselecteerd ear <All>
                                    if (audtests.ear == Ear.NoEar)
                                    {
                                        // For an unmasked or hlMasked condition, the point is
                                        // drawn with the no-response marker instead of the default
                                        // one.
                                        if ((atest.maskcond.MaskingCondition == MaskingTest2.Unmasked) || (atest.maskcond.MaskingCondition == MaskingTest2.hlMasked))
                                        {
                                            am.MarkerType = CurveMarkers.NoResp;
                                        }
                                        am.ear = Ear.Right;
                                        am.Meassurements = new SortedDictionary<int, KeyValuePair<int, TestType>>();
                                        am.Meassurements.Add((int)tpb.pointfrequency, new KeyValuePair<int, TestType>((int)tpb.pointlevel, audtests.tt));
                                        meassurements.Add(am);
                                        NoteRange((int)tpb.pointfrequency, (int)tpb.pointlevel);
                                        bHasData = true;
                                        //Stop Loop from the main beginning 'for' as soon as the point is found.
                                        break;
                                    }
                                    else
                                    {
                                        if (IsValid(mc.destinationear, audtests.tsignaltype2) &&
                                            (IsValid(atest.maskcond.MaskFreq, audtests.tsignaltype1) &&
                                              IsValid(atest.maskcond.Level1, audtests.tsignaloutput1) &&
                                              IsValid(atest.maskcond.MaskLevel, audtests.tpresenttype)
                                              ))
                                        {
                                            // A point is recorded only when the digital filter is
                                            // T1. Otherwise the loop moves on to the next point.
                                            if (mc.dpfilter == TDigFilter.T1)
                                            {
                                                if ((atest.maskcond.MaskingCondition == MaskingTest2.Unmasked) || (atest.maskcond.MaskingCondition == MaskingTest2.hlMasked))
                                                {
                                                    am.MarkerType = CurveMarkers.NoResp;
                                                }
                                                am.ear = audtests.ear;
                                                am.Meassurements = new SortedDictionary<int, KeyValuePair<int, TestType>>();

                                                // The level is lowered by 14.2 dB and rounded when
                                                // this frequency's standard is "EARTH PHON
                                                // IEC60318-1". For example, 40 becomes 25.8, which
                                                // rounds to 26. Only the local copy is corrected, so
                                                // the session keeps its stored value.
                                                decimal level = tpb.pointlevel;
                                                if (InfInstrumentEditNoHszPage2.ear4teststandardtr03[(int)tpb.pointfrequency] == "EARTH PHON IEC60318-1")
                                                {
                                                    level = decimal.Round(level - 14.2m);
                                                }
                                                am.Meassurements.Add((int)tpb.pointfrequency, new KeyValuePair<int, TestType>((int)level, audtests.tt));
                                                meassurements.Add(am);
                                                NoteRange((int)tpb.pointfrequency, (int)level);
                                                bHasData = true;
                                                //Stop Loop from the main beginning 'for' as soon as the point is found.
                                                break;
                                            }
                                        }
                                        //Stop Loop from the main beginning 'for' as soon as both for points are found i.e. for Left & Right ear
                                        continue;
                                    }
                                }
                            }
                        }
                        // Once a filter entry has produced a point, no later entry is tried for
                        // this test.
                        if (bHasData)
                            break;
                    }

                }
                /*The above loop will get the actual data for the HT in the audiogram graph
                // now we have to get the HL for tones...

                masking conditions 1 of Unmasked, 2 hlMasked

                Tone tests:

                BMLD 1 and 2
                Measurement Point status 1 SIGNALLED
                signal type 1 sweeptone 19 sweeptone, 7 TTSS40 hl control, 9 tonepulsed, 	(these must fallin card 12 measurement notes)
                signal output 1 speaker 1, 19 air left, 20 air right, 21 air binaural

                present 2 masked at hz 500 both ears -- 1 frequency 2 level - 6 attenuated - 2 masking plateau


                THR 1 (threshold) and 2 (masked)
                status 1 Signalled 5 Auto
                singaltype 1 or 2 respectively -- status 2 Meassured -- for level - select high level from S+V page
                signaloutput for left ear 22 for right ear 21
                presenttype 1 for THR masking 3 for contra or 4 for ispi respectively
                masking condition 2 for THR

                THR

                status from Card Level Data - S+V: 1 Signalled and 5 Auto. If a combination of status 1 and 5 is found in the audiometry (silence means status = signaled) select only the points with status 5 and let us pick up the highest level of the highest series and no series before it for example: if level for an octave is 18/18/12 we pick up only 12

                signal type from Card Level Data - S+V: 1 sweep tone (Threshold)
                signal output from Card Level Data - S+V: 1 speaker, 20 air binaural, 21 air right, 22 air left
                present type: 1

                THR SFP

                ditto Test type, except signal type: 1 sweep tone (Threshold), 2 sweep tone sound field, 3, single frequency, 4 single sweep
                signal output from Card Level Data - S+V: 20 air binaural, 21 air right, 22 air left
                present type: 1

                THR CONTRA

                ditto , except signal output from Card Level Data - S+V: 20 air binaural, 21 air right, 22 air left
                present type: 3 contra


                Meas Cond. tab
                hlMasked
                MaskFreq
                MaskLevel
                */

            }
            {
                // uncomfortable loudness leveltypes
                TAudTest atest;
                AudiogramMeassurements am;

                // The loops here run the other way round to the threshold pass: filter entry
                // outside, session test inside. Each test yields at most one UCL point per filter
                // entry.
                foreach (AudTests audtests in audtestsToneUCLAudiogram)
                {
                    for (int i = 1; i <= audiogram.audiometry.NewTest2.Count; i++)
                    {
                        atest = audiogram.audiometry.NewTest2[i - 1];
                        if (atest.maskcond.MaskingCondition != audtests.maskingtest)
                            continue;
                        int Ix;
                        if ((Ix = atest.ntest.Count) < 1)
                            continue;


                        foreach (TPoint2Blocks tpb in atest.ntest[Ix - 1].pointslist2)
                        {
                            if (IsValid(tpb.pointstatus, audtests.tpointstatus))
                            {
                                if (tpb.pointmeasurement.nresult.Count >= 1)
                                {
                                    TMeasCond mc;
                                    mc = tpb.pointmeasurement.nresult[tpb.pointmeasurement.nresult.Count - 1].measrec;

                                    if (IsValid(mc.destinationear, audtests.tsignaltype2) &&
                                        IsValid(atest.maskcond.MaskFreq, audtests.tsignaltype1) &&
                                        IsValid(atest.maskcond.Level1, audtests.tsignaloutput1) &&
                                        HasNoMaskingValues(atest.maskcond.MaskFreq, atest.maskcond.MaskLevel, atest.masktest, audtests.tpresenttype)
                                        )
                                    {
                                        am = new AudiogramMeassurements();
                                        am.MarkerType = CurveMarkers.DefaultMarker;
                                        am.ear = audtests.ear;
                                        if (mc.dpfilter == TDigFilter.T1)
                                        {
                                            am.Meassurements = new SortedDictionary<int, KeyValuePair<int, TestType>>();
                                            decimal level = tpb.pointlevel;
                                            if (InfInstrumentEditNoHszPage2.ear4teststandardtr03[(int)tpb.pointfrequency] == "EARTH PHON IEC60318-1")
                                            {
                                                level = decimal.Round(level - 14.2m);
                                            }
                                            am.Meassurements.Add((int)tpb.pointfrequency, new KeyValuePair<int, TestType>((int)level, audtests.tt));
                                            meassurements.Add(am);
                                            NoteRange((int)tpb.pointfrequency, (int)level);
                                            // The point loop ends at the first matching T1 point;
                                            // a point with another filter lets the loop go on.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                /*The above loop will get the actual data for the UCL in the audiogram graph

                UCL left or right 
                masking conditions 2
                Measurement Point status 5 Automatic measurement result
                signal output for left ear 22 for right ear 21
                present type: 1
                signal type 1 sweeptone 19 sweeptone, 7 TTSS40 hl control, 9 tonepulsed, 	(these must fallin card 12 measurement notes)
                do not display measurement points in Audiogram with masking plateau (dB on Measuring Cond Page > 0)

                if no point with these measurement conditions is found, no UCL curve is displayed.
                FT-1762

                THR
                status from Card Level Data - S+V: 1 Signalled and 5 Auto. If a combination of status 1 and 5 is found in the audiometry (silence means status = signaled) select only the points with status 5 and let us pick up the highest level of the highest series and no series before it for example: if level for an octave is 18/18/12 we pick up only 12
                signal type from Card Level Data - S+V: 1 sweep tone
                signal output from Card Level Data - S+V: 1 speaker, 20 air binaural, 21 air right, 22 air left
                present type: 1
                */
            }
            {
                // speech tests: each test takes the first entry of the DL, SRT, MCL and UCL
                // tables that its codes and its masking fit.
                speechmeassurements = new List<AudiogramSpeechMeassurements>();
                AudTests[][] speechtables = { audtests_SpeechDLAudiogram, audtests_SpeechSRTAudiogram, audtests_SpeechMCLAudiogram, audtests_SpeechUCLAudiogram };
                foreach (TSpeechTest stest in audiogram.audiometry.SpeechTests)
                {
                    bool bHasData = false;
                    foreach (AudTests[] table in speechtables)
                    {
                        foreach (AudTests audtests in table)
                        {
                            if (!(IsValid(stest.speechthresholdtype, audtests.tspeechthresholdtype) &&
                                IsValid((int)stest.signaltype1, audtests.tsignaltype1) &&
                                IsValid((int)stest.signaloutput1, audtests.tsignaloutput1) &&
                                IsValid((int)stest.auxparam1, audtests.tauxparam1) &&
                                IsValid((int)stest.signaltype2, audtests.tsignaltype2) &&
                                IsValid((int)stest.hicondition, audtests.thiconditions1)))
                                continue;

                            // A point is (speech level dB, masking or noise level dB, score %,
                            // words), Int32.MinValue where not set; one without a level is
                            // not drawn.
                            foreach (int[] point in stest.points)
                            {
                                bool fits = (audtests.maskingtest == MaskingTest2.Unmasked) || (audtests.maskingtest == MaskingTest2.NoMasking)
                                    ? HasNoSpeechMaskingValues(point[0], point[1], (int)stest.signaltype2, audtests.tsignaltype2)
                                    : HasSpeechMaskingValues(point[0], point[1], (int)stest.signaltype2, audtests.tsignaltype2);
                                if (!fits || point[0] == Int32.MinValue)
                                    continue;

                                AudiogramSpeechMeassurements am = new AudiogramSpeechMeassurements();
                                am.MarkerType = CurveMarkers.DefaultMarker;
                                switch ((int)stest.signaloutput1)
                                {
                                    case 22: am.ear = Ear.Left; break;
                                    case 21: am.ear = Ear.Right; break;
                                    case 20: am.ear = Ear.Binural; break;
                                    default: am.ear = Ear.NoEar; break;
                                }
                                am.Meassurements = new SortedDictionary<int, KeyValuePair<int, TestType>>();
                                am.Meassurements.Add(point[0], new KeyValuePair<int, TestType>(point[2], audtests.tt));
                                speechmeassurements.Add(am);
                                bHasData = true;
                            }
                            if (bHasData)
                                break;
                        }
                        if (bHasData)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The curves of a host's IAudiogramData; null when data is none, and null with the error
        /// in convertException when the session can't be parsed.
        /// </summary>
        internal static AudiogramCurves Parse(object data, out Exception convertException)
        {
            convertException = null;
            try
            {
                return data is IAudiogramData audiogramData ? new AudiogramCurves(audiogramData.AudioSession) : null;
            }
            catch (Exception e)
            {
                convertException = e;
                return null;
            }
        }

        /// <summary>
        /// Notes whether an added tone point lies above 8 kHz or above 120 dB, which the chart
        /// reads to widen its axes.
        /// </summary>
        private void NoteRange(int frequency, int level)
        {
            if (frequency > 8000)
                bHasMeassuremtsAbove8K = true;
            if (level > 120)
                bHasMeassuremtsBelow120Db = true;
        }

        /// <summary>
        /// Writes the measurement conditions to the console for diagnostics and has no effect on
        /// parsing.
        /// </summary>
        private void DumpMeassurementConditions(TMeasCond mc)
        {
            Console.WriteLine(System.String.Format("Soundfiled {0}", mc.soundfield.ToString(CultureInfo.InvariantCulture)));
            Console.WriteLine(System.String.Format("NoiseLevel {0}", mc.noiselevel.ToString(CultureInfo.InvariantCulture)));
            Console.WriteLine(System.String.Format("MaskBandwidth {0}", mc.maskbandwidth.ToString(CultureInfo.InvariantCulture)));
            Console.WriteLine(System.String.Format("MaskDbValue {0}", mc.maskdbvalue.ToString(CultureInfo.InvariantCulture)));
            Console.WriteLine(System.String.Format("MaskingSoundReferenceLabel {0}", mc.maskingsoundreferencelabel.ToString()));
            Console.WriteLine(System.String.Format("MaskingSoundOfPlateauDbLabel {0}", mc.maskingsoundofplateaudblabel.ToString()));
            Console.WriteLine(System.String.Format("MaskingSoundOfPlateauBandwidthLabel {0}", mc.maskingsoundofplateaubandwidthlabel.ToString()));
            Console.WriteLine(System.String.Format("INSTedit DiskBGadj {0}", Enum.GetName(typeof(InfInstrumentEditNoHszPage2.tinsted), InfInstrumentEditNoHszPage2.tinsted.DiskBGadj)));
            Console.WriteLine(System.String.Format("INSTedit DiskBGadj {0}", InfInstrumentEditNoHszPage2.ear4teststandardtr03[1]));
            Console.WriteLine(System.String.Format("mc.hearingaidparameter {0}", mc.hearingaidparameter));

            Console.WriteLine(System.String.Format("mc.testmoment {0}", Enum.GetName(typeof(TTestMoment), mc.testmoment)));

        }

        /// <summary>
        /// Set membership test. A null set means "no constraint" and always matches. An empty array
        /// never matches.
        /// </summary>
        static internal bool IsValid(int e, int[] vals)
        {
            if (vals == null)
                return true;
            foreach (int val in vals)
            {
                if (e == val)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false for 500 Hz masking below 20 dB. A tst2 of 1 always counts as masked;
        /// otherwise it returns false when tst2 is in the listed set.
        /// </summary>
        static internal bool HasMaskingValues(int MaskFreq, int MaskLevel, int tst2, int[] signaltype2)
        {

            if ((MaskFreq == 500) && (MaskLevel < 20))
            {
                return false;
            }
            if (tst2 == 1) return true;
            if (IsValid(tst2, signaltype2))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reverse sense of HasMaskingValues, except that any MaskLevel below 20 counts as unmasked
        /// whatever the frequency.
        /// </summary>
        static internal bool HasNoMaskingValues(int MaskFreq, int MaskLevel, int tst2, int[] signaltype2)
        {

            if (MaskLevel < 20)
            {
                return true;
            }
            if (tst2 == 1) return false;
            if (IsValid(tst2, signaltype2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the second intensity is used: any value above 0 counts as masked. The other
        /// arguments are ignored.
        /// </summary>
        static internal bool HasSpeechMaskingValues(int Intensity1, int Intensity2, int tst2, int[] signaltype2)
        {
            return Intensity2 > 0;
        }
        static internal bool HasNoSpeechMaskingValues(int Intensity1, int Intensity2, int tst2, int[] signaltype2)
        {
            return Intensity2 <= 0;
        }
    }

    /// <summary>
    /// One filter row: each array lists the accepted codes for one field. Null means any value is
    /// accepted.
    /// </summary>
    internal class AudTests
    {
        public MaskingTest2 maskingtest;
        public int[] tpointstatus;
        public int[] tsignaltype1;
        public int[] tsignaloutput1;
        public int[] tpresenttype;
        public int[] tauxparam1;
        public int[] tspeechthresholdtype;
        public int[] tsignaltype2;
        public int[] thiconditions1;
        public Ear ear;
        public TestType tt;

        public bool Validate
            (
            TPointStatus tps,
            TSignalType tst1,
            TSignalOutput tso1,
            TPresentType tpt1,
            TSignalType tst2,
            int MaskFreq,
            int MaskLevel
            )
        {
            return
                IsValid((int)tps, tpointstatus) &&
                IsValid((int)tst1, tsignaltype1) &&
                IsValid((int)tso1, tsignaloutput1) &&
                IsValid((int)tpt1, tpresenttype) &&
                AudiogramCurves.HasMaskingValues(MaskFreq, MaskLevel, (int)tst2, tsignaltype2);
        }

        public bool Validate
        (
            int SpeechThresholdType,
            TSignalType tst1,
            TSignalOutput tso1,
            TAUXParm tap1,
            TSignalType tst2,
            THICondition hic,
            int Intensity1,
            int Intensity2
        )
        {
            return
                IsValid(SpeechThresholdType, tspeechthresholdtype) &&
                IsValid((int)tst1, tsignaltype1) &&
                IsValid((int)tso1, tsignaloutput1) &&
                IsValid((int)tap1, tauxparam1) &&
                IsValid((int)tst2, tsignaltype2) &&
                AudiogramCurves.HasSpeechMaskingValues(Intensity1, Intensity2, (int)tst2, tsignaltype2);

        }


        static private bool IsValid(int e, int[] vals)
        {
            if (vals == null)
                return true;
            foreach (int val in vals)
            {
                if (e == val)
                    return true;
            }
            return false;
        }
    }
}
