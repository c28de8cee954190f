/*
 * Named integer constants, stored as short values, for other code to share.
 */
namespace AudiogramChartControl
{
    public class audconstants
    {
        public const short UndefInt = -32767;
        public const short UnKnown = 0;
    }
}
