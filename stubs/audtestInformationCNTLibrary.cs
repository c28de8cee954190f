// Stand-in for the instrument's audtestInformationCNTLibrary assembly: the shape of one tone test
// of an audiometry session and the codes it is stored with. Only the members the control library,
// its tests and its example use are here; the code enums hold the instrument's numbers.
using System.Collections.Generic;

namespace audtestInformationCNTLibrary
{
    public enum MaskingTest2
    {
        Unmasked,
        hlMasked,
        Masked,
        NoMasking
    }

    public enum TPointStatus
    {
    }

    public enum TSignalType
    {
        Speech = 10,
        SpeechNoise = 12
    }

    public enum TSignalOutput
    {
        AirRight = 21,
        AirLeft = 22
    }

    public enum TPresentType
    {
    }

    public enum TAUXParm
    {
        SRT = 1
    }

    public enum THICondition
    {
    }

    public enum TDigFilter
    {
        T1,
        T2
    }

    public enum TTestMoment
    {
    }

    public enum AudiometryGraphTestName
    {
    }

    /// <summary>Measurement conditions of one result of a point.</summary>
    public class TMeasCond
    {
        public int destinationear;
        public TDigFilter dpfilter;
        public int soundfield;
        public int noiselevel;
        public int maskbandwidth;
        public int maskdbvalue;
        public string maskingsoundreferencelabel = string.Empty;
        public string maskingsoundofplateaudblabel = string.Empty;
        public string maskingsoundofplateaubandwidthlabel = string.Empty;
        public int hearingaidparameter;
        public TTestMoment testmoment;
    }

    public class TMeasResult
    {
        public TMeasCond measrec = new TMeasCond();
    }

    public class TPointMeasurement
    {
        public List<TMeasResult> nresult = new List<TMeasResult>();
    }

    /// <summary>One measured point: status, frequency in Hz and level in dB.</summary>
    public class TPoint2Blocks
    {
        public int pointstatus;
        public int pointfrequency;
        public decimal pointlevel;
        public TPointMeasurement pointmeasurement = new TPointMeasurement();
    }

    /// <summary>One run of a test; pointslist2 holds its points.</summary>
    public class TNTest
    {
        public int Enabled;
        public string tba1 = string.Empty;
        public List<TPoint2Blocks> pointslist2 = new List<TPoint2Blocks>();
    }

    /// <summary>The masking condition of a test and the codes stored with it.</summary>
    public class TMaskCond
    {
        public MaskingTest2 MaskingCondition;
        public int MaskFreq;
        public int Level1;
        public int MaskLevel;
    }

    /// <summary>One tone test of a session.</summary>
    public class TAudTest
    {
        public TMaskCond maskcond = new TMaskCond();
        public int masktest;
        public List<TNTest> ntest = new List<TNTest>();
    }

    /// <summary>
    /// One speech test of a session. Each point is an int[] of speech level dB, masking or noise
    /// level dB, score % and words, Int32.MinValue where a value is not set.
    /// </summary>
    public class TSpeechTest
    {
        public TSignalType signaltype1;
        public TSignalOutput signaloutput1;
        public TAUXParm auxparam1;
        public TSignalType signaltype2;
        public THICondition hicondition;
        public int speechthresholdtype;
        public List<int[]> points = new List<int[]>();
    }

    /// <summary>The instrument's settings page: the ear standard of each frequency.</summary>
    public static class InfInstrumentEditNoHszPage2
    {
        public enum tinsted
        {
            DiskBGadj
        }

        /// <summary>Indexed by frequency in Hz; null where the host has set nothing.</summary>
        public static string[] ear4teststandardtr03 = new string[20001];
    }
}
