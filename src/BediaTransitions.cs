/*
 * Fades WPF elements by animating their Opacity with storyboards that are built fresh on each
 * call. The text and image changes fade the element out, swap its content in the Completed
 * handler, then start a second storyboard that fades it back in. The new content therefore appears
 * only after the old content has reached zero opacity. UIOpacity instead moves a single element
 * from its current opacity to a target taken from BediaStoryboardOptions. Each catch block
 * rethrows the exception unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BediaNV
{
    public class BediaTransitions
    {
        public BediaTransitions()
        {

        }

        /// <summary>
        /// Transition the TextBlock text from one to another with a dissolve.
        /// </summary>
        /// <param name="UITextBlock">A <see cref="TextBlock"/> to be refreshed with a new text value.</param>
        /// <param name="Text">The pending text value to transition into.</param>
        /// <exception cref="Exception">Something went wrong.</exception>
        public void TextChange(TextBlock UITextBlock, string Text)
        {
            try
            {
                Storyboard storyboardA = new Storyboard();

                DoubleAnimation animation = new DoubleAnimation();
                // From is fixed at 1.0, so a block that is already partly transparent jumps to
                // fully opaque before it fades out.
                animation.From = 1.0;
                animation.To = 0.0;
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                Storyboard.SetTarget(animation, UITextBlock);
                Storyboard.SetTargetProperty(animation, new PropertyPath(TextBlock.OpacityProperty));
                storyboardA.Children.Add(animation);

                // The text is assigned only once the fade-out has finished, so the change happens
                // while the block is invisible. Fade-out and fade-in together take about 1000 ms.
                storyboardA.Completed += (sndr, evtArgs) =>
                {
                    UITextBlock.Text = Text;

                    Storyboard storyboardB = new Storyboard();
                    DoubleAnimation animationIn = new DoubleAnimation();
                    animationIn.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                    animationIn.From = 0.0;
                    animationIn.To = 1.0;
                    Storyboard.SetTarget(animationIn, UITextBlock);
                    Storyboard.SetTargetProperty(animationIn, new PropertyPath(TextBlock.OpacityProperty));
                    storyboardB.Children.Add(animationIn);
                    storyboardB.Begin();
                };

                // Begin returns at once. Code that reads Text straight after this call still sees
                // the old value.
                storyboardA.Begin();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Experimental image change transition.
        /// </summary>
        /// <param name="UIImage">The Image to be refreshed with a new image.</param>
        /// <param name="Icon">The pending image into which to transition.</param>
        /// <exception cref="Exception">Something went wrong.</exception>
        void ImageChange(Image UIImage, Image Icon)
        {
            try
            {
                Storyboard storyboard = new Storyboard();

                DoubleAnimation animationOutward = new DoubleAnimation();
                animationOutward.Duration = new Duration(TimeSpan.FromMilliseconds(300));
                // Starting from the current opacity avoids a jump when the image is already partly
                // faded, unlike TextChange.
                animationOutward.From = UIImage.Opacity;
                animationOutward.To = 0.0;
                Storyboard.SetTarget(animationOutward, UIImage);
                Storyboard.SetTargetProperty(animationOutward, new PropertyPath(Image.OpacityProperty));
                storyboard.Children.Add(animationOutward);
                storyboard.Completed += (sndr, evtArgs) =>
                {
                    // Only the Source is copied across; Icon itself is never added to the visual
                    // tree.
                    UIImage.Source = Icon.Source;

                    Storyboard storyboardIn = new Storyboard();

                    DoubleAnimation animationInward = new DoubleAnimation();
                    animationInward.Duration = new Duration(TimeSpan.FromMilliseconds(300));
                    animationInward.From = 0.0;
                    // The fade-in always ends at 1.0, whatever opacity the image had before the
                    // change.
                    animationInward.To = 1.0;
                    Storyboard.SetTarget(animationInward, UIImage);
                    Storyboard.SetTargetProperty(animationInward, new PropertyPath(Image.OpacityProperty));
                    storyboardIn.Children.Add(animationInward);
                    storyboardIn.Begin();
                };
                storyboard.Begin();
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void UIOpacity(BediaStoryboardOptions storyboardOptions)
        {
            try
            {
                Storyboard storyboard = new Storyboard();
                // An exact double comparison; for example, Opacity 0.5 with To 0.5 starts no
                // storyboard at all.
                if (storyboardOptions.uiElement.Opacity != storyboardOptions.To)
                {
                    DoubleAnimation animation = new DoubleAnimation();
                    // Uses 888 ms unless Milliseconds was set.
                    animation.Duration = new Duration(TimeSpan.FromMilliseconds(storyboardOptions.Milliseconds));
                    animation.From = storyboardOptions.uiElement.Opacity;
                    animation.To = storyboardOptions.To;
                    Storyboard.SetTarget(animation, storyboardOptions.uiElement);
                    Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
                    storyboard.Children.Add(animation);
                    // With AutoReverse set, the element goes to To and then back to its starting
                    // value, doubling the time. For example, 1.0 to 0.0 and back takes 1776 ms at
                    // the default length.
                    animation.AutoReverse = storyboardOptions.AutoReverse;
                    storyboard.Begin();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
