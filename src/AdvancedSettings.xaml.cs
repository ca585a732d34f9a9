/*
 * Code-behind for a settings dialog: on opening it shows an arrow cursor and stops the watch-date
 * picker at the current time, filters typed text to digits, and closes with a true dialog result.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace BediaNV
{
    /// <summary>
    ///     Interaction logic for AdvancedSettings.xaml
    /// </summary>
    public partial class AdvancedSettings
    {
        public AdvancedSettings()
        {
            InitializeComponent();

            Mouse.OverrideCursor = Cursors.Arrow;

            dprWatchDate.DisplayDateEnd = DateTime.Now;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Handled set to true cancels the input, so "4a" is dropped whole and "42" passes.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
                Close();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
