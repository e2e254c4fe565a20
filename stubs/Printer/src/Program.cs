// Stand-in for the vendor's network printer: runs its services on 127.0.0.1 until stopped.
using System;
using System.IO;
using System.Threading;

namespace Printer
{
    public static class Program
    {
        /// <summary>
        /// Printer [DATA_FILE] [--snmp-port N] [--https-port N]. DATA_FILE defaults to $PRINTER_DATA,
        /// else printer.json beside the program; the SNMP port defaults to 161, the HTTPS one to 443.
        /// </summary>
        public static int Main(string[] args)
        {
            string dataFile = System.Environment.GetEnvironmentVariable("PRINTER_DATA");
            int snmpPort = SnmpAgent.DefaultPort, httpsPort = HttpsService.DefaultPort;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--snmp-port" && i + 1 < args.Length)
                {
                    snmpPort = int.Parse(args[++i]);
                }
                else if (args[i] == "--https-port" && i + 1 < args.Length)
                {
                    httpsPort = int.Parse(args[++i]);
                }
                else
                {
                    dataFile = args[i];
                }
            }
            dataFile = string.IsNullOrEmpty(dataFile) ? Path.Combine(AppContext.BaseDirectory, "printer.json") : dataFile;

            using (var printer = new PrinterHost(PrinterData.Load(dataFile), snmpPort))
            using (var https = new HttpsService(printer.Data, dataFile, httpsPort))
            {
                printer.Start();
                Lpd.Start(PrintData.Load(dataFile));
                Raw9100.Start(PrintData.Load(dataFile), Raw9100.DefaultPort, printer.Data);
                ScanPort.Start(dataFile);
                https.Start();
                Console.WriteLine($"Printer stand-in on 127.0.0.1: SNMP udp/{printer.Snmp.Port}, HTTPS tcp/{https.Port}, data {dataFile}");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
