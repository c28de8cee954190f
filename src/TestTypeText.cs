/*
 * Holds one legend string for each language and picks one by a numeric language code. GetText maps
 * each known code to its own field, and sends every other code to OTHER. If the chosen field is
 * null, it falls back to EN.
 */
namespace AudiogramChartControl
{
    /// <summary>
    /// The legend text of one test type in each language the legend can show.
    /// </summary>
    internal class TestTypeText
    {
        /// <summary>
        /// Any field may be left null, and GetText then returns EN in its place.
        /// </summary>
        internal string NL;
        internal string EN;
        internal string ES;
        internal string DA;
        internal string DE;
        internal string FI;
        internal string IT;
        internal string NO;
        internal string PT;
        internal string RU;
        internal string SV;
        internal string UK;
        internal string CA;
        internal string EL;
        internal string TR;
        internal string PL;
        internal string HU;
        internal string AR;
        internal string LT;
        internal string LV;
        internal string JA;
        internal string ZH;
        internal string ZHTW;
        internal string VLAAMS;
        /// <summary>
        /// Used for any code that has no case of its own in GetText.
        /// </summary>
        internal string OTHER;

        /// <summary>
        /// The text for a language code (LCID). A code with no field of its own gives OTHER; a
        /// field left null gives EN.
        /// </summary>
        internal string GetText(int languageCode)
        {
            string text;
            switch (languageCode)
            {
                case 1043: text = NL; break;
                case 1033: text = EN; break;
                case 3082: text = ES; break;
                case 1030: text = DA; break;
                case 1031: text = DE; break;
                case 1035: text = FI; break;
                case 1040: text = IT; break;
                case 1044: text = NO; break;
                case 2070: text = PT; break;
                case 1049: text = RU; break;
                case 1053: text = SV; break;
                case 1058: text = UK; break;
                case 1027: text = CA; break;
                case 1032: text = EL; break;
                case 1055: text = TR; break;
                case 1045: text = PL; break;
                case 1038: text = HU; break;
                case 1025: text = AR; break;
                case 1063: text = LT; break;
                case 1062: text = LV; break;
                case 1041: text = JA; break;
                case 2052: text = ZH; break;
                case 1028: text = ZHTW; break;
                case 2067: text = VLAAMS; break;
                default: text = OTHER; break;
            }
            // For example, 1031 returns DE. An unknown code such as 9999 returns OTHER, or EN if
            // OTHER is null. If EN is null too, the result is null.
            return text ?? EN;
        }
    }
}
