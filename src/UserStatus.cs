/// <summary>
/// ユーザー情報
/// </summary>
public class UserStatus{

	/// <summary>
	/// ユーザーID
	/// </summary>
	public int id { get; private set; }

	/// <summary>
	/// ユーザー名
	/// </summary>
	public string name { get; private set; }

	/// <summary>
	/// 所有AP
	/// </summary>
	public int ap { get; private set; }

	/// <summary>
	/// APのMax値
	/// </summary>
	public int apMax { get; private set; }

	/// <summary>
	/// 前回の回復以降、どのくらい経っているか（センチ分））
	/// </summary>
	public int apInterval { get; private set; }

	/// <summary>
	/// 前回のアップデート時間
	/// </summary>
	public int apUpdateDttm { get; private set; }

	/// <summary>
	/// 力の合計値
	/// </summary>
	public int str { get; private set; }

	/// <summary>
	/// 知力の合計値
	/// </summary>
	public int inte { get; private set; }

	/// <summary>
	/// 魅力の合計値
	/// </summary>
	public int atr { get; private set; }

	/// <summary>
	/// APの基礎値
	/// </summary>
	public int apBase { get; private set; }

	/// <summary>
	/// 力の基礎値
	/// </summary>
	public int strBase { get; private set; }

	/// <summary>
	/// 知力の基礎値
	/// </summary>
	public int inteBase { get; private set; }

	/// <summary>
	/// 魅力の基礎値
	/// </summary>
	public int atrBase { get; private set; }

	/// <summary>
	/// アバター装着によるAPの増加分
	/// </summary>
	public int apAva { get; private set; }

	/// <summary>
	/// アバター装着による力の増加分
	/// </summary>
	public int strAva { get; private set; }

	/// <summary>
	/// アバター装着による知力の増加分
	/// </summary>
	public int inteAva { get; private set; }

	/// <summary>
	/// アバター装着による魅力の増加分
	/// </summary>
	public int atrAva { get; private set; }

	/// <summary>
	/// オブジェ設置によるAPの増加分
	/// </summary>
	public int apObj { get; private set; }

	/// <summary>
	/// オブジェ設置による力の増加分
	/// </summary>
	public int strObj { get; private set; }

	/// <summary>
	/// オブジェ設置による知力の増加分
	/// </summary>
	public int inteObj { get; private set; }

	/// <summary>
	/// オブジェ設置による魅力の増加分
	/// </summary>
	public int atrObj { get; private set; }

	/// <summary>
	/// 住宅増加による魅力の増加分
	/// </summary>
	public int atrHouse { get; private set; }

	/// <summary>
	/// 現在の農場数
	/// </summary>
	public int farmMax { get; private set; }

	/// <summary>
	/// ユーザーレベル
	/// </summary>
	public int level { get; private set; }

	/// <summary>
	/// カップルレベル
	/// </summary>
	public int marriyLevel { get; private set; }

	/// <summary>
	/// ユーザーのEXP
	/// </summary>
	public int exp { get; private set; }

	/// <summary>
	/// ユーザーの次のレベルに必要な経験値（残りではない）
	/// </summary>
	public int expNext { get; private set; }

	/// <summary>
	/// 夫婦のEXP
	/// </summary>
	public int marriageExp { get; private set; }

	/// <summary>
	/// 夫婦の次のレベルに必要な経験値（残りではない）
	/// </summary>
	public int marriageExpNext { get; private set; }

	/// <summary>
	/// 性別
	/// </summary>
	public SexEnum sex { get; private set; }

	/// <summary>
	/// ユーザーの希望
	/// </summary>
	public WishTypeEnum wishType { get; private set; }

	/// <summary>
	/// 離婚回数
	/// </summary>
	public int divorceNum { get; private set; }

	/// <summary>
	/// ゲーム内通貨
	/// </summary>
	public long money { get; private set; }

	/// <summary>
	/// ゴールド
	/// </summary>
	public long gold { get; private set; }

	/// <summary>
	/// ステータスポイント
	/// </summary>
	public int statusPt { get; private set; }

	/// <summary>
	/// 作物の所持容量
	/// </summary>
	public int cropCap { get; private set; }

	/// <summary>
	/// オブジェの所持容量
	/// </summary>
	public int objectCap { get; private set; }

