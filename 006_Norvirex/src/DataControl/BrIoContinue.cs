using System.Xml.Serialization;
namespace Norvirex.DataControl
{
  /// <summary>
  /// Summary description for BrIoContinue.
  /// </summary>
  public class BrIoContinue : BrIoBase
  {
    public BrIoContinue()
      :base()
    {
    }

    /// <summary>
    /// userChoice and operationId default to 0 when never set.
    /// </summary>
    [XmlElement("UserChoice")]
    public int userChoice { get; set; }

    [XmlElement("OperationId")]
    public int operationId { get; set; }

    /// <summary>
    /// parameter userChoice sets and gets
    /// </summary>
    /// <param name="userChoice">userChoice</param>
    /// <returns>userChoice</returns>
    public int getUserChoice()
    {
      return this.userChoice;
    }
    public void setUserChoice(BrUserOption userChoice)
    {
      // Stored as the enum's numeric value; the getter returns that int, not a BrUserOption, so
      // callers must cast back.
      this.userChoice = (int) userChoice;
    }


    /// <summary>
    /// parameter operationId sets and gets
    /// </summary>
    /// <param name="operationId">operationId</param>
    /// <returns>operationId</returns>
    public int getOperationId()
    {
      return this.operationId;
    }
    public void setOperationId(int operationId)
    {
      this.operationId = operationId;
    }
  }
}
