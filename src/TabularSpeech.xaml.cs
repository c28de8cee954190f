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
        public TabularSpeech()
        {
        }

        /// <summary>
        /// Default grid line brush is light gray and default thickness is 1.0, matching
        /// SpeechChart.
        /// </summary>
        public static DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(TabularSpeech), new PropertyMetadata(Brushes.LightGray));
        public Brush GridLineBrush { get { return default(Brush); } set{}}

        public static DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(TabularSpeech), new PropertyMetadata(1.0));
        public double GridLineThickness { get { return default(double); } set { } }

        /// <summary>
        /// Places the row and column labels starting at the given grid offsets.
        /// </summary>
        private void InsertLabels(int rowoffset, int columnoffset)
        {
        }

        /// <summary>
        /// Bindings for grid line brush and thickness.
        /// </summary>
        private Binding gridlinebrush;
        private Binding gridlinethickness;

        /// <summary>
        /// Registered without metadata, so the default value is null and callers must assign a list
        /// before reading it.
        /// </summary>
        public static DependencyProperty LeftEarSpeechProperty = DependencyProperty.Register("LeftEarSpeech", typeof(List<SpeechTableColumn>), typeof(TabularSpeech));
        public List<SpeechTableColumn> LeftEarSpeech { get { return default(List<SpeechTableColumn>); } set { } }
        /// <summary>
        /// Public fields for each ear's columns, separate from the LeftEarSpeech dependency
        /// property.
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
            /// Backing strings start empty rather than null, so an unset column shows blank cells.
            /// </summary>
            private string _dBlevel = string.Empty;
            
            private string _pct = string.Empty;
            
            /// <summary>
            /// Contains the level displayed
            /// (%,dB)
            /// </summary>
            public string dBlevel
            {
                get => default(string); 
                set
                {
                }
            }

            private string _masking = string.Empty;
            /// <summary>
            /// Holds speech understanding in percent
            /// </summary>
            public string Pct
            {
                get => default(string); 
                set
                {
                }
            }

            /// <summary>
            /// Holds type of masking when masking is used
            /// </summary>
            public string Masking
            {
                get => default(string); 
                set
                {
                }
            }


        }
    }
}
