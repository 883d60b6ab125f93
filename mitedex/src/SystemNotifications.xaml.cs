/*
 * Modal window that shows a batch of system messages, drawing each one into a stack panel before
 * the window opens.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace mitedex
{
    public partial class SystemNotifications : Window
    {
        //Field Variables
        private List<SystemMessage> messages = null;

        //Constructors
        public SystemNotifications(List<SystemMessage> Messages)
        {
            InitializeComponent();

            messages = Messages;
        }

        //Methods

        public void Display()
        {
            // With no messages the window is never shown. Messages must not be null, since Count
            // is read first.
            if(messages.Count > 0)
            {
                foreach(SystemMessage message in messages)
                {
                    message.Draw();
                    stpSysMessages.Children.Add(message);
                }

                // Blocks until the close button's handler closes the window.
                this.ShowDialog();
            }
        }
        
        private void btnCloseSystemNotifications_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
