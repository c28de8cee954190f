namespace AudiogramChartControl
{
    /// <summary>
    /// How the points of one curve are joined: Line solid, Interrupted dashed, Free dotted, Specs
    /// not at all (markers only).
    /// </summary>
    public enum CurveType
    {
        Line,
        Specs,
        Interrupted,
        Free
    }
}
