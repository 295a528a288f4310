/*
 * Stand-in for the Panuon.UI control library, which no package registry serves. It holds only
 * the controls that src/ uses, each built on the WPF control that does the same work.
 */
using System.Windows;
using System.Windows.Controls;

namespace Panuon.UI
{
    public class PUButton : Button { }

    /// <summary>
    /// A date picker whose Text is the chosen date as yyyy-MM-dd, empty when none is chosen.
    /// </summary>
    public class PUDateTimeSelector : DatePicker
    {
        public new string Text => SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd") : "";
    }

    /// <summary>
    /// Previous and next buttons around "page / total"; CurrentPageChanged fires when the user
    /// moves to another page.
    /// </summary>
    public class PUPagingNav : StackPanel
    {
        private readonly TextBlock pageText = new TextBlock { Margin = new Thickness(8, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center };
        private int currentPage = 1;
        private int totalPage;

        public event RoutedEventHandler CurrentPageChanged;

        public PUPagingNav()
        {
            Orientation = Orientation.Horizontal;
            Button previous = new Button { Content = "<" };
            Button next = new Button { Content = ">" };
            previous.Click += (s, e) => MoveTo(currentPage - 1, e);
            next.Click += (s, e) => MoveTo(currentPage + 1, e);
            Children.Add(previous);
            Children.Add(pageText);
            Children.Add(next);
            ShowPage();
        }

        public int CurrentPage
        {
            get => currentPage;
            set { currentPage = value; ShowPage(); }
        }

        public int TotalPage
        {
            get => totalPage;
            set { totalPage = value; ShowPage(); }
        }

        private void MoveTo(int page, RoutedEventArgs e)
        {
            if (page < 1 || page > totalPage) return;
            CurrentPage = page;
            CurrentPageChanged?.Invoke(this, e);
        }

        private void ShowPage()
        {
            pageText.Text = currentPage + " / " + totalPage;
        }
    }
}
