/*
 * Stand-in for the Arthas control library (Arthas.Controls), which no package registry serves.
 * It holds only the controls that src/ uses, each built on the WPF control that does the same work.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Arthas.Controls
{
    public class MetroWindow : System.Windows.Window { }

    public class MetroMenuItem : MenuItem { }

    public class MetroWaterfallFlow : StackPanel { }

    public class MetroSwitch : CheckBox { }

    public class MetroTabControl : TabControl { }

    public class MetroCanvasGrid : Grid { }

    public class MetroComboBox : ComboBox { }

    /// <summary>
    /// A text box whose ButtonClick is raised when the user presses Enter in it.
    /// </summary>
    public class MetroTextBox : TextBox
    {
        public event EventHandler ButtonClick;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ButtonClick?.Invoke(this, EventArgs.Empty);
            }
            base.OnKeyDown(e);
        }
    }
}
