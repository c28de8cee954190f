/*
 * Draws a speech audiogram into the control's panel, with sound level in dB along the x axis (0 to
 * maxdB) and score in percent up the y axis (100 at the top). Setting AudiogramAction, changing
 * RegionCode or resizing the control calls Refresh, which clears the panel, parses the data into
 * Audiogram, lays out the grid, then draws grid lines, markers and curves, or shows a message
 * instead. The layout fields are shared state written by CalcValues and read by the coordinate
 * helpers, so CalcValues must run before anything is placed. Line styles and marker symbols come
 * from LocaleMapper by test type and RegionCode, and colours come by ear.
 */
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
        /// Bindings with this control as Source; every grid line, curve border and rectangle is
        /// given them, so later changes to the brush or thickness properties restyle shapes already
        /// drawn without a Refresh.
        /// </summary>
        private Binding gridlinebrush;
        private Binding gridlinethickness;
        private Binding chartrectlinebrush;
        private Binding chartrectlinethickness;
        private Binding audiogramdata;

        private bool bInitialized = false;

        /// <summary>
        /// Binural makes DrawMeassurements draw every ear; any other value keeps only that ear's
        /// measurements. There is no change callback, so a new value shows on the next Refresh.
        /// </summary>
        public static DependencyProperty ShowEarProperty = DependencyProperty.Register("ShowEar", typeof(Ear),
            typeof(SpeechChart), new PropertyMetadata(Ear.Binural));
        public Ear ShowEar { get { return (Ear)GetValue(ShowEarProperty); } set { SetValue(ShowEarProperty, value); } }
        public static DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(SpeechChart), new PropertyMetadata(Brushes.LightGray));
        public Brush GridLineBrush { get { return (Brush)GetValue(GridLineBrushProperty); } set { SetValue(GridLineBrushProperty, value); } }
    
        public static DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(SpeechChart), new PropertyMetadata(1.0));
        public double GridLineThickness { get { return (double)GetValue(GridLineThicknessProperty); } set { SetValue(GridLineThicknessProperty, value); } }
        /*
            Basic Rectangle around the chart
        */

        public static DependencyProperty ShowChartRectangleProperty = DependencyProperty.Register("ShowChartRectangle", 
            typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowChartRectangle { get { return (bool)GetValue(ShowChartRectangleProperty); } set { SetValue(ShowChartRectangleProperty, value); } }
        public static DependencyProperty ChartRectangleBrushProperty = DependencyProperty.Register("ChartRectangleBrush",
            typeof(Brush), typeof(SpeechChart), new PropertyMetadata(Brushes.Black));
        public Brush ChartRectangleBrush { get { return (Brush)GetValue(ChartRectangleBrushProperty); } set { SetValue(ChartRectangleBrushProperty, value); } }
        public static DependencyProperty ChartRectangleThicknessProperty = DependencyProperty.Register("ChartRectangleThickness",
            typeof(double), typeof(SpeechChart), new PropertyMetadata(1.5));
        public double ChartRectangleThickness { get { return (double)GetValue(ChartRectangleThicknessProperty); } set { SetValue(ChartRectangleThicknessProperty, value); } }
        /// <summary>
        /// Read by CalcValues: the dB axis widens from 120 to 130 only while this is true and some
        /// measurement lies above 120 dB.
        /// </summary>
        public static DependencyProperty Use130DbIfPresentProperty = DependencyProperty.Register("Use130DbIfPresent",
            typeof(bool), typeof(SpeechChart), new PropertyMetadata(true));
        public bool Use130DbIfPresent { get { return (bool)GetValue(Use130DbIfPresentProperty); } set { SetValue(Use130DbIfPresentProperty, value); } }
        public static DependencyProperty AutoScaleSymbolsProperty = DependencyProperty.Register("AutoScaleSymbols", typeof(bool), typeof(SpeechChart),
            new PropertyMetadata(false));
        public bool AutoScaleSymbols { get { return (bool)GetValue(AutoScaleSymbolsProperty); } set { SetValue(AutoScaleSymbolsProperty, value); } }
        /// <summary>
        /// Multiplies the marker size DrawMarker works out, so 1.0 keeps the font-sized or
        /// column-based size unchanged.
        /// </summary>
        public static DependencyProperty BaseScaleSymbolsProperty = DependencyProperty.Register("BaseScaleSymbols", typeof(double), typeof(SpeechChart),
            new PropertyMetadata(1.0));
        public double BaseScaleSymbols { get { return (double)GetValue(BaseScaleSymbolsProperty); } set { SetValue(BaseScaleSymbolsProperty, value); } }
        public static DependencyProperty ShowXAxiesHeaderProperty = DependencyProperty.Register("ShowXAxiesHeader", typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowXAxiesHeader { get { return (bool)GetValue(ShowXAxiesHeaderProperty); } set { SetValue(ShowXAxiesHeaderProperty, value); } }
        public static DependencyProperty ShowYAxiesHeaderProperty = DependencyProperty.Register("ShowYAxiesHeader", typeof(bool), typeof(SpeechChart), new PropertyMetadata(false));
        public bool ShowYAxiesHeader { get { return (bool)GetValue(ShowYAxiesHeaderProperty); } set { SetValue(ShowYAxiesHeaderProperty, value); } }

        /// <summary>
        /// Drives both the label font size and every margin in CalcValues; with 11 the grid starts
        /// 44 px from the left and 22 px from the top.
        /// </summary>
        private int vLegendFontSize = 11;
        public int LegendFontSize { get { return vLegendFontSize; } set { vLegendFontSize = value; } }
        /*
                Binding
            */
        internal object _AudiogramData;
        /// <summary>
        /// The change callback copies the new value into _AudiogramData and redraws, so any
        /// assignment, null included, replaces the whole chart.
        /// </summary>
        public static DependencyProperty AudiogramActionProperty = DependencyProperty.Register("AudiogramAction", typeof(object), typeof(SpeechChart),
    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnAudiogramChanged));
        public object AudiogramAction { get { return GetValue(AudiogramActionProperty); } set { SetValue(AudiogramActionProperty, value); } }

        /// <summary>
        /// Only acts when the sender is a SpeechChart; the new value is stored before Refresh
        /// because ParseAudiogramData reads _AudiogramData.
        /// </summary>
        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SpeechChart c)
            {
                c._AudiogramData = args.NewValue;
                c.Refresh();
            }
        }

        private void UpdateMinSizes()
        {
        }

        /// <summary>
        /// Passed to LocaleMapper to choose curve styles and marker symbols; the setter redraws
        /// only when the stored value really changes.
        /// </summary>
        private int _RegionCode = (int)BusinessLogic.RegionCode.US;
        public int RegionCode
        {
            get => _RegionCode;
            set
            {
                // Zero and negative values become 840; any other region is kept.
                value = (value > 0) ? value : (int)BusinessLogic.RegionCode.US;
                if (value != _RegionCode)
                {
                    _RegionCode = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Elements are dropped silently when Content is not a Panel, so the chart then shows
        /// nothing and raises no error.
        /// </summary>
        private void addElement(UIElement elm)
        {
            if (this.Content is Panel panel)
            {
                panel.Children.Add(elm);
            }
        }

        private void clearElements()
        {
            if (this.Content is Panel panel)
            {
                panel.Children.Clear();
            }
        }

        /// <summary>
        /// The bindings are built before SizeChanged is hooked, because the first resize calls
        /// Refresh, which draws shapes that use them.
        /// </summary>
        public SpeechChart()
        {
            InitializeComponent();
            gridlinebrush = new Binding(nameof(GridLineBrush)) { Source = this };
            gridlinethickness = new Binding(nameof(GridLineThickness)) { Source = this };
            chartrectlinebrush = new Binding(nameof(ChartRectangleBrush)) { Source = this };
            chartrectlinethickness = new Binding(nameof(ChartRectangleThickness)) { Source = this };
            audiogramdata = new Binding() { Source = this };
            this.SizeChanged += SpeechChart_SizeChanged;
        }

        private void SpeechChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Starts at 130 but CalcValues resets it to 120 on every call before deciding, so it never
        /// keeps a value from an earlier audiogram.
        /// </summary>
        private int maxdB = 130;
        /// <summary>
        /// Layout in pixels, set by CalcValues; the offsets give the top-left corner of the grid
        /// and the grid sizes its extent.
        /// </summary>
        private double ChartHeight;
        private double ChartWidth;
        private double ChartGridHeight;
        private double ChartGridWidth;
        private double ChartYOffset;
        private double ChartXOffset;

        /// <summary>
        /// Clears the canvas and draws the speech chart of AudiogramAction again. No data, or an
        /// error while parsing or drawing, is shown as a message.
        /// </summary>
        public void Refresh()
        {
            // Parsing must come before CalcValues, since CalcValues scans Audiogram to choose
            // maxdB. When CalcValues finds no room, Refresh returns with an empty panel and no
            // message.
            clearElements();
            ParseAudiogramData();
            if (!CalcValues())
                return;
            if (convertException == null && Audiogram != null)
            {
                try
                {
                    DrawGridLines();
                    DrawMeassurements();
                    return;
                }
                catch (Exception e)
                {
                    convertException = e;
                    // Removes whatever was drawn before the failure so only the error message
                    // remains.
                    clearElements();
                }
            }
            DisplayChartMessage(convertException != null ? convertException.Message : "No audiogram data");
        }

        private void DisplayChartMessage(string msg)
        {
            addElement(AudiogramChartControl.CreateLabel(msg, 0, 0, vLegendFontSize));
        }

        /// <summary>
        /// Sizes the chart from the control's size: room for the % labels on the left, the headers
        /// above and the dB labels below. maxdB is 130 only when Use130DbIfPresent and a speech
        /// level above 120 dB is present. False while there is no room to draw.
        /// </summary>
        private bool CalcValues()
        {
            // For example, a curve with points at 80, 110 and 125 dB gives 130, while one whose
            // highest point is 120 keeps 120.
            maxdB = 120;
            if (Use130DbIfPresent && Audiogram != null)
            {
                foreach (AudiogramSpeechMeassurements am in Audiogram.speechmeassurements)
                {
                    foreach (int level in am.Meassurements.Keys)
                    {
                        if (level > 120)
                            maxdB = 130;
                    }
                }
            }
            // Width is NaN when not set explicitly, so the laid-out ActualWidth is used. With
            // width 400, height 300 and font 11: grid width 400 − 44 − 22 = 334 and grid height
            // 300 − 22 − 44 = 234.
            ChartWidth = (!double.IsNaN(Width) && Width != 0) ? Width : ActualWidth;
            ChartHeight = (!double.IsNaN(Height) && Height != 0) ? Height : ActualHeight;
            ChartXOffset = 4 * vLegendFontSize;
            ChartYOffset = 2 * vLegendFontSize;
            ChartGridWidth = ChartWidth - ChartXOffset - 2 * vLegendFontSize;
            ChartGridHeight = ChartHeight - ChartYOffset - 4 * vLegendFontSize;
            return ChartGridWidth > 0 && ChartGridHeight > 0;
        }

        private Exception convertException;
        /*
         * Convert dB and frequency to an x,y position in the chart
         */
        private double getXposInChart(double val)
        {
            // Linear across the grid: with maxdB 120, offset 44 and grid width 334, 60 dB lands at
            // 44 + 0.5 × 334 = 211.
            return ChartXOffset + val / maxdB * ChartGridWidth;
        }
        private double getYposInChart(double val)
        {
            // Inverted so that 100 % is at the top: with offset 22 and grid height 234, 75 % lands
            // at 22 + 0.25 × 234 = 80.5.
            return ChartYOffset + (100 - val) / 100 * ChartGridHeight;
        }
        /*
         *  Draw grid lines and axies.
         */
        private void DrawGridLines()
        {
            double fontsize = vLegendFontSize;
            // One vertical line every 10 dB, so 13 lines for 120 and 14 for 130, each labelled
            // just below the grid and centred on its line using the label's DesiredSize.
            for (int db = 0; db <= maxdB; db += 10)
            {
                Line line = new Line { X1 = getXposInChart(db), Y1 = getYposInChart(100), X2 = getXposInChart(db), Y2 = getYposInChart(0) };
                line.SetBinding(Shape.StrokeProperty, gridlinebrush);
                line.SetBinding(Shape.StrokeThicknessProperty, gridlinethickness);
                addElement(line);
                TextBlock label = AudiogramChartControl.CreateLabel(db.ToString(), 0, getYposInChart(0) + 2, fontsize);
                Canvas.SetLeft(label, getXposInChart(db) - label.DesiredSize.Width / 2);
                addElement(label);
            }
            // Eleven horizontal lines from 0 to 100 %, each labelled to the left of the grid with
            // the label's right edge 2 px from the grid and centred on the line's height.
            for (int pct = 0; pct <= 100; pct += 10)
            {
                Line line = new Line { X1 = getXposInChart(0), Y1 = getYposInChart(pct), X2 = getXposInChart(maxdB), Y2 = getYposInChart(pct) };
                line.SetBinding(Shape.StrokeProperty, gridlinebrush);
                line.SetBinding(Shape.StrokeThicknessProperty, gridlinethickness);
                addElement(line);
                TextBlock label = AudiogramChartControl.CreateLabel(pct.ToString(), 0, 0, fontsize);
                Canvas.SetLeft(label, getXposInChart(0) - label.DesiredSize.Width - 2);
                Canvas.SetTop(label, getYposInChart(pct) - label.DesiredSize.Height / 2);
                addElement(label);
            }
            if (ShowChartRectangle)
            {
                // Covers exactly the grid area, placed at the same offsets used by the coordinate
                // helpers.
                Rectangle rect = new Rectangle { Width = ChartGridWidth, Height = ChartGridHeight };
                rect.SetBinding(Shape.StrokeProperty, chartrectlinebrush);
                rect.SetBinding(Shape.StrokeThicknessProperty, chartrectlinethickness);
                Canvas.SetLeft(rect, ChartXOffset);
                Canvas.SetTop(rect, ChartYOffset);
                addElement(rect);
            }
            if (ShowXAxiesHeader)
            {
                // Sits 1.5 font sizes under the dB labels and is centred at maxdB / 2, which is 60
                // or 65 dB.
                TextBlock header = AudiogramChartControl.CreateLabel("dB", 0, getYposInChart(0) + 2 + 1.5 * fontsize, fontsize);
                Canvas.SetLeft(header, getXposInChart(maxdB / 2) - header.DesiredSize.Width / 2);
                addElement(header);
            }
            if (ShowYAxiesHeader)
            {
                addElement(AudiogramChartControl.CreateLabel("%", 0, 0, fontsize));
            }
        }
        /// <summary>
        /// Null when there is no data or parsing failed; Refresh then shows a message instead of
        /// drawing.
        /// </summary>
        AudiogramCurves Audiogram;

        /// <summary>
        /// Reads the session of AudiogramAction into Audiogram; an error is kept in
        /// convertException.
        /// </summary>
        private void ParseAudiogramData()
        {
            // The out parameter replaces any earlier error, so a good parse clears the message
            // from a failed one.
            Audiogram = AudiogramCurves.Parse(_AudiogramData, out convertException);
        }

        /// <summary>
        /// Draws every speech curve of the ears ShowEar shows (Binural shows all) and joins the
        /// points of one ear and test type with the locale's line.
        /// </summary>
        private void DrawMeassurements()
        {
            // One point list per ear and test type, keyed and sorted by dB, so each curve is
            // joined in rising dB order; a repeated dB level in the same list overwrites the
            // earlier point.
            Dictionary<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>> curves = new Dictionary<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>>();
            foreach (AudiogramSpeechMeassurements am in Audiogram.speechmeassurements)
            {
                if (ShowEar != Ear.Binural && am.ear != ShowEar)
                    continue;
                // Markers are added before any curve, so the curves, added to the panel later, are
                // drawn over them.
                DrawMeassurements(am);
                foreach (KeyValuePair<int, KeyValuePair<int, TestType>> p in am.Meassurements)
                {
                    // In each measurement the key is the dB level, Value.Key is the score and
                    // Value.Value is the test type.
                    KeyValuePair<Ear, TestType> key = new KeyValuePair<Ear, TestType>(am.ear, p.Value.Value);
                    if (!curves.ContainsKey(key))
                        curves[key] = new SortedDictionary<int, Point>();
                    curves[key][p.Key] = new Point(getXposInChart(p.Key), getYposInChart(ScoreOrBaseline(p.Value.Key)));
                }
            }
            foreach (KeyValuePair<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>> curve in curves)
            {
                CurveType? forced;
                CurveType ct = LocaleMapper.Instance.LookupDrawCurveForLocale(curve.Key.Value, RegionCode, out forced);
                // The curve thickness is twice GridLineThickness, read once at draw time and not
                // bound. CreateCurve can return null, and then nothing is added.
                Polyline line = AudiogramChartControl.CreateCurve(ct, curve.Value.Values, GetBrush4Ear(curve.Key.Key), GridLineThickness * 2);
                if (line != null)
                    addElement(line);
            }
        }

        /// <summary>
        /// A point with no score is drawn on the baseline (0 %).
        /// </summary>
        private static int ScoreOrBaseline(int score)
        {
            return score == Int32.MinValue ? 0 : score;
        }

        /// <summary>
        /// Places one marker for each measurement of am at its dB level and score, using that
        /// measurement's own test type.
        /// </summary>
        private void DrawMeassurements(AudiogramSpeechMeassurements am)
        {
            foreach (KeyValuePair<int, KeyValuePair<int, TestType>> p in am.Meassurements)
            {
                DrawMarker(getXposInChart(p.Key), getYposInChart(ScoreOrBaseline(p.Value.Key)), am, p.Value.Value);
            }
        }

        private Brush GetBrush4Ear(Ear ear)
        {
            return AudiogramChartControl.GetBrush4Ear(ear);
        }

        private void DrawMarker(double centerx, double centery, AudiogramSpeechMeassurements am)
        {
            foreach (KeyValuePair<int, TestType> p in am.Meassurements.Values)
            {
                DrawMarker(centerx, centery, am, p.Value);
            }
        }

        private void DrawMarker(double centerx, double centery, AudiogramSpeechMeassurements am, TestType tt)
        {
            // A symbol is as large as the font, or half a 10 dB column when AutoScaleSymbols.
            double size = BaseScaleSymbols * (AutoScaleSymbols ? (getXposInChart(10) - getXposInChart(0)) / 2 : vLegendFontSize);
            // The symbol depends on both the test type and RegionCode, so the same data can draw
            // differently per region.
            CurveMarkers marker = LocaleMapper.Instance.LookupActualMarkerForLocale(tt, RegionCode);
            addElement(AudiogramChartControl.CreateMarker(marker, centerx, centery, size, GetBrush4Ear(am.ear)));
        }
    }
}
