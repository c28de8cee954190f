using System.Windows;

namespace AudiogramChartExample
{
    public partial class App : Application
    {
    }
}
