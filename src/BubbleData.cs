using System;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BediaNV
{
    /// <summary>
    /// One effect of a visualization bubble: its colours, and the start and end of its size,
    /// position, opacity and stroke with the milliseconds each change takes. AfterEffects runs when
    /// this effect completes; Remove takes the bubble away after the last effect.
    /// </summary>
    public class BubbleData
    {
        private String msName = "";

        /// <summary>
        /// An empty name makes a new bubble; VizRender writes the new bubble's name back here.
        /// </summary>
        public String Name { get { return msName; } set { msName = value; } }
        public Brush BubbleColor { get; set; }
        public Brush StrokeColor { get; set; }
        public double SizeStart { get; set; }
        public double SizeEnd { get; set; }
        public double SizeTime { get; set; }
        public double LeftStart { get; set; }
        public double LeftEnd { get; set; }
        public double TopStart { get; set; }
        public double TopEnd { get; set; }
        public double PositionTime { get; set; }
        public double OpacityStart { get; set; }
        public double OpacityEnd { get; set; }
        public double OpacityTime { get; set; }
        public double StrokeStart { get; set; }
        public double StrokeEnd { get; set; }
        public double StrokeTime { get; set; }
        public bool Reverse { get; set; }
        public bool Remove { get; set; }
        public BubbleData AfterEffects { get; set; }
        public Ellipse Bubble { get; set; }
    }
}
