using System.Globalization;
using System.Resources;

namespace De.DorraRo.Localization {
    /// <summary>
    /// Gives the localized texts of the library.
    /// </summary>
    public static class LantavoLocalization {
        private static readonly ResourceManager _ResourceManager = new ResourceManager(
            "De.DorraRo.Localization.Strings", typeof(LantavoLocalization).Assembly);

        /// <summary>
        /// Gets the text of the key for the culture, or the key itself when there is no such
        /// text.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetLocalizedStringForKey(this CultureInfo culture, string key) {
            return _ResourceManager.GetString(key, culture) ?? key;
        }
    }
}
