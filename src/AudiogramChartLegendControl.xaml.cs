/*
 * Builds the legend for an audiogram chart: one row for each test type found in the audiogram
 * given through AudiogramAction. Setting AudiogramAction stores the object, parses it into
 * AudiogramCurves and redraws. Changes to RegionCode or LanguageCode and any size change also
 * redraw. DumpLegends is the one drawing path. It empties the content panel, then shows either the
 * stored parse error's message or a Grid row per test type. Each row holds a symbol column per ear
 * and a text column. LocaleMapper picks the marker shape by region and the text by language. The
 * vertical line behind each symbol stays bound to SymbolVertLineBrush and SymbolVertLineThickness.
 */
namespace AudiogramChartControl
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using AudiogramChartControlFormat200;

    /// <summary>
    /// Interaction logic (code) for <see cref="AudiogramChartLegendControl"/>.
    /// </summary>
    /// <remarks>
    /// The AudiogramChartControl.</remarks>
    /// <example>
    /// The user control will get its data from an <see cref="AudiogramData"/>
    /// or <see cref="AudiogramDef"/> objects. Both Audiogram types must be created by or adapted by a
    /// audiometry test instrument.
    /// </example>
    public partial class AudiogramChartLegendControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Backing value for RegionCode; only the setter writes it, and the setter never stores a
        /// value below 1.
        /// </summary>
        private int _RegionCode;

        /// <summary>
        /// Backing value for LanguageCode; only the setter writes it, storing either a listed LCID
        /// or 1033.
        /// </summary>
        private int _LanguageCode;

        /// <summary>
        /// None of these registrations has a change callback, so setting one does not rebuild the
        /// rows; the value is read the next time DumpLegends runs after Refresh, a size change or a
        /// new audiogram.
        /// </summary>
        public static DependencyProperty LegendFontSizeProperty = DependencyProperty.Register("LegendFontSize", typeof(double), typeof(AudiogramChartLegendControl), new PropertyMetadata((double)8));
        public static DependencyProperty LegendIconSpacingProperty = DependencyProperty.Register("LegendIconSpacing", typeof(double), typeof(AudiogramChartLegendControl), new PropertyMetadata((double)15));
        /// <summary>
        /// Scaling multiplies LegendIconSpacing to give the symbol width: with the defaults, 15 ×
        /// 0.7 = 10.5, while each row stays 15 high.
        /// </summary>
        public static DependencyProperty ScalingProperty = DependencyProperty.Register("Scaling", typeof(double), typeof(AudiogramChartLegendControl), new PropertyMetadata((double)0.7));
        /// <summary>
        /// Speech, the default, lists only speech measurement types, Tone only tone types, and All
        /// lists both.
        /// </summary>
        public static DependencyProperty ShowLegendsForAudiogramProperty = DependencyProperty.Register("ShowLegendsForAudiogram", typeof(ShowLegendsForAudiogramEnum), typeof(AudiogramChartLegendControl), new PropertyMetadata(ShowLegendsForAudiogramEnum.Speech));
        /// <summary>
        /// Binural, the default, acts as "every ear" in DumpLegends; any other value keeps only
        /// that ear's measurements.
        /// </summary>
        public static DependencyProperty ShowEarProperty = DependencyProperty.Register("ShowEar", typeof(Ear), typeof(AudiogramChartLegendControl), new PropertyMetadata(Ear.Binural));
        public static DependencyProperty UseHighFreqIfPresentProperty = DependencyProperty.Register("UseHighFreqIfPresent", typeof(bool), typeof(AudiogramChartLegendControl), new PropertyMetadata(true));
        public static DependencyProperty Use130DbIfPresentProperty = DependencyProperty.Register("Use130DbIfPresent", typeof(bool), typeof(AudiogramChartLegendControl), new PropertyMetadata(true));
        /// <summary>
        /// These two reach each symbol line through the Bindings made in the constructor, so
        /// changing them restyles lines already drawn without a rebuild.
        /// </summary>
        public static DependencyProperty SymbolVertLineBrushProperty = DependencyProperty.Register("SymbolVertLineBrush", typeof(Brush), typeof(AudiogramChartLegendControl), new PropertyMetadata(Brushes.LightGray));
        public static DependencyProperty SymbolVertLineThicknessProperty = DependencyProperty.Register("SymbolVertLineThickness", typeof(double), typeof(AudiogramChartLegendControl), new PropertyMetadata(1.0));

        /// <summary>
        /// The country in which the instrument is <em>physically</em> applied to the subject.  Shall conform 
        /// to the ISO 3166 numeric convention. The default is <c>840</c> (USA).
        /// </summary>
        public int RegionCode
        {
            get => this._RegionCode;
            set
            {
                // Zero and negative values become 840; any other region is kept.
                value = (value > 0) ? value : (int)BusinessLogic.RegionCode.US;
                // The comparison uses the normalised value, so setting 0 while the region is
                // already 840 causes no redraw.
                if (value != this._RegionCode)
                {
                    this._RegionCode = value;
                    // Redraws at once so every row's marker is looked up again for the new region.
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Language to use for boilerplate components of the chart.  The default is <c>1033</c> (EN_US).
        /// </summary>
        public int LanguageCode
        {
            get => this._LanguageCode;
            set
            {
                // Any value missing from AudiogramChartControl.SupportedLCIDs becomes 1033. Refresh only
                // runs when the result differs from the stored value.
                value = (AudiogramChartControl.SupportedLCIDs.Contains(value)) ? value : 1033;
                if (value != this._LanguageCode)
                {
                    this._LanguageCode = value;
                    this.Refresh();
                }
            }
        }

        public double LegendFontSize
        {
            get
            {
                return (double)this.GetValue(LegendFontSizeProperty);
            }
            set
            {
                this.SetValue(LegendFontSizeProperty, value);
            }
        }

        public double LegendIconSpacing
        {
            get
            {
                return (double)this.GetValue(LegendIconSpacingProperty);
            }
            set
            {
                this.SetValue(LegendIconSpacingProperty, value);
            }
        }

        public double Scaling
        {
            get
            {
                return (double)this.GetValue(ScalingProperty);
            }
            set
            {
                this.SetValue(ScalingProperty, value);
            }
        }

        public ShowLegendsForAudiogramEnum ShowLegendsForAudiogram
        {
            get
            {
                return (ShowLegendsForAudiogramEnum)this.GetValue(ShowLegendsForAudiogramProperty);
            }
            set
            {
                this.SetValue(ShowLegendsForAudiogramProperty, value);
            }
        }

        public Ear ShowEar
        {
            get
            {
                return (Ear)this.GetValue(ShowEarProperty);
            }
            set
            {
                this.SetValue(ShowEarProperty, value);
            }
        }

        public bool UseHighFreqIfPresent
        {
            get
            {
                return (bool)this.GetValue(UseHighFreqIfPresentProperty);
            }
            set
            {
                this.SetValue(UseHighFreqIfPresentProperty, value);
            }
        }

        public bool Use130DbIfPresent
        {
            get
            {
                return (bool)this.GetValue(Use130DbIfPresentProperty);
            }
            set
            {
                this.SetValue(Use130DbIfPresentProperty, value);
            }
        }

        public Brush SymbolVertLineBrush
        {
            get
            {
                return (Brush)this.GetValue(SymbolVertLineBrushProperty);
            }
            set
            {
                this.SetValue(SymbolVertLineBrushProperty, value);
            }
        }

        public double SymbolVertLineThickness
        {
            get
            {
                return (double)this.GetValue(SymbolVertLineThicknessProperty);
            }
            set
            {
                this.SetValue(SymbolVertLineThicknessProperty, value);
            }
        }

        public enum ShowLegendsForAudiogramEnum
        {
            All,
            Tone,
            Speech
        };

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

        /// <summary>
        /// Runs on each change of AudiogramAction; a non-null value must implement IAudiogramData,
        /// or the cast throws here.
        /// </summary>
        public static void OnAudiogramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is AudiogramChartLegendControl c)
            {
                c._AudiogramData = (IAudiogramData)args.NewValue;
                // A null value skips parsing, so Audiogram and convertException keep their earlier
                // values; DumpLegends then adds no legend rows, though a stored parse error's
                // message is still shown.
                if (c._AudiogramData != null)
                {
                    c.ParseAudiogramData();
                }

                // Runs for null too, so clearing AudiogramAction removes the old rows, provided
                // the control has a positive size.
                c.Refresh();
            }
        }

        /// <summary>
        /// ActionProperty
        /// </summary>
        public static DependencyProperty AudiogramActionProperty =
             DependencyProperty.Register("AudiogramAction",
                                     typeof(Object),
                                     typeof(AudiogramChartLegendControl),
                                     new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender,
                                                                   OnAudiogramChanged));

        /// <summary>
        /// Made once and shared; each SetBinding call in DumpLegends attaches this same Binding to
        /// a new line.
        /// </summary>
        private readonly Binding symbolvertlinebrush;

        private readonly Binding symbolvertlinethickness;

        /// <summary>
        /// The raw AudiogramAction value; DumpLegends draws rows only while this and the parsed
        /// Audiogram are both non-null.
        /// </summary>
        internal object _AudiogramData;

        private readonly Binding audiogramdata;

        /// <summary>
        /// The parsed curves; replaced only when a non-null audiogram is parsed.
        /// </summary>
        private AudiogramCurves Audiogram;

        public AudiogramChartLegendControl()
        {
            this.InitializeComponent();
            // DumpLegends draws nothing while the size is zero, so the first SizeChanged after
            // layout is what produces the initial rows.
            SizeChanged += AudiogramChartLegendControl_SizeChanged;
            this.symbolvertlinebrush = new Binding(nameof(this.SymbolVertLineBrush))
            {
                Source = this
            };
            this.symbolvertlinethickness = new Binding(nameof(this.SymbolVertLineThickness))
            {
                Source = this
            };
            this.audiogramdata = new Binding()
            {
                Source = this
            };
        }

        private void AudiogramChartLegendControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.DumpLegends();
        }

        /// <summary> The width to print to.</summary>
        /// <value> The width to print to.</value>
        private double UseWidth
        {
            get
            {
                // An explicit non-zero Width wins; NaN (auto) or 0 falls back to ActualWidth,
                // which is 0 before the first layout pass.
                if (!double.IsNaN(this.Width) && this.Width != 0)
                {
                    return this.Width;
                }
                else
                {
                    return this.ActualWidth;
                }
            }
        }

        /// <summary> The height to print to.</summary>
        /// <value> The height to print to.</value>
        private double UseHeight
        {
            get
            {
                // Same rule as UseWidth, applied to the height.
                if (!double.IsNaN(this.Height) && this.Height != 0)
                {
                    return this.Height;
                }
                else
                {
                    return this.ActualHeight;
                }
            }
        }

        /// <summary>
        /// Updates the audiogram with the audiogram data.
        /// </summary>
        private void ParseAudiogramData()
        {
            // The out argument overwrites convertException, so each parse's outcome replaces the
            // last one's; DumpLegends shows that exception in place of every row.
            this.Audiogram = AudiogramCurves.Parse(this._AudiogramData, out this.convertException);
        }

        private Exception convertException;

        /// <summary>
        /// Refreshes the chart given the current property settings.
        /// </summary>
        public void Refresh()
        {
            this.DumpLegends();
        }

        /// <summary>
        /// Adds an element to the legend.
        /// </summary>
        /// <param name="elm">The element to add.</param>
        private void addElement(UIElement elm)
        {
            // Each row is marked as its own shared size scope before it is added.
            System.Windows.Controls.Grid.SetIsSharedSizeScope(elm, true);
            // When Content is not a Panel, the element is dropped without a message.
            if (this.Content is Panel panel)
            {
                panel.Children.Add(elm);
            }
        }

        /// <summary>
        /// Clears all elements from the graph and cleans up all resources previously allocated to
        /// internal UI elements.
        /// </summary>
        private void clearElements()
        {
            if (this.Content is Panel panel)
            {
                // Child grids are emptied first, so their symbol canvases and text blocks are
                // detached before the rows themselves are removed.
                foreach (UIElement element in panel.Children)
                {
                    if (element is Grid grid)
                    {
                        grid.Children.Clear();
                    }
                }

                panel.Children.Clear();
            }
        }

        /// <summary>
        /// Gets brush for specific <see cref="Ear"/> ear.
        /// </summary>
        /// <param name="ear">The desired <see cref="Ear"/>.</param>
        /// <returns>Brush to use.</returns>
        private Brush GetBrush4Ear(Ear ear)
        {
            // Uses the chart control's ear colours, so legend symbols match the curves they
            // describe.
            return AudiogramChartControl.GetBrush4Ear(ear);
        }

        /// <summary>Dump out the legends for the known boilerplate.</summary>
        private void DumpLegends()
        {
            // With zero or negative size the previous rows are left untouched rather than cleared.
            if (this.UseWidth > 0 && this.UseHeight > 0)
            {
                this.clearElements();
                if (this.convertException != null)
                {
                    // A parse error takes precedence: its message becomes the only legend element.
                    this.addElement(new TextBlock { Text = this.convertException.Message, FontSize = this.LegendFontSize });
                }
                else if (this._AudiogramData != null && this.Audiogram != null)
                {
                    // One row for each test type in the parsed session, tone types for Tone and
                    // All, speech types for Speech and All, of the ears ShowEar shows: the symbol
                    // in each ear's colour, then the text in LanguageCode's language.
                    List<TestType> types = new List<TestType>();
                    Dictionary<TestType, List<Ear>> ears = new Dictionary<TestType, List<Ear>>();
                    // types keeps the order in which test types are first seen, and ears removes
                    // duplicates. Example: left-ear points of types A and B plus a right-ear point
                    // of type A give types [A, B], with A → [Left, Right] and B → [Left].
                    void Collect(Ear ear, IEnumerable<KeyValuePair<int, TestType>> points)
                    {
                        // With ShowEar set to Binural every ear passes; otherwise only
                        // measurements of the chosen ear are collected.
                        if (this.ShowEar != Ear.Binural && ear != this.ShowEar)
                        {
                            return;
                        }
                        foreach (KeyValuePair<int, TestType> point in points)
                        {
                            if (!ears.ContainsKey(point.Value))
                            {
                                types.Add(point.Value);
                                ears[point.Value] = new List<Ear>();
                            }
                            if (!ears[point.Value].Contains(ear))
                            {
                                ears[point.Value].Add(ear);
                            }
                        }
                    }

                    // Covers Tone and All.
                    if (this.ShowLegendsForAudiogram != ShowLegendsForAudiogramEnum.Speech)
                    {
                        foreach (AudiogramMeassurements am in this.Audiogram.meassurements)
                        {
                            Collect(am.ear, am.Meassurements.Values);
                        }
                    }
                    // Covers Speech and All; in All, tone types come before speech types.
                    if (this.ShowLegendsForAudiogram != ShowLegendsForAudiogramEnum.Tone)
                    {
                        foreach (AudiogramSpeechMeassurements am in this.Audiogram.speechmeassurements)
                        {
                            Collect(am.ear, am.Meassurements.Values);
                        }
                    }

                    // The symbol width; the row height below stays the unscaled spacing.
                    double size = this.LegendIconSpacing * this.Scaling;
                    foreach (TestType tt in types)
                    {
                        // Each test type gets one row, laid out left to right as symbol columns,
                        // then text.
                        Grid row = new Grid { Height = this.LegendIconSpacing };
                        // All ears of a test type share one marker shape; only the brush differs
                        // per ear.
                        CurveMarkers marker = LocaleMapper.Instance.LookupActualMarkerForLocale(tt, this.RegionCode);
                        foreach (Ear ear in ears[tt])
                        {
                            Canvas symbol = new Canvas { Width = size, Height = this.LegendIconSpacing };
                            // A vertical line through the symbol's centre, spanning the full row
                            // height.
                            System.Windows.Shapes.Line line = new System.Windows.Shapes.Line { X1 = size / 2, X2 = size / 2, Y1 = 0, Y2 = this.LegendIconSpacing };
                            line.SetBinding(System.Windows.Shapes.Shape.StrokeProperty, this.symbolvertlinebrush);
                            line.SetBinding(System.Windows.Shapes.Shape.StrokeThicknessProperty, this.symbolvertlinethickness);
                            symbol.Children.Add(line);
                            // The marker is centred at (size/2, spacing/2) and drawn in the ear's
                            // brush.
                            symbol.Children.Add(AudiogramChartControl.CreateMarker(marker, size / 2, this.LegendIconSpacing / 2, size, this.GetBrush4Ear(ear)));
                            // Each symbol column is 1.5 times the symbol width: with the defaults
                            // 10.5 × 1.5 = 15.75, which leaves 5.25 of space beside each symbol.
                            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size * 1.5) });
                            Grid.SetColumn(symbol, row.ColumnDefinitions.Count - 1);
                            row.Children.Add(symbol);
                        }
                        TestTypeText texts = LocaleMapper.Instance.LookupActualLegendTextForLocale(tt, this.LanguageCode);
                        TextBlock text = new TextBlock
                        {
                            Text = texts != null ? texts.GetText(this.LanguageCode) : tt.ToString(),
                            FontSize = this.LegendFontSize,
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        // The star column gives the text all remaining width after the fixed
                        // symbol columns.
                        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        Grid.SetColumn(text, row.ColumnDefinitions.Count - 1);
                        row.Children.Add(text);
                        this.addElement(row);
                    }
                }
            }
        }
    }
}
