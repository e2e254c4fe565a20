// Stand-in for the vendor's network printer: the services it runs over one data set.
using System;

namespace Printer
{
    /// <summary>
    /// The printer's services on 127.0.0.1 over one PrinterData. Each service is a class of its own
    /// (SnmpAgent; the TCP ports go beside it), made here and started by Start.
    /// </summary>
    public sealed class PrinterHost : IDisposable
    {
        public PrinterData Data { get; }
        public SnmpAgent Snmp { get; }

        /// <summary>
        /// snmpPort 0 takes a free port (tests).
        /// </summary>
        public PrinterHost(PrinterData data, int snmpPort = SnmpAgent.DefaultPort)
        {
            Data = data;
            Snmp = new SnmpAgent(data, snmpPort);
        }

        public void Start()
        {
            Snmp.Start();
        }

        public void Dispose()
        {
            Snmp.Dispose();
        }
    }
}
