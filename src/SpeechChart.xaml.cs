using log4net;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Shapes;
using System.Windows.Threading;
using BusinessLogic;

namespace AudiogramChartControl
{
    /// <summary>
    /// SpeechChart User Control.
    /// </summary>
    public partial class SpeechChart : UserControl
    {
        // Localization
        public static List<Int32> SupportedLCIDs = new List<int>() { 2057, 3081, 1035, 1036, 1031, 1038 };
        /// <summary>
        /// These Binding fields hold bindings for grid, rectangle and data properties.
        /// </summary>
        private Binding gridlinebrush;
        private Binding gridlinethickness;
        private Binding chartrectlinebrush;
        private Binding chartrectlinethickness;
        private Binding audiogramdata;

        private bool bInitialized = false;

        /// <summary>
        /// Default is Ear.Binural, spelled as the enum member is named.
        /// </summary>
        public static DependencyProperty ShowEarProperty = DependencyProperty.Register("ShowEar", typeof(Ear),
            typeof(SpeechChart), new PropertyMetadata(Ear.Binural));
        public Ear ShowEar { get { return default(Ear); } set { } }
        public static DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(SpeechChart), new PropertyMetadata(Brushes.LightGray));
        public Brush GridLineBrush { get { return default(Brush); } set { } }
    
        public static DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(SpeechChart), new PropertyMetadata(1.0));
        public double GridLineThickness { get { return default(double); } set { } }
        /*
            Basic Rectangle around the chart
        */

        public static DependencyProperty ShowChartRectangleProperty = DependencyProperty.Register("ShowChartRectangle", 
            typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowChartRectangle { get { return default(bool); } set { } }
        public static DependencyProperty ChartRectangleBrushProperty = DependencyProperty.Register("ChartRectangleBrush",
            typeof(Brush), typeof(SpeechChart), new PropertyMetadata(Brushes.Black));
        public Brush ChartRectangleBrush { get { return default(Brush); } set { } }
        public static DependencyProperty ChartRectangleThicknessProperty = DependencyProperty.Register("ChartRectangleThickness",
            typeof(double), typeof(SpeechChart), new PropertyMetadata(1.5));
        public double ChartRectangleThickness { get { return default(double); } set { } }
        /// <summary>
        /// Defaults to true; a 130 dB level is only used when present in the data.
        /// </summary>
        public static DependencyProperty Use130DbIfPresentProperty = DependencyProperty.Register("Use130DbIfPresent",
            typeof(bool), typeof(SpeechChart), new PropertyMetadata(true));
        public bool Use130DbIfPresent { get { return default(bool); } set { } }
        public static DependencyProperty AutoScaleSymbolsProperty = DependencyProperty.Register("AutoScaleSymbols", typeof(bool), typeof(SpeechChart),
            new PropertyMetadata(false));
        public bool AutoScaleSymbols { get { return default(bool); } set { } }
        /// <summary>
        /// Base symbol scale of 1.0 means symbols are drawn at their normal size.
        /// </summary>
        public static DependencyProperty BaseScaleSymbolsProperty = DependencyProperty.Register("BaseScaleSymbols", typeof(double), typeof(SpeechChart),
            new PropertyMetadata(1.0));
        public double BaseScaleSymbols { get { return default(double); } set { }}
        public static DependencyProperty ShowXAxiesHeaderProperty = DependencyProperty.Register("ShowXAxiesHeader", typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowXAxiesHeader { get { return default(bool); } set { } }
        public static DependencyProperty ShowYAxiesHeaderProperty = DependencyProperty.Register("ShowYAxiesHeader", typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowYAxiesHeader { get { return default(bool); } set { } }

        /// <summary>
        /// Backing value for the legend font size, starting at 11.
        /// </summary>
        private int vLegendFontSize = 11;
        public int LegendFontSize { get { return default(int); } set { } }
        /*
                Binding
            */
        internal object _AudiogramData;
        public static DependencyProperty AudiogramActionProperty = DependencyProperty.Register("AudiogramAction", typeof(object), typeof(SpeechChart),
    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnAudiogramChanged));
        /// <summary>
        /// The bound value is typed as object, so any data type can be assigned; AffectsRender
        /// makes every change request a new render pass.
        /// </summary>
        public object AudiogramAction { get { return default(object); } set { } }

        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        private void UpdateMinSizes()
        {
        }

        /// <summary>
        /// Starts as the US region code until a caller assigns another value.
        /// </summary>
        private int _RegionCode = (int)BusinessLogic.RegionCode.US;
        public int RegionCode
        {
            get => default(int); 
            set
            {
            }
        }

        private void addElement(UIElement elm)
        {
        }

        private void clearElements()
        {
        }

        public SpeechChart()
        {
        }

        private void SpeechChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Upper level of the chart in dB, starting at 130.
        /// </summary>
        private int maxdB = 130;
        /// <summary>
        /// Chart geometry fields hold sizes and offsets in device-independent pixels for the
        /// current layout pass.
        /// </summary>
        private double ChartHeight;
        private double ChartWidth;
        private double ChartGridHeight;
        private double ChartGridWidth;
        private double ChartYOffset;
        private double ChartXOffset;

        public void Refresh()
        {
        }

        private void DisplayChartMessage(string msg)
        {
        }

        private bool CalcValues()
        {
            return default(bool);
        }

        /// <summary>
        /// Holds an exception raised during conversion so it can be reported later instead of
        /// thrown during drawing.
        /// </summary>
        private Exception convertException;
        /*
         * Convert dB and frequency to an x,y position in the chart
         */
        private double getXposInChart(double val)
        {
            return default(double);
        }
        /// <summary>
        /// Converts a value on the vertical axis to a y position inside the chart area.
        /// </summary>
        private double getYposInChart(double val)
        {
            return default(double);
        }
        /*
         *  Draw grid lines and axies.
         */
        private void DrawGridLines()
        {
        }
        AudiogramCurves Audiogram;
        private void ParseAudiogramData()
        {
        }

        private void DrawMeassurements()
        {
        }

        /// <summary>
        /// Draws a single set of speech measurements; the parameterless overload takes no argument.
        /// </summary>
        private void DrawMeassurements(AudiogramSpeechMeassurements am)
        {
        }

        private Brush GetBrush4Ear(Ear ear)
        {
            return default(Brush);
        }

        private void DrawMarker(double centerx, double centery, AudiogramSpeechMeassurements am)
        {
        }

        /// <summary>
        /// Overload that also takes the test type, so one position can carry a marker for a given
        /// test.
        /// </summary>
        private void DrawMarker(double centerx, double centery, AudiogramSpeechMeassurements am, TestType tt)
        {
        }
    }
}
