namespace AudiogramChartControl
{
    /// <summary>
    /// The symbols a measurement point can be drawn with.
    /// </summary>
    public enum CurveMarkers
    {
        Circum,
        Triangel,
        Archis,
        Brestw,
        NoResp,
        CircumS,
        RectS,
        CrossDS,
        CircumFree,
        ArchisFree,
        BrestwFree,
        Sign1,
        Sign2,
        DefaultMarker
    }
}
