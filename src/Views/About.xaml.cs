/*
 * Shows the About window; its title and version text come entirely from its markup.
 */
using SELDELIA.Util;

using System.Windows;
using System.Windows.Controls;
using static SELDELIA.UDPUtil;

namespace SELDELIA.Views
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : Arthas.Controls.MetroWindow
    {
        public About()
        {
            InitializeComponent();
        }
    }
}
