using System;
using System.Windows;
using mitedex;

namespace VelmeRen
{
    /// <summary>
    /// Start of the program. The first command-line argument names the BeltaroServer to use
    /// (BeltaroServer by default, LocalServer for the web service's stand-in); it is set before
    /// anything creates a DataConnection. The Login window comes first and opens Main.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Server.SelectedServer = e.Args.Length > 0 ? (BeltaroServer)Enum.Parse(typeof(BeltaroServer), e.Args[0]) : BeltaroServer.BeltaroServer;
            new Login().Show();
        }
    }
}
