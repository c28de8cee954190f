using System.Collections.Generic;

namespace AudiogramChartControl
{
    internal class AudiogramSpeechMeassurements
    {
        /// <summary>
        /// Maps the speech level in dB to a pair of (score in %, test type). The score is
        /// Int32.MinValue where the point has none.
        /// </summary>
        internal SortedDictionary<int, KeyValuePair<int, TestType>> Meassurements;
        internal Ear ear;
        internal CurveMarkers MarkerType;
    }
}
