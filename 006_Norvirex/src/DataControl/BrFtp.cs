using System.Xml.Serialization;
namespace Norvirex.DataControl
{
  /*****************************************************************************
   * 
   * @brief This is a Class of IO-base
   * 
   *****************************************************************************/
  public class BrFtp : BrIoBase
  {
    /*****************************************************************************
     * 
     * @brief Constractor
     * 
     *****************************************************************************/
    public BrFtp()
      :base()
    {
    }

    /*****************************************************************************
     * 
     * @brief The members of this class
     * 
     *****************************************************************************/
    [XmlElement("FtpParams")]
    public BrFtpParams ftpParams { get; set; }

    /*****************************************************************************
     * 
     * @brief ftpParams sets and gets
     * @param[in] ftpParams : BrFtpParams class
     * @return    ftpParams : BrFtpParams class
     * 
     *****************************************************************************/
    public BrFtpParams getFtpParams()
    {
      // Returns the same instance held by the property, so changes made through it show up in
      // later XML and JSON output.
      return this.ftpParams;
    }
    public void setFtpParams(BrFtpParams ftpParams)
    {
      this.ftpParams = ftpParams;
    }

    /*****************************************************************************
     * 
     * @brief serialization
     * @return BrJsonObject Class
     * 
     *****************************************************************************/
    public override BrJsonObject toJsonObject()
    {
      BrJsonObject json = base.toJsonObject();
      // A null params object is still written under the key, so the key "BrFtpParams" is always
      // present; the key name follows the class name, so renaming the class changes the JSON.
      json.put(typeof(BrFtpParams).Name, (this.getFtpParams() != null) ? this.getFtpParams().toJsonObject() : null);
      return json;
    }
  }

  /*****************************************************************************
   * 
   * @brief This is a Class of IO-base
   * 
   *****************************************************************************/
  public class BrFtpParams : BrIoBase
  {
    /// <summary>
    /// These limits and the default port are declared here but nothing in this class checks or
    /// applies them; the setters store any length and any port as given.
    /// </summary>
    public const int    FILENAME_STRING_MAX = 64;
    public const int    HOST_STRING_MAX = 64;
    public const int    USER_STRING_MAX = 32;
    public const int    PASSWORD_STRING_MAX = 32;
    public const int    STOREDIR_STRING_MAX = 60;
    /// <summary>
    /// Port 21 is the well-known FTP control port; portNum is not set to it by the constructor and
    /// stays 0 until set.
    /// </summary>
    public const int    PORT_FTP = 21;  

    /*****************************************************************************
     * 
     * @brief Constractor
     * 
     *****************************************************************************/
    public BrFtpParams()
      :base()
    {
    }

    /*****************************************************************************
     * 
     * @brief The members of this class
     * 
     *****************************************************************************/
    [XmlElement("FileName")]
    public string fileName     { get; set; }
    [XmlElement("Host")]
    public string host         { get; set; }
    [XmlElement("User")]
    public string user         { get; set; }
    [XmlElement("Password")]
    public string password     { get; set; }
    [XmlElement("StoreDir")]
    public string storeDir     { get; set; }
    [XmlElement("PassiveMode")]
    public bool   passiveMode  { get; set; }
    [XmlElement("PortNum")]
    public  int   portNum      { get; set; }

    /*****************************************************************************
     * 
     * @brief fileName sets and gets
     * @param[in] fileName : string
     * @return    fileName : string
     * 
     *****************************************************************************/
    public string getFileName()
    {
      return this.fileName;
    }
    public void setFileName(string prefixName)
    {
      // The parameter is named prefixName but it is stored unchanged as the whole file name.
      this.fileName = prefixName;
    }

    /*****************************************************************************
     * 
     * @brief host sets and gets
     * @param[in] host : string
     * @return    host : string
     * 
     *****************************************************************************/
    public string getHost()
    {
      return this.host;
    }
    public void setHost(string host)
    {
      this.host = host;
    }

    /*****************************************************************************
     * 
     * @brief user sets and gets
     * @param[in] user : string
     * @return    user : string
     * 
     *****************************************************************************/
    public string getUser()
    {
      return this.user;
    }
    public void setUser(string user)
    {
      this.user = user;
    }

    /*****************************************************************************
     * 
     * @brief password sets and gets
     * @param[in] password : string
     * @return    password : string
     * 
     *****************************************************************************/
    public string getPassword()
    {
      return this.password;
    }
    public void setPassword(string password)
    {
      this.password = password;
    }

    /*****************************************************************************
     * 
     * @brief storeDir sets and gets
     * @param[in] storeDir : string
     * @return    storeDir : string
     * 
     *****************************************************************************/
    public string getStoreDir()
    {
      return this.storeDir;
    }
    public void setStoreDir(string storeDir)
    {
      this.storeDir = storeDir;
    }

    /*****************************************************************************
     * 
     * @brief passiveMode sets and gets
     * @param[in] passiveMode : bool
     * @return    passiveMode : bool
     * 
     *****************************************************************************/
    public bool isPassiveMode()
    {
      return this.passiveMode;
    }
    /// <summary>
    /// Passive mode defaults to false, the bool default, when never set.
    /// </summary>
    public void setPassiveMode(bool trueIfEnable)
    {
      this.passiveMode = trueIfEnable;
    }

     /*****************************************************************************
     * 
     * @brief portNum sets and gets
     * @param[in] portNum : int
     * @return    portNum : int
     * 
     *****************************************************************************/
    public int getPortNum()
    {
      return this.portNum;
    }
    public void setPortNum(int portNum)
    {
      this.portNum = portNum;
    }
    
    /*****************************************************************************
     * 
     * @brief serialization
     * @return BrJsonObject Class
     * 
     *****************************************************************************/
    public override BrJsonObject toJsonObject()
    {
      // The base object already holds the "__any" entry, so these keys sit beside it.
      BrJsonObject json = base.toJsonObject();
      json.put("FileName", this.getFileName());
      json.put("Host", this.getHost());
      json.put("User", this.getUser());
      // The password goes into the JSON object as plain text, like every other field here.
      json.put("Password", this.getPassword());
      json.put("StoreDir", this.getStoreDir());
      // Bools and ints are put as typed values, not strings, unlike the string fields above.
      json.put("PassiveMode", this.isPassiveMode());
      json.put("PortNum", this.getPortNum());

      return json;
    }
  }
}
