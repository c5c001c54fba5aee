/*
 * Shows disk activity as a tray icon. Initialisation loads four icons from embedded resources,
 * builds the tray menu and ticks the autostart checkbox when the Run key holds the app's value.
 * MoniteurAsync then hides the main window, creates the total read and write byte-rate counters,
 * and polls them about every 100 ms, swapping the icon until InProc turns false. The tray menu's
 * Open item clears InProc to end the loop and bring the window back, while Quit closes the main
 * window.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Win32;

namespace HDD_Led
{
    class DiskMonitor
    {
        /// <summary>
        /// Shared with MainWindow: it is set true before MoniteurAsync starts and set false by
        /// OpenApp, and the poll loop checks it between each 10 ms wait.
        /// </summary>
        public bool InProc = false;
        public PerformanceCounter ReadCounter;
        public PerformanceCounter WriteCounter;

        Icon IconInactif;
        Icon IconRead;
        Icon IconWrite;
        Icon IconReadWrite;
        NotifyIcon _notifyIcon;

        public void Initialisation()
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
            {
                if (rk != null)
                {
                    string nomAppli = "HDD Led";
                    // Relies on MainWindow having set Instance before it calls this method.
                    if (rk.GetValue(nomAppli) != null && MainWindow.Instance != null)
                    {
                        MainWindow.Instance.CheckBoxStartWindows.IsChecked = true;
                    }
                }
            }

            IconInactif = ChargerIconeDepuisProjet("/Images/HDD Led - Inactif.ico");
            IconRead = ChargerIconeDepuisProjet("/Images/HDD Led - Read.ico");
            IconWrite = ChargerIconeDepuisProjet("/Images/HDD Led - Write.ico");
            IconReadWrite = ChargerIconeDepuisProjet("/Images/HDD Led - ReadWrite.ico");


            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.Items.Add("Ouvrir", null, OpenApp);
            contextMenu.Items.Add("Quitter", null, Quitter);

            // Starts hidden with a stock icon; MoniteurAsync shows it and replaces the icon on
            // each pass.
            _notifyIcon = new NotifyIcon
            {
                Text = "HDD Led\nClic-droit pour quitter.",
                Visible = false,
                Icon = System.Drawing.SystemIcons.Application,
                ContextMenuStrip = contextMenu
            };
        }

        /// <summary>
        /// Throws FileNotFoundException when the path does not resolve to a resource, so one
        /// missing icon stops Initialisation.
        /// </summary>
        private static Icon ChargerIconeDepuisProjet(string cheminRelatif)
        {
            var uri = new Uri(
                "pack://application:,,,/" + cheminRelatif.TrimStart('/'),
                UriKind.Absolute
            );

            var resource = System.Windows.Application.GetResourceStream(uri);
            if (resource != null)
            {
                return new Icon(resource.Stream);
            }

            throw new FileNotFoundException("Impossible de trouver l'icône : " + cheminRelatif);
        }

        public async Task InitialisationAsync()
        {
            // The counters are created on a pool thread so the UI thread is not held while that
            // completes.
            await Task.Run(() =>
            {
                ReadCounter = new PerformanceCounter("PhysicalDisk", "Disk Read Bytes/sec", "_Total");
                WriteCounter = new PerformanceCounter("PhysicalDisk", "Disk Write Bytes/sec", "_Total");
                // Rate counters return 0 on their first read, so this sample primes them before
                // the loop uses their values.
                ReadCounter.NextValue();
                WriteCounter.NextValue();
            });
        }

        public async Task MoniteurAsync()
        {
            MainWindow.Instance?.Dispatcher.Invoke(() =>
            {
                MainWindow.Instance.ShowInTaskbar = false;
                MainWindow.Instance.Hide();
            });

            await InitialisationAsync();

            // When started from the button handler this runs on the UI thread, since the awaits
            // here resume on the captured context, which is why the tray icon is touched directly.
            while (InProc == true)
            {
                float read = ReadCounter?.NextValue() ?? 0;
                float write = WriteCounter?.NextValue() ?? 0;

                _notifyIcon.Visible = true;
                _notifyIcon.Icon = IconInactif;

                // Any nonzero rate lights the icon: read 4096 with write 0 gives the read icon,
                // both nonzero gives the read-write icon, and both 0 keep the idle icon set just
                // above.
                if (read > 0 && write > 0) _notifyIcon.Icon = IconReadWrite;
                else if (read > 0) _notifyIcon.Icon = IconRead;
                else if (write > 0) _notifyIcon.Icon = IconWrite;

                // Ten 10 ms waits give roughly a 100 ms poll, while a cleared InProc ends the wait
                // within about 10 ms.
                for (short i = 0; i < 10 && InProc; i++)
                    await Task.Delay(10);
            }

            App.Current.Dispatcher.Invoke(() =>
            {
                _notifyIcon.Visible = false;
                MainWindow.Instance.Show();
                MainWindow.Instance.ShowInTaskbar = true;
                MainWindow.Instance.Show();
            });
        }



        void OpenApp(Object s, EventArgs e)
        {
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                var window = System.Windows.Application.Current.MainWindow as MainWindow;
                if (window != null)
                {
                    window.ShowInTaskbar = true;
                    window.WindowState = WindowState.Normal;
                    // Ending the loop is what makes MoniteurAsync hide the tray icon and show the
                    // window again.
                    InProc = false;
                    window.Activate();
                }
            });
        }

        void Quitter(Object s, EventArgs e)
        {
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                var window = System.Windows.Application.Current.MainWindow as MainWindow;
                if (window != null)
                {
                    window.Close();
                }
            });
        }
    }
}
