/*
 * Read-only view of one message. The owning MailManager sets its subject, sender and receive time
 * when it creates it, and fetches its attachment list by ID only when that list is first
 * requested.
 */
using System;

namespace SelmeVia
{
    public class MailMsg
    {
        internal object _ID;
        internal MailManager _MailManager;
        internal string _Subject;
        internal string _From;
        internal DateTime _Recieved;
        internal string[] _Attachments;

        public string Subject { get{return _Subject;}}
        public string From { get{return _From;}}
        public DateTime Recieved { get{return _Recieved;}}
        public string[] Attachments 
        { 
            get
            {
                // The list is fetched once and then cached; if the manager returns null, the fetch
                // runs again on the next access.
                if (_Attachments == null) _Attachments = _MailManager.GetAttachments(_ID); 
                return _Attachments;
            }
        }

        internal MailMsg(MailManager aManager, object aID, string aSubject, string aFrom, DateTime aReceived)
        {
            _MailManager = aManager;
            _ID = aID;
            _Subject = aSubject;
            _From = aFrom;
            _Recieved = aReceived;
        }
    }
}
