/*
 * Shows a window whose canvas holds animated ellipses described by BubbleData. VizRender either
 * creates an ellipse with a generated name or looks up an existing one by name. For each of size,
 * left, top, opacity and stroke thickness, it either sets the start value at once or adds a
 * start-to-end animation to one storyboard. When that storyboard completes, it either renders the
 * chained AfterEffects on the same ellipse or removes the ellipse if asked. Fade animates the
 * window's opacity over two seconds and then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace BediaNV
{
    public partial class VizPanel : Window
    {
        public VizPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whatever From and To are, the window closes when the two-second animation completes, so
        /// this ends the window's life.
        /// </summary>
        public void Fade(double From, double To)
        {
            try
            {
                Storyboard sbTrans = new Storyboard();
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = new Duration(TimeSpan.FromSeconds(2.0)); //TimeSpan(Running for some seconds)
                da.From = From;
                da.To = To;
                Storyboard.SetTarget(da, this);
                Storyboard.SetTargetProperty(da, new PropertyPath(Window.OpacityProperty));
                sbTrans.Children.Add(da);

                sbTrans.Completed += delegate (object sndr, EventArgs evnts)
                {
                    this.Close(); 
                };
                sbTrans.Begin();
            }

            catch (Exception) { throw; }
        }

        /// <summary>
        /// A blank or whitespace Name creates a new bubble; any other name re-animates that bubble.
        /// Each property compares start and end exactly: equal values are assigned directly, and
        /// only differing ones become animations in the shared storyboard.
        /// </summary>
        public void VizRender(BubbleData bubbledata)
        {
            try
            {
                Ellipse Bubble = new Ellipse();
                Storyboard StoryVizRender = new Storyboard();
                if (bubbledata.Name.Trim().Length > 0)
                {
                    Bubble = VizBubbleGet(bubbledata.Name);
                    // A name that no bubble on the canvas carries any more renders nothing.
                    if (Bubble == null) return;
                }
                else
                {
                    // WPF element names allow only letters, digits and underscores, so the GUID's
                    // hyphens are stripped. The prefix also keeps the name from starting with a
                    // digit.
                    bubbledata.Name = "VizBubb" + Guid.NewGuid().ToString().Replace("-", "");
                    Bubble.Name = bubbledata.Name;
                    // Fill is set only when the bubble is created, so a re-rendered bubble keeps
                    // its first colour. The stroke colour, by contrast, is reapplied on every
                    // call.
                    Bubble.Fill = bubbledata.BubbleColor;
                    Visualizations.Children.Add(Bubble);
                }

                if (bubbledata.SizeStart != bubbledata.SizeEnd)
                {
                    DoubleAnimation daWidth = new DoubleAnimation();
                    daWidth.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.SizeTime));
                    daWidth.From = bubbledata.SizeStart;
                    daWidth.To = bubbledata.SizeEnd;
                    // With Reverse, each direction takes half of SizeTime and the bubble ends back
                    // at SizeStart. For example, SizeTime 1000 grows for 500 ms and shrinks for
                    // 500 ms.
                    if (bubbledata.Reverse)
                    {
                        daWidth.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.SizeTime / 2));
                        daWidth.AutoReverse = true;
                    }
                    Storyboard.SetTarget(daWidth, Bubble);
                    Storyboard.SetTargetProperty(daWidth, new PropertyPath(Ellipse.WidthProperty));
                    StoryVizRender.Children.Add(daWidth);

                    DoubleAnimation daHeight = new DoubleAnimation();
                    daHeight.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.SizeTime));
                    daHeight.From = bubbledata.SizeStart;
                    daHeight.To = bubbledata.SizeEnd;
                    if (bubbledata.Reverse)
                    {
                        daHeight.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.SizeTime / 2)); 
                        daHeight.AutoReverse = true;
                    }
                    Storyboard.SetTarget(daHeight, Bubble);
                    Storyboard.SetTargetProperty(daHeight, new PropertyPath(Ellipse.HeightProperty));
                    StoryVizRender.Children.Add(daHeight);
                }
                else
                {
                    Bubble.Width = bubbledata.SizeStart;
                    Bubble.Height = bubbledata.SizeStart;
                }

                // Position has no Reverse option, so a moving bubble stays at LeftEnd/TopEnd. Left
                // and top share PositionTime, so diagonal motion stays in step.
                if (bubbledata.LeftStart != bubbledata.LeftEnd)
                {
                    DoubleAnimation daLeft = new DoubleAnimation();
                    daLeft.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.PositionTime));
                    daLeft.From = bubbledata.LeftStart;
                    daLeft.To = bubbledata.LeftEnd;
                    Storyboard.SetTarget(daLeft, Bubble);
                    Storyboard.SetTargetProperty(daLeft, new PropertyPath(Canvas.LeftProperty));
                    StoryVizRender.Children.Add(daLeft);
                }
                else Canvas.SetLeft(Bubble, bubbledata.LeftStart);

                if (bubbledata.TopStart != bubbledata.TopEnd)
                {
                    DoubleAnimation daTop = new DoubleAnimation();
                    daTop.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.PositionTime));
                    daTop.From = bubbledata.TopStart;
                    daTop.To = bubbledata.TopEnd;
                    Storyboard.SetTarget(daTop, Bubble);
                    Storyboard.SetTargetProperty(daTop, new PropertyPath(Canvas.TopProperty));
                    StoryVizRender.Children.Add(daTop);
                }
                else Canvas.SetTop(Bubble, bubbledata.TopStart);

                if (bubbledata.OpacityStart != bubbledata.OpacityEnd)
                {
                    DoubleAnimation daOpacity = new DoubleAnimation();
                    daOpacity.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.OpacityTime));
                    daOpacity.From = bubbledata.OpacityStart;
                    daOpacity.To = bubbledata.OpacityEnd;
                    Storyboard.SetTarget(daOpacity, Bubble);
                    Storyboard.SetTargetProperty(daOpacity, new PropertyPath(Ellipse.OpacityProperty));
                    StoryVizRender.Children.Add(daOpacity);
                }
                else Bubble.Opacity = bubbledata.OpacityStart;

                if (bubbledata.StrokeStart != bubbledata.StrokeEnd)
                {
                    DoubleAnimation daStroke = new DoubleAnimation();
                    daStroke.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.StrokeTime));
                    daStroke.From = bubbledata.StrokeStart;
                    daStroke.To = bubbledata.StrokeEnd;
                    // Stroke follows Reverse the same way size does, halving StrokeTime for each
                    // direction.
                    if (bubbledata.Reverse)
                    {
                        daStroke.Duration = new Duration(TimeSpan.FromMilliseconds(bubbledata.StrokeTime / 2));
                        daStroke.AutoReverse = true;
                    }
                    Storyboard.SetTarget(daStroke, Bubble);
                    Storyboard.SetTargetProperty(daStroke, new PropertyPath(Ellipse.StrokeThicknessProperty));
                    StoryVizRender.Children.Add(daStroke);
                }
                else Bubble.StrokeThickness = bubbledata.StrokeStart;
                Bubble.Stroke = bubbledata.StrokeColor;

                // When every property is static, no storyboard runs, so neither AfterEffects nor
                // Remove is acted on for this call.
                if (StoryVizRender.Children.Count > 0)
                {
                    StoryVizRender.Completed += delegate (object sndr, EventArgs evt)
                    {
                        if (bubbledata.AfterEffects != null)
                        {
                            // Chain Effects
                            bubbledata.AfterEffects.Name = Bubble.Name;
                            // Passing the ellipse's name makes the next VizRender call find this
                            // bubble instead of creating one. Its animations start from its own
                            // Start values, not from where this stage ended.
                            bubbledata.AfterEffects.Bubble = Bubble;
                            VizRender(bubbledata.AfterEffects);
                        }
                        else
                        {
                            // Remove takes effect only at the last stage of a chain, because any
                            // stage with AfterEffects hands on instead.
                            if (bubbledata.Remove) this.Visualizations.Children.Remove(Bubble);
                        }
                    };
                    // Caps this storyboard at 20 frames per second, trading smoothness for less
                    // rendering work.
                    StoryVizRender.SetValue(Timeline.DesiredFrameRateProperty, 20);
                    StoryVizRender.Begin();
                }
            }

            catch (Exception) { throw; }
        }
        /// <summary>
        /// Every child of Visualizations is cast to Ellipse, so any other element type on the
        /// canvas throws here. Null is returned when no child carries the name.
        /// </summary>
        private Ellipse VizBubbleGet(string Name)
        {
            Ellipse Ellipse;
            for (short i = 0; i < Visualizations.Children.Count; i++)
            {
                Ellipse = (Ellipse)VisualTreeHelper.GetChild(Visualizations, i);
                if (Ellipse.Name == Name) return Ellipse;
            }
            return null;
        }
    }
}
