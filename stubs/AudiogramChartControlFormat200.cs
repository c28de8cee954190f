// Stand-in for the instrument's AudiogramChartControlFormat200 assembly: the session a host hands
// to the controls. Only the members the control library reads are here.
using System.Collections.Generic;
using audtestInformationCNTLibrary;

namespace AudiogramChartControlFormat200
{
    /// <summary>The tests of one audiometry: tone tests and speech tests.</summary>
    public class TAudiometry
    {
        public List<TAudTest> NewTest2 = new List<TAudTest>();
        public List<TSpeechTest> SpeechTests = new List<TSpeechTest>();
    }

    public struct TAudioSession200
    {
        public TAudiometry audiometry;
    }

    /// <summary>What a host hands to a control's AudiogramAction.</summary>
    public interface IAudiogramData
    {
        TAudioSession200 AudioSession { get; }
    }

    public class AudiogramData : IAudiogramData
    {
        public AudiogramData(TAudioSession200 session)
        {
            AudioSession = session;
        }

        public TAudioSession200 AudioSession { get; }
    }
}
