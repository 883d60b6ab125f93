using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using mitedex;

namespace VelmeRen
{
    /// <summary>
    /// A button for one employee that can be dragged between the contravention wizard's panels.
    /// The drag carries the button itself under the data format "Object", which panel_DragOver
    /// and panel_Drop read.
    /// </summary>
    public class DragButton : Button
    {
        public Employee Employee { get; set; }

        public DragButton(Employee Employee)
        {
            this.Employee = Employee;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ReleaseMouseCapture();
                DragDrop.DoDragDrop(this, new DataObject("Object", this), DragDropEffects.Move);
            }
        }
    }
}