	/// <summary>
	/// アバター装備の所持容量
	/// </summary>
	public int avatarCap { get; private set; }

	/// <summary>
	/// アイテムの所持容量
	/// </summary>
	public int itemCap { get; private set; }

	/// <summary>
	/// 総資産
	/// </summary>
	public long totalAsset { get; private set; }

	/// <summary>
	/// 経済力
	/// </summary>
	public int economic { get; private set; }

	/// <summary>
	/// ユーザーの勤労状況
	/// </summary>
	public int labor { get; private set; }

	// ユーザーコメント
	public string comment { get; private set; }

	/// <summary>
	/// デートチケットの所持枚数
	/// </summary>
	public int dateTicketNum { get; private set; }

	/// <summary>
	/// カップルインデックス
	/// </summary>
	public int coupleIdx { get; private set; }

	/// <summary>
	/// パートナーのユーザーID
	/// </summary>
	public int partnerUserId { get; private set; }

	/// <summary>
	/// デートの自動所持
	/// </summary>
	public int autoDate { get; private set; }

	/// <summary>
	/// プロポーズの自動所持
	/// </summary>
	public int autoPropose { get; private set; }

	/// <summary>
	/// サークルインデックス
	/// </summary>
	public int circleIdx { get; private set; }

	// なかま番号
	public int circleId { get; private set; }

	// なかま名
	public string circleName { get; private set; }

	/// <summary>
	/// 離婚したユーザーのID
	/// </summary>
	public int divorceUserId { get; private set; }

	/// <summary>
	/// 離婚実施日時
	/// </summary>
	public string divorceDttm { get; private set; }

	/// <summary>
	/// パートナーが何日ログインしていないか
	/// </summary>
	public int partnerNeglect { get; private set; }

	/// <summary>
	/// パートナーの名前
	/// </summary>
	public string partnerName { get; private set; }

	/// <summary>
	/// 未取得プレゼントの件数
	/// </summary>
	public int presentNum { get; private set; }

	// CIRCLE_INVITE_RECV_NUM : 未承認のなかまへの招待受信数
	public int circleinviteNum { get; private set; }

	// CIRCLE_APPLY_RECV_NUM : 未処理のなかまへの申請受信数
	public int circleApplyNum { get; private set; }

	// DATE_RECEIVE_NUM : 未処理のデートへの招待受信
	public int dateReceiveNum { get; private set; }

	// PROP_RECEIVE_NUM : 未処理のプロポーズの受信数
	public int propReceiveNum { get; private set; }

	// 最後にプレゼントされた日時
	public string lastPresentDttm { get; private set; }

	// 家の倍率
	public int houseGrade { get; private set; }

	// 広場へのサウンドアイコンタッチのプラザid
	public int plazaId { get; private set; }

	// カップルの愛情値
	public int coupleLove { get; private set; }

	// 年齢による制限区分
	public int restriction { get; private set; }

	/*
	0 正常
	1 sex
	2 data
	3 nofriend->ブラックリスト 以下のエラーを起こすときに利用
	4 permission
	9 その他のエラー
	99 ユーザーが利用停止
	*/
	public int code { get; private set; }			// 0 正常 1 sex 2 data 3 nofriend->ブラックリスト 4 permission 9 その他のエラー 99 ユーザーが利用停止

	/// <summary>
	/// Kept separately from code; setting code to 3 does not change this flag and setBlackListFlag
	/// does not change code, so callers set each one themselves.
	/// </summary>
	public bool blackListFlag { get; private set; }
	/// <summary>
	/// Held as a raw string; no parsing or format check happens in this class.
	/// </summary>
	public string lastLoginDttm { get; private set; }	// サーバー側で管理。正直いらない。

	/// <summary>
	/// Stored as a string like the other date-time values here, with birthPublic kept as a separate
	/// int.
	/// </summary>
	public string birthDttm { get; private set; }		// 誕生日
	public int birthPublic { get; private set; }		// 誕生日公開フラグ

	// 交際申請数
	public int proposeNum { get; private set; }

	// 友達申請受信数
	public int friendRecvNum { get; private set; }

	//	<!--	友達フラグ		-->
	public int friend { get; private set; }

