/*
 * Pairs a normalized model name with a list of ROM version strings and answers exact-match lookups
 * against them.
 */
namespace Norvirex.Print
{
    /// <summary>
    /// Immutable class. A pair of model-name and rom version itself.
    /// </summary>
    public class NGFirmInfo
    {
        readonly string modelName;
        readonly string[] romVersions;

        public NGFirmInfo(string modelName, params string[] romVersions)
        {
            this.modelName = RemoveHeaderAndFooter(modelName);
            this.romVersions = romVersions;
        }

        /// <summary>
        /// Removes the two fixed substrings wherever they occur, not only at the ends, so a
        /// decorated name and a bare name compare equal.
        /// </summary>
        private string RemoveHeaderAndFooter(string modelName)
        {
            if (modelName == null) { return null; }
            return modelName.Replace("Brother ", "").Replace(" series", "");
        }

        public bool EqualsModel(string targetModelName)
        {
            if (targetModelName == null) { return false; }
            return RemoveHeaderAndFooter(targetModelName).Equals(modelName);
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive. A model created with no versions holds an
        /// empty array and matches no ROM version.
        /// </summary>
        public bool ContainsRomVersion(string romVersion)
        {
            if (romVersion == null) { return false; }
            foreach (var ver in romVersions)
            {
                if (romVersion.Equals(ver))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
