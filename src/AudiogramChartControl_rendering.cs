/*
 * Draws an audiogram as WPF shapes on the panel that the control's XAML sets as its Content, and
 * rebuilds every child on each Refresh, which runs on every resize and every render. Refresh
 * parses AudiogramAction into an AudiogramCurves. CalculateSeries then lays out the frequency
 * columns and dB rows in series, xpoints and ypoints, DrawGridLines draws the grid and its labels
 * from them, and DrawMeassurements places the markers and joins them into curves. These steps
 * share the layout maps, xColumnSpacing, Audiogram and convertException, so each must run after
 * the one before it. Any exception while parsing or drawing replaces the chart with a text
 * message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using audtestInformationCNTLibrary;
using AudiometryGraphTestName = audtestInformationCNTLibrary.AudiometryGraphTestName;
using System.Windows.Shapes;
using log4net;
using System.Windows.Data;
using System.Globalization;
using System.Linq;

namespace AudiogramChartControl
{
    /// <summary>
    /// Interaction logic for AudiogramChartControl.xaml
    /// </summary>
    public partial class AudiogramChartControl : UserControl
    {
        // Localization: the LCIDs that the legend has texts for.
        public static List<Int32> SupportedLCIDs = new List<int>() { 1043, 1033, 3082, 1030, 1031, 1035, 1040, 1044, 2070, 1049, 1053, 1058, 1027, 1032, 1055, 1045, 1038, 1025, 1063, 1062, 1041, 2052, 1028, 2067 };
        /// <summary>
        /// Left and right margin in unscaled units. Drawing reads it only through _xOffset, and
        /// autosizing subtracts it twice, once for each side.
        /// </summary>
        private int vxOffset;
        /// <summary>
        /// Top and bottom margin in unscaled units, read through _yOffset. The first dB row sits at
        /// this offset, and autosizing subtracts it twice.
        /// </summary>
        private int vyOffset;
        /// <summary>
        /// Column distance before scaling. It is used for layout only when AutoSizeOnWidthHeight is
        /// false, but it is always the base that AutoScaleSymbols and GetNeededWidth measure
        /// against.
        /// </summary>
        private int vxGridSpacing;
        /// <summary>
        /// Row distance before scaling. It is used when AutoSizeOnWidthHeight is false and by
        /// GetNeededHeight.
        /// </summary>
        private int vyGridSpacing;
        /// <summary>
        /// How far each horizontal row line reaches left of the first column. The dB labels end 2
        /// pixels left of that point.
        /// </summary>
        private int vxGridSnippet;

        /// <summary>
        /// How far each vertical column line reaches above the top row. The frequency labels sit
        /// directly above that end.
        /// </summary>
        private int vyGridSnippet;

        /// <summary>
        /// Unscaled size for the axis labels and the chart message. A scaled result of 0 or less
        /// leaves TextBlock's default font size, because CreateLabel only sets sizes above 0.
        /// </summary>
        private int vLegendFontSize;

        /// <summary>
        /// dB value of the topmost row. It is not scaled, because it is a value on the axis and not
        /// a pixel size.
        /// </summary>
        private int vyAxisTop;
        /// <summary>
        /// dB value the rows run down to. CalculateSeries may extend it to 130 for one layout
        /// without changing this field.
        /// </summary>
        private int vyAxisBottom;
        /// <summary>
        /// Passed as the lcid to LocaleMapper's lookups, which pick the markers and curve styles.
        /// Codes the mapper does not know fall back to its default symbol set.
        /// </summary>
        private int _RegionCode;
        private int _LanguageCode;
        /// <summary>
        /// Multiplies every pixel measure: offsets, spacings, snippets, font size and marker size.
        /// While it still holds its default of 0, all of these come out as 0.
        /// </summary>
        private double _ScaleFactor;
        /// <summary>
        /// Unscaled marker size. DrawMarker multiplies _MarkerSize by BaseScaleSymbols and, when
        /// AutoScaleSymbols is set, by the ratio of fitted to configured column spacing.
        /// </summary>
        public int MarkerSize;
        /// <summary>
        /// When true, CalculateSeries adds the 750, 1500, 3000 and 6000 Hz columns between the
        /// octaves.
        /// </summary>
        private bool _DrawOddyFrequencies;
        /// <summary>
        /// When true, the 10000, 12500 and 16000 Hz columns are added even when no measurement lies
        /// above 8 kHz.
        /// </summary>
        private bool _UseHighFrequencies;
        /// <summary>
        /// Maps a frequency in Hz to its column x and is rebuilt by each CalculateSeries.
        /// Measurement points at a frequency that is not a key here are not drawn.
        /// </summary>
        private readonly Dictionary<int, double> xpoints;
        /// <summary>
        /// Maps a dB row to its y and is rebuilt by each CalculateSeries. Measured levels are
        /// snapped onto these keys by FindClosestdB.
        /// </summary>
        private readonly Dictionary<int, double> ypoints;
        private readonly bool bInitialized;
        /// <summary>
        /// Together with gridlinethickness, binds one of the control's grid properties to itself in
        /// two-way mode; the constructor sets up both.
        /// </summary>
        private readonly System.Windows.Data.Binding gridlinebrush;
        private readonly System.Windows.Data.Binding gridlinethickness;
        private readonly System.Windows.Data.Binding audiogramdata;
        private readonly System.Windows.Data.Binding autosizeonwidthheight;


        /// <summary>
        /// Selects which ear DrawMeassurements shows. Binural, the default, draws the curves of
        /// every ear; any other value draws only the measurements tagged with that ear.
        /// </summary>
        public Ear ShowEar
        {
            get
            {
                return (Ear)GetValue(ShowEarProperty);
            }
            set
            {
                SetValue(ShowEarProperty, value);
            }
        }
        /// <summary>
        /// Stroke of every grid line. Curves and markers use the ear colours from Ear2Brush
        /// instead.
        /// </summary>
        public System.Windows.Media.Brush GridLineBrush
        {
            get
            {
                return (Brush)GetValue(GridLineBrushProperty);
            }
            set
            {
                SetValue(GridLineBrushProperty, value);
            }
        }
        /// <summary>
        /// Stroke width of the grid lines. Curves are drawn at twice this width.
        /// </summary>
        public double GridLineThickness
        {
            get
            {
                return (double)GetValue(GridLineThicknessProperty);
            }
            set
            {
                SetValue(GridLineThicknessProperty, value);
            }
        }
        /// <summary>
        /// When true, the default, CalculateSeries stretches the columns and rows to fill UseWidth
        /// and UseHeight minus the margins, instead of using xGridSpacing and yGridSpacing.
        /// </summary>
        public bool AutoSizeOnWidthHeight
        {
            get
            {
                return (bool)GetValue(AutoSizeOnWidthHeightProperty);
            }
            set
            {
                SetValue(AutoSizeOnWidthHeightProperty, value);
            }
        }
        /// <summary>
        /// When true, the default, the columns above 8 kHz are added only if the parsed audiogram
        /// has a tone point above 8000 Hz.
        /// </summary>
        public bool UseHighFreqIfPresent
        {
            get
            {
                return (bool)GetValue(UseHighFreqIfPresentProperty);
            }
            set
            {
                SetValue(UseHighFreqIfPresentProperty, value);
            }
        }
        /// <summary>
        /// When true, the default, the last row moves down to at least 130 dB if the parsed
        /// audiogram has a tone point above 120 dB.
        /// </summary>
        public bool Use130DbIfPresent
        {
            get
            {
                return (bool)GetValue(Use130DbIfPresentProperty);
            }
            set
            {
                SetValue(Use130DbIfPresentProperty, value);
            }
        }
        /// <summary>
        /// Distance in dB between rows, 5 by default. CalculateSeries treats 0 or a negative step
        /// as 1.
        /// </summary>
        public int dBStep
        {
            get
            {
                return (int)GetValue(dBStepProperty);
            }
            set
            {
                SetValue(dBStepProperty, value);
            }
        }
        /// <summary>
        /// When true, markers grow and shrink with the fitted column spacing relative to
        /// xGridSpacing. It is false by default.
        /// </summary>
        public bool AutoScaleSymbols
        {
            get
            {
                return (bool)GetValue(AutoScaleSymbolsProperty);
            }
            set
            {
                SetValue(AutoScaleSymbolsProperty, value);
            }
        }
        /// <summary>
        /// Factor applied to every marker size, 1.0 by default.
        /// </summary>
        public double BaseScaleSymbols
        {
            get
            {
                return (double)GetValue(BaseScaleSymbolsProperty);
            }
            set
            {
                SetValue(BaseScaleSymbolsProperty, value);
            }
        }
        /// <summary>
        /// The session to draw. Only an IAudiogramData yields curves; any other value, or null,
        /// leaves the chart showing "No audiogram data".
        /// </summary>
        public object AudiogramAction
        {
            get { return GetValue(AudiogramActionProperty); }
            set { SetValue(AudiogramActionProperty, value); }
        }
        /// <summary>
        /// Invalidating makes WPF call OnRender, which runs Refresh and so parses the new value.
        /// </summary>
        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

            ((AudiogramChartControl)obj).InvalidateVisual();
        }

        private void UpdateMinSizes()
        {
        }

        /// <summary>
        /// The code handed to LocaleMapper as its lcid. Setting it does not redraw, so a change
        /// shows at the next Refresh.
        /// </summary>
        public int RegionCode
        {
            get { return _RegionCode; }
            set
            {
                _RegionCode = value;
            }
        }

        public int LanguageCode
        {
            get { return _LanguageCode; }
            set
            {
                _LanguageCode = value;
            }
        }


        /// <summary>
        /// wordt gebruikt door buitenwereld om offsets te bepalen die gebruikt worden
        /// </summary>
        public int xOffset
        {
            get
            {
                return vxOffset;
            }
            // Setting a layout value does not redraw. The new value takes effect at the next
            // Refresh, for example the next resize or render.
            set
            {
                vxOffset = value;
            }
        }
        /// <summary>
        /// wordt gebruikt door buitenwereld om offsets te bepalen die gebruikt worden
        /// </summary>
        public int yOffset
        {
            get
            {
                return vyOffset;
            }
            set
            {
                vyOffset = value;
            }
        }
        /// <summary>
        /// Also the base for GetNeededWidth and for the AutoScaleSymbols ratio, even when
        /// autosizing replaces it for layout.
        /// </summary>
        public int xGridSpacing
        {
            get
            {
                return vxGridSpacing;
            }
            set
            {
                vxGridSpacing = value;
            }
        }
        public int yGridSpacing
        {
            get
            {
                return vyGridSpacing;
            }
            set
            {
                vyGridSpacing = value;
            }
        }
        public int xGridSnippet
        {
            get
            {
                return vxGridSnippet;
            }
            set
            {
                vxGridSnippet = value;
            }
        }
        public int yGridSnippet
        {
            get
            {
                return vyGridSnippet;
            }
            set
            {
                vyGridSnippet = value;
            }
        }
        public int LegendFontSize
        {
            /// <summary>
            /// Font size van legend
            /// </summary>
            get
            {
                return vLegendFontSize;
            }
            set
            {
                vLegendFontSize = value;
            }
        }
        /// <summary>
        /// Rows start at this dB value and run down the chart in dBStep steps to the bottom value.
        /// If it is greater than the bottom, no rows are made, and Refresh shows the error that
        /// results while drawing.
        /// </summary>
        public int yAxisTop
        {
            /// <summary>
            /// bovenste as waarde van de verschillende assen uitgedrukt in db
            /// </summary>
            get
            {
                return vyAxisTop;
            }
            set
            {
                vyAxisTop = value;
            }
        }
        public int yAxisBottom
        {
            /// <summary>
            /// onderste as waarde van alle grafische elementen uitgedrukt IN decibells
            /// </summary>
            get
            {
                return vyAxisBottom;
            }
            set
            {
                vyAxisBottom = value;
            }
        }

        /// <summary>
        /// The factor read by every underscore-prefixed pixel property below. A change takes effect
        /// at the next Refresh.
        /// </summary>
        public double ScaleFactor
        {
            /// <summary>
            /// schaal factor is de factor waarmee maten vewrmenigvuldifgt worden
            /// </summary>
            get { return _ScaleFactor; }
            set { _ScaleFactor = value; }
        }
        public bool DrawOddyFrequencies
        {
            get { return _DrawOddyFrequencies; }
            set { _DrawOddyFrequencies = value; }
        }
        public bool UseHighFrequencies
        {
            get { return _UseHighFrequencies; }
            set { _UseHighFrequencies = value; }
        }


        /// <summary>
        /// Scaled pixel values, recomputed on each read. For example, vxOffset 30 with ScaleFactor
        /// 1.5 gives 45.
        /// </summary>
        internal double _xOffset { get { return vxOffset * _ScaleFactor; } }
        internal double _yOffset { get { return vyOffset * _ScaleFactor; } }

        internal double _xGridSpacing { get { return vxGridSpacing * _ScaleFactor; } }
        internal double _yGridSpacing { get { return vyGridSpacing * _ScaleFactor; } }
        internal double _xGridSnippet { get { return vxGridSnippet * _ScaleFactor; } }
        internal double _yGridSnippet { get { return vyGridSnippet * _ScaleFactor; } }

        internal double _LegendFontSize { get { return vLegendFontSize * _ScaleFactor; } }

        internal double _MarkerSize { get { return MarkerSize * _ScaleFactor; } }

        /// <summary>
        /// The dB bounds are returned unscaled because they are axis values; only their spacing on
        /// screen is scaled.
        /// </summary>
        internal int _yAxisTop { get { return vyAxisTop; } }
        internal int _yAxisBottom { get { return vyAxisBottom; } }

        /// <summary>
        /// Elements are added only when the Content is a Panel and are otherwise dropped. The
        /// Canvas.Left and Canvas.Top that CreateLabel sets only position a label when that panel
        /// is a Canvas.
        /// </summary>
        private void addElement(UIElement elm)
        {
            if (this.Content is Panel panel)
            {
                panel.Children.Add(elm);
            }
        }

        /// <summary>
        /// Removes every child, whether drawn chart or message, so each Refresh starts from an
        /// empty panel.
        /// </summary>
        private void clearElements()
        {
            if (this.Content is Panel panel)
            {
                panel.Children.Clear();
            }
        }

        /// <summary>
        /// Maps a frequency to its column x and axis label, and is filled together with xpoints.
        /// DrawGridLines draws one column line and one label per entry.
        /// </summary>
        private readonly Dictionary<int, KeyValuePair<double, string>> series = new Dictionary<int, KeyValuePair<double, string>>();


        /// <summary>
        /// Set by ParseAudiogramData, which resets it to null on each parse, or by a failure while
        /// drawing. When it is set, Refresh shows its Message instead of a chart.
        /// </summary>
        private Exception convertException;
        /// <summary>
        /// Creates the layout maps and sets the grid defaults before InitializeComponent loads the
        /// XAML whose Content panel receives all drawing. SizeChanged is hooked last, so each
        /// resize runs Refresh.
        /// </summary>
        public AudiogramChartControl()
        {
            xpoints = new Dictionary<int, double>();
            ypoints = new Dictionary<int, double>();
            GridLineBrush = Brushes.LightGray;
            GridLineThickness = 1.0;
            AutoSizeOnWidthHeight = true;

            gridlinebrush = new Binding("GridLineBrush")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(AudiogramChartControl.GridLineBrushProperty, gridlinebrush);

            gridlinethickness = new Binding
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath("GridLineThickness")
            };
            this.SetBinding(AudiogramChartControl.GridLineThicknessProperty, gridlinethickness);
            // Loads the XAML, which supplies the Content panel that addElement and clearElements
            // work on.
            InitializeComponent();
            this.SizeChanged += AudiogramChartControl_SizeChanged;
        }




        /// <summary>
        /// Redraws on each size change so that the fitted spacing follows the new size.
        /// </summary>
        private void AudiogramChartControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// The column spacing in use, configured or fitted to the control's width.
        /// </summary>
        private double xColumnSpacing;

        /// <summary>
        /// Fills series and xpoints with the frequency columns and ypoints with the dB rows, at
        /// the scaled offsets and spacings, or fitted to UseWidth and UseHeight when
        /// AutoSizeOnWidthHeight.
        /// </summary>
        private void CalculateSeries()
        {
            // The seven octave columns from 125 Hz to 8 kHz are always present.
            List<int> frequencies = new List<int> { 125, 250, 500, 1000, 2000, 4000, 8000 };
            if (_DrawOddyFrequencies)
            {
                frequencies.AddRange(new int[] { 750, 1500, 3000, 6000 });
            }
            // UseHighFrequencies alone is enough. Otherwise the high columns need both
            // UseHighFreqIfPresent and a parsed point above 8000 Hz.
            if (_UseHighFrequencies || (UseHighFreqIfPresent && Audiogram != null && Audiogram.bHasMeassuremtsAbove8K))
            {
                frequencies.AddRange(new int[] { 10000, 12500, 16000 });
            }
            // Sorting puts added columns in place. With DrawOddyFrequencies, 750 falls between 500
            // and 1000, so the column index follows the frequency.
            frequencies.Sort();

            int bottom = _yAxisBottom;
            // Math.Max only extends the axis; a configured bottom already beyond 130 dB is kept.
            if (Use130DbIfPresent && Audiogram != null && Audiogram.bHasMeassuremtsBelow120Db)
            {
                bottom = Math.Max(bottom, 130);
            }
            // A step of at least 1 keeps the loop advancing. With top -10, bottom 120 and step 5,
            // it makes 27 rows, -10 through 120.
            int step = Math.Max(1, dBStep);
            List<int> levels = new List<int>();
            for (int db = _yAxisTop; db <= bottom; db += step)
            {
                levels.Add(db);
            }

            xColumnSpacing = _xGridSpacing;
            double ySpacing = _yGridSpacing;
            if (AutoSizeOnWidthHeight)
            {
                // Fits the columns between the margins. Width 700, scaled offset 50 and 7 columns
                // give (700 - 100) / 6 = 100 pixels. Math.Max keeps a single column from dividing
                // by 0.
                xColumnSpacing = (UseWidth - 2 * _xOffset) / Math.Max(1, frequencies.Count - 1);
                // Same fit for the rows. Height 580, offset 20 and 27 rows give (580 - 40) / 26,
                // about 20.8 pixels.
                ySpacing = (UseHeight - 2 * _yOffset) / Math.Max(1, levels.Count - 1);
            }

            // All three maps are rebuilt so that columns or rows dropped by changed options or
            // data do not linger.
            series.Clear();
            xpoints.Clear();
            ypoints.Clear();
            for (int i = 0; i < frequencies.Count; i++)
            {
                int f = frequencies[i];
                double x = _xOffset + i * xColumnSpacing;
                xpoints[f] = x;
                // Labels from 1000 Hz up are in kHz with at most one decimal, in invariant
                // culture: 2000 gives "2k" and 12500 gives "12.5k". Lower frequencies stay in Hz,
                // such as "750".
                series[f] = new KeyValuePair<double, string>(x, f >= 1000 ? (f / 1000.0).ToString("0.#", CultureInfo.InvariantCulture) + "k" : f.ToString(CultureInfo.InvariantCulture));
            }
            for (int j = 0; j < levels.Count; j++)
            {
                // The row index, not the dB value, sets y, so the top dB value sits at the top
                // margin and each step moves one spacing down.
                ypoints[levels[j]] = _yOffset + j * ySpacing;
            }
        }

        /// <summary>
        /// The width the offsets, the column spacing and the frequency series need.
        /// </summary>
        public double GetNeededWidth()
        {
            // Uses the configured spacing, not the fitted one, and counts series from the last
            // CalculateSeries. For example, 7 columns, offset 50 and spacing 80 need 100 + 480 =
            // 580. Before any layout, only the two margins count.
            return 2 * _xOffset + Math.Max(0, series.Count - 1) * _xGridSpacing;
        }

        /// <summary>
        /// The height the offsets, the row spacing and the dB rows need.
        /// </summary>
        public double GetNeededHeight()
        {
            // Same calculation on the vertical axis, counting the rows in ypoints.
            return 2 * _yOffset + Math.Max(0, ypoints.Count - 1) * _yGridSpacing;
        }

        /// <summary>
        /// An explicit nonzero Width wins, otherwise the laid-out ActualWidth, as in the legend.
        /// </summary>
        double UseWidth
        {
            get
            {
                // An unset Width is NaN, and a Width of 0 is also ignored; in both cases
                // ActualWidth is used.
                return (!double.IsNaN(this.Width) && this.Width != 0) ? this.Width : this.ActualWidth;
            }
        }
        double UseHeight
        {
            get
            {
                return (!double.IsNaN(this.Height) && this.Height != 0) ? this.Height : this.ActualHeight;
            }
        }
        /// <summary>
        /// Every render runs Refresh, which rebuilds all children from the current AudiogramAction.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            this.Refresh();
        }

        /// <summary>
        /// Clears the canvas and draws the chart of AudiogramAction again. No data, or an error
        /// while parsing or drawing, is shown as a message.
        /// </summary>
        public void Refresh()
        {
            clearElements();
            // Parsing comes first because CalculateSeries reads the parsed flags for points above
            // 8 kHz and levels above 120 dB.
            ParseAudiogramData();
            if (convertException == null && Audiogram != null)
            {
                try
                {
                    // Layout must come before drawing, because DrawGridLines and DrawMeassurements
                    // read the maps it fills.
                    CalculateSeries();
                    DrawGridLines();
                    DrawMeassurements();
                    return;
                }
                catch (Exception e)
                {
                    // The exception is kept and the partial drawing is removed, so only the
                    // message below is shown.
                    convertException = e;
                    clearElements();
                }
            }
            // Reached after a parse or drawing error, or when there are no curves because
            // AudiogramAction is not an IAudiogramData.
            DisplayChartMessage(convertException != null ? convertException.Message : "No audiogram data");
        }


        void DisplayChartMessage(string msg)
        {
            // The message sits at the scaled top-left margins, in the label font size.
            addElement(CreateLabel(msg, _xOffset, _yOffset, _LegendFontSize));
        }

        /// <summary>
        /// A text at (left, top), in fontsize where that is set.
        /// </summary>
        internal static TextBlock CreateLabel(string text, double left, double top, double fontsize)
        {
            TextBlock tb = new TextBlock { Text = text };
            if (fontsize > 0)
            {
                tb.FontSize = fontsize;
            }
            // Measuring with unlimited space sets DesiredSize to the text's natural size.
            // DrawGridLines uses that size to centre and align the labels before layout.
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Canvas.SetLeft(tb, left);
            Canvas.SetTop(tb, top);
            return tb;
        }

        void DrawGridLines()
        {
            // Min and Max throw on an empty map, which happens when no dB rows fit between top and
            // bottom. Refresh catches that exception and shows its message.
            double left = xpoints.Values.Min();
            double right = xpoints.Values.Max();
            double top = ypoints.Values.Min();
            double bottom = ypoints.Values.Max();
            foreach (KeyValuePair<int, KeyValuePair<double, string>> column in series)
            {
                double x = column.Value.Key;
                // Each column line starts _yGridSnippet above the top row and ends at the bottom
                // row.
                addElement(new Line { X1 = x, Y1 = top - _yGridSnippet, X2 = x, Y2 = bottom, Stroke = GridLineBrush, StrokeThickness = GridLineThickness });
                TextBlock label = CreateLabel(column.Value.Value, x, 0, _LegendFontSize);
                // Centres the label on its column: a label 20 pixels wide at x 100 starts at 90.
                Canvas.SetLeft(label, x - label.DesiredSize.Width / 2);
                // The bottom of the label touches the top end of the column line.
                Canvas.SetTop(label, top - _yGridSnippet - label.DesiredSize.Height);
                addElement(label);
            }
            foreach (KeyValuePair<int, double> row in ypoints)
            {
                // Each row line starts _xGridSnippet left of the first column and ends at the last
                // column.
                addElement(new Line { X1 = left - _xGridSnippet, Y1 = row.Value, X2 = right, Y2 = row.Value, Stroke = GridLineBrush, StrokeThickness = GridLineThickness });
                TextBlock label = CreateLabel(row.Key.ToString(CultureInfo.InvariantCulture), 0, row.Value, _LegendFontSize);
                // Right-aligns the dB label 2 pixels left of where the row line starts.
                Canvas.SetLeft(label, left - _xGridSnippet - label.DesiredSize.Width - 2);
                // Centres the label vertically on its row.
                Canvas.SetTop(label, row.Value - label.DesiredSize.Height / 2);
                addElement(label);
            }
        }


        /// <summary>
        /// Null when there is no IAudiogramData or parsing failed. Refresh only draws when it is
        /// set.
        /// </summary>
        private AudiogramCurves Audiogram;

        /// <summary>
        /// Reads the session of AudiogramAction into Audiogram; an error is kept in
        /// convertException.
        /// </summary>
        void ParseAudiogramData()
        {
            _AudiogramData = AudiogramAction;
            // Parse resets convertException to null before parsing, so an error from an earlier
            // Refresh does not carry over.
            Audiogram = AudiogramCurves.Parse(_AudiogramData, out convertException);
        }



        /// <summary>
        /// Draws every parsed curve of the ears ShowEar shows (Binural shows all), then joins the
        /// points of one ear and test type in frequency order with the locale's line.
        /// </summary>
        void DrawMeassurements()
        {
            // Groups points by ear and test type. The inner SortedDictionary orders them by
            // frequency so each polyline runs left to right, and a later point at the same
            // frequency replaces the earlier one.
            Dictionary<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>> curves = new Dictionary<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>>();
            foreach (AudiogramMeassurements am in Audiogram.meassurements)
            {
                if (ShowEar != Ear.Binural && am.ear != ShowEar)
                    continue;
                // Markers are added before any curve, so the polylines, added later, are drawn
                // above them.
                this.DrawMeassurements(am);
                foreach (KeyValuePair<int, KeyValuePair<int, TestType>> p in am.Meassurements)
                {
                    // A point at a frequency without a column gets neither a marker nor a curve
                    // point.
                    if (!xpoints.ContainsKey(p.Key))
                        continue;
                    KeyValuePair<Ear, TestType> key = new KeyValuePair<Ear, TestType>(am.ear, p.Value.Value);
                    if (!curves.ContainsKey(key))
                        curves[key] = new SortedDictionary<int, Point>();
                    // The level is snapped to the nearest row: with 5 dB rows, a level of 12 plots
                    // on the 10 dB row.
                    curves[key][p.Key] = new Point(xpoints[p.Key], ypoints[FindClosestdB(p.Value.Key)]);
                }
            }
            foreach (KeyValuePair<KeyValuePair<Ear, TestType>, SortedDictionary<int, Point>> curve in curves)
            {
                CurveType? forced;
                CurveType ct = LocaleMapper.Instance.LookupDrawCurveForLocale(curve.Key.Value, RegionCode, out forced);
                // The right ear takes the style the table forces when ForcedRightCurveLineSame is
                // set, and a solid line otherwise. For example, THR_Contra stays Interrupted,
                // while THR_SFP, drawn Free for other ears, becomes Line on the right.
                if (curve.Key.Key == Ear.Right)
                {
                    ct = forced ?? CurveType.Line;
                }
                // Curves are drawn in the ear's colour at twice the grid thickness.
                Polyline line = CreateCurve(ct, curve.Value.Values, GetBrush4Ear(curve.Key.Key), GridLineThickness * 2);
                // Specs curves come back as null and are left as markers only.
                if (line != null)
                {
                    addElement(line);
                }
            }
        }

        /// <summary>
        /// The line through points for a curve type: Line solid, Interrupted dashed, Free dotted;
        /// null for Specs (markers only).
        /// </summary>
        internal static Polyline CreateCurve(CurveType ct, IEnumerable<Point> points, Brush brush, double thickness)
        {
            if (ct == CurveType.Specs)
                return null;
            Polyline line = new Polyline { Points = new PointCollection(points), Stroke = brush, StrokeThickness = thickness };
            // StrokeDashArray counts in multiples of the stroke thickness. 4, 2 gives dashes four
            // widths long with gaps of two; 1, 2 gives short dots.
            if (ct == CurveType.Interrupted)
                line.StrokeDashArray = new DoubleCollection { 4, 2 };
            else if (ct == CurveType.Free)
                line.StrokeDashArray = new DoubleCollection { 1, 2 };
            return line;
        }

        /// <summary>
        /// The dB row nearest to db.
        /// </summary>
        int FindClosestdB(int db)
        {
            // Ties keep the row met first, because only a strictly smaller distance replaces it.
            // With no rows, the level is returned unchanged.
            int closest = db;
            double distance = double.MaxValue;
            foreach (int row in ypoints.Keys)
            {
                if (Math.Abs(row - db) < distance)
                {
                    distance = Math.Abs(row - db);
                    closest = row;
                }
            }
            return closest;
        }

        /// <summary>
        /// Places one marker for each point whose frequency has a column, at its snapped row.
        /// </summary>
        void DrawMeassurements(AudiogramMeassurements am)
        {
            foreach (KeyValuePair<int, KeyValuePair<int, TestType>> p in am.Meassurements)
            {
                if (xpoints.ContainsKey(p.Key))
                {
                    DrawMarker(xpoints[p.Key], ypoints[FindClosestdB(p.Value.Key)], am, p.Value.Value);
                }
            }
        }

        /// <summary>
        /// Every control draws an ear in Ear2Brush's colour.
        /// </summary>
        internal static Brush GetBrush4Ear(Ear ear)
        {
            // A new converter is made on each call, and the ear is passed as the value it
            // converts.
            return (Brush)new Ear2Brush().Convert(ear, typeof(Brush), null, CultureInfo.InvariantCulture);
        }

        void DrawMarker(double centerx, double centery, AudiogramMeassurements am, TestType tt)
        {
            // A NoResp marker set while parsing overrides the locale's marker. Other points take
            // the marker that the symbol set gives their test type.
            CurveMarkers marker = am.MarkerType == CurveMarkers.NoResp ? CurveMarkers.NoResp : LocaleMapper.Instance.LookupActualMarkerForLocale(tt, RegionCode);
            // Example: _MarkerSize 10 and BaseScaleSymbols 1.5 give 15. With AutoScaleSymbols, a
            // fitted spacing of 100 against a configured 50 doubles that to 30.
            double size = _MarkerSize * BaseScaleSymbols;
            // Checking _xGridSpacing keeps an unset spacing from dividing by 0.
            if (AutoScaleSymbols && _xGridSpacing > 0)
            {
                size *= xColumnSpacing / _xGridSpacing;
            }
            addElement(CreateMarker(marker, centerx, centery, size, GetBrush4Ear(am.ear)));
        }

        /// <summary>
        /// The shape of a symbol of the given size centred on (centerx, centery). The chart, the
        /// legend and the speech chart all draw their symbols with it.
        /// </summary>
        internal static Shape CreateMarker(CurveMarkers marker, double centerx, double centery, double size, Brush brush)
        {
            // r is half the size. The eight compass points lie on the edges and corners of the
            // size-by-size square around the centre.
            double r = size / 2;
            Point c = new Point(centerx, centery);
            Point n = new Point(centerx, centery - r), s = new Point(centerx, centery + r);
            Point w = new Point(centerx - r, centery), e = new Point(centerx + r, centery);
            Point nw = new Point(centerx - r, centery - r), ne = new Point(centerx + r, centery - r);
            Point sw = new Point(centerx - r, centery + r), se = new Point(centerx + r, centery + r);
            Geometry geometry;
            bool filled = false;
            switch (marker)
            {
                // Circle outlines; the Free variant differs only by the dotted stroke added below.
                case CurveMarkers.Circum:
                case CurveMarkers.CircumFree:
                    geometry = new EllipseGeometry(c, r, r);
                    break;
                // Filled shapes use the ear brush for both stroke and fill.
                case CurveMarkers.CircumS:
                    geometry = new EllipseGeometry(c, r, r);
                    filled = true;
                    break;
                case CurveMarkers.RectS:
                    geometry = new RectangleGeometry(new Rect(nw, se));
                    filled = true;
                    break;
                // An upward-pointing triangle, the only closed figure built through Figures.
                case CurveMarkers.Triangel:
                    geometry = Figures(true, new[] { n, se, sw });
                    break;
                // An open angle shaped like "<", from the top right corner to the left centre and
                // on to the bottom right corner.
                case CurveMarkers.Archis:
                case CurveMarkers.ArchisFree:
                    geometry = Figures(false, new[] { ne, w, se });
                    break;
                // The mirrored angle, shaped like ">", pointing right.
                case CurveMarkers.Brestw:
                case CurveMarkers.BrestwFree:
                    geometry = Figures(false, new[] { nw, e, sw });
                    break;
                // Two diagonals that cross at the centre.
                case CurveMarkers.CrossDS:
                    geometry = Figures(false, new[] { nw, se }, new[] { ne, sw });
                    break;
                case CurveMarkers.NoResp:
                    // A diagonal down to the lower right corner, with a short arrow head there
                    // drawn from the bottom centre through that corner to the right centre.
                    geometry = Figures(false, new[] { nw, se }, new[] { new Point(centerx, centery + r), se, new Point(centerx + r, centery) });
                    break;
                // Sign1 is an open bracket along the left and top edges; Sign2 runs along the top
                // and right edges.
                case CurveMarkers.Sign1:
                    geometry = Figures(false, new[] { sw, nw, ne });
                    break;
                case CurveMarkers.Sign2:
                    geometry = Figures(false, new[] { nw, ne, se });
                    break;
                // Any other marker, DefaultMarker included, is drawn as a plus sign.
                default:
                    geometry = Figures(false, new[] { n, s }, new[] { w, e });
                    break;
            }
            // The stroke width is an eighth of the size, but at least 1: size 24 gives 3, and size
            // 6 gives 1.
            Path path = new Path { Data = geometry, Stroke = brush, StrokeThickness = Math.Max(1, size / 8), Fill = filled ? brush : null };
            if (marker == CurveMarkers.CircumFree || marker == CurveMarkers.ArchisFree || marker == CurveMarkers.BrestwFree)
            {
                path.StrokeDashArray = new DoubleCollection { 1, 1 };
            }
            return path;
        }

        /// <summary>
        /// A geometry of one open or closed figure through each list of points.
        /// </summary>
        private static Geometry Figures(bool closed, params Point[][] figures)
        {
            // Each array becomes one figure that starts at its first point and draws straight
            // lines to the rest, so every array needs at least one point. Several arrays give
            // separate strokes, as in the cross.
            PathGeometry geometry = new PathGeometry();
            foreach (Point[] points in figures)
            {
                PathFigure figure = new PathFigure { StartPoint = points[0], IsClosed = closed };
                figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
                geometry.Figures.Add(figure);
            }
            return geometry;
        }

        #region RegisterDependancyProperties
        public static DependencyProperty ShowEarProperty;
        public static DependencyProperty GridLineBrushProperty;
        public static DependencyProperty GridLineThicknessProperty;
        public static DependencyProperty AutoSizeOnWidthHeightProperty;
        public static DependencyProperty UseHighFreqIfPresentProperty;
        public static DependencyProperty Use130DbIfPresentProperty;
        public static DependencyProperty dBStepProperty;
        public static DependencyProperty AutoScaleSymbolsProperty;
        public static DependencyProperty BaseScaleSymbolsProperty;
        /// <summary>
        /// Copy of AudiogramAction taken by each ParseAudiogramData.
        /// </summary>
        internal object _AudiogramData;
        public static DependencyProperty AudiogramActionProperty;
        /// <summary>
        /// Registers the properties with their defaults. Only AudiogramAction has a change callback
        /// and AffectsRender, so setting any of the others does not redraw by itself.
        /// </summary>
        static AudiogramChartControl()
        {
            ShowEarProperty = DependencyProperty.Register("ShowEar", typeof(Ear), typeof(AudiogramChartControl), new PropertyMetadata(Ear.Binural));

            GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(System.Windows.Media.Brush), typeof(AudiogramChartControl), new PropertyMetadata(Brushes.LightGray));

            GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(AudiogramChartControl), new PropertyMetadata((double)1));

            AutoSizeOnWidthHeightProperty = DependencyProperty.Register("AutoSizeOnWidthHeight", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            UseHighFreqIfPresentProperty = DependencyProperty.Register("UseHighFreqIfPresent", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            Use130DbIfPresentProperty = DependencyProperty.Register("Use130DbIfPresent", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            dBStepProperty = DependencyProperty.Register("dBStep", typeof(int), typeof(AudiogramChartControl), new PropertyMetadata(5));

            AutoScaleSymbolsProperty = DependencyProperty.Register("AutoScaleSymbols", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(false));

            BaseScaleSymbolsProperty = DependencyProperty.Register("BaseScaleSymbols", typeof(double), typeof(AudiogramChartControl), new PropertyMetadata(1.0));

            AudiogramActionProperty = DependencyProperty.Register("AudiogramAction",
                                                          typeof(object),
                                                          typeof(AudiogramChartControl),
                                                          new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnAudiogramChanged)));

        }
        #endregion RegisterDependancyProperties

    }
}
