/*
 * Queues measurements for eeafPlugin and sends them one at a time from Update. CPA routes an event
 * kind to a helper that turns a quest id, a farm level range or a purchase price into zero or more
 * CPAInfo entries, each holding a measure number and a price. Update takes the oldest entry every
 * few frames, and setMeasure passes it to eeafPlugin.CPA together with the current user id. Init
 * must run first, because it creates the queue and initialises the plugin; CPI and DAU call the
 * plugin directly without queueing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ee line manager.
/// </summary>
public class eeLineManager : MonoBehaviour {
	
	private const string CSID_iOS = "YOUR_CSID_IOS";
	private const string CSID_Android = "YOUR_CSID_ANDROID";

	/// <summary>
	/// Only this quest id produces a queued quest-clear measure.
	/// </summary>
	private const int eeLineTutorialClearQuestId = 20;	///< tutorial clear quest_id

	/// <summary>
	/// Farm levels 5 to 21 each map to one measure in eeLineFarmLevelUp; other levels queue
	/// nothing.
	/// </summary>
	private const int eeLineFarmLvUp_5 = 5;
	private const int eeLineFarmLvUp_6 = 6;
	private const int eeLineFarmLvUp_7 = 7;
	private const int eeLineFarmLvUp_8 = 8;
	private const int eeLineFarmLvUp_9 = 9;
	private const int eeLineFarmLvUp_10 = 10;
	private const int eeLineFarmLvUp_11 = 11;
	private const int eeLineFarmLvUp_12 = 12;
	private const int eeLineFarmLvUp_13 = 13;
	private const int eeLineFarmLvUp_14 = 14;
	private const int eeLineFarmLvUp_15 = 15;
	private const int eeLineFarmLvUp_16 = 16;
	private const int eeLineFarmLvUp_17 = 17;
	private const int eeLineFarmLvUp_18 = 18;
	private const int eeLineFarmLvUp_19 = 19;
	private const int eeLineFarmLvUp_20 = 20;
	private const int eeLineFarmLvUp_21 = 21;
	private const int eeLineFarmLvUp_22 = 22;
	
	/// <summary>
	/// A send resets the counter to 3, and it counts down once per Update, so with a full queue one
	/// entry goes out every fourth frame.
	/// </summary>
	private const int eeLineConnectIntervalMax = 3; 	///< function call interval(frame)

	public enum eeLineMeasureKind{
		QuestClear,
		FarmLvUp,
		MarriageLvUp,
		Billing
	}
	
	/// <summary>
	/// Measure_01 to Measure_19 cast to 1 to 19, and that integer is what gets sent as cp; None (0)
	/// means nothing to send.
	/// </summary>
	public enum eeLineMeasureNum{
		None,
		Measure_01,
		Measure_02,
		Measure_03,
		Measure_04,
		Measure_05,
		Measure_06,
		Measure_07,
		Measure_08,
		Measure_09,
		Measure_10,
		Measure_11,
		Measure_12,
		Measure_13,
		Measure_14,
		Measure_15,
		Measure_16,
		Measure_17,
		Measure_18,
		Measure_19
	}

	/// <summary>
	/// price is -1 when the measure has no price, and setMeasure then sends an empty string.
	/// </summary>
	public class CPAInfo{
		public int cp;
		public int price;
	};

	/// <summary>
	/// Measure number of the entry most recently sent by setMeasure.
	/// </summary>
	public int cp;
	public int uid;

	/// <summary>
	/// Countdown for Update. It is only decremented while entries are queued, so after a send
	/// empties the queue it stays at 3, and the next queued entry waits three frames.
	/// </summary>
	private int eeLineIntervalCount;

	/// <summary>
	/// The application base URL.
	/// </summary>
	private string URLSchemes = string.Empty;
	/// <summary>
	/// The host.
	/// </summary>
	private string host = string.Empty;	
	/// <summary>
	/// The price.
	/// </summary>
	private string price = string.Empty;

	/// <summary>
	/// The cpa info list.
	/// </summary>
	private List<CPAInfo> cpaInfoList;

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(){
		
		// A new list drops anything still queued; Update reads this list, so Init must be called
		// before the first Update.
		cpaInfoList = new List<CPAInfo>();

		eeLineIntervalCount = 0;
		
		CommonFunc.Instance().debugLog("eeafPlugin.ADINIT()");
		// initial
		eeafPlugin.ADINIT();		
	}
	
	/// <summary>
	/// CPI this instance.
	/// </summary>
	public void CPI(){
		CommonFunc.Instance().debugLog("eeafPlugin.CPI");
		string campaign = string.Empty;
		URLSchemes = "fentaro.game.nouenkonkatsu";	
		// Each plugin call in this class uses the Android campaign id.
		campaign = CSID_Android;
		CommonFunc.Instance().debugLog("csid:" + campaign);
		CommonFunc.Instance().debugLog("URLSchemes:" + URLSchemes);
		eeafPlugin.CPI(campaign, URLSchemes, host, null);
	}
	
	/// <summary>
	/// DAU this instance.
	/// </summary>
	public void DAU(){
		CommonFunc.Instance().debugLog("eeafPlugin.DAU");
		string campaign = string.Empty;
		campaign = CSID_Android;
		CommonFunc.Instance().debugLog("csid:" + campaign);
		eeafPlugin.DAU(campaign);
	}
	
	/// <summary>
	/// CPA the specified kind.
	/// </summary>
	/// <param name="kind">Kind.</param>
	/// <param name="level">farm level</param>
	/// <param name="bLevel">farm before level</param>
	/// <param name="kLevel">avatar level</param>
	/// <param name="kBLevel">before avatar level</param>
	/// <param name="questId">quest id</param>
	/// <param name="price">price</param>
	public void CPA(eeLineMeasureKind kind, int level, int bLevel, int kLevel, int kBLevel, int questId = -1, int price = -1) {
		// The logs echo every argument, but only the ones relevant to kind are used.
		CommonFunc.Instance().debugLog("CPA");
			CommonFunc.Instance().debugLog("kind:" + kind);
		CommonFunc.Instance().debugLog("level:" + level);
		CommonFunc.Instance().debugLog("bLevel:" + bLevel);
		CommonFunc.Instance().debugLog("kLevel:" + kLevel);
		CommonFunc.Instance().debugLog("kBLevel:" + kBLevel);
		CommonFunc.Instance().debugLog("questId:" + questId);
		CommonFunc.Instance().debugLog("price:" + price);

		switch(kind){
		case eeLineMeasureKind.QuestClear:
			eeLineQuestClear(questId);
			break;
		case eeLineMeasureKind.FarmLvUp:
			eeLineFarmLevelUp(level, bLevel);
			break;
		case eeLineMeasureKind.MarriageLvUp:
			//アバターレベルアップは対応しなくなった
			break;
		case eeLineMeasureKind.Billing:
			eeLineBillingBuy(price);
			break;
		}
	}
	
	/// <summary>
	/// eeLines the quest clear.
	/// </summary>
	/// <param name="questId">quest id.</param>
	private void eeLineQuestClear(int questId){
		CommonFunc.Instance().debugLog("eeLineQuestClear:" + questId);
		int id = questId;
		eeLineMeasureNum num = eeLineMeasureNum.None;
		CPAInfo info;

		//チュートリアルのみ
		if(id==eeLineTutorialClearQuestId){
			num = eeLineMeasureNum.Measure_01;
		}else{
			return;
		}
		
		CommonFunc.Instance().debugLog("" + questId);
		CommonFunc.Instance().debugLog("" + num);
		
		if(num==eeLineMeasureNum.None){
			return;
		}
		
		CommonFunc.Instance().debugLog("measure");
		CommonFunc.Instance().debugLog(num.ToString());
		CommonFunc.Instance().debugLog(((int)num).ToString());
		CommonFunc.Instance().debugLog("" + price);
		info = new CPAInfo();
		// Stored as cp 1 with no price.
		info.cp = (int)num;
		info.price = -1;
		cpaInfoList.Add(info);
	}	
	
	/// <summary>
	/// eeLines the billing buy.
	/// </summary>
	/// <param name="price">price.</param>
	private void eeLineBillingBuy(int price = -1){
		CommonFunc.Instance().debugLog("eeLineBillingBuy");
		CommonFunc.Instance().debugLog("eeLineBillingBuy:" + price);
		int id = price;
		eeLineMeasureNum num = eeLineMeasureNum.None;
		CPAInfo info;
		
		// Every purchase uses Measure_03 (cp 3); only the price varies.
		num = eeLineMeasureNum.Measure_03;
		
		CommonFunc.Instance().debugLog("" + price);
		
		// The default -1 means no price was given, so nothing is queued.
		if(id==-1){
			return;
		}
		
		CommonFunc.Instance().debugLog("" + num);
		CommonFunc.Instance().debugLog("measure");
		CommonFunc.Instance().debugLog(num.ToString());
		CommonFunc.Instance().debugLog(((int)num).ToString());
		CommonFunc.Instance().debugLog("" + price);
		info = new CPAInfo();
		info.cp = (int)num;
		info.price = price;
		cpaInfoList.Add(info);
	}
	
	/// <summary>
	/// eeLines the farm level up.
	/// </summary>
	/// <param name="level">farm level.</param>
	/// <param name="bLevel">farm before level.</param>
	private void eeLineFarmLevelUp(int level, int bLevel){
		CommonFunc.Instance().debugLog("eeLineFarmLevelUp:" + bLevel);
		CommonFunc.Instance().debugLog("eeLineFarmLevelUp:" + level);
		CPAInfo info;
		eeLineMeasureNum num = eeLineMeasureNum.None;
		// Walks every level passed, not just the final one: a jump from 4 to 6 queues cp 2 for
		// level 5 and then cp 4 for level 6. If level is not above bLevel, nothing is queued.
		for(int i = bLevel + 1;i <= level;i++){
			num = eeLineMeasureNum.None;
			
			CommonFunc.Instance().debugLog("eeLineFarmLevelUpNow:" + i);
			
			// Level 5 takes Measure_02, and levels 6 to 21 take Measure_04 to Measure_19, leaving
			// out Measure_03, which billing uses.
			switch(i){
			case eeLineFarmLvUp_5:
				num = eeLineMeasureNum.Measure_02;
				break;
			case eeLineFarmLvUp_6:
				num = eeLineMeasureNum.Measure_04;
				break;
			case eeLineFarmLvUp_7:
				num = eeLineMeasureNum.Measure_05;
				break;
			case eeLineFarmLvUp_8:
				num = eeLineMeasureNum.Measure_06;
				break;
			case eeLineFarmLvUp_9:
				num = eeLineMeasureNum.Measure_07;
				break;
			case eeLineFarmLvUp_10:
				num = eeLineMeasureNum.Measure_08;
				break;
			case eeLineFarmLvUp_11:
				num = eeLineMeasureNum.Measure_09;
				break;
			case eeLineFarmLvUp_12:
				num = eeLineMeasureNum.Measure_10;
				break;
			case eeLineFarmLvUp_13:
				num = eeLineMeasureNum.Measure_11;
				break;
			case eeLineFarmLvUp_14:
				num = eeLineMeasureNum.Measure_12;
				break;
			case eeLineFarmLvUp_15:
				num = eeLineMeasureNum.Measure_13;
				break;
			case eeLineFarmLvUp_16:
				num = eeLineMeasureNum.Measure_14;
				break;
			case eeLineFarmLvUp_17:
				num = eeLineMeasureNum.Measure_15;
				break;
			case eeLineFarmLvUp_18:
				num = eeLineMeasureNum.Measure_16;
				break;
			case eeLineFarmLvUp_19:
				num = eeLineMeasureNum.Measure_17;
				break;
			case eeLineFarmLvUp_20:
				num = eeLineMeasureNum.Measure_18;
				break;
			case eeLineFarmLvUp_21:
				num = eeLineMeasureNum.Measure_19;
				break;
			}
			
			CommonFunc.Instance().debugLog("cNum:" + num);

			// Levels without a case leave num at None and add nothing.
			if(num==eeLineMeasureNum.None){
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			CommonFunc.Instance().debugLog(((int)num).ToString());

			info = new CPAInfo();
			info.cp = (int)num;
			info.price = -1;
			cpaInfoList.Add(info);
		}
	}
	
	/// <summary>
	/// eeLines the marriage level up.
	/// </summary>
	private void eeLineMarriageLevelUp(int kLevel, int kBLevel){
		CommonFunc.Instance().debugLog("eeLineMarriageLevelUp");

		AppUserData userData;
		
		userData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("eeLineMarriageLevelUp:" + kBLevel);
		CommonFunc.Instance().debugLog("eeLineMarriageLevelUp:" + kLevel);

		CPAInfo info;
		eeLineMeasureNum num = eeLineMeasureNum.None;

		for(int i = kBLevel + 1;i <= kLevel;i++){
			num = eeLineMeasureNum.None;
			
			CommonFunc.Instance().debugLog("eeLineMarriageLevelUpNow:" + i);
			
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(num);
			
			if(num==eeLineMeasureNum.None){
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(num.ToString());
			CommonFunc.Instance().debugLog(((int)num).ToString());
			
			CommonFunc.Instance().debugLog("" + price);
			info = new CPAInfo();
			info.cp = (int)num;
			info.price = -1;
			cpaInfoList.Add(info);
		}
	}
	
	/// <summary>
	/// Sets the measure.
	/// </summary>
	/// <param name="cNum">C number.</param>
	private void setMeasure(int cNum, int price = -1){
		AppUserData user_data;
		
		user_data = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog(user_data.m_user.id.ToString());
		string campaign = string.Empty;

		// this.price is cleared first, so an entry without a price sends an empty string rather
		// than the previous price.
		cp = cNum;
		this.price = string.Empty;
		if(price!=-1){
			this.price = price.ToString();	
		}
		
		CommonFunc.Instance().debugLog("cp:" + cp);
		CommonFunc.Instance().debugLog("price:" + price);

		campaign = CSID_Android;
		// The user id is read at send time, not when the entry was queued.
		eeafPlugin.CPA(campaign, cp.ToString(), user_data.m_user.id.ToString(), this.price);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Takes only the front entry, so entries go out in the order they were queued, one per
		// send interval.
		if(cpaInfoList.Count > 0){
			if(eeLineIntervalCount <= 0){
				eeLineIntervalCount = eeLineConnectIntervalMax;	
				setMeasure(cpaInfoList[0].cp, cpaInfoList[0].price);
				// The front entry is removed once it has been passed to setMeasure.
				cpaInfoList.RemoveAt(0);
				if(cpaInfoList.Count <= 0){
					cpaInfoList.Clear();
				}
			}else{
				eeLineIntervalCount --;
			}
		}
	}
}
