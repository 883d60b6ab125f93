/*
 * A WPF control that shows a title, a combo box of outcome choices and a list of property/value
 * pairs. The constructor fills the title and choices first, then the properties. Accept copies the
 * chosen outcome into Result and raises AcceptClicked. Cancel and Close hide the inner grid and
 * raise their own events.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace mitedex {
    
    
    public partial class OutcomeWindow : global::System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Stays null until Accept runs with a selection, and keeps its last value when Accept runs
        /// with none.
        /// </summary>
        private IOutcome result;

        public event System.Windows.RoutedEventHandler Closed;
        public event System.Windows.RoutedEventHandler CancelClicked;
        public event System.Windows.RoutedEventHandler AcceptClicked;

        private List<IOutcome> outcomes = new List<IOutcome>();

        public IOutcome Result {
            get { return result; }
        }

        public OutcomeWindow(string Title, Dictionary<string, string> Properties, List<IOutcome> Outcomes) {
            this.InitializeComponent();

            populateOutcomes(Title, Outcomes);
            populateProperties(Properties);
        }

        private void populateProperties(Dictionary<string, string> Properties) {
            // Clearing first leaves only the pairs from this dictionary, with each name in bold
            // directly followed by its value.
            stpProperties.Children.Clear();
            TextBlock txtProperty;
            TextBlock txtValue;
            foreach(KeyValuePair<string, string> kvp in Properties) {
                txtProperty = new TextBlock();
                txtValue = new TextBlock();

                txtProperty.Text = kvp.Key;
                txtProperty.TextAlignment = TextAlignment.Left;
                txtProperty.FontWeight = FontWeights.Bold;

                txtValue.Text = kvp.Value;
                txtValue.TextAlignment = TextAlignment.Left;
                txtValue.FontWeight = FontWeights.Normal;

                stpProperties.Children.Add(txtProperty);
                stpProperties.Children.Add(txtValue);
            }
        }

        private void populateOutcomes(string Title, List<IOutcome> Outcomes) {
            this.txttitle.Text = Title;
            // Accept reads this list by combo index, so each outcome is expected to add exactly
            // one item below, keeping list positions and item positions equal.
            this.outcomes = Outcomes;

            foreach (IOutcome outcome in Outcomes) {
                if (outcome is TerminationOfService) {
                    cboOutcome.Items.Add("Termination");
                }
                if (outcome is Enquiry) {
                    cboOutcome.Items.Add("Disciplinary Enquiry");
                }
            }
        }

        /// <summary>
        /// Hidden keeps the grid's layout space, unlike Collapsed.
        /// </summary>
        private void hide() {
            this.grdOutcome.Visibility = Visibility.Hidden;
        }

        private void btnOutcomeCancel_Click(object sender, RoutedEventArgs e) {
            this.hide();
            if (CancelClicked != null) {
                CancelClicked(sender, e);
            }
        }

        /// <summary>
        /// Accept does not hide the grid. With no item selected (SelectedIndex -1), Result is left
        /// unchanged.
        /// </summary>
        private void btnOutcomeAccept_Click(object sender, RoutedEventArgs e) {
            if (cboOutcome.Items.Count > 0) {
                if (cboOutcome.SelectedIndex > -1) {
                    result = outcomes[cboOutcome.SelectedIndex];
                }
            }
          
            if (AcceptClicked != null) {
                AcceptClicked(sender, e);
            }
        }

        private void btnCloseOutcome_Click(object sender, RoutedEventArgs e) {
            this.hide();
            if (Closed != null) {
                Closed(sender, e);
            }
        }
    }
}
