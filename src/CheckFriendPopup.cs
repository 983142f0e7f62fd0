/*
 * Decides which single popup, if any, the friend screen shows, checking in a fixed priority order:
 * divorce notice, a friend's wedding message, a marriage-level increase, a proposal advice, then a
 * pending-present notice. Each check runs only while the friend list scene is not yet PopupWait,
 * so the first one that fires sets PopupWait and blocks every later one; if none fires, the scene
 * becomes SetList. The helpers read the shared user and game data, build the popups, and wire
 * their buttons through OnMouseDelegate objects. The divorce path chains a notice, a share prompt
 * and a server call whose handler clears the divorce index. Instantiate must be used so that Init
 * sets parentBase before any check runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Text;

//***************************************
//
//  友達画面全制御コードクラス
//
//***************************************
public class CheckFriendPopup : MonoBehaviour
{
	//***************************************
	//  インスタンス用プロパティ
	//***************************************
	public FriendBase parentBase { get; private set; }
	
	//***************************************
	//  ポップアップ系
	//***************************************
	public void checkMyPagePopup()
	{
		// m_divorce.coupleIdx of -1 means there is no divorce to report.
		AppUserData uData = AppFunc.Instance().getUserData();
		CommonFunc.Instance().debugLog("in checkPopup");
		// 離婚成立ポップアップ表示
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait )
		{
			// Any other index means a divorce is pending; getRequestCoupleDivorceConfirm sets it
			// back to -1 only after the server confirms it.
			if(uData.m_divorce.coupleIdx != -1)
			{
				// Every branch that opens a popup does the same three things: turns the farm mask
				// off, sets PopupWait, and calls loadAndServerObjActive(false).
				AppManager.GetAppManager().isActiveFarmMask(false);
				setDivorceApproval();
				parentBase.friendList.scene = FriendList.Scene.PopupWait;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}
		// フレンド結婚お祝いメッセージ
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait )
		{
			// The flag is cleared right after the message is raised, so each wedding is shown
			// once.
			if( parentBase.friendList.friendMarriage )
			{
				parentBase.friendBless.setActive( true );
				parentBase.friendBless.setInfo( parentBase.friendList.weddingData.couple_idx, parentBase.friendList.weddingData.name_0,  parentBase.friendList.weddingData.name_1 );
				parentBase.friendBless.Rise();
				parentBase.friendList.friendMarriage = false;
				AppManager.GetAppManager().isActiveFarmMask( false );
				parentBase.friendList.scene = FriendList.Scene.PopupWait;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}
		// 仲良くなりました
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait )
		{
			// checkMarriageLevelUp builds and raises its own popup, so this branch only switches
			// the scene and the mask.
			if(checkMarriageLevelUp())
			{
				AppManager.GetAppManager().isActiveFarmMask(false);
				parentBase.friendList.scene = FriendList.Scene.PopupWait;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}
		// アドバイスポップアップ表示
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait)
		{
			// setAdvice clears friendList.advice after showing it, so the same advice cannot open
			// twice.
			if(parentBase.friendList.advice != null)
			{
				AppManager.GetAppManager().isActiveFarmMask(false);
				setAdvice();
				// シーンを切り替える
				parentBase.friendList.scene = FriendList.Scene.PopupWait;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}
		// 各種ポップアップ処理呼び出し
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait)
		{
			// setPopUpData returns true only when it queued and raised a present notice.
			if(setPopUpData())
			{
				AppManager.GetAppManager().isActiveFarmMask(false);
				// シーンを切り替える
				parentBase.friendList.scene = FriendList.Scene.PopupWait;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}
		// 通常
		if(parentBase.friendList.scene != FriendList.Scene.PopupWait)
		{
			// Nothing needed showing, so the friend list is built normally.
			parentBase.friendList.scene = FriendList.Scene.SetList;
		}
	}
	// 結婚レベルアップ
	public bool checkMarriageLevelUp()
	{
		// Shows the marriage level-up popup when m_klevelInfo.klevel is above 0, then resets
		// klevel to 0 so later calls return false. For example, klevel 2 raises the popup and
		// returns true, and the next call sees 0 and returns false.
		AppGameData gData = AppFunc.Instance().getGameData();
		bool ret = false;
		CommonFunc.Instance().debugLog("checkMarriageLevelUp");
		if(gData.m_klevelInfo.klevel >0)
		{
			CommonFunc.Instance().debugLog("MarriageLevelUp ok");
			ret = true;
			parentBase.marriageLevelUpPop.setActive( true );
			parentBase.marriageLevelUpPop.setInfo();
			SingletonAudio<SoundPlayer>.instance.playSE("present");
			
			// Press, release and leave reuse the popup's own handlers; the tap handler resets the
			// button image, hides the popup and sets popupHide for the friend list.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> temp;
			temp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			temp.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( parentBase.marriageLevelUpPop.OnBtnDown );
			temp.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( parentBase.marriageLevelUpPop.OnBtnExit );
			temp.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( parentBase.marriageLevelUpPop.OnBtnUp );
			temp.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				g.ChangeTexture(0);
				parentBase.marriageLevelUpPop.Hide();
				parentBase.friendList.popupHide=true;
			};
			
			parentBase.marriageLevelUpPop.ChangeTempBtnFunc( temp );
			parentBase.marriageLevelUpPop.Rise();
			// クライアントでの表示演出終了、サーバーの値リセット
			gData.m_klevelInfo.klevel = 0;
		}
		return ret;
	}
	// 離婚確認ポップアップ
	public void setDivorceApproval()
	{
		// Shows the divorce notice with the ex-spouse name and compensation, behind the curtain
		// and a white indicator, with the short menu hidden. Its yes button hides the notice and
		// opens the share prompt. The prompt's end button hides the prompt and sends
		// couple.confirm_divorce, and the reply goes to getRequestCoupleDivorceConfirm.
		AppUserData uData = AppFunc.Instance().getUserData();
		AppManager.GetAppManager().loadAndServerObjActive(false);
		parentBase.shortMenu.shortMenuActive(false, false);
		parentBase.CurtainDefault3D.SetActive( true );
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		parentBase.divorceEnacted.setActive(true);
		parentBase.divorceEnacted.setInfo( uData.m_divorce.exSpouceName, uData.m_divorce.compensation );
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> divorceEnactedTemp;
		divorceEnactedTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		divorceEnactedTemp.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( parentBase.divorceEnacted.OnBtnDown );
		divorceEnactedTemp.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( parentBase.divorceEnacted.OnBtnExit );
		divorceEnactedTemp.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( parentBase.divorceEnacted.OnBtnUp );
		divorceEnactedTemp.onUpAsButton = delegate(GUI3DTextureBase g)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.divorceEnacted.Hide();
			
			string str = "離婚してしまったことを\nみんなに報告する？";
			string yesBtnStr = "離婚しちゃった……";
			AppManager.GetAppManager().snsPop.setInfo( str, yesBtnStr );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> snsYesTemp;
			snsYesTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			snsYesTemp.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( AppManager.GetAppManager().snsPop.OnBtnDown );
			snsYesTemp.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( AppManager.GetAppManager().snsPop.OnBtnExit );
			snsYesTemp.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( AppManager.GetAppManager().snsPop.OnBtnUp );
			snsYesTemp.onUpAsButton = delegate(GUI3DTextureBase g0)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().snsPop.Hide();
				// uData is captured by the closure, so coupleIdx is read when the button is
				// tapped, not when the popup is built.
				System.Collections.Hashtable ht = new System.Collections.Hashtable();
				ht.Add("couple",   uData.m_divorce.coupleIdx.ToString());
				SingletonMonoBehaviour<ApiRequest>.Instance.Request( "couple.confirm_divorce", ht, getRequestCoupleDivorceConfirm );
			};
			
			AppManager.GetAppManager().snsPop.ChangeEndBtnFunc( snsYesTemp );
			AppManager.GetAppManager().snsPop.Rise();
		};
		
		parentBase.divorceEnacted.ChangeYesBtnFunc( divorceEnactedTemp );
		parentBase.divorceEnacted.Rise();
	}
	// プロポーズをアドバイス
	public void setAdvice()
	{
		// Builds the message from advice.name and passes the advice object to the popup, which
		// sends it back to the server from its yes button.
		CommonFunc.Instance().debugLog("setAdvice");
		string str = parentBase.friendList.advice.name +"さんと\nずいぶん仲がいいね！\nそろそろプロポーズとか！？";
		
		parentBase.friendAdvicePopup.setActive( true );
		parentBase.friendAdvicePopup.setinfo( str, parentBase.friendList.advice);
		parentBase.friendAdvicePopup.Rise();
		parentBase.friendList.advice = null;
	}
	// カスタムポップアップ
	public bool setPopUpData()
	{
		// popUpList is emptied on every call, so it holds at most the one present notice added
		// below.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		bool ret = false;
		
		parentBase.popUpList.Clear();
		
		FarmPopUpData fpd = new FarmPopUpData();
		
		//============== プレゼントが来てる ==============
		if(!ret && uData.m_user.lastPresentDttm != string.Empty)
		{
			DateTime PUMod0;
			DateTime PUMod1;
			
			PUMod0 = System.DateTime.Now;
			PUMod1 = System.DateTime.Now;
			CommonFunc.Instance().debugLog(uData.m_user.lastPresentDttm);
			CommonFunc.Instance().debugLog(gData.m_popupData.presentTime);
			PUMod0 = CommonFunc.Instance().setDateTime( uData.m_user.lastPresentDttm, false );
			// An empty or null stored time becomes the epoch, so any real present time compares as
			// newer.
			if(gData.m_popupData.presentTime == string.Empty || gData.m_popupData.presentTime == null)
			{gData.m_popupData.presentTime = "1970-01-01 00:00:00";}
			PUMod1 = CommonFunc.Instance().setDateTime( gData.m_popupData.presentTime,   false );
			
			CommonFunc.Instance().debugLog("checkPresent a"+gData.m_popupData.presentTime);
			// A notice is raised only when the last present is later than the last one already
			// announced.
			if(PUMod1 < PUMod0)
			{
				CommonFunc.Instance().debugLog("checkPresent b");
				ret = true;
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				// Storing the announced time stops the same present from raising the notice again.
				gData.m_popupData.presentTime = uData.m_user.lastPresentDttm;
				
				fpd.text   = "受け取れるプレゼントがあります";
				// linkId 10 makes the link button use farmPopup.OnPresent below.
				fpd.linkId = 10;
				parentBase.popUpList.Add( fpd );
			}
		}
		if(ret)
		{
			CommonFunc.Instance().debugLog("checkPresent c");
			parentBase.CurtainDefault3D.SetActive( true );
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
			parentBase.farmPopup.setActive( true );
			parentBase.farmPopup.setinfo( fpd );
			
			string path = Application.persistentDataPath;
			XmlSerializer serializer = new XmlSerializer( typeof(PopUpData) );
			// Overwrites popupData in the persistent data folder as UTF-8 XML, so the announced
			// present time survives a restart.
			StreamWriter sw = new StreamWriter( path+"/popupData", false, Encoding.UTF8 );
			serializer.Serialize(sw, gData.m_popupData);
			sw.Close();
			
			// The same yesTemp instance is handed to the yes, temp and link buttons, with
			// onUpAsButton set to a different handler before each hand-off.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesTemp;
			yesTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			yesTemp.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( parentBase.farmPopup.OnBtnDown );
			yesTemp.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( parentBase.farmPopup.OnBtnExit );
			yesTemp.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( parentBase.farmPopup.OnBtnUp );
			
			yesTemp.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				parentBase.farmPopup.Hide();
			};
			parentBase.farmPopup.ChangeYesBtnFunc( yesTemp );
			
			yesTemp.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				parentBase.CurtainDefault3D.SetActive( false );
				parentBase.friendList.popupHide=true;
			};
			parentBase.farmPopup.ChangeTempBtnFunc( yesTemp );
			
			if(    fpd.linkId == 10 ) {yesTemp.onUpAsButton = parentBase.farmPopup.OnPresent;}
			parentBase.farmPopup.ChangeLiskBtnFunc( yesTemp );
			parentBase.farmPopup.Rise();
			parentBase.farmPopup.SetLastShowMenu( true );
		}
		
		return ret;
	}
	
	//***************************************
	//
	//  離婚確認
	//
	//***************************************
	public void getRequestCoupleDivorceConfirm(ApiRequest.Result result)
	{
		// Handles the couple.confirm_divorce reply; it returns early when serverRequestState
		// rejects the result.
		CommonFunc.Instance().debugLog("RequestCoupleDivorceConfirm");
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) ) {return;}
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		//============= 成功 =============
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestCoupleDivorceConfirm ok");
			IDictionary Res = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			parentBase.shortMenu.shortMenuActive(true, false);
			parentBase.CurtainDefault3D.SetActive( false );
			
			// レベルアップ
			if( Res.Contains( "levelup" ) && Res[ "levelup" ] != null )
			{
				IDictionary levelup_data = (IDictionary)Res[ "levelup" ];
				uData.setUserLevelUp( levelup_data );	
			}
			parentBase.friendList.popupHide = true;
			// Resetting to -1 keeps checkMyPagePopup from showing the divorce notice again.
			uData.m_divorce.coupleIdx = -1;
		}
		//============= 失敗 =============
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> temp;
			temp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			// Code 1 reports missing divorce data, code 2 reports it was already confirmed, and
			// any other code gets a general error; tapping the error reloads the Friend scene.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
				case 1:	str = "離婚データが見つかりませんでした";		break;
				case 2:	str = "すでに確認済みです";		break;
				default:	str = "離婚確認エラーが発生しました";		break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( str );
			
			temp.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				// シーン移動
				CommonFunc.Instance().changeScene( "Friend", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( temp );
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
	
	// インスタンス生成
	//	引数:		親ビュー
	//	戻り値:	なし
	public static CheckFriendPopup Instantiate( FriendBase parent )
	{
		// The new object is parented under the friend view's GUI root, and Init runs before the
		// component is returned, so parentBase is already set.
		GameObject g = new GameObject( "CheckFriendPopup" );
		g.transform.parent = parent.GUI.transform;
		g.AddComponent< CheckFriendPopup >();
		g.GetComponent< CheckFriendPopup >().Init( parent );
		return	g.GetComponent< CheckFriendPopup >();
	}
	// インスタンス初期化
	//	引数:		親ビュー
	//	戻り値:	なし
	public void Init( FriendBase parent )
	{
		parentBase = parent;
	}
	void Start() {}
	void Update() {}
}
