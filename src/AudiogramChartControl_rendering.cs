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

namespace AudiogramChartControl
{
    /// <summary>
    /// Interaction logic for AudiogramChartControl.xaml
    /// </summary>
    public partial class AudiogramChartControl : UserControl
    {
        // Localization: the LCIDs that the legend has texts for.
        public static List<Int32> SupportedLCIDs = new List<int>() { 1043, 1033, 3082, 1030, 1031, 1035, 1040, 1044, 2070, 1049, 1053, 1058, 1027, 1032, 1055, 1045, 1038, 1025, 1063, 1062, 1041, 2052, 1028, 2067 };
        private int vxOffset;
        private int vyOffset;
        private int vxGridSpacing;
        private int vyGridSpacing;
        private int vxGridSnippet;

        private int vyGridSnippet;

        private int vLegendFontSize;

        private int vyAxisTop;
        private int vyAxisBottom;
        private int _RegionCode;
        private int _LanguageCode;
        private double _ScaleFactor;
        public int MarkerSize;
        private bool _DrawOddyFrequencies;
        private bool _UseHighFrequencies;
        private readonly Dictionary<int, double> xpoints;
        private readonly Dictionary<int, double> ypoints;
        private readonly bool bInitialized;
        private readonly System.Windows.Data.Binding gridlinebrush;
        private readonly System.Windows.Data.Binding gridlinethickness;
        private readonly System.Windows.Data.Binding audiogramdata;
        private readonly System.Windows.Data.Binding autosizeonwidthheight;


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
        public object AudiogramAction
        {
            get { return (object)GetValue(AudiogramActionProperty); }
            set { SetValue(AudiogramActionProperty, value); }
        }
        /// <summary>
        /// Property-changed callback for AudiogramAction. Any new value forces a redraw of the
        /// control.
        /// </summary>
        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

            AudiogramChartControl tmp = (AudiogramChartControl)obj;

            tmp.InvalidateVisual();
        }

        private void UpdateMinSizes()
        {
        }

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
        /// Scaled layout values: each raw pixel setting is multiplied by ScaleFactor, so with
        /// ScaleFactor 1.5 an xOffset of 40 gives 60.0. ScaleFactor starts at 0, so all of these
        /// read 0 until it is set.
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
        /// The dB axis bounds are not scaled by ScaleFactor because they are values on the chart
        /// axis, not pixel sizes.
        /// </summary>
        internal int _yAxisTop { get { return vyAxisTop; } }
        internal int _yAxisBottom { get { return vyAxisBottom; } }

        private void addElement(UIElement elm)
        {
        }

        private void clearElements()
        {

        }

        private readonly Dictionary<int, KeyValuePair<double, string>> series = new Dictionary<int, KeyValuePair<double, string>>();


        private Exception convertException;
        /// <summary>
        /// The properties are set to their defaults before the bindings are attached, so each
        /// binding starts from a known value.
        /// </summary>
        public AudiogramChartControl()
        {
            GridLineBrush = Brushes.LightGray;
            GridLineThickness = 1.0;
            AutoSizeOnWidthHeight = true;

            // Two-way bindings of GridLineBrush and GridLineThickness onto this same control.
            Binding gridlinebrush = new Binding("GridLineBrush")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(AudiogramChartControl.GridLineBrushProperty, gridlinebrush);

            Binding gridlinethickess = new Binding
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath("GridLineThickness")
            };
            this.SetBinding(AudiogramChartControl.GridLineThicknessProperty, gridlinethickess);
            InitializeComponent();
            this.SizeChanged += AudiogramChartControl_SizeChanged;
        }




        private void AudiogramChartControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void CalculateSeries()
        {

        }
        public double GetNeededWidth()
        {

            return 100.0;
        }
        public double GetNeededHeight()
        {
            return 100.0;
        }
        double UseWidth
        {
            get
            {
                return (0);
            }
        }
        double UseHeight
        {
            get
            {
                return (0);
            }
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
        }

        public void Refresh()
        {
        }


        void DisplayChartMessage(string msg)
        {
        }


        void DrawGridLines()
        {
        }


        private AudiogramCurves Audiogram;
        void ParseAudiogramData()
        {
        }



        /// <summary>
        /// Draws only the first parsed curve, so meassurements must hold at least one entry or the
        /// index throws.
        /// </summary>
        void DrawMeassurements()
        {
            this.DrawMeassurements(Audiogram.meassurements[0]);
        }
        int FindClosestdB(int db)
        {
            return 0;
        }

        void DrawMeassurements(AudiogramMeassurements am)
        {

        }

        Brush GetBrush4Ear(Ear ear)
        {
            return new SolidColorBrush();
        }

        void DrawMarker(double centerx, double centery, AudiogramMeassurements am, TestType tt)
        {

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
        internal object _AudiogramData;
        public static DependencyProperty AudiogramActionProperty;
        /// <summary>
        /// Registers the dependency properties. Only AudiogramAction has AffectsRender and a change
        /// callback, so setting any other property does not redraw the chart by itself.
        /// </summary>
        static AudiogramChartControl()
        {
            // The default is both ears (Binural).
            ShowEarProperty = DependencyProperty.Register("ShowEar", typeof(Ear), typeof(AudiogramChartControl), new PropertyMetadata(Ear.Binural));

            GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(System.Windows.Media.Brush), typeof(AudiogramChartControl), new PropertyMetadata(Brushes.LightGray));

            GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(AudiogramChartControl), new PropertyMetadata((double)1));

            AutoSizeOnWidthHeightProperty = DependencyProperty.Register("AutoSizeOnWidthHeight", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            UseHighFreqIfPresentProperty = DependencyProperty.Register("UseHighFreqIfPresent", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            Use130DbIfPresentProperty = DependencyProperty.Register("Use130DbIfPresent", typeof(bool), typeof(AudiogramChartControl), new PropertyMetadata(true));

            // The dB grid step defaults to 5.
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
