/*
 * Describes a scan-and-send command as XML. Scan settings and callback URL fields are stored as
 * raw strings, and typed accessors convert them. Each getter maps the stored string to an enum
 * through the matching BrSerio class's nameValueOf. Each setter looks the enum up in a
 * BrEnumDictionaries table and stores the result via StringOrNull, so an empty table entry becomes
 * null and that element is left out of the XML. Transmission targets live in a single
 * BrTxProfiles, which the FTP, CIFS and SMTP setters each replace as a whole.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>IoコマンドXML</summary>
namespace Norvirex.DataControl
{
    /// <summary>
    /// Scan-and-send command whose JSON form is built on BrIoBase.toJsonObject.
    /// </summary>
    public class BrIoScanAndSend : BrIoBase
    {
        [XmlElement("TxProfiles")]
        public BrTxProfiles txProfiles { get; set; }

        [XmlElement("ScanTray")]
        public string scanTray { get; set; }

        [XmlElement("ColorMode")]
        public string colorMode { get; set; }

        [XmlElement("Resolution")]
        public string resolution { get; set; }

        [XmlElement("DocSize")]
        public string docSize { get; set; }

        [XmlElement("Density")]
        public string density { get; set; }

        [XmlElement("Contrast")]
        public string contrast { get; set; }

        [XmlElement("JpgQuality")]
        public string jpgQuality { get; set; }

        [XmlElement("FileType")]
        public string fileType { get; set; }

        [XmlElement("DuplexScanEnable")]
        public string duplexScanEnable { get; set; }

        [XmlElement("ShortEdgeBinding")]
        public string shortEdgeBinding { get; set; }

        /// <summary>
        /// The five AckUrl elements are plain strings with no typed accessors here; XmlSerializer
        /// writes each one only when it is non-null.
        /// </summary>
        [XmlElement("CmdRecvAckUrl")]
        public string cmdRecvAckUrl { get; set; }

        [XmlElement("JobStartAckUrl")]
        public string jobStartAckUrl { get; set; }

        [XmlElement("IoDataCommAckUrl")]
        public string ioDataCommAckUrl { get; set; }

        [XmlElement("JobStatusAckUrl")]
        public string jobStatusAckUrl { get; set; }

        [XmlElement("JobFinAckUrl")]
        public string jobFinAckUrl { get; set; }

        public BrTxProfiles getTxProfiles()
        {
            return txProfiles;
        }

        public void setTxProfiles(BrTxProfiles txProfiles)
        {
            this.txProfiles = txProfiles;
        }

        public BrScanTray getScanTray()
        {
            return BrSerioScanTray.nameValueOf(scanTray);
        }

        /// <summary>
        /// Stores the table's string for the tray, or null if that string is empty, which drops
        /// ScanTray from the serialized XML.
        /// </summary>
        public void setScanTray(BrScanTray scanTray)
        {
            this.scanTray = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.ScanTrayTable[scanTray]);
        }

        public BrColorMode getColorMode()
        {
            return BrSerioColorMode.nameValueOf(colorMode);
        }

        public void setColorMode(BrColorMode colorMode)
        {
            this.colorMode = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.ColorModeTable[colorMode]);
        }

        public BrResolution getResolution()
        {
            return BrSerioResolution.nameValueOf(resolution);
        }

        public void setResolution(BrResolution resolution)
        {
            this.resolution = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.ResolutionTable[resolution]);
        }

        public BrDocSize getDocSize()
        {
            return BrSerioDocSize.nameValueOf(docSize);
        }

        public void setDocSize(BrDocSize docSize)
        {
            this.docSize = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.DocSizeTable[docSize]);
        }

        public BrSelection5 getDensity()
        {
            return BrSerioSelection5.nameValueOf(density);
        }

        /// <summary>
        /// Density and contrast share Selection5Table and BrSerioSelection5, so both accept the
        /// same set of values.
        /// </summary>
        public void setDensity(BrSelection5 density)
        {
            this.density = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.Selection5Table[density]);
        }

        public BrSelection5 getContrast()
        {
            return BrSerioSelection5.nameValueOf(contrast);
        }

        public void setContrast(BrSelection5 contrast)
        {
            this.contrast = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.Selection5Table[contrast]);
        }

        public BrSelection3 getJpgQuality()
        {
            return BrSerioSelection3.nameValueOf(jpgQuality);
        }

        public void setJpgQuality(BrSelection3 jpgQuality)
        {
            this.jpgQuality = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.Selection3Table[jpgQuality]);
        }

        public BrFileType getFileType()
        {
            return BrSerioFileType.nameValueOf(fileType);
        }

        public void setFileType(BrFileType fileType)
        {
            this.fileType = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.FileTypeTable[fileType]);
        }

        /// <summary>
        /// A missing element means false. Otherwise the text is lowercased and parsed, so True or
        /// TRUE give true, and any text other than true or false makes bool.Parse throw
        /// FormatException.
        /// </summary>
        public bool isDuplexScanEnable()
        {
            if (duplexScanEnable == null)
            {
                return false;
            }
            return bool.Parse(duplexScanEnable.ToLower());
        }

        /// <summary>
        /// bool.ToString writes True or False, which isDuplexScanEnable reads back.
        /// </summary>
        public void setDuplexScanEnable(bool duplexScanEnable)
        {
            this.duplexScanEnable = duplexScanEnable.ToString();
        }

        /// <summary>
        /// Duplex applies when the capability list has either two-sided mode. For example, a list
        /// with only TwoSidedLongEdge gives true here but false from isApplicableShortEdgeBinding.
        /// A null list gives false.
        /// </summary>
        public static bool isApplicableDuplexScanEnable(List<BrDocumentDuplex> capslist)
        {
            if (capslist == null)
            {
                return false;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedLongEdge))
            {
                return true;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedShortEdge))
            {
                return true;
            }
            return false;
        }

        public bool isShortEdgeBinding()
        {
            if (shortEdgeBinding == null)
            {
                return false;
            }
            // Parsed without lowercasing; bool.Parse ignores case, so True and true both read as
            // true.
            return bool.Parse(shortEdgeBinding);
        }

        public void setShortEdgeBinding(bool shortEdgeBinding)
        {
            this.shortEdgeBinding = shortEdgeBinding.ToString();
        }

        /// <summary>
        /// Only TwoSidedShortEdge qualifies; a null list, or a list without it, gives false.
        /// </summary>
        public static bool isApplicableShortEdgeBinding(List<BrDocumentDuplex> capslist)
        {
            if (capslist == null)
            {
                return false;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedShortEdge))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks from TxProfiles to Ftp, returning null at the first missing level instead of
        /// throwing.
        /// </summary>
        public BrFtpParams getFtp()
        {
            BrTxProfiles profiles = getTxProfiles();
            if (profiles == null)
            {
                return null;
            }
            BrFtp ftp = profiles.getFtp();
            if (ftp == null)
            {
                return null;
            }
            return ftp.getFtpParams();
        }

        /// <summary>
        /// Builds a fresh BrTxProfiles holding only the FTP entry, so any earlier CIFS or SMTP
        /// target is discarded; null clears all profiles.
        /// </summary>
        public void setFtp(BrFtpParams ftpParams)
        {
            if (ftpParams == null)
            {
                setTxProfiles(null);
                return;
            }
            BrFtp ftp = new BrFtp();
            ftp.setFtpParams(ftpParams);
            BrTxProfiles profiles = new BrTxProfiles();
            profiles.setFtp(ftp);
            setTxProfiles(profiles);
        }

        public BrCifsParams getCifs()
        {
            BrTxProfiles profiles = getTxProfiles();
            if (profiles == null)
            {
                return null;
            }
            BrCifs cifs = profiles.getCifs();
            if (cifs == null)
            {
                return null;
            }
            return cifs.getCifsParams();
        }

        /// <summary>
        /// Same replacement rule as setFtp: only the CIFS target remains afterwards, and null
        /// removes every profile.
        /// </summary>
        public void setCifs(BrCifsParams cifsParams)
        {
            if (cifsParams == null)
            {
                setTxProfiles(null);
                return;
            }
            BrCifs cifs = new BrCifs();
            cifs.setCifsParams(cifsParams);
            BrTxProfiles profiles = new BrTxProfiles();
            profiles.setCifs(cifs);
            setTxProfiles(profiles);
        }

        /// <summary>
        /// Returns the BrSmtp itself, one level shallower than getFtp and getCifs, which unwrap to
        /// their params objects.
        /// </summary>
        public BrSmtp getSmtp()
        {
            BrTxProfiles profiles = getTxProfiles();
            if (profiles == null)
            {
                return null;
            }
            return profiles.getSmtp();
        }

        /// <summary>
        /// Replaces TxProfiles with one holding only this SMTP entry; null clears all profiles.
        /// </summary>
        public void setSmtp(BrSmtp smtp)
        {
            if (smtp == null)
            {
                setTxProfiles(null);
                return;
            }
            BrTxProfiles profiles = new BrTxProfiles();
            profiles.setSmtp(smtp);
            setTxProfiles(profiles);
        }

        /// <summary>
        /// Keys are type names, so density and contrast appear under BrDensity and BrContrast even
        /// though their values are BrSelection5. JpgQuality uses the composite key
        /// JpgQuality.BrSelection3. Each value is the getter's result turned into text with
        /// ToString.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put(typeof(BrTxProfiles).Name, getTxProfiles() != null ? getTxProfiles().toJsonObject() : null);
            json.put(typeof(BrScanTray).Name, getScanTray().ToString());
            json.put(typeof(BrColorMode).Name, getColorMode().ToString());
            json.put(typeof(BrResolution).Name, getResolution().ToString());
            json.put(typeof(BrDocSize).Name, getDocSize().ToString());
            json.put(typeof(BrDensity).Name, getDensity().ToString());
            json.put(typeof(BrContrast).Name, getContrast().ToString());
            json.put("JpgQuality." + typeof(BrSelection3).Name, getJpgQuality().ToString());
            json.put(typeof(BrFileType).Name, getFileType().ToString());
            json.put("DuplexScanEnable", isDuplexScanEnable());
            json.put("ShortEdgeBinding", isShortEdgeBinding());
            return json;
        }
    }
}
