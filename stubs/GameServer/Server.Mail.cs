// Stand-in for the game server: the mailbox. The account's mails (from the data file's account
// start) go out in MAIL_UPDATE_SYNC at login; MAIL_READ marks one read; MAIL_GET_ATTACHMENT gives
// its attachments (drop objects), deletes it (MAIL_DELETE_SYNC) and answers with what was given.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterMail()
        {
            On<MailRead>(CmdType.MAIL_READ, OnMailRead);
            On<MailGetAttachment>(CmdType.MAIL_GET_ATTACHMENT, OnMailGetAttachment);
        }

        void SendMailSync(Connection conn, Account acc)
        {
            MailUpdateSync sync = new MailUpdateSync { lastMailID = acc.mails.Count == 0 ? -1 : acc.mails.Max(m => m.mailID) };
            sync.mails.AddRange(acc.mails);
            conn.Send(MsgType.MAIL_UPDATE_SYNC, sync);
        }

        void OnMailRead(Connection conn, MailRead req)
        {
            MailInfo mail = accounts[conn.session.uid].mails.Find(m => m.mailID == req.mailID);
            if (mail != null && mail.readTime <= mail.createTime)
            {
                mail.readTime = Now.ToUnixTimeMilliseconds();
            }
        }

        void OnMailGetAttachment(Connection conn, MailGetAttachment req)
        {
            Account acc = accounts[conn.session.uid];
            MailInfo mail = acc.mails.Find(m => m.mailID == req.mailID);
            if (mail == null)
            {
                SendFailure(conn, ErrorCode.FAIL);
                return;
            }
            acc.mails.Remove(mail);
            GiveDrops(conn, acc, mail.attchments.Select(a => new KeyValuePair<string, int>(
                TableFile.Get("drops_object").Find("物品编号", a.dropID.ToString())["物品索引"], a.count)));
            conn.Send(MsgType.MAIL_DELETE_SYNC, new MailDeleteSync { mailID = mail.mailID });
            MailGetAttachmentResult result = new MailGetAttachmentResult { mailID = mail.mailID };
            result.attchments.AddRange(mail.attchments);
            conn.Send(MsgType.MAIL_GET_ATTACHMENT_RESULT, result);
        }
    }

    /// <summary>A mail of the data file: sent that many hours before the account was made; attachments are drop objects by id.</summary>
    public class MailData
    {
        public string title;
        public string text;
        public int hoursAgo;
        public List<MailAttachment> attachments = new List<MailAttachment>();

        public MailInfo ToMail(int mailID, DateTimeOffset now)
        {
            MailInfo mail = new MailInfo { mailID = mailID, title = title, text = text, readTime = 0, createTime = now.AddHours(-hoursAgo).ToUnixTimeMilliseconds() };
            mail.attchments.AddRange(attachments);
            return mail;
        }
    }
}
