/*
 * Represents one SerioEvent XML document returned by an event fetch. Each kind of event is an
 * optional child element mapped to its own property and is null when absent. getReceivedEventList
 * gathers the non-null ones in a fixed order. The session id is not part of the XML: it starts at
 * -1 and ExecuteFetch sets it from the separate session_id part of the reply.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using Norvirex.DataControl;

namespace Norvirex.DataControl {
    [XmlRootAttribute(ELEMENT_NAME)]
    public class BrSerioEvent : BrXmlRootElement {
        public const string ELEMENT_NAME = "SerioEvent";
        /// <summary>
        /// Maps an empty prefix to an empty namespace. Passed to XmlSerializer.Serialize, this
        /// leaves out the default xsi and xsd namespace declarations.
        /// </summary>
        public XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces(new XmlQualifiedName[]{
            new XmlQualifiedName("","")
        });

        /// <summary>
        /// A private field, so XmlSerializer neither reads nor writes it. It stays -1 until
        /// setSessionId is called.
        /// </summary>
        private int sessionId = -1;
        /// <summary>
        /// Read from the version attribute of the SerioEvent element.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; }

        /// <summary>
        /// Each event element is optional. A document with only JobDone leaves every other property
        /// null.
        /// </summary>
        [XmlElement("JobReceived")]
        public BrJobReceivedEvent jobReceivedEvent { get; set; }

        [XmlElement("JobStarted")]
        public BrJobStartedEvent jobStartedEvent{ get; set; }

        [XmlElement("JobDone")]
        public BrJobDoneEvent jobDoneEvent{ get; set; }

        [XmlElement("LaunchReqReceived")]
        public BrLaunchReqReceivedEvent launchReqReceivedEvent{ get; set; }

        [XmlElement("LockDone")]
        public BrLockDoneEvent lockDoneEvent{ get; set; }

        [XmlElement("UserInput")]
        public BrUserInputEvent userInputEvent{ get; set; }

        [XmlElement("DbReadDone")]
        public BrDbReadDoneEvent dbReadDoneEvent{ get; set; }

        [XmlElement("DbUpdateDone")]
        public BrDbUpdateDoneEvent dbUpdateDoneEvent{ get; set; }

        [XmlElement("JobOnePagePrinted")]
        public BrJobOnePagePrintedEvent jobOnePagePrintedEvent{ get; set; }

        [XmlElement("JobOnePageScaned")]
        public BrJobOnePageScannedEvent jobOnePageScannedEvent{ get; set; }

        [XmlElement("JobDataCommDone")]
        public BrJobDataCommDoneEvent jobDataCommDoneEvent{ get; set; }

        [XmlElement("DlImgIdentified")]
        public BrDlImgIdentifiedEvent dlImgIdentifiedEvent{ get; set; }

        [XmlElement("JobStatusChanged")]
        public BrJobStatusChangedEvent jobStatusChangedEvent{ get; set; }

        [XmlElement("SubCommandResult")]
        public BrSubCommandResultEvent subCommandResultEvent{ get; set; }

        [XmlElement("SessionClosed")]
        public BrSessionClosedEvent sessionClosedEvent{ get; set; }

        [XmlElement("NotificationEnd")]
        public BrNotificationEndEvent notificationEndEvent{ get; set; }

        [XmlElement("WaitTimeOut")]
        public BrWaitTimeOutEvent waitTimeOutEvent{ get; set; }



        public int getSessionId() {
            return sessionId;
        }
        public void setSessionId(int sessionId) {
            this.sessionId = sessionId;
        }
        public string getVersion() {
            return version;
        }

        /// <summary>
        /// Returns the present events in declaration order, skipping nulls. For a document with
        /// JobStarted and JobDone, this gives [started, done], and a document with no known child
        /// gives an empty list. Every event type must derive from BrSerioEventException to be added
        /// here.
        /// </summary>
        public List<BrSerioEventException> getReceivedEventList() {
            List<BrSerioEventException> list = new List<BrSerioEventException>();
            listadd(list, jobReceivedEvent);
            listadd(list, jobStartedEvent);
            listadd(list, jobDoneEvent);
            listadd(list, launchReqReceivedEvent);
            listadd(list, lockDoneEvent);
            listadd(list, userInputEvent);
            listadd(list, dbReadDoneEvent);
            listadd(list, dbUpdateDoneEvent);
            listadd(list, jobOnePagePrintedEvent);
            listadd(list, jobOnePageScannedEvent);
            listadd(list, jobDataCommDoneEvent);
            listadd(list, dlImgIdentifiedEvent);
            listadd(list, jobStatusChangedEvent);
            listadd(list, subCommandResultEvent);
            listadd(list, sessionClosedEvent);
            listadd(list, notificationEndEvent);
            listadd(list, waitTimeOutEvent);
            return list;
        }
        /// <summary>
        /// Drops absent events so that the list holds only those present in the document.
        /// </summary>
        private void listadd(List<BrSerioEventException> list, BrSerioEventException ev) {
            if (ev == null)
                return;
            list.Add(ev);
        }


        /// <summary>
        /// These accessors return the deserialized child, or null when the element was missing.
        /// </summary>
        public BrJobReceivedEvent getJobReceivedEvent() {
            return jobReceivedEvent;
        }

        public BrJobStartedEvent getJobStartedEvent() {
            return jobStartedEvent;
        }

        public BrJobDoneEvent getJobDoneEvent() {
            return jobDoneEvent;
        }

        public BrLaunchReqReceivedEvent getLaunchReqReceivedEvent() {
            return launchReqReceivedEvent;
        }

        public BrLockDoneEvent getLockDoneEvent() {
            return lockDoneEvent;
        }

        public BrUserInputEvent getUserInputEvent() {
            return userInputEvent;
        }

        public BrDbReadDoneEvent getDbReadDoneEvent() {
            return dbReadDoneEvent;
        }

        public BrDbUpdateDoneEvent getDbUpdateDoneEvent() {
            return dbUpdateDoneEvent;
        }

        public BrJobOnePagePrintedEvent getJobOnePagePrintedEvent() {
            return jobOnePagePrintedEvent;
        }

        public BrJobDataCommDoneEvent getJobDataCommDoneEvent() {
            return jobDataCommDoneEvent;
        }

        public BrDlImgIdentifiedEvent getDlImgIdentifiedEvent() {
            return dlImgIdentifiedEvent;
        }

        public BrJobStatusChangedEvent getJobStatusChangedEvent() {
            return jobStatusChangedEvent;
        }

        public BrSubCommandResultEvent getSubCommandResultEvent() {
            return subCommandResultEvent;
        }

        public BrSessionClosedEvent getSessionClosedEvent() {
            return sessionClosedEvent;
        }

        public BrNotificationEndEvent getNotificationEndEvent() {
            return notificationEndEvent;
        }

        public BrWaitTimeOutEvent getWaitTimeOutEvent() {
            return waitTimeOutEvent;
        }
    }

}
