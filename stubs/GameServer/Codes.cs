// Stand-in for the game's server: the result codes, repeated from src (AppDefine.SERVER_REQ_*,
// ApiDefine, ServerResCode, ApiRequest.ErrorCode, AppDefine.code; /work/notes/RESULT_CODES.md) and
// from the literal numbers the callbacks compare with. The one place the server keeps them.
namespace GameServer;

public static class Codes
{
	// common (AppDefine.SERVER_REQ_*)
	public const int OK = 0;
	public const int ERROR = -1;
	public const int MAINTENANCE = -17;
	public const int UUID_ERR = -33;
	public const int SESSION_OVER = -36;
	public const int ACCOUNT_STOP = -65;
	public const int APP_UPDATE = -66;
	public const int SERVICE_END = -256;

	// check_name (UserEntryInputNameConfirm) / user.change_name: 2 = bad name + name_error 1 empty, 2 too long, 3 NG word
	public const int NAME_BAD = 2;
	public const int NAME_TAKEN = 3;            // check_name; user.change_name: same name as before
	public const int NAME_ERR_EMPTY = 1, NAME_ERR_LONG = 2, NAME_ERR_NG = 3;
	// register (ApiDefine.ServerResponse / ServerNgUserReason)
	public const int REG_ALREADY = 1, REG_NG_USER = 2, REG_DUPLICATE = 3, REG_NG_BIRTHDAY = 4;		// NG_USER + name_error as check_name's
	// transfer
	public const int TRANSFER_FAILED = 1, TRANSFER_SAME = 2;
	// user.get_transfer_code
	public const int TRANSFER_NOT_ISSUED = 1;
	// text_error / comment_error values (board, chat, comment)
	public const int TEXT_EMPTY = 1, TEXT_LONG = 2, TEXT_NG = 3;
	// user.set_comment
	public const int COMMENT_EMPTY = 1, COMMENT_LONG = 2, COMMENT_NG = 3;
	// user.recover_ap
	public const int RECOVER_NOT_NEEDED = 1, RECOVER_NO_GOLD = 2;
	// user.use_item
	public const int USE_NO_ITEM = 1, USE_NOT_NEEDED = 2;
	// user.sell_item
	public const int SELL_UNSALABLE = 1, SELL_NOT_OWNED = 2;
	// user.sell_crop
	public const int SELLCROP_NONE = 1, SELLCROP_TOO_MANY = 2, SELLCROP_NOT_SOLD = 3;
	// user.good
	public const int GOOD_SELF = 1, GOOD_NOT_FRIEND = 2, GOOD_TODAY = 3;
	// user.up_status (StatusDivide: 1, 2)
	public const int STATUS_NO_POINT = 1, STATUS_BAD = 2;
	// blacklist.register / unregister
	public const int BL_NO_USER = 1, BL_ALREADY = 2, BL_SELF = 3, BL_NOT_LISTED = 2;

	// farm actions (FarmServer is the game's own; these are the numbers the stand-in returns)
	public const int FARM_NO_AP = 1;          // not enough HP (AP)
	public const int FARM_BAD_FIELD = 2;      // the field is not in the state the action needs
	public const int FARM_NO_ITEM = 3;        // no seed / object / item in the warehouse
	public const int FARM_WAREHOUSE_FULL = 4; // harvest or storing an object would overflow the warehouse
	public const int FARM_NO_STR = 5;         // cultivation / object skill too low
	public const int FARM_FIELD_OVER = 6;     // plowing beyond field_max
	public const int FARM_NOT_ALLOWED = 7;    // not this player's farm (friend/couple rules)
	public const int FARM_DIVORCING = 10;     // farm.use_farm_item: divorce pending
	// farm.use_farm_item (ActionMenuItemScarecrow)
	public const int FARMITEM_UNUSABLE = 1, FARMITEM_NOT_OWNED = 2, FARMITEM_STILL_ACTIVE = 3;
	// farm.levelup (CheckFarmPopup / HouseObject)
	public const int LVUP_RESTRICTED = 1, LVUP_LEVEL = 2, LVUP_MAX = 3, LVUP_NO_GOLD = 4, LVUP_NO_POINT = 5;
	// house.upgrade / house.extend_farm_field / house.extend_item_capacity
	public const int HOUSE_MAX = 1, HOUSE_LEVEL = 2, HOUSE_NO_GOLD = 3;
	// machicom.achieve
	public const int MACHICOM_NONE = 1, MACHICOM_NOT_MET = 2, MACHICOM_DONE = 3;

