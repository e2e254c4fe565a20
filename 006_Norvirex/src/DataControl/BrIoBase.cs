/*
 * Serves as the common base for the IO data classes. It carries one open list, written as the XML
 * element "__any", and starts a JSON object holding it that subclasses extend after calling
 * base.toJsonObject().
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Norvirex.DataControl
{
  /*****************************************************************************
   * 
   * @brief This is a Class of IO-base
   * 
   *****************************************************************************/
  public class BrIoBase
  {
    public static   int     INVALID = -1;
    protected const string  DUMMY_URL = "http://localhost";

    /*****************************************************************************
     * 
     * @brief Constractor
     * 
     *****************************************************************************/
    public BrIoBase()
    {
    }

    /*****************************************************************************
     * 
     * @brief The members of this class
     * 
     *****************************************************************************/
    [XmlElement("__any")]
    public List<object> __any { get; set; }

    /*****************************************************************************
     * 
     * @brief serialization
     * @return BrJsonObject Class
     * 
     *****************************************************************************/
    public virtual BrJsonObject toJsonObject()
    {
      // A fresh object is built on each call, so subclasses can add their keys to it without
      // affecting other calls; __any is put in as it stands, null when never set.
      BrJsonObject json = new BrJsonObject();        
      json.put("__any", this.__any);
      return json;
    }
  }
}
