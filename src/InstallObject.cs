using UnityEngine;
using System.Collections;
using System;
using MiniJSON;

/// <summary>
/// Placed-object lookups on a cell use baseFieldId, and the cursor goes on
/// farmColliders[baseFieldNo]. Moves, by contrast, target the tapped cell's own fieldId and
/// fieldNo.
/// </summary>
public class InstallObject : FarmCollider {

	/// <summary>
	/// Numeric action codes stored on parentFarm with SetActionNo and cast back in OnTapped. SETUP
	/// has no case in that switch, so a tap while setup is active runs none of the action handlers
	/// here.
	/// </summary>
	public enum ActionNo{
		MOVE = 10,
		REMOVE = 15,
		SETUP = 20,
		REVERSE = 25,
	};
	


	/// <summary>
	/// Builds a new Field carrying this cell's farm link, its four ids and its effAnmF. Any other
	/// member of the new Field keeps its default value.
	/// </summary>
	public Field clone(){
		return new Field(){
			parentFarm           =this.parentFarm,
			fieldNo              =this.fieldNo,   
			fieldId              =this.fieldId, 
			baseFieldNo          =this.baseFieldNo,
			baseFieldId          =this.baseFieldId,
			effAnmF              = effAnmF
		};
	}
	
	/// <summary>
	/// Copies the same six members from data into this instance, the reverse direction of the
	/// parameterless clone.
	/// </summary>
	public void clone(Field data){
		parentFarm                    = data.parentFarm;
		fieldNo                       = data.fieldNo;
		fieldId                       = data.fieldId;
		baseFieldNo                   = data.baseFieldNo;
		baseFieldId                   = data.baseFieldId;
		effAnmF                       = data.effAnmF;
	}
	
	/// <summary>
	/// Entry point for a tap on this cell. onceProcessFlag is set before any branch, so it is
	/// raised even when a guard below returns early. In object-action mode the stored actionNo
	/// picks the handler; when the action class is 0, the tap opens the object menu instead.
	/// </summary>
	public override void OnTapped (){
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//天候情報取得
		WeatherEnum weather = parentFarm.getWeatherEnum();
		
		parentFarm.onceProcessFlag = true;
		
		if(parentFarm.inActionClass == MainFarmBase.FarmObjClass.OBJECT){
			if(!checkUserFarmActionObject()){
				return;
			}
			switch((ActionNo)parentFarm.actionNo){
			
			case ActionNo.MOVE:
				// When the tapped cell's baseFieldId equals its fieldId, the tap starts a move by
				// taking the object anchored there. Any other cell ends the move by dropping the
				// held object on it.
				if(baseFieldId == fieldId){
					addActionObjectMoveStart(weather);
				}else{
					addActionObjectMoveEnd();
				}
				break;
			case ActionNo.REVERSE:
				addActionObjectReverse(weather);
				break;
			case ActionNo.REMOVE:
				addActionObjectRemove(weather);
				break;
			}
		}
		
		//アクションなしの場合
		if(parentFarm.inActionClass == 0){
			//フィールドメニューを表示
			actionNormal();
		}
	}
	
	
	/// <summary>
	/// コントロールを乗っ取るオブジェクトか確認
	/// </summary>
	/// <returns></returns>
	public bool checkUserFarmActionObject(){
		// Returns true only when the current user may act on this cell's object. It is false on a
		// friend's farm. On a couple farm it is false when the viewed farm's owner is another
		// user, or when another user placed the object at baseFieldId; the second case also shows
		// who placed it. Every other farm type returns true.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if(gameData.m_selectFarmType == FarmType.Friend ){
			return false;
		}else if(gameData.m_selectFarmType == FarmType.Couple ){
			//今見ている農園は誰のもの
			UserPutObject userPutObject = userData.getPutObjectFieldId(this.baseFieldId);
			// The viewed farm must belong to the logged-in user before ownership of the individual
			// object is even looked at.
			if(parentFarm.userData.id != userData.m_user.id){
				return false;
			}else{
				//配置者が自分でない場合
				if( userPutObject.ownerId != userData.m_user.id ){
					string partnerName = "配偶者";
					// The partner name starts as the fixed label and becomes the name of the last
					// listed owner whose userId differs from the viewed farm's owner. Because that
					// owner is the current user here, with two owners the result is the other
					// owner.
					foreach(FarmOwnerUser user in parentFarm.farmOwnerList){
						if(parentFarm.userData.id != user.userId){
							partnerName = user.name;
						}
					}
					
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("これは"+partnerName+"が置いたオブジェです");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
					return false;
				}
			}
		}
		
