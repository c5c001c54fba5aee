/*
 * About dialog that fills its text blocks in code. It shows the program name and version from the
 * executing assembly, a fixed creation text, the assembly file's creation time as the last
 * modification, and the update state recorded by ClassUpdate, each with its own colour. Hyperlinks
 * in the window open in the default browser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Navigation;

namespace WpfApp1
{
    public partial class WindowApropos : System.Windows.Window
    {
        public WindowApropos()
        {
            InitializeComponent();

            TextBlockNom.Text = Assembly.GetExecutingAssembly().GetName().Name;

            TextBlockVersion.Inlines.Clear();
            TextBlockVersion.Inlines.Add(new System.Windows.Documents.Run("Version : ")
            {
                Foreground = Brushes.SteelBlue,
                FontWeight = System.Windows.FontWeights.Bold
            });
            // Same version string that the update check compares with the server's answer.
            TextBlockVersion.Inlines.Add(ClassUpdate.Version);

            TextBlockDateCreation.Inlines.Clear();
            TextBlockDateCreation.Inlines.Add(new System.Windows.Documents.Run("Date de création : ") { FontWeight = System.Windows.FontWeights.Bold });
            TextBlockDateCreation.Inlines.Add(new System.Windows.Documents.Run("20 février 2026") { Foreground = Brushes.MediumVioletRed });

            // This is the file system creation time of the assembly file, so it reflects when this
            // copy was created on this machine.
            DateTime dateCreation = File.GetCreationTime(Assembly.GetExecutingAssembly().Location);
            TextBlockDateUpdate.Inlines.Clear();
            TextBlockDateUpdate.Inlines.Add(new System.Windows.Documents.Run("Date de la dernière modification : ") { FontWeight = System.Windows.FontWeights.Bold });
            // The "d MMMM yyyy" pattern writes the month name in the current culture's language.
            TextBlockDateUpdate.Inlines.Add(new System.Windows.Documents.Run($"{dateCreation.ToString("d MMMM yyyy")}") { Foreground = Brushes.MediumVioletRed });

            TextBlockUpdate.Inlines.Clear();
            TextBlockUpdate.Inlines.Add(new System.Windows.Documents.Run("Etat de la mise à jour : ") { FontWeight = System.Windows.FontWeights.Bold });
            string Update = "";
            System.Windows.Media.Brush UpdateColor = Brushes.Black;
            // Any value other than -1, 0 or 1 leaves the text empty and black.
            if (ClassUpdate.EtatUpdate == -1)
            {
                Update = "Echec de la vérification.";
                UpdateColor = Brushes.Red;
            }
            if (ClassUpdate.EtatUpdate == 0)
            {
                Update = "A jour !";
                UpdateColor = Brushes.Green;
            }
            if (ClassUpdate.EtatUpdate == 1)
            {
                Update = "Une jour mise à jour est disponible.";
                UpdateColor = Brushes.Orange;
            }
            TextBlockUpdate.Inlines.Add(new System.Windows.Documents.Run(Update) { Foreground = UpdateColor, FontWeight = System.Windows.FontWeights.Bold });

            // Sizes each separator 30 units narrower than the window width.
            Separator1.Width = this.Width - 30;
            Separator2.Width = this.Width - 30;

            TextBlockInfos.Inlines.Clear();
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run("Merci pour l'utilisation de mes logiciels !\n\n") { FontWeight = System.Windows.FontWeights.Bold });
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run("Visitez mon site web. Vous trouverez d'autres programmes intéressants. "));
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run("Vous pourrez aussi signaler un bug ou proposer des améliorations.\n\n"));
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run("Obvadex ") { FontWeight = System.Windows.FontWeights.Bold });
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run("♥") { Foreground = System.Windows.Media.Brushes.Red, FontFamily = new System.Windows.Media.FontFamily("Segoe UI Emoji"), FontWeight = System.Windows.FontWeights.Bold });
            TextBlockInfos.Inlines.Add(new System.Windows.Documents.Run(" 🌸") { Foreground = System.Windows.Media.Brushes.HotPink, FontFamily = new System.Windows.Media.FontFamily("Segoe UI Emoji"), FontWeight = System.Windows.FontWeights.Bold });
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
            {
                UseShellExecute = true
            });
            // Marks the navigation as handled so that the Hyperlink does not also try to navigate
            // its own host.
            e.Handled = true;
        }
    }
}
