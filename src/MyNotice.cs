/*
 * Keeps the login notices and scrolling marquee texts that arrive in network messages. MyNotice
 * rebuilds its notice list from each sync message. MyMarquee appends each incoming text to one of
 * two lists, chosen by whether it came from a GM.
 */
using UnityEngine;
using System.Collections.Generic;
class LoginNoticeInfo
{
    public int id;
    public string title;
    public string content;
}
class MyNotice {
    public MyNotice()
    {
        this.loginNotice = new List<LoginNoticeInfo>();
    }

    public List<LoginNoticeInfo> loginNotice
    {
        get;
        private set;
    }
    public void OnSycnNotice(Elvaro.Proto.LoginNotice netMsg)
    {
        // Clearing first makes the list hold only the notices of the latest message, not an
        // accumulation.
        loginNotice.Clear();

        for (int i = 0; i < netMsg.notices.Count; i++)
        {
            LoginNoticeInfo item = new LoginNoticeInfo();
            item.id = netMsg.notices[i].id;
            item.title = netMsg.notices[i].title;
            item.content = netMsg.notices[i].content;
            this.loginNotice.Add(item);
        }
    }
}
class MyMarquee
{
    public MyMarquee()
    {
        marqueeString = new List<string>();
        gmString = new List<string>();
    }
    public List<string> gmString { get; private set; }
    public List<string> marqueeString { get; private set; }
    /// <summary>
    /// GM texts are appended without any limit; all other texts go to the capped marquee list.
    /// </summary>
    public void OnSycnMarquee(Elvaro.Proto.ScrollMsg netMsg)
    {
        if (netMsg.isFromGM)
        {
            if (this.gmString != null)
            {
                this.gmString.Add(netMsg.text);
            }
        }
        else
        {
            // The count is checked before adding, so at 50 entries one more is still added; the
            // list stops at 51 and later texts are dropped.
            if (this.marqueeString != null && this.marqueeString.Count <= 50)
            {
                this.marqueeString.Add(netMsg.text);
            }
        }
    }
}
