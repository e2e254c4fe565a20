/*
 * Wait-timeout event that adds nothing to BrErrorInfoEvent; only its type sets it apart.
 */
using System.Xml.Serialization;
namespace Norvirex.DataControl
{
    public class BrWaitTimeOutEvent : BrErrorInfoEvent
    {
    }

}
