// Stand-in for the game server: what the settings window reaches (jobs 39 and 40). GIFT_CARD_GET
// gives a code of the data file's gift codes its rewards, once per account, with the FEEDBACK of
// success; any other code, or one the account has used, gets the FEEDBACK of an invalid code. The
// handbooks read the collection, which the sync after login carries (COLLECTION_SYNC).
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterSettings()
        {
            On<GiftCardGet>(CmdType.GIFT_CARD_GET, OnGiftCardGet);
        }

        void OnGiftCardGet(Connection conn, GiftCardGet req)
        {
            Account acc = accounts[conn.session.uid];
            GiftCardData card = data.giftCards.Find(c => c.code == req.cardID);
            if (card == null || !acc.giftCardsUsed.Add(card.code))
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = ErrorCode.GIFT_CARD_GET_ERROR });
                return;
            }
            GiveDrops(conn, acc, card.rewards.Select(r => new KeyValuePair<string, int>(r.item, r.count)));
            conn.Send(MsgType.FEEDBACK, new Feedback { code = ErrorCode.GIFT_CARD_GET_SUCCESS });
        }

        /// <summary>The settings part of the sync after login: the collection the handbooks mark.</summary>
        void SendSettingsLoginSync(Connection conn, Account acc)
        {
            conn.Send(MsgType.COLLECTION_SYNC, acc.collection);
        }
    }
}