	//	<!--	交際申請数		-->
	//	<!--	0:何も送っていない
	//	-->
	public int sendProposeStatus { get; private set; }

	//	<!--	有効期限		-->
	public string sendProposeExpliry { get; private set; }

	//	<!--	交際申請受信数		-->
	//	<!--	0:何も送られていない
	//	-->
	public int recvProposeStatus { get; private set; }

	//	<!--	有効期限		-->
	public string recvProposeExpliry { get; private set; }

	/// <summary>
	/// An int count with no reset logic in this class; it changes only through setGoodNum.
	/// </summary>
	public int goodNum { get; private set; }	// アバターグッド


	// アバターグッドの最終更新日時
	public string avatarGoodDttm { get; private set; }

	//	<!--	相手への好感度		-->
	public int friendship { get; private set; }

	// 「農園での勤労」の養生ステータス
	public int farmPt { get; private set; }

	// 「ギャンブルの勝利実績
	public int goldChip { get; private set; }

	//!< [out]	BeforeLevel			ユーザーレベル(前回レベルアップ時のレベル)
	public int beforeLevel { get; private set; }

	//!< [out]	BeforeMarriyLevel		カップルレベル(前回レベルアップ時のレベル)
	public int beforeMarriyLevel { get; private set; }

	/// <summary>
	/// Every property in this class has a private setter, so these set methods are the only way for
	/// other code to change a value; each assigns its argument without validation and without
	/// touching any other property.
	/// </summary>
	public void setId( int id ) {
		this.id = id;
	}

	public void setName( string name ) {
		this.name = name;
	}

	/// <summary>
	/// ap is not clamped to apMax, so ap can be stored above the maximum, and setAp and setApMax
	/// give the same result in either order.
	/// </summary>
	public void setAp( int ap ) {
		this.ap = ap;
	}

	public void setApMax( int apMax ) {
		this.apMax = apMax;
	}

	/// <summary>
	/// apInterval is only stored; nothing in this class uses it to add recovered AP.
	/// </summary>
	public void setApInterval( int apInterval ) {
		this.apInterval = apInterval;
	}

	/// <summary>
	/// apUpdateDttm is an int, unlike the string date-time values such as divorceDttm, so callers
	/// must pass it already converted.
	/// </summary>
	public void setApUpdateDttm( int apUpdateDttm ) {
		this.apUpdateDttm = apUpdateDttm;
	}

	/// <summary>
	/// str is stored, not computed: setting strBase 10, strAva 3 and strObj 2 leaves str at its
	/// previous value, so a caller that changes a component must also set the total.
	/// </summary>
	public void setStr( int str ) {
		this.str = str;
	}

	public void setInte( int inte ) {
		this.inte = inte;
	}

	public void setAtr( int atr ) {
		this.atr = atr;
	}

	/// <summary>
	/// The base, avatar and object parts of ap, str, inte and atr are independent values; none of
	/// their setters touches the matching total.
	/// </summary>
	public void setApBase( int apBase ) {
		this.apBase = apBase;
	}

	public void setStrBase( int strBase ) {
		this.strBase = strBase;
	}

	public void setInteBase( int inteBase ) {
		this.inteBase = inteBase;
	}

	public void setAtrBase( int atrBase ) {
		this.atrBase = atrBase;
	}

	public void setApAva( int apAva ) {
		this.apAva = apAva;
	}

	public void setStrAva( int strAva ) {
		this.strAva = strAva;
	}

	public void setInteAva( int inteAva ) {
		this.inteAva = inteAva;
	}

	public void setAtrAva( int atrAva ) {
		this.atrAva = atrAva;
	}

	public void setApObj( int apObj ) {
		this.apObj = apObj;
	}

	public void setStrObj( int strObj ) {
		this.strObj = strObj;
	}

	public void setInteObj( int inteObj ) {
		this.inteObj = inteObj;
	}

	public void setAtrObj( int atrObj ) {
		this.atrObj = atrObj;
	}

	/// <summary>
	/// atr is the only stat with a house component; like the other parts it is not added into atr
	/// automatically.
	/// </summary>
	public void setAtrHouse( int atrHouse ) {
		this.atrHouse = atrHouse;
	}

	/// <summary>
	/// farmMax is stored as given and is not derived from any list of fields here.
	/// </summary>
	public void setFarmMax( int farmMax ) {
		this.farmMax = farmMax;
	}

