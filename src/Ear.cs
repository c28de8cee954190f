namespace AudiogramChartControl
{
    /// <summary>
    /// The ear a measurement belongs to. Binural stands for both ears; NoEar for none.
    /// </summary>
    public enum Ear
    {
        Left,
        Right,
        Binural,
        NoEar
    }
}
