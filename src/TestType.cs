namespace AudiogramChartControl
{
    /// <summary>
    /// The kinds of tone and speech tests that the curves, the symbols and the legend texts are
    /// keyed by.
    /// </summary>
    public enum TestType
    {
        THR,
        THR_Masked,
        THR_Ipsi,
        THR_Contra,
        IPI,
        BMLD_OSN90,
        BMLD_SNO90,
        BMLD_SNO500H,
        THR_SFP,
        THR_Ipsi_SFP,
        THR_Contra_SFP,
        THR_Masking,
        Masking_Continuum,
        Masking_Speech,
        Masking_Narrow,
        UCL_L,
        UCL_R,
        OBLUrban12,
        SpeechDL,
        SpeechSRT,
        SpeechMCL,
        SpeechUCL
    }
}
