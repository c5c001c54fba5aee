/*
 * Asks a web service for the latest version of this program, identified by ID, and records the
 * result in EtatUpdate for the menu and the about window to read later. CheckForUpdatesAsync
 * compares the server's answer with the assembly version and, on the UI thread, offers to open the
 * download page.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Reflection;
using System.Diagnostics;

public static class ClassUpdate
{
    static readonly HttpClient client = new HttpClient();
    /// <summary>
    /// Stays at -1 when the request throws, because the empty catch leaves it untouched.
    /// </summary>
    public static int EtatUpdate = -1; // -1 = erreur / 0 = A jour / 1 = A mettre à jour !
    public static int ID = 6;

    public static string Version
    {
        get
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return version?.ToString() ?? "1.0.0.0";
        }
    }

    public static async Task CheckForUpdatesAsync()
    {
        try
        {
            client.Timeout = TimeSpan.FromSeconds(5);

            string url = "https://softwares.zaldaro.example/update.php?ID=" + ID.ToString();
            string versionServeur = await client.GetStringAsync(url).ConfigureAwait(false);
            versionServeur = versionServeur.Trim();

            if (versionServeur.Contains("[VERSION]"))
            {
                versionServeur = versionServeur.Replace("[VERSION]", "").Trim().Replace("[/VERSION]", "").Trim();

                if (!string.IsNullOrEmpty(versionServeur) && versionServeur != Version)
                {
                    // ConfigureAwait(false) lets the rest run on a pool thread, and the message
                    // box and EtatUpdate belong on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        EtatUpdate = 1;

                        var result = MessageBox.Show(
                            $"Une nouvelle version est disponible !\n" +
                            $"Version actuelle : {Version}\n" +
                            $"Version disponible : {versionServeur}\n" +
                            $"Voulez-vous la télécharger ?",
                            "Mise à jour",
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Information);

                        if (result == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo
                            {
                                FileName = "https://softwares.zaldaro.example/software.php?ID=" + ID.ToString(),
                                UseShellExecute = true
                            });
                        }
                    });
                }
                else EtatUpdate = 0;
            }
            else EtatUpdate = -1;
        }
        catch
        {
        }
    }
}