	/// <summary>
	/// level and beforeLevel are separate; setLevel leaves beforeLevel unchanged, so comparing them
	/// after an update needs both to be set.
	/// </summary>
	public void setLevel( int level ) {
		this.level = level;
	}

	public void setMarriyLevel( int marriyLevel ) {
		this.marriyLevel = marriyLevel;
	}

	public void setExp( int exp ) {
		this.exp = exp;
	}

	/// <summary>
	/// expNext is the total threshold, not the remainder, so the remainder is expNext minus exp:
	/// with exp 120 and expNext 200 the player needs 80 more.
	/// </summary>
	public void setExpNext( int expNext ) {
		this.expNext = expNext;
	}

	public void setMarriageExp( int marriageExp ) {
		this.marriageExp = marriageExp;
	}

	/// <summary>
	/// Same rule for the couple values: marriageExp 50 with marriageExpNext 75 leaves 25 to go.
	/// </summary>
	public void setMarriageExpNext( int marriageExpNext ) {
		this.marriageExpNext = marriageExpNext;
	}

	public void setSex( SexEnum sex ) {
		this.sex = sex;
	}

	public void setWishType( WishTypeEnum wishType ) {
		this.wishType = wishType;
	}

	public void setDivorceNum( int divorceNum ) {
		this.divorceNum = divorceNum;
	}

	/// <summary>
	/// money and gold are long; an int argument widens implicitly, and balances beyond the int
	/// range can still be stored.
	/// </summary>
	public void setMoney( long money ) {
		this.money = money;
	}

	public void setGold( long gold ) {
		this.gold = gold;
	}

	public void setStatusPt( int statusPt ) {
		this.statusPt = statusPt;
	}

	public void setCropCap( int cropCap ) {
		this.cropCap = cropCap;
	}

	public void setObjectCap( int objectCap ) {
		this.objectCap = objectCap;
	}

	public void setAvatarCap( int avatarCap ) {
		this.avatarCap = avatarCap;
	}

	public void setItemCap( int itemCap ) {
		this.itemCap = itemCap;
	}

	/// <summary>
	/// totalAsset is long while economic is an int; no relation between them is enforced here.
	/// </summary>
	public void setTotalAsset( long totalAsset ) {
		this.totalAsset = totalAsset;
	}

	public void setEconomic( int economic ) {
		this.economic = economic;
	}

	public void setLabor( int labor ) {
		this.labor = labor;
	}

	/// <summary>
	/// Strings such as comment, name and circleName are stored as passed, null included.
	/// </summary>
	public void setComment( string comment ) {
		this.comment = comment;
	}

	public void setDateTicketNum( int dateTicketNum ) {
		this.dateTicketNum = dateTicketNum;
	}

	/// <summary>
	/// coupleIdx and partnerUserId are set independently; nothing here clears one when the other
	/// changes.
	/// </summary>
	public void setCoupleIdx( int coupleIdx ) {
		this.coupleIdx = coupleIdx;
	}

	public void setPartnerUserId( int partnerUserId ) {
		this.partnerUserId = partnerUserId;
	}

	public void setAutoDate( int autoDate ) {
		this.autoDate = autoDate;
	}

	public void setAutoPropose( int autoPropose ) {
		this.autoPropose = autoPropose;
	}

	public void setCircleIdx( int circleIdx ) {
		this.circleIdx = circleIdx;
	}

	public void setCircleId( int circleId ) {
		this.circleId = circleId;
	}

	public void setCircleName( string circleName ) {
		this.circleName = circleName;
	}

	/// <summary>
	/// divorceUserId and divorceDttm are separate values, and setDivorceNum changes neither.
	/// </summary>
	public void setDivorceUserId( int divorceUserId ) {
		this.divorceUserId = divorceUserId;
	}

	public void setDivorceDttm( string divorceDttm ) {
		this.divorceDttm = divorceDttm;
	}

	public void setPartnerNeglect( int partnerNeglect ) {
		this.partnerNeglect = partnerNeglect;
	}

	/// <summary>
	/// This setter name starts with a lowercase p, unlike the others; callers must use it as
	/// spelled.
	/// </summary>
	public void setpartnerName( string partnerName ) {
		this.partnerName = partnerName;
	}

