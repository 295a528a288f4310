/*
 * Defines the WPF application class, whose constructor adds no startup logic of its own.
 */
using System.Windows;

namespace SELDELIA
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
