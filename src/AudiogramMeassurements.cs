/*
 * One group of tone points: frequency mapped to level and test type, with its ear and marker.
 */
using System.Collections.Generic;

namespace AudiogramChartControl
{
    internal class AudiogramMeassurements
    {
        internal SortedDictionary<int, KeyValuePair<int, TestType>> Meassurements;
        internal Ear ear;
        internal CurveMarkers MarkerType;
    }
}
