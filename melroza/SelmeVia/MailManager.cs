/*
 * Sends a file as a mail attachment over SMTP and lets a caller browse, fetch and delete
 * attachment-bearing messages in a POP3 mailbox through the MailBee library. Sending builds a
 * fresh Smtp object on each call. Receiving shares one lazily opened Pop3 connection and the
 * _Messages list between calls. GetMessageList has to run first: it opens the connection,
 * downloads headers into _Messages and returns MailMsg entries carrying each message's server
 * index. GetAttachments, SaveAttachmentAs and DeleteMessage then look messages up by that index,
 * and Close drops both the connection and the list.
 */
using System;
using System.Collections;
using System.Resources;
using MailBee;
using MailBee.Mime;
using MailBee.Pop3Mail;
using MailBee.SmtpMail;

namespace SelmeVia
{
    public class MailManager
    {
        /// <summary>
        /// Supplies the localized error texts that the rs* properties below look up by key.
        /// </summary>
        internal static ResourceManager rm = new ResourceManagerEx("SelmeVia.MailManager");

        private static string _Licence = "YOUR-MAILBEE-LICENSE-KEY";

        private string _SMTPServer;
        private string _DestEMailAddress;
        private string _ReturnEMailAddress;
        private string _POP3Server;
        private string _UserName;
        private string _Password;
        /// <summary>
        /// Holds the headers from the last GetMessageList. GetAttachments swaps an entry for the
        /// fully downloaded message, and Close sets the list to null.
        /// </summary>
        private MailMessageCollection _Messages;
        /// <summary>
        /// Stays null until the Pop3 property first connects; Close resets it so the next use
        /// reconnects.
        /// </summary>
        private Pop3 _Pop3;
        /// <summary>
        /// Optional callback that receives (value, max); DoProgress skips it when it is null.
        /// </summary>
        public MailManagerProgressProc Progress;

        internal static string rsMessageNotFound { get { return rm.GetString("MessageNotFound"); } }
        internal static string rsAttachmentNotFound { get { return rm.GetString("AttachmentNotFound"); } }
        internal static string rsPOP3ServerNotSet { get { return rm.GetString("POP3ServerNotSet"); } }
        internal static string rsSMTPServerNotSet { get { return rm.GetString("SMTPServerNotSet"); } }
        internal static string rsDestEMailNotSet { get { return rm.GetString("DestEMailNotSet"); } }
        internal static string rsReturnEMailNotSet { get { return rm.GetString("ReturnEMailNotSet"); } }

        public string SMTPServer { get { return _SMTPServer; } set { _SMTPServer = value; } }
        public string DestEMailAddress { get { return _DestEMailAddress; } set { _DestEMailAddress = value; } }
        public string ReturnEMailAddress { get { return _ReturnEMailAddress; } set { _ReturnEMailAddress = value; } }
        public string POP3Server { get { return _POP3Server; } set { _POP3Server = value; } }
        public string UserName { get { return _UserName; } set { _UserName = value; } }
        public string Password { get { return _Password; } set { _Password = value; } }

        /// <summary>
        /// Connects and logs in only on first access, reporting steps 0, 1 and 2 out of 100; later
        /// reads return the cached connection. The field is assigned only after login succeeds, so
        /// a failing Connect or Login leaves _Pop3 null and the next access starts again from
        /// scratch. Login is skipped entirely when no user name is set.
        /// </summary>
        private Pop3 Pop3
        {
            get
            {
                if (_Pop3 == null)
                {
                    Pop3 lPop3 = new Pop3();
                    
                    DoProgress(0, 100);
                    lPop3.Connect(_POP3Server);
                    DoProgress(1, 100);
                    if (_UserName != null && _UserName != "")
                    {
                        try
                        {
                            lPop3.Login(_UserName, _Password, AuthenticationMethods.Regular);
                        }
                        // try the plain login first; on a negative reply reconnect and let the library choose the method
                        catch (MailBeePop3NegativeResponseException)
                        {
                            if (lPop3.IsConnected) lPop3.Disconnect();
                            lPop3.Connect(_POP3Server);
                            lPop3.Login(_UserName, _Password);
                        }
                    }
                    _Pop3 = lPop3;
                    DoProgress(2, 100);
                }
                return _Pop3;
            }
        }

        public MailManager()
        {
            Smtp.LicenseKey = _Licence;
            // The property and its MailBee type share the name Pop3, so Pop3.LicenseKey binds to
            // the type's static key, as Smtp.LicenseKey does, and the constructor opens no
            // connection.
            Pop3.LicenseKey = _Licence;
        }

