// Stand-in for the vendor's network printer: its Serio sessions, commands and events (/serio_smp).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Printer
{
    /// <summary>
    /// One session at a time: create_session while another one lives answers 423 Locked. A session
    /// ends on delete or after "sessionTimeoutSeconds" without a request naming it; an unknown
    /// session answers 404. Commands (IoCopy, IoScanAndSend, NotifyDevStatus) are kept and become
    /// jobs whose events each fetch hands out: a copy or a scan-and-send gives JobReceived with
    /// JobStarted, then JobDone with "documentPages" pages; a status notification gives one
    /// JobStatusChanged with "deviceStatus". IoContinue answers with SubCommandResult; deleting a job
    /// ends it (JobDone, ErrorInfo 30, or NotificationEnd). A command that names no open job answers
    /// 400 with ErrorCode=70.
    /// </summary>
    public sealed class SerioApi
    {
        private const string FormType = "application/x-www-form-urlencoded";

        private sealed class Job
        {
            public int Id;
            public XElement Command;
            public int Step;
        }

        private sealed class Session
        {
            public int Id;
            public DateTime LastSeen;
            public readonly Queue<XElement[]> Events = new Queue<XElement[]>();
            public readonly List<Job> Jobs = new List<Job>();
        }

        private readonly JsonNode _data;
        private readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        private int _nextSessionId = 1, _nextCommandId = 1;

        /// <summary>
        /// Every command and subcommand received, in order.
        /// </summary>
        public List<XElement> Received { get; } = new List<XElement>();

        public SerioApi(JsonNode data)
        {
            _data = data;
        }

        /// <summary>
        /// True when the session lives; the request then counts as its activity.
        /// </summary>
        public bool Touch(string sessionId)
        {
            lock (_sessions)
            {
                Expire();
                if (int.TryParse(sessionId, out var id) && _sessions.TryGetValue(id, out var session))
                {
                    session.LastSeen = DateTime.UtcNow;
                    return true;
                }
                return false;
            }
        }

        public HttpsReply Answer(string method, string path, Dictionary<string, string> query, byte[] body)
        {
            lock (_sessions)
            {
                if (method != (path == "session/event/fetch" ? "GET" : "POST"))
                {
                    return HttpsReply.Text(405, "text/plain", "Method Not Allowed");
                }
                if (path == "create_session")
                {
                    Expire();
                    if (_sessions.Count > 0)
                    {
                        return HttpsReply.Text(423, "text/plain", "Locked");
                    }
                    var created = new Session { Id = _nextSessionId++, LastSeen = DateTime.UtcNow };
                    _sessions[created.Id] = created;
                    return HttpsReply.Text(200, FormType, "session_id=" + created.Id);
                }
                if (!Touch(query.GetValueOrDefault("session_id")))
                {
                    return HttpsReply.Text(404, "text/plain", "Not Found");
                }
                var session = _sessions[int.Parse(query["session_id"])];
                int.TryParse(query.GetValueOrDefault("command_id"), out var commandId);
                var job = session.Jobs.FirstOrDefault(j => j.Id == commandId);
                switch (path)
                {
                    case "session/delete":
                        _sessions.Remove(session.Id);
                        return HttpsReply.Text(200, FormType, "");
                    case "session/register_command":
                        var command = XElement.Load(new MemoryStream(body)).Elements().First();
                        Received.Add(command);
                        session.Jobs.Add(job = new Job { Id = _nextCommandId++, Command = command });
                        return HttpsReply.Text(200, FormType, "command_id=" + job.Id);
                    case "session/command/register_subcommand":
                        if (job == null)
                        {
                            return HttpsReply.Text(400, FormType, "ErrorCode=70");
                        }
                        Received.Add(XElement.Load(new MemoryStream(body)).Elements().First());
                        session.Events.Enqueue(new[] { new XElement("SubCommandResult", new XElement("ErrorInfo", 1)) });
                        return HttpsReply.Text(200, FormType, "");
                    case "session/command/delete":
                        if (job == null)
                        {
                            return HttpsReply.Text(400, FormType, "ErrorCode=70");
                        }
                        session.Jobs.Remove(job);
                        session.Events.Enqueue(new[] { job.Command.Name == "NotifyDevStatus"
                            ? new XElement("NotificationEnd", new XElement("ErrorInfo", 1))
                            : new XElement("JobDone", new XElement("ErrorInfo", 30)) });
                        return HttpsReply.Text(200, FormType, "");
                    case "session/event/fetch":
                        return Fetch(session);
                }
                return HttpsReply.Text(404, "text/plain", "Not Found");
            }
        }

        /// <summary>
        /// The next event of the session as multipart/mixed (its session_id and the SerioEvent, each
        /// on one line), or 204 when there is none.
        /// </summary>
        private HttpsReply Fetch(Session session)
        {
            var elements = session.Events.Count > 0 ? session.Events.Dequeue() : Advance(session);
            if (elements == null)
            {
                return new HttpsReply { Status = 204 };
            }
            var ev = new XElement("SerioEvent", new XAttribute("version", "1.1"), elements);
            const string boundary = "serio-event-boundary";
            var text = $"--{boundary}\r\nContent-Type: {FormType}\r\nContent-Disposition: form-data; name=\"session_id\"\r\n\r\n" +
                       $"session_id={session.Id}\r\n" +
                       $"--{boundary}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Disposition: form-data; name=\"Event\"\r\n\r\n" +
                       ev.ToString(SaveOptions.DisableFormatting) + $"\r\n--{boundary}--\r\n";
            return HttpsReply.Text(200, $"multipart/mixed; boundary={boundary}", text);
        }

        private XElement[] Advance(Session session)
        {
            var job = session.Jobs.FirstOrDefault(j => j.Step == 0 || j.Command.Name != "NotifyDevStatus");
            if (job == null)
            {
                return null;
            }
            job.Step++;
            if (job.Command.Name == "NotifyDevStatus")
            {
                var status = _data["deviceStatus"];
                return new[] { new XElement("JobStatusChanged",
                    new XElement("Status", new XAttribute("priority", (string)status["priority"]),
                        status["items"].AsObject().Select(i => new XElement("StsItem", new XAttribute("name", i.Key), (int)i.Value))),
                    new XElement("ReasonDetail", (int)status["reasonDetail"]),
                    new XElement("Description", (string)status["description"])) };
            }
            if (job.Step == 1)
            {
                return new[] { new XElement("JobReceived"), new XElement("JobStarted") };
            }
            session.Jobs.Remove(job);
            return new[] { new XElement("JobDone", new XElement("ErrorInfo", 1), new XElement("NumPages", (int)_data["documentPages"])) };
        }

        private void Expire()
        {
            var limit = DateTime.UtcNow.AddSeconds(-(int)_data["sessionTimeoutSeconds"]);
            foreach (var old in _sessions.Values.Where(s => s.LastSeen < limit).ToList())
            {
                _sessions.Remove(old.Id);
            }
        }
    }
}