	/// <summary>
	/// These counts are plain ints; nothing here lowers them when a present, invite, application,
	/// date or proposal is handled.
	/// </summary>
	public void setPresentNum( int presentNum ) {
		this.presentNum = presentNum;
	}

	public void setCircleinviteNum( int circleinviteNum ) {
		this.circleinviteNum = circleinviteNum;
	}

	public void setCircleApplyNum( int circleApplyNum ) {
		this.circleApplyNum = circleApplyNum;
	}

	public void setDateReceiveNum( int dateReceiveNum ) {
		this.dateReceiveNum = dateReceiveNum;
	}

	public void setPropReceiveNum( int propReceiveNum ) {
		this.propReceiveNum = propReceiveNum;
	}

	/// <summary>
	/// lastPresentDttm is kept as a string and is not compared with any interval in this class.
	/// </summary>
	public void setLastPresentDttm( string lastPresentDttm ) {
		this.lastPresentDttm = lastPresentDttm;
	}

	public void setHouseGrade( int houseGrade ) {
		this.houseGrade = houseGrade;
	}

	public void setPlazaId( int plazaId ) {
		this.plazaId = plazaId;
	}

	public void setCoupleLove( int coupleLove ) {
		this.coupleLove = coupleLove;
	}

	/// <summary>
	/// restriction is an int whose values are not checked here.
	/// </summary>
	public void setRestriction( int restriction ) {
		this.restriction = restriction;
	}

	/// <summary>
	/// Any int is accepted; the values listed above are not enforced, and storing a code has no
	/// effect on other properties.
	/// </summary>
	public void setCode( int code ) {
		this.code = code;
	}

	public void setBlackListFlag( bool blackListFlag ) {
		this.blackListFlag = blackListFlag;
	}

	public void setLastLoginDttm( string lastLoginDttm ) {
		this.lastLoginDttm = lastLoginDttm;
	}

	public void setBirthDttm( string birthDttm ) {
		this.birthDttm = birthDttm;
	}

	public void setBirthPublic( int birthPublic ) {
		this.birthPublic = birthPublic;
	}

	public void setProposeNum( int proposeNum ) {
		this.proposeNum = proposeNum;
	}

	public void setFriendRecvNum( int friendRecvNum ) {
		this.friendRecvNum = friendRecvNum;
	}

	/// <summary>
	/// friend and friendship are separate ints; changing one does not change the other.
	/// </summary>
	public void setFriend( int friend ) {
		this.friend = friend;
	}

	/// <summary>
	/// Status and expiry for sent and received proposals are four independent values; setting a
	/// status does not set its expiry.
	/// </summary>
	public void setSendProposeStatus( int sendProposeStatus ) {
		this.sendProposeStatus = sendProposeStatus;
	}

	public void setSendProposeExpliry( string sendProposeExpliry ) {
		this.sendProposeExpliry = sendProposeExpliry;
	}

	public void setRecvProposeStatus( int recvProposeStatus ) {
		this.recvProposeStatus = recvProposeStatus;
	}

	public void setRecvProposeExpliry( string recvProposeExpliry ) {
		this.recvProposeExpliry = recvProposeExpliry;
	}

	/// <summary>
	/// goodNum and avatarGoodDttm are set separately; storing a new date does not reset the count.
	/// </summary>
	public void setGoodNum( int goodNum ) {
		this.goodNum = goodNum;
	}

	public void setAvatarGoodDttm( string avatarGoodDttm ) {
		this.avatarGoodDttm = avatarGoodDttm;
	}

	public void setFriendship( int friendship ) {
		this.friendship = friendship;
	}

	public void setFarmPt( int farmPt ) {
		this.farmPt = farmPt;
	}

	public void setGoldChip( int goldChip ) {
		this.goldChip = goldChip;
	}

	/// <summary>
	/// beforeLevel and beforeMarriyLevel change only through these setters; nothing in this class
	/// copies them from level or marriyLevel.
	/// </summary>
	public void setBeforeLevel( int beforeLevel ) {
		this.beforeLevel = beforeLevel;
	}

	public void setBeforeMarriyLevel( int beforeMarriyLevel ) {
		this.beforeMarriyLevel = beforeMarriyLevel;
	}
}
