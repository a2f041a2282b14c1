/*
 * Keeps the player's mailbox on the client. InsertMail turns each server MailInfo into a Mail with
 * times converted through serverTime and ignores IDs it already holds. An unread counter is kept
 * in step on insert, delete and read. ReadMail stamps the read time, notifies the server and
 * re-sorts the list with MailUIComparer, so GetMail positions follow that order.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;

public class Mail
{
	public class Attachment
	{
		public int count;
		public int dropID = -1;

		public Attachment(int dropID_, int count_)
		{
			dropID = dropID_;
			count = count_;
		}
	}

	public int mailID;
	public string strTitle = string.Empty;
	public string strText = string.Empty;
	public List<Attachment> listAttachment = new List<Attachment>();

	public DateTime dtCreate = new DateTime();

	public long readTime;
	public long createTime;

	/// <summary>
	/// Lifetimes in seconds: 86400 (one day) once read, 1296000 (fifteen days) while unread.
	/// </summary>
	public static int MAIL_EXPIRED_SECONDS_READ = 86400;
	public static int MAIL_EXPIRED_SECONDS_UNREAD = 1296000;

	public Mail()
	{
	}

	/// <summary>
	/// Counts from readTime if read and from createTime if not, never below zero; an unread mail
	/// created 1,000,000 seconds ago has 296000 left.
	/// </summary>
	public long getTimeRemain()
	{
		long expired = 0;
		if (IsRead())
		{
			expired = MAIL_EXPIRED_SECONDS_READ - (Game.GetInstance().serverTime.GetServerTicks() - readTime) / TimeSpan.TicksPerSecond;
		}
		else
		{
			expired = MAIL_EXPIRED_SECONDS_UNREAD - (Game.GetInstance().serverTime.GetServerTicks() - createTime) / TimeSpan.TicksPerSecond;
		}

		return expired < 0 ? 0 : expired;
	}

	/// <summary>
	/// A zero read time leaves a mail unread whenever createTime is positive.
	/// </summary>
	public bool IsRead()
	{
		return readTime > createTime;
	}
}
public class MyMail
{
	public class MailUIComparer : IComparer<Mail>
	{
		public MailUIComparer()
		{
		}

		// IComparer...
		public int Compare(Mail x, Mail y)
		{
			// Unread mails sort first because a read mail scores 1; within the same state the
			// higher mailID comes first, so IDs 7 and 9 order as 9, 7.
			if (x.IsRead() != y.IsRead())
			{
				return (x.IsRead() ? 1 : 0) - (y.IsRead() ? 1 : 0);
			}
			else
			{
				return y.mailID - x.mailID;
			}
		}
	}

	private int mailUnreadCount;
	private HashSet<int> setMailID = new HashSet<int>();
	private List<Mail> listMail = new List<Mail>();

	/// <summary>
	/// Starts at -1 and changes only through SetLastMailID.
	/// </summary>
	private int lastMailID = -1;

	public MyMail()
	{
	}

	public void InsertMail(MailInfo infoMail)
	{
		if (setMailID.Contains(infoMail.mailID))
		{
			return;
		}

		Mail mail = new Mail();
		mail.mailID = infoMail.mailID;
		mail.strTitle = infoMail.title;
		mail.strText = infoMail.text;

		mail.readTime = Game.GetInstance().serverTime.JaveTicksToLocaltime(infoMail.readTime);
		mail.createTime = Game.GetInstance().serverTime.JaveTicksToLocaltime(infoMail.createTime);
		mail.dtCreate = new DateTime(mail.createTime);

		for (int i = 0; i < infoMail.attchments.Count; i++)
		{
			Mail.Attachment objAttachment = new Mail.Attachment(infoMail.attchments[i].dropID, infoMail.attchments[i].count);
			mail.listAttachment.Add(objAttachment);
		}

		if (!mail.IsRead())
		{
			mailUnreadCount++;
		}

		listMail.Add(mail);
		setMailID.Add(infoMail.mailID);
	}

	public void DeleteMail(int mailID)
	{
		for (int i = 0; i < listMail.Count; i++)
		{
			if (listMail[i].mailID == mailID)
			{
				if (!listMail[i].IsRead())
				{
					mailUnreadCount--;
				}

				listMail.RemoveAt(i);
				setMailID.Remove(mailID);
				break;
			}
		}
	}

	public void ClearMail()
	{
		setMailID.Clear();
		listMail.Clear();

		mailUnreadCount = 0;
	}

	/// <summary>
	/// The counter and server message change only for a mail that was still unread; the list is
	/// re-sorted even when the ID is not found.
	/// </summary>
	public void ReadMail(int mailID)
	{
		for (int i = 0; i < listMail.Count; i++)
		{
			if (listMail[i].mailID == mailID)
			{
				if (!listMail[i].IsRead())
				{
					mailUnreadCount--;
					listMail[i].readTime = Game.GetInstance().serverTime.GetServerTicks();

					//发送协议
					MailRead read = new MailRead();
					read.mailID = mailID;
					NetMsg.GetInstance().net.SendData<MailRead>(CmdType.MAIL_READ, read);
				}

				break;
			}
		}

		SortMail();
	}

	public void GetAttachment(int mailID)
	{
		MailGetAttachment Get = new MailGetAttachment();
		Get.mailID = mailID;
		NetMsg.GetInstance().net.SendData<MailGetAttachment>(CmdType.MAIL_GET_ATTACHMENT, Get);
	}

	/// <summary>
	/// A negative count is clamped to zero and stored back.
	/// </summary>
	public int GetMailUnReadCount()
	{
		if (mailUnreadCount < 0)
		{
			mailUnreadCount = 0;
		}

		return mailUnreadCount;
	}

	public int GetMailCount()
	{
		return listMail.Count;
	}

	public void SortMail()
	{
		listMail.Sort(new MailUIComparer());
	}

	public Mail GetMail(int pos)
	{
		if (pos < 0 || pos >= listMail.Count)
		{
			return null;
		}

		return listMail[pos];
	}

	public int GetLastMailID()
	{
		return lastMailID;
	}

	public void SetLastMailID(int mailID)
	{
		lastMailID = mailID;
	}
}
