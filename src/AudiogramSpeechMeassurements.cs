using System.Collections.Generic;

namespace AudiogramChartControl
{
    internal class AudiogramSpeechMeassurements
    {
        /// <summary>
        /// Same layout as the tone measurements: frequency maps to a pair of (level, test type).
        /// </summary>
        internal SortedDictionary<int, KeyValuePair<int, TestType>> Meassurements;
        internal Ear ear;
        internal CurveMarkers MarkerType;
    }
}
