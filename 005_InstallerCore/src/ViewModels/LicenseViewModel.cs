/*
 * Builds the numbered list of license entries. GetLicenses groups a directory's files by the name
 * found before a .LICENSE or .NOTICE marker, then sorts and numbers those names.
 */
using System;
using MvvmCross.ViewModels;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;

namespace Installer.Core.ViewModels
{
    public class LicenseViewModel : MvxViewModel
    {
        public Action CloseAction { get; set; }
        private static readonly string LICENSE_SUFFIX = ".LICENSE";
        private static readonly string NOTICE_SUFFIX = ".NOTICE";

        public LicenseViewModel(Action closeAction)
        {
            CloseAction = closeAction;
        }

        /// <summary>
        /// For example, zlib.LICENSE, zlib.NOTICE and abc.LICENSE.txt give "1. abc" with one file
        /// and "2. zlib" with two. Marker matching ignores case but grouping does not, so
        /// Zlib.LICENSE and zlib.NOTICE form separate entries. A missing directory gives an empty
        /// list.
        /// </summary>
        public IEnumerable<LicenseDisplayObject> GetLicenses(DirectoryInfo dir)
        {
            if (!dir.Exists)
            {
                return new List<LicenseDisplayObject>();
            }

            var dict = new Dictionary<string, List<FileInfo>>();
            foreach (var file in dir.EnumerateFiles())
            {
                var productName = GetProductName(file);
                if (!string.IsNullOrEmpty(productName))
                {
                    if (dict.ContainsKey(productName))
                    {
                        dict[productName].Add(file);
                    }
                    else
                    {
                        dict[productName] = new List<FileInfo> { file };
                    }
                }
            }

            // The Select runs lazily, so each enumeration of the result builds new
            // LicenseDisplayObject instances from the same dictionary.
            return dict.Keys.OrderBy(e => e).Select((e, index) => new LicenseDisplayObject(e, dict[e], index));
        }

        private string GetProductName(FileInfo file)
        {
            var fileName = file.Name;
            var i = fileName.IndexOf(LICENSE_SUFFIX, StringComparison.OrdinalIgnoreCase);
            // Requiring i > 0 rejects a name that starts with the marker, such as .LICENSE, which
            // would give an empty product name; such files are skipped.
            if (i > 0)
            {
                return fileName.Substring(0, i);
            }

            i = fileName.IndexOf(NOTICE_SUFFIX, StringComparison.OrdinalIgnoreCase);
            if (i > 0)
            {
                return fileName.Substring(0, i);
            }

            return null;
        }
    }

    public class LicenseDisplayObject
    {
        public string ProductName { get; private set; }
        public IEnumerable<FileInfo> LicenseFiles { get; private set; }

        /// <summary>
        /// With an index the name gets a one-based prefix, so index 0 gives "1. name"; without one
        /// the name is kept unchanged.
        /// </summary>
        public LicenseDisplayObject(string productName, IEnumerable<FileInfo> licenseFiles, int? index = null)
        {
            if (index == null)
            {
                ProductName = productName;
            }
            else
            {
                ProductName = string.Format("{0}. {1}", index + 1, productName);
            }
            LicenseFiles = licenseFiles;
        }
    }
}
