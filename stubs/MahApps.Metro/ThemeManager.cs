// Replaces MahApps.Metro's ThemeManager, Accent and AppTheme: an accent and a theme are the resource dictionaries
// Styles/Accents/<name>.xaml of this assembly.
using System;
using System.Linq;
using System.Windows;

namespace MahApps.Metro
{
    public class Accent
    {
        public Accent(string name)
        {
            Name = name;
            Resources = new ResourceDictionary { Source = ThemeManager.AccentUri(name) };
        }

        public string Name { get; private set; }
        public ResourceDictionary Resources { get; private set; }
    }

    public class AppTheme
    {
        public AppTheme(string name)
        {
            Name = name;
            Resources = new ResourceDictionary { Source = ThemeManager.AccentUri(name) };
        }

        public string Name { get; private set; }
        public ResourceDictionary Resources { get; private set; }
    }

    public static class ThemeManager
    {
        /// <summary>
        /// Only the Blue accent exists here, so GetAccent gives null for every other name, such as
        /// Red or Green, which MahApps.Metro ships.
        /// </summary>
        private static readonly string[] Accents = { "Blue" };
        private static readonly string[] AppThemes = { "BaseLight", "BaseDark" };

        internal static Uri AccentUri(string name)
        {
            return new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/" + name + ".xaml");
        }

        /// <summary>
        /// Null for a name this assembly has no accent of.
        /// </summary>
        public static Accent GetAccent(string name)
        {
            // Each call builds a new Accent with its own dictionary, while MahApps.Metro hands
            // back one shared instance per name.
            return Accents.Contains(name) ? new Accent(name) : null;
        }

        public static AppTheme GetAppTheme(string name)
        {
            return AppThemes.Contains(name) ? new AppTheme(name) : null;
        }

        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            ChangeAppStyle(app.Resources, newAccent, newTheme);
        }

        public static void ChangeAppStyle(Window window, Accent newAccent, AppTheme newTheme)
        {
            ChangeAppStyle(window.Resources, newAccent, newTheme);
        }

        /// <summary>
        /// Puts the accent and the theme in place of the accent and theme dictionaries merged before.
        /// </summary>
        private static void ChangeAppStyle(ResourceDictionary resources, Accent newAccent, AppTheme newTheme)
        {
            if (newAccent == null || newTheme == null)
                throw new ArgumentNullException(newAccent == null ? nameof(newAccent) : nameof(newTheme));
            foreach (var old in resources.MergedDictionaries.Where(d => d.Source != null && d.Source.OriginalString.Contains("/Styles/Accents/")).ToList())
                resources.MergedDictionaries.Remove(old);
            resources.MergedDictionaries.Add(newAccent.Resources);
            resources.MergedDictionaries.Add(newTheme.Resources);
        }
    }
}