	// friend.request (FriendApply)
	public const int FREQ_SELF = 1, FREQ_BLACK = 2, FREQ_FRIEND = 3, FREQ_SENT = 4, FREQ_RECEIVED = 5, FREQ_MY_FULL = 6, FREQ_HIS_FULL = 7;
	// friend.cancel_request (ApiRequest.ErrorCode)
	public const int FRIEND_IS = 1, FRIEND_REQUEST_NOT = 2;
	// friend.reply_request
	public const int FREPLY_FRIEND = 1, FREPLY_NO_REQUEST = 2, FREPLY_MY_FULL = 3, FREPLY_HIS_FULL = 4;
	// friend.leave
	public const int LEAVE_NOT_FRIEND = 1, LEAVE_SPOUSE = 2;
	// friend.upgrade_space (FriendNumAddPopup: 1 max, 2 diamonds)
	public const int SPACE_MAX = 1, SPACE_NO_GOLD = 2;
	// friend.propose
	public const int PROP_MARRIED = 3, PROP_KLEVEL = 4, PROP_SAME_SEX = 5, PROP_NOT_FRIEND = 6, PROP_HIS_MARRIED = 7,
		PROP_BLACK = 8, PROP_SENT = 9, PROP_RECEIVED = 10, PROP_FRIENDSHIP = 11, PROP_UNCONFIRMED = 12, PROP_ITEMS_LEFT = 13;
	// friend.reply_proposal (1 = not proposed to; 3,5,6,7,13 as friend.propose)
	public const int RPROP_NONE = 1;
	// friend.cancel_proposal (ProposeInviteConfirm: 1 already married to them, 2 already refused, 3 not proposed)
	public const int CPROP_MARRIED = 1, CPROP_REFUSED = 2, CPROP_NONE = 3;
	// friend.close_proposal
	public const int CLOSE_NOT_PROPOSED = 1, CLOSE_NOT_ANSWERED = 2;
	// friend.attend_wedding
	public const int WED_NOT_FRIEND = 1, WED_NONE = 2;
	// friend.check_advice
	public const int ADVICE_NOT_FRIEND = 1;
	// couple.*
	public const int COUPLE_NONE = 1;
	public const int DIV_ALREADY_APPLIED = 2, DIV_ALREADY_RECEIVED = 3, DIV_NOT_APPLIED = 2;
	public const int DIVCONF_NONE = 1, DIVCONF_DONE = 2;
	public const int CHAT_TEXT = 2, CHAT_NO_LOG = 3, CHAT_DELETED = 4, CHAT_OTHER_COUPLE = 5, CHAT_OWN = 6, CHAT_ALREADY_GOOD = 7,
		CHAT_ALREADY_DELETED = 8, CHAT_CANNOT_DELETE = 9;
	// present.send
	public const int PRESENT_UNGIVABLE = 1, PRESENT_NOT_FRIEND = 2, PRESENT_INTERVAL = 3, PRESENT_NOT_OWNED = 4, PRESENT_LEVEL = 5;
	// present.receive / saved_item.receive: none (the callbacks read `over` for a full warehouse)

	// board.post_topic (3 not friend, 4 blacklisted, 5 text/comment error)
	public const int TOPIC_NOT_FRIEND = 3, TOPIC_BLACK = 4, TOPIC_TEXT = 5;
	// board.post_reply (ServerResCode.BOARD_TOPIC_REPLY_WRITE_*)
	public const int REPLY_NO_TOPIC = 1, REPLY_TOPIC_DELETED = 2, REPLY_NOT_FRIEND_BOARD = 3, REPLY_BLACK = 4,
		REPLY_NOT_FRIEND_TOPIC = 5, REPLY_BLACK_BOARD = 6, REPLY_TEXT = 7;
	// board.topic_good (ServerResCode.BOARD_TOPIC_GOOD_ERROR_*)
	public const int TGOOD_NONE = 11, TGOOD_ALREADY = 12, TGOOD_MINE = 13, TGOOD_DELETED = 14, TGOOD_NOT_FRIEND_BOARD = 15, TGOOD_NOT_FRIEND_TOPIC = 16;
	// board.reply_good
	public const int RGOOD_NONE = 1, RGOOD_ALREADY = 2, RGOOD_NO_TOPIC = 3, RGOOD_MINE = 4, RGOOD_DELETED = 5, RGOOD_NOT_FRIEND_BOARD = 6;
	// board.topic_good_list / reply_good_list
	public const int GLIST_NONE = 1, GLIST_NOT_MINE = 2;
	// board.delete_topic / delete_reply, help.report
	public const int DEL_NONE = 1, DEL_ALREADY = 2, DEL_FORBIDDEN = 3;

	// shop.buy
	public const int SHOP_NONE = 1, SHOP_NO_MONEY = 2, SHOP_NO_GOLD = 3, SHOP_LIMIT = 4, SHOP_FULL = 5;
	// gacha.exec
	public const int GACHA_NONE = 1, GACHA_UNAVAILABLE = 2, GACHA_NO_MONEY = 3, GACHA_NO_GOLD = 4, GACHA_LIMIT = 5, GACHA_NO_TICKET = 6;
	// gacha.commit
	public const int GACHA_NOTHING_TO_SELL = 1;
	// billing.verify: a store receipt is never valid here. 2 = "データが不正もしくは欠落しています" (Android) /
	// "レシートが不正です" (iOS); both callers treat it as final (receipt file deleted, no retry, no diamonds).
	public const int BILLING_INVALID = 2;

	// ranking.* / avacon.* (ApiDefine.RESULT_AVACON_*; AppDefine.code.NETWORK_RESULT_CODE_NO_MATCHED)
	public const int RANK_NONE = 1, RANK_NOT_COUNTED = 2;
	public const int AVACON_NONE = 1, AVACON_NO_USER = 2, AVACON_NO_ENTRANT = 3, AVACON_SELF_SEARCH = 4;
	public const int AVACON_ERR_PERIOD = 2, AVACON_VOTE_LIMIT = 3, AVACON_NO_VOTED_USER = 4, AVACON_SELF_VOTE = 5, AVACON_ERR_LEVEL = 6;
	public const int ENTRY_NONE = 1, ENTRY_PERIOD = 2, ENTRY_ALREADY = 3, ENTRY_SENSE = 4, ENTRY_ITEM = 5;
	// notice.*
	public const int NOTICE_NONE = 1, NOTICE_NOTHING = 2, NOTICE_RECEIVED = 3;
	// quest.*
	public const int QUEST_NONE = 1, QUEST_NOT_MET = 2, QUEST_DONE = 3, QUEST_STARTED = 3;
	// serial.input
	public const int SERIAL_NO_CAMPAIGN = 1, SERIAL_BEFORE = 2, SERIAL_AFTER = 3, SERIAL_RECEIVED = 4, SERIAL_LIMIT = 5,
		SERIAL_FORBIDDEN = 6, SERIAL_LOCKED = 7, SERIAL_BAD = 8, SERIAL_USED = 9;
}
