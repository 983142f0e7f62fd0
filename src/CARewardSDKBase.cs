/*
 * Queues reward ad measurement ids and sends them one at a time from Update, through a child
 * CARewardSDKObject that Init creates. The setMeasure overloads, one taking an Android kind and
 * one an iOS kind, turn an install or a range of level-ups into CPAInfo entries at the end of
 * cpaInfoList. Update then paces the sends with CARIntervalCount. Init must run before setMeasure
 * or the first Update, because it creates the list and the child object both of them use.
 */
using UnityEngine;
using System.Collections.Generic;

public class CARewardSDKBase : MonoBehaviour {
	
#region 初期化

	#region android
	
	/// <summary>
	/// Chooses which handler the Android setMeasure overload runs.
	/// </summary>
	public enum CARAndroidMeasureKind {
		Install,			//メジャーインストール
		FarmLvUp ,			//メジャー農場レベルアップ
		MarriageLvUp ,		//メジャー結婚レベルアップ
		
	};
	/// <summary>
	/// A value cast to int becomes the queued pid, so Measure_02 gives 2. None, which is 0, marks a
	/// level that maps to no measurement.
	/// </summary>
	public enum CARAndroidMeasureNum {
		None,
		Measure_01 ,	//メジャーインストール
		Measure_02 ,	//メジャー農場レベルアップ
		Measure_03 ,	//メジャー農場レベルアップ
		Measure_04 ,		//メジャー農場レベルアップ
		Measure_05 ,		//メジャー結婚レベルアップ
		Measure_06 ,		//メジャー結婚レベルアップ
		Measure_07 ,		//メジャー結婚レベルアップ
		Measure_08 ,
		Measure_09 ,
		Measure_10 ,
		
	};

	/// <summary>
	/// The levels that trigger a measurement: farm levels 4 to 6 and marriage levels 2 to 4. The
	/// iOS and Android sets hold the same numbers.
	/// </summary>
	private const int CARiOSFarmLvUp_4 = 4;
	private const int CARiOSFarmLvUp_5 = 5;
	private const int CARiOSFarmLvUp_6 = 6;
	private const int CARiOSMarriageLvUp_2 = 2;
	private const int CARiOSMarriageLvUp_3 = 3;
	private const int CARiOSMarriageLvUp_4 = 4;

	private const int CARAndroidFarmLvUp_4 = 4;
	private const int CARAndroidFarmLvUp_5 = 5;
	private const int CARAndroidFarmLvUp_6 = 6;
	private const int CARAndroidMarriageLvUp_2 = 2;
	private const int CARAndroidMarriageLvUp_3 = 3;
	private const int CARAndroidMarriageLvUp_4 = 4;
	
	/// <summary>
	/// The number of Update calls that are skipped after each send.
	/// </summary>
	private const int CARConnectIntervalMax = 5;
	
	/// <summary>
	/// One queued measurement, identified only by its pid.
	/// </summary>
	public class CPAInfo{
		public int pid;
	};
	
	#endregion
	#region リワード広告関連
	public GameObject carewardSDKObject;
	public int pid;
	#endregion
	
	/// <summary>
	/// Counts down the Update calls left before the next send. It changes only while the queue is
	/// non-empty.
	/// </summary>
	int CARIntervalCount;
	
	#region 初期化処理
	
	void Start () {
	}
	