		return true;
		
	}
	/// <summary>
	/// 地面がタップされた場合の処理
	/// </summary>
	public void actionNormal(){

		// Applies the same ownership gates as checkUserFarmActionObject. Each refusal restores the
		// normal GUI with SetGUIActive(true) instead of returning a flag, so the farm screen stays
		// usable after a refused tap.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//友達の場合は編集できない
		if(gameData.m_selectFarmType == FarmType.Friend ){
			parentFarm.SetGUIActive(true);
			return;
		}else if(gameData.m_selectFarmType == FarmType.Couple ){
			//今見ている農園は誰のもの
			UserPutObject userPutObject = userData.getPutObjectFieldId(this.baseFieldId);
			if(parentFarm.userData.id != userData.m_user.id){
				parentFarm.SetGUIActive(true);
				return;
			}else{
				//配置者が自分でない場合
				if( userPutObject.ownerId != userData.m_user.id ){
					parentFarm.SetGUIActive(true);
					string partnerName = "配偶者";
					foreach(FarmOwnerUser user in parentFarm.farmOwnerList){
						if(parentFarm.userData.id != user.userId){
							partnerName = user.name;
						}
					}
					
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("これは"+partnerName+"が置いたオブジェです");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
					return;
				}
			}
		
			
		}
		
		//画面がタッチ不可に
		parentFarm.SetTouchEnable (false);
		// With touch disabled and the curtain up, the object menu for this cell opens. The normal
		// GUI and short menu are hidden after the menu is raised.
		parentFarm.CurtainDefault3D.SetActive(true);
		//アクションメニューを表示
		parentFarm.farmActionView.objectMenuUp(parentFarm, this);
		//各基本情報GUIを非表示に
		parentFarm.SetGUIActive (false);
		parentFarm.shortMenu.shortMenuActive(false);
		
		//元オブジェのIDをカーソルに読み込む
		foreach (UserPutObject puts in userData.m_putObject) {
			// Finds the placed object anchored at baseFieldId and loads it as both the selected
			// object and the action object. reversFlag and initReversFlag both start from its
			// stored ReversalFlag. Only the first match is used because of the break, and if
			// nothing matches, the selection and cursor keep their previous values.
			if(puts.fieldId == this.baseFieldId){
				parentFarm.SetSelectObjectId(puts.objectId);
				parentFarm.SetSelectActionObjectId(puts.objectId);
				parentFarm.reversFlag = puts.ReversalFlag;
				parentFarm.initReversFlag = puts.ReversalFlag;
				parentFarm.cursor.SetActive(true);
				// The cursor is placed on the anchor cell's collider with z raised by 20; for
				// example, a collider at (4, 0, 7) puts the cursor at (4, 0, 27). Every cursor
				// placement in this class uses the same offset from the anchor collider.
				Vector3 basePosition = parentFarm.farmColliders[this.baseFieldNo].transform.position;
				parentFarm.cursor.transform.position = new Vector3( basePosition.x, basePosition.y, basePosition.z + 20);
				
				CommonFunc.Instance().setObjectGridView(this.baseFieldId,parentFarm.selectActionObjectId, parentFarm.reversFlag, true, parentFarm);
				break;
			}
			
		}
		
		CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);
		
		// Farm data clones are made here, before any move, reverse or remove in this menu session.
		// actionCount then restarts at 0, so the 100-action limit counts from this point.
		parentFarm.createFarmDataClones();
		
		//アクション回数をクリア
		parentFarm.actionCount = 0;
				
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
	}
	
	/// <summary>
	/// オブジェ移動(開始)
	/// </summary>
	public void addActionObjectMoveStart(WeatherEnum weather){
		
		// Starts a move on this cell's object once the guards pass. On the first two refusals the
		// earlier selectActionObjectId is restored, so an empty or foreign cell does not change
		// the selection.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		/*
		 * エラーコード消去して再検査
		 */
		bool errorCheck = false;
		

		// errorCheck becomes true only when some error id is set (not -1) and the recorded error
		// does not match this cell's anchor cell, anchor number and object. For example,
		// errorFieldId 12 with this.baseFieldId 5 is refused, while an error recorded on this very
		// object lets the tap through so that object can still be moved.
		if(parentFarm.errorObjectId != -1 || parentFarm.errorFieldId != -1 || parentFarm.errorFieldNo != -1){
			if(parentFarm.errorFieldId != this.baseFieldId || parentFarm.errorFieldNo != this.baseFieldNo || parentFarm.errorObjectId != this.objectId){
				errorCheck = true;
			}
		}
				
		
		//いま選択している地面にオブジェが置いてあるかチェック
		//選択しているオブジェのIDを置き替える
		CommonFunc.Instance().debugLog(errorCheck);
		UserPutObject up = userData.getPutObjectFieldId( this.baseFieldId );
		int tempActionObjectId = parentFarm.selectActionObjectId;
		// The selection switches to the tapped object before the checks, so the info text written
		// after objectMoveStart names this object.
		parentFarm.SetSelectActionObjectId(up.objectId);
		
		if(!userData.checkFieldObject( this.baseFieldId )){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}else if(userData.getPutObjectFieldId( this.baseFieldId ).ownerId != userData.m_user.id){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			return;
		}else if(errorCheck){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("設置できていないオブジェクトが存在します");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}
		
		//オブジェ移動開始
		objectMoveStart();
		
		//info表示
		AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
		UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
		// The info text appends the object name and the number the user holds; a held count of 3
		// ends the text with the name followed by (3). The other action handlers build their text
		// the same way.
		string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
		string str2 = string.Empty;
		
		parentFarm.infoBar.ChangeExplain("平地をタップでオブジェを移動。別のオブジェをタップで切替が可能"+str1+str2);

	}
	
	/// <summary>
	/// オブジェ移動(終了)
	/// </summary>
	public void addActionObjectMoveEnd(){
		
		// Drops the held object on this cell. Nothing happens while baseObjFieldId or
		// baseObjFieldNo is -1, that is, until objectMoveStart has recorded where the held object
		// came from.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		/*
		 * 何も選択していない時は、処理せず戻る
		 */
		if(parentFarm.baseObjFieldId == -1 || parentFarm.baseObjFieldNo == -1){
			return;
		}
		
		
		//該当地面に置いてあるオブジェのデータを取得
		UserPutObject up = userData.getPutObjectFieldId( this.baseFieldId );
		
		
		
		//オブジェが置けない地面かチェック
		if(!userData.checkFieldState( this.fieldId, FieldEnum.Flat )){
			// Refused when the tapped cell's own fieldId is not in the Flat state.
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェが置ける土地ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			
		}else if(userData.checkFieldObject( this.baseFieldId ) && this.baseFieldId != parentFarm.baseObjFieldId){
			// Occupied cells are refused unless the occupying object is the one being moved (its
			// baseFieldId equals baseObjFieldId). This lets an object shift onto cells it already
			// covers.
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("すでにオブジェが置いてあります");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			
		}else if(userData.getPutObjectFieldId( parentFarm.baseObjFieldId ).ownerId != userData.m_user.id){
			// Ownership is checked on the held object at baseObjFieldId, not on the tapped cell.
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
		}else if(parentFarm.actionCount >= 100){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
		}else{
			
			//移動終了
			objectMoveEnd();
			
			//info表示
			AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
			UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
			string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
			string str2 = string.Empty;
			parentFarm.infoBar.ChangeExplain("平地をタップでオブジェを移動。別のオブジェをタップで切替が可能"+str1+str2);
			
		}
	}
	
	/// <summary>
	/// オブジェ反転
	/// </summary>
	public void addActionObjectReverse(WeatherEnum weather){
		
		// Uses the same guard chain as the move start, with the 100-action limit placed before
		// errorCheck, and then reverses the object anchored at baseFieldId.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		/*
		 * エラーコード消去して再検査
		 */
		bool errorCheck = false;
		
		if(parentFarm.errorObjectId != -1 || parentFarm.errorFieldId != -1 || parentFarm.errorFieldNo != -1){
			if(parentFarm.errorFieldId != this.baseFieldId || parentFarm.errorFieldNo != this.baseFieldNo || parentFarm.errorObjectId != this.objectId){
				errorCheck = true;
			}
		}
		
		
		//該当地面に置いてあるオブジェのデータを取得
		UserPutObject up = userData.getPutObjectFieldId( this.baseFieldId );
		// The old selection is kept so it can be restored when the cell is empty or the object was
		// placed by someone else. The limit and errorCheck refusals leave the new selection in
		// place.
		int tempActionObjectId = parentFarm.selectActionObjectId;
		parentFarm.SetSelectActionObjectId(up.objectId);
		
		if(!userData.checkFieldObject( this.baseFieldId )){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
		}else if(userData.getPutObjectFieldId( this.baseFieldId ).ownerId != userData.m_user.id){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
		}else if(parentFarm.actionCount >= 100){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);			
		}else if(errorCheck){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("設置できていないオブジェクトが存在します");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
		}else{
			
			//反転開始
			objectReverse();
			
			//info表示
			AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
			UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
			string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
			string str2 = string.Empty;
			parentFarm.infoBar.ChangeExplain("反転させたいオブジェをタップ。"+str1+str2);
			
		}
		
		
	}
	
	
	/// <summary>
	/// オブジェ撤去
	/// </summary>
	public void addActionObjectRemove(WeatherEnum weather){
		
		// Adds a checkRemoveObject test against the user's objectCap, placed ahead of the action
		// limit and errorCheck. A failure there restores the selection and shows the storage-full
		// message.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		/*
		 * エラーコード消去して再検査
		 */
		bool errorCheck = false;
		
		if(parentFarm.errorObjectId != -1 || parentFarm.errorFieldId != -1 || parentFarm.errorFieldNo != -1){
			if(parentFarm.errorFieldId != this.baseFieldId || parentFarm.errorFieldNo != this.baseFieldNo || parentFarm.errorObjectId != this.objectId){
				errorCheck = true;
			}
		}
		
		//該当地面に置いてあるオブジェのデータを取得
		UserPutObject up = userData.getPutObjectFieldId( this.baseFieldId );
		int tempActionObjectId = parentFarm.selectActionObjectId;
		parentFarm.SetSelectActionObjectId(up.objectId);
		
		if(!userData.checkFieldObject( this.baseFieldId )){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
		}else if(userData.getPutObjectFieldId( this.baseFieldId ).ownerId != userData.m_user.id){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
		}else if(!userData.checkRemoveObject(parentFarm.selectActionObjectId, userData.m_user.objectCap)){
			parentFarm.SetSelectActionObjectId(tempActionObjectId);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェ倉庫がいっぱいです");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
		}else if(parentFarm.actionCount >= 100){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);			
		}else if(errorCheck){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("設置できていないオブジェクトが存在します");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
		}else{
			
			//撤去開始
			if(!userData.setAddObject(parentFarm.selectActionObjectId, 1)){
				parentFarm.SetSelectActionObjectId(tempActionObjectId);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("所持していません");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
				return;
			}else{
				objectRemove();
			}
			
			
			//info表示
			AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
			UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
			string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
			string str2 = string.Empty;
			parentFarm.infoBar.ChangeExplain("オブジェをタップするとオブジェを撤去。"+str1+str2);
			
		}
	}
	
	/// <summary>
	/// オブジェ移動
	/// ※仮データをクリアにしてからボタンを押されたデータの細かい初期化をしている。
	/// </summary>
	public void objectMoveStart(){
		// Takes up the object anchored at baseFieldId. Old grid marks are cleared before the base
		// and temp positions are set to this anchor, and objectMoveEnd later moves the object from
		// those positions.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("object");
		
		//設置済みオブジェから、このフィールドに設置されているオブジェのデータ(UserPutObject)を取得
		UserPutObject up = userData.getPutObjectFieldId( baseFieldId , userData.m_putObject);
		// The overload taking userData.m_putObject looks the object up in the user's placed-object
		// list, and its objectId gives the game data entry.
		AppObject ao = gameData.getObjectData( up.objectId );
		
		//仮データクリア
		parentFarm.clearObjectGrid();

		parentFarm.baseObjFieldId = this.baseFieldId;
		parentFarm.baseObjFieldNo = this.baseFieldNo;
		parentFarm.tempObjFieldNo = this.baseFieldNo;
		parentFarm.tempObjFieldId = this.baseFieldId;
		
		//設置可能か確認
		bool errorNonFlag = CommonFunc.Instance().checkPutObject(up.objectId ,up.ReversalFlag, this.baseFieldId);
		
		CommonFunc.Instance().debugLog(errorNonFlag);
		
		//移動前のグリッドを表示
		CommonFunc.Instance().setObjectGridView(this.baseFieldId, up.objectId ,up.ReversalFlag, errorNonFlag, parentFarm);
		
		//エラーコードをクリア
		CommonFunc.Instance().setObjectErrorGridView(baseFieldId, errorNonFlag, parentFarm);
		
		//カーソルを表示
		parentFarm.cursor.SetActive(true);
		Vector3 basePosition = parentFarm.farmColliders[this.baseFieldNo].transform.position;
		parentFarm.cursor.transform.position = new Vector3( basePosition.x, basePosition.y, basePosition.z + 20);
	}
	
	/// <summary>
	/// オブジェ移動(終了)
	/// </summary>
	public void objectMoveEnd(){
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("object");
		
		// Moves the object from the stored base position to this cell, then makes this cell the
		// new base and temp position so consecutive taps chain. For example, a move from cell 10
		// to 11 followed by a tap on 12 moves the object from 11 to 12.
		parentFarm.farmObjectAction.calcObjectMove(parentFarm, parentFarm.baseObjFieldId,parentFarm.baseObjFieldNo,this.fieldId, this.fieldNo);
		
		parentFarm.baseObjFieldId = this.fieldId;
		parentFarm.baseObjFieldNo = this.fieldNo;
		parentFarm.tempObjFieldNo = this.fieldNo;
		parentFarm.tempObjFieldId = this.fieldId;
		
		parentFarm.cursor.SetActive(true);
		Vector3 basePosition = parentFarm.farmColliders[this.baseFieldNo].transform.position;
		parentFarm.cursor.transform.position = new Vector3( basePosition.x, basePosition.y, basePosition.z + 20);
		
		//アクション回数を追加
		parentFarm.actionCount++;
	}
	
	/// <summary>
	/// オブジェ反転
	/// </summary>
	public void objectReverse(){
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("object");
		
		// Reverses the object anchored at baseFieldId. The cursor stays visible because the object
		// remains on the field, unlike in objectRemove, and the action counts toward the
		// 100-action limit.
		parentFarm.farmObjectAction.calcObjectReverce(parentFarm, this.baseFieldId, this.fieldNo, this.baseFieldNo);
		
		parentFarm.cursor.SetActive(true);
		Vector3 basePosition = parentFarm.farmColliders[this.baseFieldNo].transform.position;
		parentFarm.cursor.transform.position = new Vector3( basePosition.x, basePosition.y, basePosition.z + 20);
		
		//アクション回数を追加
		parentFarm.actionCount++;
		
	}
	

	/// <summary>
	/// オブジェ撤去
	/// </summary>
	public void objectRemove(){
		
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("object");
		
		// Removes the anchored object through farmObjectAction and hides the cursor, since no
		// object remains under it. The removal counts as one action.
		parentFarm.farmObjectAction.calcObjectRemove(parentFarm, this.baseFieldId, this.fieldNo, this.baseFieldNo);
		
		//カーソルを非表示
		parentFarm.cursor.SetActive(false);
		
		//アクション回数を追加
		parentFarm.actionCount++;
	}


	
	/// <summary>
	/// 各アクションボタン共通処理
	/// </summary>
	public void btnCommonAction(){
		// Shared setup for every action button. It hides the curtain and marks OBJECT as the
		// active action class, so OnTapped sends later taps to the action handlers. It also
		// re-enables touch, closes the object menu and shows the info bar in white.
		parentFarm.CurtainDefault3D.SetActive (false);
				
		//画面がタッチ可能に
		parentFarm.SetIsAction (MainFarmBase.FarmObjClass.OBJECT);
		parentFarm.SetTouchEnable (true);
		
		MenuDown ();
		parentFarm.infoBar.changeColor (Color.white);
		parentFarm.infoBar.Rise();
	}

	
	
	/// <summary>
	/// 配置ボタン用(くわのアイコンボタン)
	/// </summary>
	public void OnSetupBtn(GUI3DTextureBase gui){
		// Every button handler first resets the pressed texture to index 0.
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//設置個数が0だったら設置できない
		if(!userData.checkObjectNum(parentFarm.selectObjectId)){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("所持していません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}
		
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
				
		// farmActionStart, objectActionKind and SetActionNo are all given the same action.
		// SetActionNo stores the number that OnTapped later casts back to ActionNo.
		parentFarm.farmActionStart ( MainFarmBase.FarmObjClass.OBJECT, (int)ActionNo.SETUP);
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Setup;
		
		//アクションナンバー保存
		parentFarm.SetActionNo((int)ActionNo.SETUP);
			
		btnCommonAction ();
		parentFarm.farmActionView.objectActionMenuUp(parentFarm, this);
		
		//アクションメニューを切り替え
		parentFarm.farmActionView.setSelectObjectActionBtn(parentFarm);
		
		//info表示
		AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectObjectId);
		UserHaveObject uo = userData.getHaveObject(parentFarm.selectObjectId);
		string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
		string str2 = string.Empty;
		parentFarm.infoBar.ChangeExplain("平地をタップするとオブジェを設置。"+str1+str2);
	}
	
	/// <summary>
	/// 反転ボタン用(チェンジのアイコンボタン)
	/// </summary>
	public void OnReversBtn(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//オブジェが設置されていなかったら反転できない
		if(!userData.checkFieldObject(this.baseFieldId)){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}else if(userData.getPutObjectFieldId(this.baseFieldId).ownerId != userData.m_user.id){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			return;
		}
				
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
				
		parentFarm.farmActionStart ( MainFarmBase.FarmObjClass.OBJECT, (int)ActionNo.REVERSE);
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Reverse;
		
		//アクションナンバー保存
		parentFarm.SetActionNo((int)ActionNo.REVERSE);
		
		btnCommonAction ();
		parentFarm.farmActionView.objectActionMenuUp(parentFarm, this);
		
		//アクションメニューを切り替え
		parentFarm.farmActionView.setSelectObjectActionBtn(parentFarm);
		
		//info表示
		AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
		UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
		CommonFunc.Instance().debugLog(uo.num);
		string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
		string str2 = string.Empty;
		parentFarm.infoBar.ChangeExplain("反転させたいオブジェをタップ。"+str1+str2);
	}
	

	
	/// <summary>
	/// 撤去ボタン(スコップのアイコンボタン)
	/// </summary>
	public void OnRemoveBtn(GUI3DTextureBase gui){
		// Besides presence and ownership, a failed storage test (checkRemoveObject false) does not
		// enter remove mode. It closes the menu and raises the warehouse expansion dialog instead.
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		//オブジェが設置されていなかったら撤去できない
		if(!uData.checkFieldObject(this.baseFieldId)){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}else if(uData.getPutObjectFieldId(this.baseFieldId).ownerId != uData.m_user.id){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			return;
		}else if(!uData.checkRemoveObject(parentFarm.selectActionObjectId, uData.m_user.objectCap)){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェ倉庫がいっぱいです");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			
			MenuDown ();
			//倉庫拡張ウィンドウ
			parentFarm.addWarehouseWnd.setActive(true);
			
			// One delegate object supplies the press, exit and release handlers from the warehouse
			// window. Its onUpAsButton is filled per case below, then replaced for the end button.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDel;
			mouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			mouseDel.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(parentFarm.addWarehouseWnd.OnBtnDown);
			mouseDel.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(parentFarm.addWarehouseWnd.OnBtnExit);
			mouseDel.onUp   = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(parentFarm.addWarehouseWnd.OnBtnUp);
			mouseDel.onUpAsButton = null;
			
			string title = "拡張するには\n"+AppDefine.ADD_WAREHOUSE_GOLD.ToString()+"ダイヤ 必要です";
			string explain = "倉庫を拡張しますか？";
			
			int msgId = -1;
			int btnId = -1;
			
			bool isActive = false;
			
			//レベル不足の場合
			if( (uData.m_house.warehouseCapStep+1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL > uData.m_user.level ){
				CommonFunc.Instance().debugLog("level");
				int level = (uData.m_house.warehouseCapStep+1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL;
				explain = "拡張するには\n農園レベルが"+level.ToString()+"以上必要です";
				btnId = 6;
			
			//拡張数に達してる場合
			}else if( uData.m_house.warehouseCapStep >= AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP ){
				CommonFunc.Instance().debugLog("AddMax");
				title = "拡張回数が最大のため\nこれ以上拡張することは\nできません";
				explain = string.Empty;

				isActive = true;
				btnId = 6;
			
			//ゴールド不足の場合
			}else if(AppDefine.ADD_WAREHOUSE_GOLD > uData.m_user.gold){
				CommonFunc.Instance().debugLog("gold");
				explain = "ダイヤが足りません\nダイヤを購入しますか？";
				msgId = 8;
				btnId = 4;
				
				mouseDel.onUpAsButton = (GUI3DTextureBase g)=>{
					SingletonAudio<SoundPlayer>.instance.playSE("tap");
					gData.setShopKind( ShopKind.Gold );
					gData.setShopTabKind( ShopTabKind.New );
					CommonFunc.Instance().changeScene("Shop",true);
				};
			//問題ない場合
			}else{
				// All checks passed, so the yes button posts house.extend_item_capacity with an
				// empty body, and getRequestAddWarehouse handles the reply.
				CommonFunc.Instance().debugLog("ok");
				msgId = 2;
				btnId = 4;
				
				//はいボタンの処理を、倉庫拡張に変更
				mouseDel.onUpAsButton = (GUI3DTextureBase g)=>{
					SingletonAudio<SoundPlayer>.instance.playSE("ok");
					Hashtable postData = new Hashtable();
					SingletonMonoBehaviour<ApiRequest>.Instance.Request("house.extend_item_capacity", postData, getRequestAddWarehouse);
				};
				
				parentFarm.addWarehouseWnd.ChangeYesBtnFunc(mouseDel);
			}
			
			// setInfo receives the title, explanation and ids chosen above. isActive is true only
			// in the maximum-step case.
			parentFarm.addWarehouseWnd.setInfo(title, explain, msgId, btnId, isActive);
			
			// The yes button is handed mouseDel before onUpAsButton is replaced with the
			// end-button handler. That handler restores the short menu, hides the dialog and
			// message, and leaves through OnBackBtn.
			parentFarm.addWarehouseWnd.ChangeYesBtnFunc(mouseDel);
			
			//「いいえ」ボタンの処理を、倉庫拡張の終了処理に変更
			mouseDel.onUpAsButton = (GUI3DTextureBase g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentFarm.shortMenu.shortMenuActive(true);
				
				parentFarm.addWarehouseWnd.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
				OnBackBtn(g);
			};
			
			parentFarm.addWarehouseWnd.ChangeEndBtnFunc(mouseDel);
			parentFarm.addWarehouseWnd.Rise();
			
			// Remove mode is not started on this path; the dialog's buttons decide what follows.
			return;
		}
		

		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
				
		parentFarm.farmActionStart ( MainFarmBase.FarmObjClass.OBJECT, (int)ActionNo.REMOVE);
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Remove;
		
		//アクションナンバー保存
		parentFarm.SetActionNo((int)ActionNo.REMOVE);
		
		btnCommonAction ();
		parentFarm.farmActionView.objectActionMenuUp(parentFarm, this);
		
		//アクションメニューを切り替え
		parentFarm.farmActionView.setSelectObjectActionBtn(parentFarm);
		
		//info表示
		AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
		UserHaveObject uo = uData.getHaveObject(parentFarm.selectActionObjectId);
		CommonFunc.Instance().debugLog(uo.num);
		string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
		string str2 = string.Empty;
		parentFarm.infoBar.ChangeExplain("オブジェをタップするとオブジェを撤去。"+str1+str2);
	}
	
	/// <summary>
	/// 移動ボタン(ひくままのアイコンボタン)
	/// </summary>
	public void OnMoveBtn(GUI3DTextureBase gui){
		// Unlike the other action buttons, no tap sound plays here. objectMoveStart runs right
		// after btnCommonAction, playing its own sound and taking up this cell's object before any
		// further tap.
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//オブジェが設置されていなかったら移動できない
		if(!userData.checkFieldObject(this.baseFieldId)){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
			return;
		}else if(userData.getPutObjectFieldId(this.baseFieldId).ownerId != userData.m_user.id){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			return;
		}
		
		parentFarm.farmActionStart ( MainFarmBase.FarmObjClass.OBJECT, (int)ActionNo.MOVE);
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Move;
		
		//アクションナンバー保存
		parentFarm.SetActionNo((int)ActionNo.MOVE);	//単一でくくる
		
		btnCommonAction ();
		objectMoveStart();
		parentFarm.farmActionView.objectActionMenuUp(parentFarm, this);
		
		//アクションメニューを切り替え
		parentFarm.farmActionView.setSelectObjectActionBtn(parentFarm);
		
		//info表示
		AppObject ao = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
		UserHaveObject uo = userData.getHaveObject(parentFarm.selectActionObjectId);
		// Logs the selected action object id and its held count.
		CommonFunc.Instance().debugLog(parentFarm.selectActionObjectId);
		CommonFunc.Instance().debugLog(uo.num);
		string str1 = "\n"+ao.name+"の数("+uo.num.ToString()+")";
		string str2 = string.Empty;
		
		parentFarm.infoBar.ChangeExplain("移動させたいオブジェをタップ。"+str1+str2);
	}


	/// <summary>
	/// ×ボタンのアイコンボタン用
	/// 各アクションの終了
	/// </summary>
	public void OnBackBtn(GUI3DTextureBase gui){
		// Leaving is allowed only when checkPutObject accepts selectObjectId with the current
		// reversFlag at this cell's anchor. Otherwise a message shows and the action mode stays
		// open.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		gui.ChangeTexture(0);
		
		//設置できない場合はメッセージ
		if(!CommonFunc.Instance().checkPutObject(parentFarm.selectObjectId ,parentFarm.reversFlag, this.baseFieldId)){
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("この場所に設置することはできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			return;
		}else{
			//処理実行
			close();
		}
	}
	

	/// <summary>
	/// 終了判定
	/// </summary>
	public void close(){
		// Resets the farm to its normal state in one pass. It shows the short menu and GUI; hides
		// the cursor, action menu, grid marks, object menu, indicator, curtain and mini message;
		// turns touch on; and sets the action class to NONE, so OnTapped stops sending taps to the
		// action handlers.
		CommonFunc.Instance().debugLog("hererere");
		//サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		//せっかくかくしたくわを戻すのでひつよう
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//ここにクリアがあるとサーバ側引っかかりそう
		parentFarm.shortMenu.shortMenuActive(true);
		parentFarm.cursor.SetActive(false);
		parentFarm.actMenuObj.Hide ();
		parentFarm.clearObjectGrid();

		MenuDown ();
		//通常状態に戻す
		parentFarm.SetGUIActive(true);
		//画面がタッチ可能に
		parentFarm.SetTouchEnable (true);
		parentFarm.SetIsAction (MainFarmBase.FarmObjClass.NONE);
		
		//通常時カーテンとゲーム中カーテンと数は違うが結構適当にまとめている↓
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		parentFarm.CurtainDefault3D.SetActive(false);
		
		
		AppManager.GetAppManager().miniMesWnd.Hide();
		
		parentFarm.shortMenu.shortMenuActive(true);
		
	}
	

	/// <summary>
	/// アクションメニュー×ボタンでくわ以外のアクションボタン及びinfoが消えるので、そんなに重要ではない
	/// </summary>
	private void MenuDown (){
		// Closes the farm action view for parentFarm; btnCommonAction, close and the warehouse
		// dialog path all go through here.
		parentFarm.farmActionView.close(parentFarm);
	}
	
	
	public void OnDown (GUI3DTextureBase gui){
		// The pressed state uses texture 1, and OnUp and OnExit return the button to texture 0.
		gui.ChangeTexture(1);
	}
	
	public void OnUp (GUI3DTextureBase gui){
		gui.ChangeTexture(0);		
	}
	
	public void OnExit (GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
    /// サーバーにアクセスして拡張実行
    /// </summary>
	/// <param name="result">Result.</param>
	public void getRequestAddWarehouse(ApiRequest.Result result){
		// Callback for house.extend_item_capacity. When serverRequestState rejects the result,
		// nothing else runs, including the call that hides the loading object.
		CommonFunc.Instance().debugLog("RequestAddWarehouse");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		//0は正常に処理されたとみなす
        if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ){
			// On success the reply's ex_cap_step, when present and not null, becomes the stored
			// warehouse step; for example, "3" gives step 3. int.Parse throws if the value is not
			// an integer string.
			IDictionary Json_Data = (IDictionary)Json.Deserialize(result.text);
			
			//倉庫拡張回数の格納
			if( Json_Data.Contains("ex_cap_step") && Json_Data["ex_cap_step"] != null ){
				AppFunc.Instance().getUserData().m_house.setWarehouseCapStep(
					int.Parse( Json_Data["ex_cap_step"].ToString() ));
			}
			
			// After the step is stored, the indicator is shown, the dialog hidden, the action mode
			// closed and the scene field reset to baseScene, in that order.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			CommonFunc.Instance().debugLog("RequestAddWarehouse ok");
			parentFarm.addWarehouseWnd.Hide();
			close();
			parentFarm.scene = parentFarm.baseScene;
		} else {
			
			// Any nonzero code clears the server request flag. Codes 1, 2 and 3 map to the
			// max-step, level and gold messages, and any other code gets a generic expansion
			// error.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDel;
			mouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string str = string.Empty;
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
			case 1:
				str = "これ以上、倉庫拡張することはできません";
				break;
			case 2:
				str = "農園レベルが足りません";
				break;
			case 3:
				str = "ダイヤが足りません";
				break;
			default:
				//res_codeが取得できない場合は、汎用エラーを表示
				//ここは起こり得ないのが前提。
				str = "倉庫拡張エラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);	
			
			// Confirming the error hides both windows, goes through OnBackBtn and then reloads the
			// MainFarm scene. The reload happens even when OnBackBtn refuses to close.
			mouseDel.onUpAsButton = (GUI3DTextureBase g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				parentFarm.addWarehouseWnd.Hide();
				OnBackBtn(g);
				
				CommonFunc.Instance().changeScene("MainFarm",true);
			};
			
			//１０秒で抜ける
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseDel);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
	
}
