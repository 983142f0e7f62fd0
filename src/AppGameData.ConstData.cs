/*
 * Copies server-supplied constants from m_constData into static AppDefine fields and derives the
 * highest own and couple field levels, then separately builds m_appNavi, a table of Japanese
 * guidance text keyed by NaviKind. setGameConstData reads m_constData, m_appMyFarm and
 * m_appCoupleFarm, so all three must be assigned first or the member access and foreach loops
 * throw NullReferenceException. Because AppDefine is static, code reading those fields sees
 * whatever they held before until this method runs, and the copied values afterwards. InitNaviInfo
 * fills one list for each of the 44 indices it walks, and can succeed only once per dictionary
 * because it uses Add.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 定数データ
/// </summary>
public partial class AppGameData{
	/// <summary>
	/// Source of every value copied in setGameConstData; it is read field by field with no null
	/// check, so it must be loaded before that call.
	/// </summary>
	public ConstData m_constData;
	/// <summary>
	/// Only the level of each entry is read here; the list may be empty, which yields a maximum of
	/// 1 below.
	/// </summary>
	public List<AppField> m_appMyFarm;

	/// <summary>
	/// Must be constructed before InitNaviInfo, which only adds to it; after that call every key it
	/// visited maps to a list of at least one string.
	/// </summary>
	public Dictionary<NaviKind,List<string>> m_appNavi;

	/// <summary>
	/// Plain assignments with no range checks: a zero or negative constant is copied unchanged, and
	/// calling this again simply overwrites the AppDefine values with the current contents of
	/// m_constData.
	/// </summary>
	public void setGameConstData( ){
		AppDefine.STATUS_LEVEL_MAX  = m_constData.STATUS_LEVEL_MAX ;
		AppDefine.STR_MAX  = m_constData.STR_MAX ;
		AppDefine.INTE_MAX  = m_constData.INTE_MAX ;
		AppDefine.FARM_FIELD_FROM_FLAT_AP = m_constData.FARM_FIELD_FROM_FLAT_AP;
		AppDefine.FARM_SOW_THE_SEED_AP = m_constData.FARM_SOW_THE_SEED_AP;
		AppDefine.FARM_SPRINKLE_WATER_AP = m_constData.FARM_SPRINKLE_WATER_AP;
		AppDefine.FARM_TAKE_WARM_AP = m_constData.FARM_TAKE_WARM_AP;
		AppDefine.FARM_TAKE_BIRD_AP = m_constData.FARM_TAKE_BIRD_AP;
		AppDefine.FARM_HARVST_AP = m_constData.FARM_HARVST_AP;
		AppDefine.FARM_SNOW_ADD_AP = m_constData.FARM_SNOW_ADD_AP;
		AppDefine.FILED_WATER_RECOVERY = m_constData.FILED_WATER_RECOVERY ;
		AppDefine.FIELD_WATER_MAX = m_constData.FIELD_WATER_MAX ;
		AppDefine.CROP_RANK_SEED = m_constData.CROP_RANK_SEED;
		AppDefine.CROP_RANK_B = m_constData.CROP_RANK_B;
		AppDefine.CROP_RANK_A = m_constData.CROP_RANK_A;
		AppDefine.CROP_RANK_S = m_constData.CROP_RANK_S;
		AppDefine.ADD_WAREHOUSE_NUM = m_constData.ADD_WAREHOUSE_NUM;
		AppDefine.ADD_FIELD_NUM = m_constData.ADD_FIELD_NUM;
		AppDefine.ADD_WAREHOUSE_GOLD = m_constData.ADD_WAREHOUSE_GOLD;
		AppDefine.ADD_FIELD_GOLD = m_constData.ADD_FIELD_GOLD;
		AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL = m_constData.ADD_WAREHOUSE_LEVEL_INTERVAL;
		AppDefine.ADD_FIELD_LEVEL_INTERVAL = m_constData.ADD_FIELD_LEVEL_INTERVAL;
		AppDefine.PROPOSE_FRIENDSHIP_NEED  = m_constData.PROPOSE_FRIENDSHIP_NEED ;
		AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED  = m_constData.PROPOSE_MARRIAGE_LEVEL_NEED ;
		AppDefine.ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE = m_constData.ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE;
		AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP = m_constData.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP;

		AppDefine.PLAYER_MAX_FIELD = m_constData.PLAYER_MAX_FIELD;
		AppDefine.PLAYER_BEGINNER_LEVEL = m_constData.PLAYER_BEGINNER_LEVEL;
		AppDefine.FARM_BIRD_ST_DTTM  = m_constData.FARM_BIRD_ST_DTTM ;
		AppDefine.FARM_BIRD_ED_DTTM  = m_constData.FARM_BIRD_ED_DTTM ;
		AppDefine.AP_RECOVER_PRICE = m_constData.AP_RECOVER_PRICE;
		
		// Logs the incoming value, the value AppDefine held before, and the value after
		// assignment, in that order, so the log shows whether PRESENT_INTERVAL_TIME actually
		// changed.
		CommonFunc.Instance().debugLog(m_constData.PRESENT_INTERVAL_TIME);
		CommonFunc.Instance().debugLog(AppDefine.PRESENT_INTERVAL_TIME);
		AppDefine.PRESENT_INTERVAL_TIME = m_constData.PRESENT_INTERVAL_TIME;
		CommonFunc.Instance().debugLog(AppDefine.PRESENT_INTERVAL_TIME);
		
		
		// Finds the highest level among the player's fields, starting from 0, so negative levels
		// never lower it. Example: levels 0, 2, 1 give levelMax 2 and FARM_OWN_FIELD_LEVEL_MAX 3;
		// an empty list gives 1.
		int levelMax = 0;
		foreach( AppField f in m_appMyFarm ){
			if( f.level > levelMax ){
				levelMax = f.level;
			}
		}
		AppDefine.FARM_OWN_FIELD_LEVEL_MAX = levelMax+1;//0でも一つできるので+1しておく

		// The reset is required; without it the couple maximum would start from the own-farm
		// maximum and could never be lower. Example: couple levels 1, 3 give levelMax 3 and
		// FARM_COUPLE_FIELD_LEVEL_MAX 4.
		levelMax = 0;
		foreach( AppField f in m_appCoupleFarm ){
			if( f.level > levelMax ){
				levelMax = f.level;
			}
		}
		AppDefine.FARM_COUPLE_FIELD_LEVEL_MAX = levelMax+1;//0でも一つできるので+1しておく

	}
	
	/// <summary>
	/// Walks integer indices and casts each to NaviKind, so the keys added are exactly 0 through 43
	/// whether or not each has a named enum member; an index with no matching case gets an empty
	/// list that is padded below.
	/// </summary>
	private void InitNaviInfo(){
		for( int i = 0 ; i < 44; i ++ ){
			List<string> list = new List<string>();
			string addStr = string.Empty;
			// Cases that only break, such as Marriage or Chat, add no text and end up the same as
			// an index the switch does not list at all.
			switch ( (NaviKind)i ){
				case NaviKind.FarmOne:
					// Each text case adds a single string with embedded \n line breaks; list and
					// addStr are declared inside the loop, so no text carries over from one index
					// to the next.
					addStr = "ここはあなたの農園です。\n作物を育てて収穫し、収入を得ることができます。\nまたオブジェを飾ることもできます。";
					list.Add( addStr );
					break;
				
				case NaviKind.MyRoom:
					addStr = "ここはあなたの家の中です。\n倉庫、着替え、ランキングにいけます。\nテレビでは、天気予報が見られます。＊説明画像は男性の部屋です。";
					list.Add( addStr );
					break;
				
				case NaviKind.ProfileOwn:
					addStr = "プロフィール画面では\nあなたの能力や資産をみることができます。\nなお、アバターグッド数は、毎月１日に０にリセットされます。";
					list.Add( addStr );
					break;
				
				case NaviKind.Warehouse:
					addStr = "作物のタネ、収穫物、オブジェ、アバターアイテム、便利なアイテムをしまう場所です。\nまたギフトボックスにはイベントやガチャ、プレゼントでもらったアイテムが入ります。\n離婚した時にカップル農園に置かれていたオブジェは一時ボックスに置かれます。";
					list.Add( addStr );
					break;
				
				case NaviKind.Clothes:
					addStr = "持っているアバターアイテムで自由に着せ替えできます。\n\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Marriage:
					break;
				
				case NaviKind.Plaze:
					break;
				
				case NaviKind.Search:
					break;
				
				case NaviKind.CircleOwn:
					break;
				
				case NaviKind.CircleOwnLeader:
					break;
				
				case NaviKind.Former:
					break;
				
				case NaviKind.CircleOther:
					break;
				
				case NaviKind.ProfileFriend:
					addStr = "友達のプロフィールです。掲示板へをタップすると、\nこの人の掲示板に行くことができます。また、\nここからこの人の農園に行ってお手伝いをすることもできます。";
					list.Add( addStr );
					break;
				
				case NaviKind.ProfileOther:
					addStr = "このプロフィールの人は、まだ友達になっていません。\n友達にならないと、いろいろなコミュニケーションをとることができません。\n友達申請ボタンを押すと、友達申請ができます。";
					list.Add( addStr );
					break;
				
				case NaviKind.Restarant:
					break;
				
				case NaviKind.Chat:
					break;
				
				case NaviKind.Date:
					break;
				
				case NaviKind.Propose:
					break;
				
				case NaviKind.ShopMain:
					addStr = "ショップには、マリーで品物を購入する「スーパー」と\nダイヤで品物を購入する「デパート」\nダイヤを購入する「ダイヤショップ」があります。";
					list.Add( addStr );
					break;
				
				case NaviKind.ShopNoCharge:
					addStr = "マリーを使って品物を購入できます。\n買える物は主に作物のタネ・オブジェです。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.ShopCharge:
					addStr = "ダイヤを使って品物を購入できます。\n買える物は主にオブジェ、お茶、肥料、虫除けスプレー、\nおまもりなどです。";
					list.Add( addStr );
					break;
				
				case NaviKind.ShopGold:
					addStr = "ダイヤを購入することができます。\n年齢によって、1ヶ月に買える金額は異なりますので注意してください。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Gacha:
					addStr = "ガチャには、マリーでまわせる「シルバーガチャ」と\nダイヤでまわせる「プラチナガチャ」、それに期間限定ガチャがあります。\nガチャからは、アバターアイテムがゲットできます。";
					list.Add( addStr );
					break;
				
				case NaviKind.Quest:
					addStr = "ここには発生したクエストが並んでいます。\nタップをすればクエスト内容が確認できます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.BBSOwn:
					addStr = "自分の掲示板です。コメントを書き込んだり、\n相手のコメントにグッドや返信をつけることができます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.BBSFriend:
					addStr = "友達の掲示板です。コメントを書き込んだり、\n相手のコメントにグッドや返信をつけることができます。\nただし、友達でない人のコメントにはグッドや返信はできません。";
					list.Add( addStr );
					break;
				
				case NaviKind.BBSOther:
					addStr = "友達でない人の掲示板です。\nここでは閲覧のみ行えます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.BBSReply:
					addStr = "投稿に対する返信一覧です。コメントを書き込んだり、\n相手のコメントにグッドをつけることができます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.FarmCoupleOwn:
					addStr = "夫婦２人の共同作業場所です。ここで夫婦が農作業をすると、\nカップルレベルがあがります。カップルレベルが一定以上になると、\nカップル農園は広くなります。";
					list.Add( addStr );
					break;
				
				case NaviKind.FarmCoupleOther:
					addStr = "他人のカップル農園です。\nここでは見ることだけできます。\nお手伝いをすることはできません。";
					list.Add( addStr );
					break;
				
				case NaviKind.Help:
					addStr = "ここではゲームの遊び方や各機能の説明、\nQ&Aなどが確認できます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Ranking:
					addStr = "各ランキングを選ぶことで、それぞれの順位・ルール・賞品が確認できます。\n\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Notice:
					addStr = "ここでは、運営からのお知らせと、\nあなたのプレイ履歴が確認できます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Present:
					addStr = "友達にプレゼントができます。 \nプレゼントをすることで、相手との好感度を上げることができます。 \nただし、同じ人へのプレゼントは1ユーザ30分につき1回だけです。 ";
					list.Add( addStr );
					break;
				
				case NaviKind.LivingOwn:
					addStr = "ここでは、夫婦の会話をすることができます。 \nここでアバターが表示されていれば、相手もログインしてここにいることを示しています。\n（退出して５分経つと、アバターも消えます）";
					list.Add( addStr );
					break;
				
				case NaviKind.LivingOther:
					addStr = "他人のリビングです。\nここでは閲覧のみ行えます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.FarmFriend:
					addStr = "友達の農園を手伝う（水やりと虫取り）ことができます。\nお手伝いをすると、相手との好感度が上がります。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.FarmOther:
					addStr = "ここは友達ではない人の農園です。\nここでは見ることだけできます。\n";
					list.Add( addStr );
					break;
				
				case NaviKind.Vote:
					addStr = "ファッション系ランキングにおいて\nエントリーをすることと、他の人にエールを送ることができます。\nエールを送ると、ボーナスアイテムがもらえます。";
					list.Add( addStr );
					break;
				
				case NaviKind.FriendList:
					addStr = "あなたの友達が並ぶリストです。\nここで友達との交流を行うことができます。気に入った人がいたら、\nプレゼントなどをし、好感度をあげてプロポーズをしてみましょう。";
					list.Add( addStr );
					break;
				
				case NaviKind.FriendSearch:
					addStr = "ここは、まだ友達でない人が並ぶ、友達候補リストです。\n友達になりたい人がいたら、友達申請をしてみましょう。友達になれば、\n農園を手伝い合ったり、異性であれば結婚してカップル農園が獲得できます。";
					list.Add( addStr );
					break;
				
				case NaviKind.FriendReply:
					addStr = "ここには、あなたに友達申請をした人の一覧と\nあなたが友達申請をした人の一覧が表示されます。\n相手からの友達申請にＯＫしたり、自分から出した友達申請をキャンセルできます。";
					list.Add( addStr );
					break;
				
				case NaviKind.FriendPropose:
					addStr = "ここには、あなたにプロポーズした人の一覧と、\nあなたからプロポーズした人が並びます。\n相手からのプロポーズにＯＫしたり、自分から出したプロポーズをキャンセルできます。";
					list.Add( addStr );
					break;
				
				case NaviKind.CoupleLog:
					addStr = "カップル農園における、夫婦の農作業の記録です。\nこれを見れば、相手がどんな農作業をしているかもわかります。\n";
					list.Add( addStr );
					break;
			}
			// Guarantees each list has at least one element, using string.Empty, so reading index
			// 0 of any list added here stays in range.
			if( list.Count <= 0 ){
				list.Add( string.Empty );
			}
			// Dictionary.Add throws ArgumentException when the key already exists, so a second
			// call on the same m_appNavi fails at index 0.
			m_appNavi.Add( (NaviKind)i, list );
		}
	}
}