	/// <summary>
	/// The child object is created by Init, so it is destroyed together with this component.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(this.carewardSDKObject);
	}
	
	//初期化
	public void Init(){
		
		// Resetting the counter to 0 lets the first queued entry go out on the next Update.
		cpaInfoList = new List<CPAInfo>();
		
		CARIntervalCount = 0;
		
		//オブジェクト追加
		carewardSDKObject = new GameObject("carewardSDKObject");
		carewardSDKObject.transform.parent = transform;
		carewardSDKObject.AddComponent<CARewardSDKObject>();
		CARewardSDKObject carewardSDKScript = carewardSDKObject.GetComponent<CARewardSDKObject>();
		// The component's own Init runs right after it is attached, before any measure call
		// reaches it.
		carewardSDKScript.Init ();
		
	}
	
	public enum CARiOSMeasureKind{
		Install,			//メジャーインストール
		FarmLvUp ,			//メジャー農場レベルアップ
		MarriageLvUp ,		//メジャー結婚レベルアップ

	};
	
	public enum CARiOSMeasureNum {
		None,
		Measure_01 ,	//メジャーインストール
		Measure_02 ,	//メジャー農場レベルアップ
		Measure_03 ,	//メジャー農場レベルアップ
		Measure_04 ,		//メジャー農場レベルアップ
		Measure_05 ,		//メジャー結婚レベルアップ
		Measure_06 ,		//メジャー結婚レベルアップ
		Measure_07 ,		//メジャー結婚レベルアップ
		Measure_08 ,
		Measure_09 ,
		Measure_10 ,

	};
	
	/// <summary>
	/// A first-in, first-out queue. Update always sends and removes index 0.
	/// </summary>
	List<CPAInfo> cpaInfoList;

	/// <summary>
	/// Only FarmLvUp reads level and bLevel, and only MarriageLvUp reads kLevel and kBLevel. The
	/// other arguments are ignored.
	/// </summary>
	public void setMeasure(CARAndroidMeasureKind kind , int level , int bLevel , int kLevel , int kBLevel ){
		
		switch ( kind ) {
		case CARAndroidMeasureKind.Install :
			//インストール
			CARAndroidInstall();
			break;
		case CARAndroidMeasureKind.FarmLvUp:
			CARAndroidFarmLevelUp( level , bLevel );
			break;
		case CARAndroidMeasureKind.MarriageLvUp:
			CARAndroidMarriageLevelUp( kLevel , kBLevel );
			break;
		}
		
	}
	
	private void CARAndroidInstall(){
		CommonFunc.Instance().debugLog("CARAndroidInstall");
		CPAInfo cpa = new CPAInfo();
		
		// The install measurement always queues pid 1.
		cpa.pid = (int)CARAndroidMeasureNum.Measure_01;
		
		cpaInfoList.Add ( cpa );
		
	}
	
	private void CARAndroidFarmLevelUp( int level , int bLevel  ){
		CommonFunc.Instance().debugLog("CARAndroidFarmLevelUp");
		
		AppUserData userData = AppFunc.Instance().getUserData();


		CommonFunc.Instance().debugLog("CARAndroidFarmLevelUp:"+bLevel);
		CommonFunc.Instance().debugLog("CARAndroidFarmLevelUp:"+level);


		// Every level passed since bLevel is visited. For example, bLevel 3 and level 5 visit 4
		// and 5, which queue pids 2 and 3. If level is not above bLevel, nothing is queued.
		for ( int i = bLevel + 1 ; i <= level ; ++i ) {
			
			CARAndroidMeasureNum farmLevelNum = CARAndroidMeasureNum.None;

			CommonFunc.Instance().debugLog("CARAndroidFarmLevelUpNow:"+i);
		
		switch(i){
			case CARAndroidFarmLvUp_4:
				farmLevelNum = CARAndroidMeasureNum.Measure_02;
				break;
			case CARAndroidFarmLvUp_5:
				farmLevelNum = CARAndroidMeasureNum.Measure_03;
				break;
			case CARAndroidFarmLvUp_6:
				farmLevelNum = CARAndroidMeasureNum.Measure_04;
				break;
			}
			
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(farmLevelNum);
			
			// Levels outside 4 to 6 map to no measurement and are skipped.
			if( (int)farmLevelNum == (int)CARAndroidMeasureNum.None ) {
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			
			
			CPAInfo cpa = new CPAInfo();
			
			cpa.pid = (int)farmLevelNum;
			
			cpaInfoList.Add ( cpa );
			
		}
		
	}
	
	private void CARAndroidMarriageLevelUp( int kLevel , int kBLevel  ){
		CommonFunc.Instance().debugLog("CARAndroidMarriageLevelUp");
		
		AppUserData userData = AppFunc.Instance().getUserData();
		
		
		CommonFunc.Instance().debugLog("CARAndroidMarriageLevelUp:"+kBLevel);
		CommonFunc.Instance().debugLog("CARAndroidMarriageLevelUp:"+kLevel);
		
		
		// Works like the farm loop. For example, kBLevel 1 and kLevel 4 queue pids 5, 6 and 7.
		for ( int i = kBLevel + 1 ; i <= kLevel ; ++i ) {
			
			CARAndroidMeasureNum kLevelNum = CARAndroidMeasureNum.None;
			
			CommonFunc.Instance().debugLog("CARAndroidMarriageLevelUpNow:"+i);
			
			switch(i){
			case CARAndroidMarriageLvUp_2:
				kLevelNum = CARAndroidMeasureNum.Measure_05;
				break;
			case CARAndroidMarriageLvUp_3:
				kLevelNum = CARAndroidMeasureNum.Measure_06;
				break;
			case CARAndroidMarriageLvUp_4:
				kLevelNum = CARAndroidMeasureNum.Measure_07;
				break;
			}
			
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(kLevelNum);
			
			if( (int)kLevelNum == (int)CARAndroidMeasureNum.None ) {
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			
			
			CPAInfo cpa = new CPAInfo();
			
			cpa.pid = (int)kLevelNum;
			
			cpaInfoList.Add ( cpa );
			
		}
		
	}
	
	
	
	/// <summary>
	/// The compiler picks this overload when the argument is an iOS kind. Its logic and pid mapping
	/// match the Android path.
	/// </summary>
	public void setMeasure(CARiOSMeasureKind kind , int level , int bLevel , int kLevel , int kBLevel ){
		
		switch ( kind ) {
		case CARiOSMeasureKind.Install :
			//インストール
			CARiOSInstall();
			break;
		case CARiOSMeasureKind.FarmLvUp:
			CARiOSFarmLevelUp( level , bLevel );
			break;
		case CARiOSMeasureKind.MarriageLvUp:
			CARiOSMarriageLevelUp( kLevel , kBLevel );
			break;
		}
		
	}
	
	private void CARiOSInstall(){
		CommonFunc.Instance().debugLog("CARiOSInstall");
		CPAInfo cpa = new CPAInfo();
		
		cpa.pid = (int)CARiOSMeasureNum.Measure_01;
		
		cpaInfoList.Add ( cpa );
		
	}
	
	private void CARiOSFarmLevelUp( int level , int bLevel  ){
		CommonFunc.Instance().debugLog("CARiOSFarmLevelUp");
		
		AppUserData userData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("CARiOSFarmLevelUp:"+bLevel);
		CommonFunc.Instance().debugLog("CARiOSFarmLevelUp:"+level);

		// The iOS farm loop uses the same level-to-pid mapping as the Android one.
		for (int i = bLevel + 1; i <= level; ++i)
		{
			
			CARiOSMeasureNum farmLevelNum = CARiOSMeasureNum.None;

			CommonFunc.Instance().debugLog("CARiOSFarmLevelUpNow:"+i);
			
			switch (i)
			{
			case CARiOSFarmLvUp_4:
				farmLevelNum = CARiOSMeasureNum.Measure_02;
				break;
			case CARiOSFarmLvUp_5:
				farmLevelNum = CARiOSMeasureNum.Measure_03;
				break;
			case CARiOSFarmLvUp_6:
				farmLevelNum = CARiOSMeasureNum.Measure_04;
				break;
			}
			
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(farmLevelNum);
			
			if( (int)farmLevelNum == (int)CARiOSMeasureNum.None ) {
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			
			
			CPAInfo cpa = new CPAInfo();
			
			cpa.pid = (int)farmLevelNum;
			
			cpaInfoList.Add ( cpa );

		}
		
	}

	private void CARiOSMarriageLevelUp( int kLevel , int kBLevel  ){
		CommonFunc.Instance().debugLog("CARiOSMarriageLevelUp");
		
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("CARiOSMarriageLevelUp:"+kBLevel);
		CommonFunc.Instance().debugLog("CARiOSMarriageLevelUp:"+kLevel);
		
		for (int i = kBLevel + 1; i <= kLevel; ++i)
		{
			
			CARiOSMeasureNum kLevelNum = CARiOSMeasureNum.None;
			
			CommonFunc.Instance().debugLog("CARiOSMarriageLevelUpNow:"+i);
			
			switch (i)
			{
			case CARiOSMarriageLvUp_2:
				kLevelNum = CARiOSMeasureNum.Measure_05;
				break;
			case CARiOSMarriageLvUp_3:
				kLevelNum = CARiOSMeasureNum.Measure_06;
				break;
			case CARiOSMarriageLvUp_4:
				kLevelNum = CARiOSMeasureNum.Measure_07;
				break;
			}
			
			CommonFunc.Instance().debugLog(i);
			CommonFunc.Instance().debugLog(kLevelNum);
			
			if( (int)kLevelNum == (int)CARiOSMeasureNum.None ) {
				continue;
			}
			
			CommonFunc.Instance().debugLog("measure");
			
			
			CPAInfo cpa = new CPAInfo();
			
			cpa.pid = (int)kLevelNum;
			
			cpaInfoList.Add ( cpa );
			
		}
		
	}
	
	
	#endregion
	
	#endregion
	#region リワード広告関連
	/// <summary>
	/// The component is looked up on every call, so the child object from Init must still exist.
	/// </summary>
	private void measure(int pid){
			
		carewardSDKObject.GetComponent<CARewardSDKObject>().measure( pid );
	
	
	}
	
	/// <summary>
	/// With an empty counter, the first entry is sent and the counter is set to 5. The next five
	/// calls count it down to 0, and the call after those sends again, so there is one send every
	/// six Update calls. Because the counter pauses while the queue is empty, a new entry that
	/// arrives right after a send waits the same five calls.
	/// </summary>
	void Update () {
		
		if ( cpaInfoList.Count > 0 ) {
			
			if ( CARIntervalCount <= 0 ) {
			
				CARIntervalCount = CARConnectIntervalMax;
				
				measure( cpaInfoList[0].pid );
				
				cpaInfoList.RemoveAt( 0 );
				
				if ( cpaInfoList.Count <= 0 ) {
					
					cpaInfoList.Clear();
					
				}
			} else {
				CARIntervalCount--;
			}
			
		}
		
	}
	#endregion
	
}
