using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using BackItUp.Infrastructure.Navigation;
using BackItUp.Modules.Restore;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Utilities.Common;

namespace BackItUp.Example
{
    /// <summary>
    /// Does the shell's part for the restore module: the MEF container, the main region, the
    /// module's start, and the way into the restore sources screen.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            // Built once the dispatcher runs, so the event aggregator takes its UI thread.
            app.Startup += (sender, e) =>
            {
                CompositionContainer container = new CompositionContainer(new AggregateCatalog(
                    new AssemblyCatalog(typeof(RestoreModule).Assembly),
                    new AssemblyCatalog(typeof(Program).Assembly)));
                container.ComposeExportedValue<IRegionManager>(new RegionManager());
                container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
                ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));

                ContentControl mainRegion = new ContentControl();
                RegionManager.SetRegionName(mainRegion, "MainRegion");
                Window shell = new Window() { Title = ResourceProvider.AppTitle, Width = 900, Height = 650, Content = mainRegion };
                app.MainWindow = shell;

                foreach (IModule module in container.GetExportedValues<IModule>())
                {
                    module.Initialize();
                }

                HomeView.OpenRestore();
                shell.Show();
            };
            app.Run();
        }
    }

    /// <summary>
    /// The shell's home screen, where ViewController.GotoHomeView leads: one button back into the
    /// restore sources screen.
    /// </summary>
    [Export("HomeView")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HomeView : ContentControl
    {
        public HomeView()
        {
            Button restore = new Button() { Content = "Restore", Width = 160, Height = 40 };
            restore.Click += (sender, e) => OpenRestore();
            Content = restore;
        }

        /// <summary>
        /// Adds the restore sources view to the main region and shows it, which loads the restore
        /// points of the job folder.
        /// </summary>
        public static void OpenRestore()
        {
            ViewController.Instance.AddView("MainRegion", "RestoreSourcesViewEX", typeof(RestoreSourcesViewEX));
            ServiceLocator.Current.GetInstance<IRegionManager>().RequestNavigate("MainRegion", new Uri("RestoreSourcesViewEX", UriKind.Relative));
        }
    }
}
