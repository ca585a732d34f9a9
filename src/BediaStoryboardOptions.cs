/*
 * Holds the settings for one opacity animation: the element to fade, the opacity to end at, the
 * length in milliseconds and whether it plays back in reverse. BediaTransitions.UIOpacity reads
 * all four.
 */
using System;
using System.Windows;

namespace BediaNV
{
    public class BediaStoryboardOptions
    {
        /// <summary>
        /// Default length used when a constructor that takes no Milliseconds argument is called;
        /// Int16 limits durations to 32767 ms.
        /// </summary>
        private Int16 miMilliseconds = 888;

        public BediaStoryboardOptions()
        {

        }

        public BediaStoryboardOptions(UIElement uiElement, double To)
        {
            this.uiElement = uiElement;
            this.To = To;
        }

        public BediaStoryboardOptions(UIElement uiElement, Int16 Milliseconds, double To)
        {
            this.uiElement = uiElement;
            this.Milliseconds = Milliseconds;
            this.To = To;
        }

        public Int16 Milliseconds { get { return miMilliseconds; } set { miMilliseconds = value; } }
        public double To { get; set; }
        public UIElement uiElement { get; set; }
        public bool AutoReverse { get; set; }
    }
}
