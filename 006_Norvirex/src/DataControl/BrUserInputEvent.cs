/*
 * Error-info event that also carries the values the user entered, read from its UserInputValues
 * element.
 */
using System.Xml.Serialization;
using System.Xml;
namespace Norvirex.DataControl
{
	public class BrUserInputEvent : BrErrorInfoEvent
    {
        [XmlElement("UserInputValues")]
        public BrUserInputValues userInputValues { get; set; }

        public BrUserInputValues getUserInputValues()
        {
            return userInputValues;
        }
    }
    /// <summary>
    /// Declares no members, so none of the element's child data is kept.
    /// </summary>
    public class BrUserInputValues
    {
        //Inputされた値は拡張できるのでBrUserInputEventのサブクラスとして置かない
    }

}
