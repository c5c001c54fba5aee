/*
 * Main window that hands the monitoring to DiskMonitor. Its constructor publishes Instance, runs
 * DiskMonitor.Initialisation and, when launched with any command-line argument, starts monitoring
 * at once. The checkbox writes or removes the per-user Run registry value that supplies that
 * argument. The menu items open web pages, report the cached update state and show the about
 * window.
 */
using System.Diagnostics;
using System.Windows;
using WpfApp1;
using Microsoft.Win32;

namespace HDD_Led
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Set in the constructor before Moniteur.Initialisation, which reads it to tick the
        /// checkbox.
        /// </summary>
        public static MainWindow Instance { get; private set; }
        internal DiskMonitor Moniteur { get; set; } = new DiskMonitor();

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;

            Loaded += (s, e) =>
            {
                // Not awaited, so the window stays responsive; the outcome only appears later
                // through ClassUpdate.EtatUpdate.
                ClassUpdate.CheckForUpdatesAsync();
            };

            Moniteur.Initialisation();

            // Element 0 is the executable path, so a length above 1 means at least one argument,
            // such as the /autostart written by the checkbox handler.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // démarrage automatique
                ButtonStart_Click(ButtonStart, new RoutedEventArgs());
            }
            else
            {
                // Demarrage normal
                this.WindowState = WindowState.Normal;
                this.ShowInTaskbar = true;
            }
        }

        private async void ButtonStart_Click(object sender, RoutedEventArgs e) // dans le thread UI
        {
            // Prevents a second poll loop while one is running; the flag is set before the await,
            // so a repeated click sees it at once.
            if (Moniteur.InProc != true)
            {
                Moniteur.InProc = true;
                await Moniteur.MoniteurAsync();
            }
        }

        private void CheckBoxStartWindows_Click(object sender, RoutedEventArgs e)
        {
            string nomAppli = "HDD Led";
            string exePath = Environment.ProcessPath;

            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
            {
                if (rk == null) return;

                if (CheckBoxStartWindows.IsChecked == true)
                {
                    // The path is quoted so spaces in it survive, and /autostart makes the next
                    // login take the automatic start branch.
                    rk.SetValue(nomAppli, $"\"{exePath}\" /autostart");
                }
                else
                {
                    // Passing false means no exception is thrown when the value is already absent.
                    rk.DeleteValue(nomAppli, false);
                }
            }
        }

        private void MenuItemAide_Click(object sender, RoutedEventArgs e)
        {
            string TargetSite = "https://softwares.zaldaro.example/aide.php?ID=" + ClassUpdate.ID.ToString();

            Process.Start(new ProcessStartInfo
            {
                FileName = TargetSite,
                UseShellExecute = true
            });
        }

        private void MenuItemSiteWeb_Click(object sender, RoutedEventArgs e)
        {
            string TargetSite = "https://softwares.zaldaro.example";

            Process.Start(new ProcessStartInfo
            {
                FileName = TargetSite,
                UseShellExecute = true
            });
        }

        private void MenuItemUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Reads the state left by the startup check rather than checking again, so -1 also
            // covers a check that has not finished yet.
            if (ClassUpdate.EtatUpdate == -1)
            {
                System.Windows.MessageBox.Show("Impossible de faire une vérification maintenant. Réessayez plus tard !", "Vérifier les mises à jour", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (ClassUpdate.EtatUpdate == 0)
            {
                System.Windows.MessageBox.Show("Ce programme est à jour.", "Vérifier les mises à jour", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            if (ClassUpdate.EtatUpdate == 1)
            {
                var result = System.Windows.MessageBox.Show("Une jour mise à jour est disponible.", "Vérifier les mises à jour", MessageBoxButton.YesNo, MessageBoxImage.Information);
                if (result == MessageBoxResult.Yes)
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = "https://softwares.zaldaro.example/software.php?ID=" + ClassUpdate.ID.ToString(),
                        UseShellExecute = true
                    });
                }
            }
        }

        private void MenuItemApropos_Click(object sender, RoutedEventArgs e)
        {
            WindowApropos w = new WindowApropos
            {
                Owner = this
            };
            w.ShowDialog();
        }

    }
}
