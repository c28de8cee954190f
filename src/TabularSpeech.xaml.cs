/*
 * Shows speech results as a table in a Grid: column 0 holds the row labels dB, % and Masking, and
 * each further column shows one SpeechTableColumn, right ear first and then left, in that ear's
 * colour. The grid is cleared and rebuilt only when the control's Loaded event fires, so the lists
 * must be set before then. Every cell is wrapped in a border bound to GridLineBrush and
 * GridLineThickness, so those two properties restyle the whole table.
 */
using BusinessLogic;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;


namespace AudiogramChartControl
{
    /// <summary>
    /// TabularSpeech User Control.
    /// </summary>
    public partial class TabularSpeech : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The bindings are created here, before Loaded, because InsertLabels and AddCell hand them
        /// to every cell.
        /// </summary>
        public TabularSpeech()
        {
            InitializeComponent();
            gridlinebrush = new Binding(nameof(GridLineBrush)) { Source = this };
            gridlinethickness = new Binding(nameof(GridLineThickness)) { Source = this };
            Loaded += TabularSpeech_Loaded;
        }

        /// <summary>
        /// Fills the grid: the row labels, then one column for each of the right ear's columns and
        /// each of the left ear's (LeftEarSpeech, or leftEar where that is null).
        /// </summary>
        private void TabularSpeech_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree, so rows,
            // columns and cells are removed first rather than added a second time.
            tabularspeechgrid.Children.Clear();
            tabularspeechgrid.RowDefinitions.Clear();
            tabularspeechgrid.ColumnDefinitions.Clear();
            // Creates column 0 and rows 0 to 2 that the data columns below rely on.
            InsertLabels(0, 0);
            List<KeyValuePair<Ear, SpeechTableColumn>> columns = new List<KeyValuePair<Ear, SpeechTableColumn>>();
            // A null list adds no columns, so a table with no data still shows the label column.
            foreach (SpeechTableColumn column in rightEar ?? new List<SpeechTableColumn>())
                columns.Add(new KeyValuePair<Ear, SpeechTableColumn>(Ear.Right, column));
            // LeftEarSpeech, the dependency property, takes precedence; the leftEar field is used
            // only while it is null.
            foreach (SpeechTableColumn column in LeftEarSpeech ?? leftEar ?? new List<SpeechTableColumn>())
                columns.Add(new KeyValuePair<Ear, SpeechTableColumn>(Ear.Left, column));
            foreach (KeyValuePair<Ear, SpeechTableColumn> column in columns)
            {
                tabularspeechgrid.ColumnDefinitions.Add(new ColumnDefinition());
                // Data columns start at 1 after the label column: two right-ear columns and one
                // left-ear column take columns 1, 2 and 3.
                int c = tabularspeechgrid.ColumnDefinitions.Count - 1;
                // The row order here must match the label order in InsertLabels, so row 0 shows
                // dBlevel, row 1 Pct and row 2 Masking.
                string[] paths = { nameof(SpeechTableColumn.dBlevel), nameof(SpeechTableColumn.Pct), nameof(SpeechTableColumn.Masking) };
                for (int r = 0; r < paths.Length; r++)
                {
                    TextBlock text = new TextBlock { Foreground = AudiogramChartControl.GetBrush4Ear(column.Key) };
                    text.SetBinding(TextBlock.TextProperty, new Binding(paths[r]) { Source = column.Value });
                    AddCell(tabularspeechgrid, text, r, c, gridlinebrush, gridlinethickness);
                }
            }
        }

        /// <summary>
        /// Puts content into the grid at (row, column) inside a border whose lines follow the
        /// given bindings.
        /// </summary>
        internal static void AddCell(Grid grid, TextBlock content, int row, int column, Binding brush, Binding thickness)
        {
            // Each cell gets its own Border with 2 px padding, and the shared bindings decide its
            // line colour and thickness.
            Border cell = new Border { Child = content, Padding = new Thickness(2) };
            cell.SetBinding(Border.BorderBrushProperty, brush);
            cell.SetBinding(Border.BorderThicknessProperty, thickness);
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            grid.Children.Add(cell);
        }

        public static DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(TabularSpeech), new PropertyMetadata(Brushes.LightGray));
        public Brush GridLineBrush { get { return (Brush)GetValue(GridLineBrushProperty); } set { SetValue(GridLineBrushProperty, value); } }

        public static DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(TabularSpeech), new PropertyMetadata(1.0));
        public double GridLineThickness { get { return (double)GetValue(GridLineThicknessProperty); } set { SetValue(GridLineThicknessProperty, value); } }

        /// <summary>
        /// Adds column and row definitions until the requested indexes exist, so it also works for
        /// offsets beyond the current grid; at (0, 0) it creates one column and three rows.
        /// </summary>
        private void InsertLabels(int rowoffset, int columnoffset)
        {
            string[] labels = { "dB", "%", "Masking" };
            while (tabularspeechgrid.ColumnDefinitions.Count <= columnoffset)
                tabularspeechgrid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int r = 0; r < labels.Length; r++)
            {
                while (tabularspeechgrid.RowDefinitions.Count <= rowoffset + r)
                    tabularspeechgrid.RowDefinitions.Add(new RowDefinition());
                AddCell(tabularspeechgrid, new TextBlock { Text = labels[r] }, rowoffset + r, columnoffset, gridlinebrush, gridlinethickness);
            }
        }

        private Binding gridlinebrush;
        private Binding gridlinethickness;

        /// <summary>
        /// Has no change callback; its value is read only while the grid is built on Loaded.
        /// </summary>
        public static DependencyProperty LeftEarSpeechProperty = DependencyProperty.Register("LeftEarSpeech", typeof(List<SpeechTableColumn>), typeof(TabularSpeech));
        public List<SpeechTableColumn> LeftEarSpeech { get { return (List<SpeechTableColumn>)GetValue(LeftEarSpeechProperty); } set { SetValue(LeftEarSpeechProperty, value); } }
        /// <summary>
        /// Plain fields with no notification, read only when Loaded fires.
        /// </summary>
        public List<SpeechTableColumn> rightEar;
        public List<SpeechTableColumn> leftEar;
 


        /// <summary>
        /// Speech Table Column
        /// Must be Public!
        /// </summary>
        public class SpeechTableColumn
        {
            /// <summary>
            /// Each value starts as an empty string, so a property never set shows as a blank cell
            /// rather than null text.
            /// </summary>
            private string _dBlevel = string.Empty;
            
            private string _pct = string.Empty;
            
            /// <summary>
            /// Contains the level displayed
            /// (%,dB)
            /// </summary>
            public string dBlevel
            {
                get => _dBlevel;
                set
                {
                    _dBlevel = value;
                }
            }

            private string _masking = string.Empty;
            /// <summary>
            /// Holds speech understanding in percent
            /// </summary>
            public string Pct
            {
                get => _pct;
                set
                {
                    _pct = value;
                }
            }

            /// <summary>
            /// Holds type of masking when masking is used
            /// </summary>
            public string Masking
            {
                get => _masking;
                set
                {
                    _masking = value;
                }
            }


        }
    }
}
