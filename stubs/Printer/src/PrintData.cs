// Stand-in for the vendor's network printer: what its print services answer with, from its data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Printer
{
    /// <summary>
    /// The data file's "lpd" section holds the LPD queue names the printer takes jobs for
    /// ("queues"); its "pjl" section the answer to each @PJL INFO category, as the lines that
    /// follow the echoed command. Received jobs are kept under JobFolder ($PRINTER_JOBS, else
    /// printer-jobs in the temp folder).
    /// </summary>
    public sealed class PrintData
    {
        public List<string> LpdQueues { get; } = new List<string>();

        public Dictionary<string, string[]> PjlInfo { get; } = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        public string JobFolder { get; set; }

        public static PrintData Load(string path)
        {
            var jobFolder = System.Environment.GetEnvironmentVariable("PRINTER_JOBS");
            var data = new PrintData
            {
                JobFolder = string.IsNullOrEmpty(jobFolder) ? Path.Combine(Path.GetTempPath(), "printer-jobs") : jobFolder,
            };
            using (var document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                var root = document.RootElement;
                data.LpdQueues.AddRange(root.GetProperty("lpd").GetProperty("queues").EnumerateArray().Select(q => q.GetString()));
                foreach (var info in root.GetProperty("pjl").EnumerateObject())
                {
                    data.PjlInfo[info.Name] = info.Value.EnumerateArray().Select(l => l.GetString()).ToArray();
                }
            }
            return data;
        }

        /// <summary>
        /// A new name under JobFolder for a received job, unique across runs.
        /// </summary>
        internal string NewJobPath(string kind)
        {
            Directory.CreateDirectory(JobFolder);
            return Path.Combine(JobFolder, $"{kind}-{DateTime.Now:yyyyMMdd-HHmmss}-{Guid.NewGuid().ToString("N").Substring(0, 8)}");
        }
    }
}
