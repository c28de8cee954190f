/*
 * Pairs a marker with a curve style for one test type in LocaleMapper's tables.
 * ForcedRightCurveLineSame makes the right ear draw the same style instead of a solid line.
 */
namespace AudiogramChartControl
{
    internal class CurveCurveMarkerInfo
    {
        internal CurveMarkers marker;
        internal CurveType DrawCurve;
        internal bool ForcedRightCurveLineSame;

        internal CurveCurveMarkerInfo(CurveMarkers cm)
        {
            marker = cm;
        }
        internal CurveCurveMarkerInfo(CurveMarkers cm, CurveType dc)
        {
            marker = cm;
            DrawCurve = dc;
            ForcedRightCurveLineSame = false;
        }

        internal CurveCurveMarkerInfo(CurveMarkers cm, CurveType dc, bool frs)
        {
            marker = cm;
            DrawCurve = dc;
            ForcedRightCurveLineSame = frs;
        }
    }
}