        /// <summary>
        /// Settings are checked first, so nothing is built when a server or address is missing. The
        /// same user name and password as for POP3 are handed to the SMTP server.
        /// Global.DefaultTimeout is a library-wide setting and stays at 60000 after this call
        /// returns.
        /// </summary>
        public void SendFile(string aSubject, string aFilePath, string aFileName)
        {
            CheckSMTPSetting();
            Global.DefaultTimeout = 60000;
            Smtp lSmtp = new Smtp();
            lSmtp.From.AsString = _ReturnEMailAddress;
            lSmtp.To.Add(_DestEMailAddress);
            lSmtp.Message.Attachments.Add(aFilePath, aFileName);
            lSmtp.Subject = aSubject;
            lSmtp.SmtpServers.Add(_SMTPServer, _UserName, _Password);

            // Up to three send attempts: the first two failures are swallowed and retried at once,
            // and the third is rethrown.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    lSmtp.Send();
                    break;
                }
                catch (MailBeeException ex)
                {
                    if (i == 2) throw ex;
                    continue;
                }
            }
        }

        /// <summary>
        /// Checked in the order server, destination, return address; the first null or empty one
        /// decides the exception kind.
        /// </summary>
        private void CheckSMTPSetting()
        {
            if (_SMTPServer == null || _SMTPServer == "") throw new EMailException(EMailExceptionKind.SMTPServerNotSet, rsSMTPServerNotSet);
            if (_DestEMailAddress == null || _DestEMailAddress == "") throw new EMailException(EMailExceptionKind.DestAddressNotSet, rsDestEMailNotSet);
            if (_ReturnEMailAddress == null || _ReturnEMailAddress == "") throw new EMailException(EMailExceptionKind.ReturnAddressNotSet, rsReturnEMailNotSet);
        }

        /// <summary>
        /// Progress runs on a scale of message count plus 3. With 5 headers the max is 8, the loop
        /// reports 4 through 8, and the final call repeats 8 of 8. Only messages that have
        /// attachments and a matching subject are returned, each carrying its IndexOnServer as the
        /// ID the other methods use.
        /// </summary>
        public MailMsg[] GetMessageList(string aSubject, bool aExact)
        {
            ArrayList lResult = new ArrayList();
            DoProgress(0, 0);            
            CheckPOP3Setting();
            // Replaces any list from an earlier call, so entries that GetAttachments had fetched
            // in full are dropped again.
            _Messages = Pop3.DownloadMessageHeaders();
            DoProgress(3, 100);

            int i = 3;
            foreach (MailMessage lMsg in _Messages)
            {
                if (lMsg.HasAttachments && SubjectCorresponds(lMsg.Subject, aSubject, aExact))
                {
                    lResult.Add(new MailMsg(this, lMsg.IndexOnServer, lMsg.Subject, lMsg.From.ToString(), lMsg.DateReceived));
                }
                DoProgress(++i, _Messages.Count + 3);
            }
            DoProgress(_Messages.Count + 3, _Messages.Count + 3);
            return (MailMsg[])lResult.ToArray(typeof(MailMsg));
        }

        private void CheckPOP3Setting()
        {
            if (_POP3Server == null || _POP3Server == "") throw new EMailException(EMailExceptionKind.POP3ServerNotSet, rsPOP3ServerNotSet);
        }

        /// <summary>
        /// Downloads the full message for an ID from GetMessageList and puts it into _Messages in
        /// place of its header-only entry, appended at the end, so SaveAttachmentAs later finds the
        /// attachments there. Returns the attachment file names in the message's order; a message
        /// without attachments gives an empty array.
        /// </summary>
        internal string[] GetAttachments(object aID)
        {
            MailMessage lMessage = _Pop3.DownloadEntireMessage((int)aID);
            for (int i = 0; i < _Messages.Count; i++)
            {
                if (_Messages[i].IndexOnServer == (int)aID)
                {
                    _Messages.RemoveAt(i);
                    break;
                }
            }
            _Messages.Add(lMessage);
            string[] lResult = new string[lMessage.Attachments.Count];
            for (int i = 0; i < lMessage.Attachments.Count; i++)
            {
                lResult[i] = lMessage.Attachments[i].Filename;
            }
            return lResult;
        }

        /// <summary>
        /// Exact mode compares the whole subject case-insensitively. Otherwise the pattern may
        /// appear anywhere, so "data" matches "Meter Data 05", and an empty pattern matches every
        /// subject.
        /// </summary>
        private bool SubjectCorresponds(string aSubject, string aPatern, bool aExact)
        {
            if (aExact) return String.Compare(aSubject, aPatern, true) == 0;
            else return aSubject.IndexOf(aPatern, StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        protected void DoProgress(int aValue, int aMax)
        {
            if (Progress != null) Progress(aValue, aMax);
        }

        /// <summary>
        /// Finds the message by ID, then the first attachment whose file name equals
        /// aAttachmentName case-sensitively, and writes it over aDestFile; it deletes the message
        /// on the server only if asked. Throws attachment-not-found when the message exists but has
        /// no such file name, and message-not-found when the ID is not listed.
        /// </summary>
        public void SaveAttachmentAs(MailMsg aMsg, string aAttachmentName, string aDestFile, bool aDeleteAfter)
        {
            foreach (MailMessage lMsg in _Messages)
            {
                if (lMsg.IndexOnServer == (int)aMsg._ID)
                {
                    foreach (Attachment lAttachment in lMsg.Attachments)
                    {
                        if (lAttachment.Filename == aAttachmentName)
                        {
                            lAttachment.Save(aDestFile, true);
                            if (aDeleteAfter) _Pop3.DeleteMessage(lMsg.IndexOnServer);
                            return;
                        }
                    }
                    throw new ArgumentException(rsAttachmentNotFound);
                }
            }
            throw new ArgumentException(rsMessageNotFound);
        }

        /// <summary>
        /// Deletes only a message listed by the last GetMessageList; an ID not in _Messages raises
        /// message-not-found.
        /// </summary>
        public void DeleteMessage(MailMsg aMsg)
        {
            foreach (MailMessage lMsg in _Messages)
            {
                if (lMsg.IndexOnServer == (int)aMsg._ID)
                {
                    Pop3.DeleteMessage(lMsg.IndexOnServer);
                    return;
                }
            }
            throw new ArgumentException(rsMessageNotFound);
        }
    
        /// <summary>
        /// Can be called more than once. After it, the next Pop3 access reconnects, and
        /// GetMessageList has to run again before any lookup.
        /// </summary>
        public void Close()
        {
            if (_Pop3 != null)
            {
                if (_Pop3.IsConnected) _Pop3.Disconnect();
                _Pop3 = null;
            }
            _Messages = null;
        }
    }
}
