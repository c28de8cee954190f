namespace AudiogramChartControl
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using AudiogramChartControlFormat200;
    using audtestInformationCNTLibrary;
    using System.Windows;

    /// <summary>
    /// Interaction logic for WordRecognitionTable.xaml
    /// </summary>
    public partial class WordRecognitionTable : UserControl
    {
        private int _RegionCode;

        private int _LanguageCode;

        /// <summary>
        /// The grid lines default to light gray and a thickness of 1.0 device-independent units
        /// when no value is set.
        /// </summary>
        public static DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(WordRecognitionTable), new PropertyMetadata(Brushes.LightGray));
        public static DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(WordRecognitionTable), new PropertyMetadata(1.0));

        /// <summary>
        /// The country in which the instrument is <em>physically</em> applied to the subject.  Shall conform
        /// to the ISO 3166 numeric convention. The default is <c>840</c> (USA).
        /// </summary>
        public int RegionCode
        {
            get => this._RegionCode;
            set
            {
                // Zero and negative region values become 840; any other region is kept.
                value = (value > 0) ? value : (int)BusinessLogic.RegionCode.US;
                // Refresh runs only when the stored value actually changes, so assigning the same
                // region again does not redraw.
                if (value != this._RegionCode)
                {
                    this._RegionCode = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Language to use for boilerplate components of the table.  The default is <c>1033</c> (English, United States).
        /// </summary>
        public int LanguageCode
        {
            get => this._LanguageCode;
            set
            {
                // Unlike RegionCode there is no positivity check here. Any value not in
                // SupportedLCIDs, including zero or a negative number, becomes 1033.
                value = (WordRecognitionTable.SupportedLCIDs.Contains(value)) ? value : 1033;
                if (value != this._LanguageCode)
                {
                    this._LanguageCode = value;
                    this.Refresh();
                }
            }
        }

        public Brush GridLineBrush
        {
            get
            {
                return (Brush)this.GetValue(GridLineBrushProperty);
            }
            set
            {
                this.SetValue(GridLineBrushProperty, value);
            }
        }

        public double GridLineThickness
        {
            get
            {
                return (double)this.GetValue(GridLineThicknessProperty);
            }
            set
            {
                this.SetValue(GridLineThicknessProperty, value);
            }
        }

        /// <summary>
        /// This must be an object of type AudiogramData, AudiogramDef or <b>null</b>.
        /// </summary>
        public object AudiogramAction
        {
            get
            {
                return this.GetValue(AudiogramActionProperty);
            }
            set
            {
                this.SetValue(AudiogramActionProperty, value);
            }
        }

        private readonly Binding gridlinebrush;

        private readonly Binding gridlinethickness;

        internal object _AudiogramData;

        /// <summary>
        /// ActionProperty
        /// </summary>
        public static DependencyProperty AudiogramActionProperty = DependencyProperty.Register("AudiogramAction",
                                                                                                    typeof(Object),
                                                                                                    typeof(WordRecognitionTable),
                                                                                                    new FrameworkPropertyMetadata(null,
                                                                                                        FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                        WordRecognitionTable.OnAudiogramChanged));

        public WordRecognitionTable.WordRecognitionData _data;


        /// <summary>
        /// Callback for when the Audiogram action has changed.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="args">Arguments.</param>
        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is WordRecognitionTable table)
            {
                table._AudiogramData = args.NewValue;
                table.Refresh();
            }
        }

        private Exception convertException;

        private Nullable<TAudioSession200> audiogram;

        /// <summary> Creates and initializes the WordRecognitionTable.</summary>
        public WordRecognitionTable()
        {
            this.InitializeComponent();
            // These bindings take the control itself as their source, so any element bound through
            // them follows later changes to GridLineBrush and GridLineThickness without being
            // rebuilt.
            this.gridlinebrush = new Binding(nameof(this.GridLineBrush))
            {
                Source = this
            };
            this.gridlinethickness = new Binding(nameof(this.GridLineThickness))
            {
                Source = this
            };
        }

        /// <summary>
        /// Updates the audiogram with the audiogram data.
        /// </summary>
        public void ParseAudiogramData()
        {
            this._data = null;
            try
            {
                if (this._AudiogramData is IAudiogramData data)
                {
                    this.audiogram = data.AudioSession;
                    this._data = new WordRecognitionData
                    {
                        L = new WordRecognitionDataRow { ear = Ear.Left },
                        R = new WordRecognitionDataRow { ear = Ear.Right },
                        Binaural = new WordRecognitionDataRow { ear = Ear.Binural },
                        SF = new WordRecognitionDataRow { ear = Ear.NoEar },
                        SF_A = new WordRecognitionDataRow { ear = Ear.NoEar },
                        SF_A2 = new WordRecognitionDataRow { ear = Ear.NoEar }
                    };
                    WordRecognitionDataRow[] rows = { this._data.L, this._data.R, this._data.Binaural, this._data.SF, this._data.SF_A, this._data.SF_A2 };
                    foreach (WordRecognitionDataRow row in rows)
                    {
                        ClearWordRecognitionDataRow(row);
                    }

                    foreach (TSpeechTest test in this.audiogram.Value.audiometry.SpeechTests)
                    {
                        // The row by signal output: 22 air left, 21 air right, 20 air binaural,
                        // 1 the speaker, whose row is chosen by the hearing-aid condition.
                        int output = (int)test.signaloutput1;
                        int hicondition = (int)test.hicondition;
                        WordRecognitionDataRow dr =
                            IsValid(output, new int[] { 22 }) ? this._data.L :
                            IsValid(output, new int[] { 21 }) ? this._data.R :
                            IsValid(output, new int[] { 20 }) ? this._data.Binaural :
                            !IsValid(output, new int[] { 1 }) ? null :
                            IsValid(hicondition, new int[] { 0 }) ? this._data.SF :
                            IsValid(hicondition, new int[] { 1 }) ? this._data.SF_A :
                            IsValid(hicondition, new int[] { 2 }) ? this._data.SF_A2 : null;
                        if (dr == null)
                        {
                            continue;
                        }

                        foreach (int[] point in test.points)
                        {
                            // A test in speech noise (signal type 2 of 12) fills the Noise
                            // columns, any other the Mask columns.
                            if (IsValid((int)test.signaltype2, new int[] { (int)TSignalType.SpeechNoise }))
                            {
                                dr.PctNoise = Int2String(point[(int)gField.Score]);
                                dr.StimulusNoise = Int2String(point[(int)gField.Intensity1]);
                                dr.Noise = Int2String(point[(int)gField.Intensity2]);
                            }
                            else
                            {
                                dr.PctMask = Int2String(point[(int)gField.Score]);
                                dr.StimulusMask = Int2String(point[(int)gField.Intensity1]);
                                dr.Mask = Int2String(point[(int)gField.Intensity2]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this._data = null;
                this.convertException = e;
            }

            this.WordRecognitionTableGrid.Children.Clear();
            this.WordRecognitionTableGrid.RowDefinitions.Clear();
            this.WordRecognitionTableGrid.ColumnDefinitions.Clear();
            if (this.convertException != null)
            {
                this.WordRecognitionTableGrid.Children.Add(new TextBlock { Text = this.convertException.Message });
                return;
            }
            if (this._data == null)
            {
                return;
            }

            // A header row, then a row for each ear row.
            string[][] cells =
            {
                new string[] { string.Empty, "% (mask)", "Stimulus", "Mask", "% (noise)", "Stimulus", "Noise" },
                Cells("L", this._data.L),
                Cells("R", this._data.R),
                Cells("Binaural", this._data.Binaural),
                Cells("SF", this._data.SF),
                Cells("SF aided", this._data.SF_A),
                Cells("SF aided 2", this._data.SF_A2)
            };
            for (int c = 0; c < cells[0].Length; c++)
            {
                this.WordRecognitionTableGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int r = 0; r < cells.Length; r++)
            {
                this.WordRecognitionTableGrid.RowDefinitions.Add(new RowDefinition());
                for (int c = 0; c < cells[r].Length; c++)
                {
                    TabularSpeech.AddCell(this.WordRecognitionTableGrid, new TextBlock { Text = cells[r][c] }, r, c, this.gridlinebrush, this.gridlinethickness);
                }
            }
        }

        /// <summary>
        /// The cells of one ear row: its label, then the Mask and the Noise columns.
        /// </summary>
        private static string[] Cells(string label, WordRecognitionDataRow dr)
        {
            return new string[] { label, dr.PctMask, dr.StimulusMask, dr.Mask, dr.PctNoise, dr.StimulusNoise, dr.Noise };
        }

        /// <summary>
        /// Refreshes the table given the current property settings.
        /// </summary>
        private void Refresh()
        {
            // The cached session and the last conversion error are dropped together, so a stale
            // error never outlives the data it came from.
            this.audiogram = null;
            this.convertException = null;
            this.ParseAudiogramData();
        }

        /// <summary>
        /// Clears all <see cref="WordRecognitionTable.WordRecognitionDataRow"/> properties.
        /// </summary>
        /// <param name="dr">The <see cref="WordRecognitionTable.WordRecognitionDataRow"/> to clear.</param>
        private static void ClearWordRecognitionDataRow(WordRecognitionDataRow dr)
        {
            dr.PctMask = dr.StimulusMask = dr.Mask = Int2String(Int32.MinValue);
            dr.PctNoise = dr.StimulusNoise = dr.Noise = Int2String(Int32.MinValue);
        }

        /// <summary>
        /// Determines whether e is in the supplied set; a null set accepts any value.
        /// </summary>
        /// <param name="vals">The set to examine.</param>
        /// <returns><c>true</c> if valid, otherwise <c>false</c>.</returns>
        private static bool IsValid(int e, int[] vals)
        {
            return AudiogramCurves.IsValid(e, vals);
        }

        /// <summary>
        /// Convenience function to convert an integer to a string.
        /// </summary>
        /// <param name="v">The integer to convert.</param>
        /// <returns>String of the supplied integer, or "n/a" if it is not set.</returns>
        private static string Int2String(int v)
        {
            // Int32.MinValue is the marker for an unset value. For example Int32.MinValue gives
            // "n/a" and 42 gives "42".
            return v == Int32.MinValue ? "n/a" : string.Format("{0}", v);
        }

        /// <summary>
        /// Fields of the word recognition data.
        /// </summary>
        private enum gField
        {
            /// <summary>
            /// The members map to the positions 0 to 3 in this order, so reordering them changes
            /// any index derived from them.
            /// </summary>
            Intensity1,
            Intensity2,
            Score,
            Words
        };

        /// <summary>
        /// This public list gates LanguageCode, so adding or removing an entry changes what that
        /// setter accepts.
        /// </summary>
        public static List<int> SupportedLCIDs = new List<int>
            {
                1053,
                1030,
                4105,
                1046,
                1045,
                2070,
            };


        /// <summary>
        /// WordRecognitionDataRow properties.
        /// </summary>
        public class WordRecognitionDataRow
        {
            private string pctMask;

            private string stimulusMask;

            private string mask;

            private string pctNoise;

            private string stimulusNoise;

            private string noise;

            private Ear earValue;

            public string PctMask
            {
                get => this.pctMask; set => this.pctMask = value;
            }
            public string StimulusMask
            {
                get => this.stimulusMask; set => this.stimulusMask = value;
            }
            public string Mask
            {
                get => this.mask; set => this.mask = value;
            }
            public string PctNoise
            {
                get => this.pctNoise; set => this.pctNoise = value;
            }
            public string StimulusNoise
            {
                get => this.stimulusNoise; set => this.stimulusNoise = value;
            }
            public string Noise
            {
                get => this.noise; set => this.noise = value;
            }
            public Ear ear
            {
                get => this.earValue; set => this.earValue = value;
            }
        };

        /// <summary>
        /// WordRecognitionData class.
        /// </summary>
        public class WordRecognitionData
        {
            private WordRecognitionDataRow left;

            private WordRecognitionDataRow right;

            private WordRecognitionDataRow binaural;

            private WordRecognitionDataRow soundField;

            private WordRecognitionDataRow soundFieldAided;

            private WordRecognitionDataRow soundFieldAided2;

            public WordRecognitionDataRow L { get => this.left; set => this.left = value; }

            public WordRecognitionDataRow R { get => this.right; set => this.right = value; }

            public WordRecognitionDataRow Binaural { get => this.binaural; set => this.binaural = value; }

            public WordRecognitionDataRow SF { get => this.soundField; set => this.soundField = value; }

            public WordRecognitionDataRow SF_A { get => this.soundFieldAided; set => this.soundFieldAided = value; }

            public WordRecognitionDataRow SF_A2 { get => this.soundFieldAided2; set => this.soundFieldAided2 = value; }
        }

    }
}
