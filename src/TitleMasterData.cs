/*
 * Keeps the game's master tables on the device in step with the server, as XML files under
 * Application.persistentDataPath. getMasterVersion asks the server for per-table versions. Its
 * callback getRequestMDataVer compares them with the local MasterVer file and checks that each
 * table file exists, then stores a bitmask of tables to fetch in parentBase.gMVerSum (0 means all,
 * -1 means none). getMastarData sends that mask to the server, and getRequestMData writes each
 * returned table and then saves the new versions kept in m_newMVer. setMasterData later reads
 * every table file into the shared game data, so the calls only work in that order, and a failed
 * server reply sends the player back to the Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Added to a new GameObject by Instantiate; besides m_newMVer it holds no data of its own and
/// passes its results through parentBase and the game data object.
/// </summary>
public class TitleMasterData : MonoBehaviour 
{
	/// <summary>
	/// Set by Init. Its gMVerSum field carries the update mask from the version check to the data
	/// download, and newConstVer receives the server's const_version.
	/// </summary>
	public TitleBase parentBase {get; private set;}

	// Versions from the last version check, saved once the requested tables are written.
	private MasterVersions m_newMVer;

	/// <summary>
	/// Used as a "nothing to update" mask value, and also as the starting value when taking the
	/// maximum server version.
	/// </summary>
	private const int MDATA_ADD_NONE 			= -1; 		// 更新無し
	/// <summary>
	/// A mask of 0 asks for a full download; getRequestMData expands it to MDATA_ADD_ALL before
	/// writing tables.
	/// </summary>
	private const int MDATA_ALL 				= 0; 		// 全件更新
	/// <summary>
	/// Each table owns one bit, and a mask is the sum of the bits of the tables to fetch. Each flag
	/// is larger than the sum of all lower flags, which the descending &gt;= checks in
	/// getRequestMData rely on.
	/// </summary>
	private const int MDATA_ADD_FIELD			= 1 << 0; 	// 農地情報
	private const int MDATA_ADD_CROP			= 1 << 1; 	// アイテム（育成物）
	private const int MDATA_ADD_OBJ				= 1 << 2; 	// オブジェクト（建築物）
	private const int MDATA_ADD_AVA				= 1 << 3; 	// アバター
	private const int MDATA_ADD_ITEM			= 1 << 4; 	// アイテム（ガチャで使用するチケットなど）
	/// <summary>
	/// This flag and the next two have no table file here: the version check in this class never
	/// adds them, and getRequestMData only clears them.
	/// </summary>
	private const int MDATA_ADD_PLAZA 			= 1 << 5; 	
	private const int MDATA_ADD_CHATMENU 		= 1 << 6; 	
	private const int MDATA_ADD_DATESPOT 		= 1 << 7; 	
	private const int MDATA_ADD_FARMHOUSE		= 1 << 8; 	// 家（ゲーム開始にデフォルトで建っている家）
	private const int MDATA_ADD_HOUSE			= 1 << 9; 	// 家（建築物登録用）
	private const int MDATA_ADD_GACHA			= 1 << 10; 	// ガチャ
	private const int MDATA_ADD_HELP			= 1 << 11; 	// ヘルプ
	private const int MDATA_ADD_HELP_CHAPTER	= 1 << 12; 	// ヘルプ章情報
	private const int MDATA_ADD_FIXED_PHRASE_CATEGORY	= 1 << 13;	// 定型文 カテゴリ
	private const int MDATA_ADD_FIXED_PHRASE_SUB_CATEGORY = 1 << 14; // 定型文 サブカテゴリ
	private const int MDATA_ADD_FIXED_PHRASE			= 1 << 15;	// 定型文
	private const int MDATA_ADD_AVATAR_SERIES			= 1 << 16;	// アバター＝バンド  シリーズ
	private const int MDATA_ADD_FARM_BG					= 1 << 17;	// 店背景テクスチャ
	/// <summary>
	/// Equals (1 &lt;&lt; 18) - 1, so bits 0 through 17, one for every flag above, are all set.
	/// </summary>
	private const int MDATA_ADD_ALL 					= 262143; 	// MDATA_ADD_FIELD + MDATA_ADD_CROP + MDATA_ADD_OBJ + MDATA_ADD_AVA+ MDATA_ADD_ITEM + MDATA_ADD_PLAZA + MDATA_ADD_CHATMENU + MDATA_ADD_DATESPOT + MDATA_ADD_FARMHOUSE + MDATA_ADD_HOUSE +MDATA_ADD_GACHA + MDATA_ADD_HELP + MDATA_ADD_HELP_CHAPTER + MDATA_ADD_FIXED_PHRASE_CATEGORY + MDATA_ADD_FIXED_PHRASE_SUB_CATEGORY + MDATA_ADD_FIXED_PHRASE + MDATA_ADD_AVATAR_SERIES + MDATA_ADD_FARM_BG ;
	
	
	/*======================================================================
	// パフォーマンス改善のためゲームオブジェクトに対してぶら下げるだけ
	======================================================================*/
	
	public static TitleMasterData Instantiate( TitleBase parent )
	{
		// The object's name is only a label in the scene hierarchy.
		GameObject gObj = new GameObject("TitleMasterData");
		// Parenting under the owner's transform ties this object's lifetime to the owner, because
		// Unity destroys children together with their parent.
		gObj.transform.parent = (parent as MonoBehaviour).transform;
		
		gObj.AddComponent<TitleMasterData>();
		// Init must run before any request method here, since all of them read or write through
		// parentBase.
		gObj.GetComponent<TitleMasterData>().Init( parent );

		return gObj.GetComponent<TitleMasterData>();
	}
	
	// 初期化
	public void Init(TitleBase parent)
	{
		parentBase = parent;
	}
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}


	
	/// <summary>
	/// ローカルに保存しているマスターデータのバージョンの最大値を取得する
	/// </summary>
	/// <returns>The master ver max.</returns>
	public int getMasterVerMax()
	{
		// Only a holder; it is replaced by the deserialized file when MasterVer exists.
		MasterVersions mersion = new MasterVersions();
		
		// Starting at 0 makes the result 0 when there is no MasterVer file, or when every stored
		// version is 0 or lower.
		int mersionMax	= 0;
		if(CommonFunc.Instance().fileExists( "MasterVer" , 0)){
			string FilePathMData = Application.persistentDataPath;
			
			XmlSerializer loadSerializer = new XmlSerializer(typeof(MasterVersions));
			
			// Opens the file read-only and lets other readers share it. The result is the one
			// saveMasterVer writes.
			FileStream load_fs = new FileStream( FilePathMData + "/MasterVer", FileMode.Open, FileAccess.Read, FileShare.Read );
			
			mersion = loadSerializer.Deserialize(load_fs) as MasterVersions;
			load_fs.Close();
			
			// Running maximum over the stored versions. The farmhouse version is not part of it.
			// For example, field 3, crop 7 and 5 everywhere else give 7.
			if(mersionMax < mersion.field.version){
				mersionMax = mersion.field.version;
			}
			if(mersionMax < mersion.crop.version){
				mersionMax = mersion.crop.version;
			}
			if(mersionMax < mersion.obj.version){
				mersionMax = mersion.obj.version;
			}
			if(mersionMax < mersion.avatar.version){
				mersionMax = mersion.avatar.version;
			}
			if(mersionMax < mersion.item.version){
				mersionMax = mersion.item.version;
			}
			if(mersionMax < mersion.house.version){
				mersionMax = mersion.house.version;
			}
			if(mersionMax < mersion.gacha.version){
				mersionMax = mersion.gacha.version;
			}
			if(mersionMax < mersion.help.version){
				mersionMax = mersion.help.version;
			}
			if(mersionMax < mersion.helpChapter.version){
				mersionMax = mersion.helpChapter.version;
			}
			if(mersionMax < mersion.fixedPhraseCategory.version){
				mersionMax = mersion.fixedPhraseCategory.version;
			}
			if(mersionMax < mersion.fixedPhraseSubCategory.version){
				mersionMax = mersion.fixedPhraseSubCategory.version;
			}
			if(mersionMax < mersion.fixedPhrase.version){
				mersionMax = mersion.fixedPhrase.version;
			}
			if(mersionMax < mersion.avatarSeries.version){
				mersionMax = mersion.avatarSeries.version;
			}
			if(mersionMax < mersion.farmBG.version){
				mersionMax = mersion.farmBG.version;
			}
		}
		return mersionMax;
	}
	
	/// <summary>
	/// マスターデータのバージョンをサーバーから取得
	/// </summary>
	public void getMasterVersion()
	{
		Hashtable arguments = new Hashtable();
		// Sends an empty argument table; the reply arrives in getRequestMDataVer.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("data.get_version", arguments, getRequestMDataVer, false);
	}
	
	/// <summary>
	/// マスターデータのバージョンをサーバーから取得
	/// </summary>
	public void getRequestMDataVer(ApiRequest.Result result)
	{	
		// When serverRequestState rejects the result, nothing here changes. The mask and m_newMVer
		// keep their earlier values.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return ;
		}
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == GlobalDefine.serverResponseCode.OK) {

			CommonFunc.Instance().debugLog("RequestMDataVer ok");
			
			string FilePathMData = Application.persistentDataPath;
			MasterVersions thisMData	= new MasterVersions();
			MasterVersions newMData		= new MasterVersions();
			
			// The reply is a JSON object holding const_version and a "versions" list; each entry
			// has id, name and version.
			IDictionary dicdata	= (IDictionary)MiniJSON.Json.Deserialize(result.text);
			// int.Parse throws if const_version is not integer text.
			parentBase.newConstVer = int.Parse(dicdata["const_version"].ToString());
			IList listdata		= (IList)dicdata["versions"];
			IDictionary data;
			// Names must match exactly, and entries with other names are skipped. If a name
			// appears twice, the later entry replaces the earlier one because a fresh MVersion is
			// assigned each time.
			foreach(IDictionary  data2 in listdata){
				data = data2;
				if(data["name"].ToString() == "farm_field"){
					newMData.field = new MVersion();
					setMasterVer( newMData.field , data );
				}else if(data["name"].ToString() == "crop"){
					newMData.crop = new MVersion();
					setMasterVer(newMData.crop, data);
				}else if(data["name"].ToString() == "object"){
					newMData.obj = new MVersion();
					setMasterVer(newMData.obj, data);
				}else if(data["name"].ToString() == "avatar_item"){
					newMData.avatar = new MVersion();
					setMasterVer(newMData.avatar, data);
				}else if(data["name"].ToString() == "support_item"){
					newMData.item = new MVersion();
					setMasterVer(newMData.item, data);
				}else if(data["name"].ToString() == "farm_house"){
					newMData.farmhouse = new MVersion();
					setMasterVer(newMData.farmhouse, data);
				}else if(data["name"].ToString() == "house"){
					newMData.house = new MVersion();
					setMasterVer(newMData.house, data);
				}else if(data["name"].ToString() == "gacha"){
					newMData.gacha = new MVersion();
					setMasterVer(newMData.gacha, data);
				}else if(data["name"].ToString() == "help"){
					newMData.help = new MVersion();
					setMasterVer(newMData.help, data);
				}else if(data["name"].ToString() == "help_chapter"){
					newMData.helpChapter = new MVersion();
					setMasterVer(newMData.helpChapter, data);
				}else if(data["name"].ToString() == "fixed_phrase_category"){
					newMData.fixedPhraseCategory = new MVersion();
					setMasterVer(newMData.fixedPhraseCategory, data);
				}else if(data["name"].ToString() == "fixed_phrase_subcategory"){
					newMData.fixedPhraseSubCategory = new MVersion();
					setMasterVer(newMData.fixedPhraseSubCategory, data);
				}else if(data["name"].ToString() == "fixed_phrase"){
					newMData.fixedPhrase = new MVersion();
					setMasterVer(newMData.fixedPhrase, data);
				}else if(data["name"].ToString() == "avatar_series"){
					newMData.avatarSeries = new MVersion();
					setMasterVer(newMData.avatarSeries, data);
				}else if(data["name"].ToString() == "farm_bg"){
					newMData.farmBG = new MVersion();
					setMasterVer(newMData.farmBG, data);
				}
			}
			// Starting at -1 means the result is the largest server version even when all are 0.
			// Farmhouse is again left out. Server versions 4, 9 and 2 give 9.
			int mVerMax	= MDATA_ADD_NONE;
			
			if(mVerMax < newMData.field.version) {
				mVerMax = newMData.field.version;
			}
			if(mVerMax < newMData.crop.version) {
				mVerMax = newMData.crop.version;
			}
			if(mVerMax < newMData.obj.version) {
				mVerMax = newMData.obj.version;
			}
			if(mVerMax < newMData.avatar.version) {
				mVerMax = newMData.avatar.version;
			}
			if(mVerMax < newMData.item.version) {
				mVerMax = newMData.item.version;
			}
			if(mVerMax < newMData.house.version) {
				mVerMax = newMData.house.version;
			}
			if(mVerMax < newMData.gacha.version) {
				mVerMax = newMData.gacha.version;
			}
			if(mVerMax < newMData.help.version) {
				mVerMax = newMData.help.version;
			}
			if(mVerMax < newMData.helpChapter.version) {
				mVerMax = newMData.helpChapter.version;
			}
			if(mVerMax < newMData.fixedPhraseCategory.version) {
				mVerMax = newMData.fixedPhraseCategory.version;
			}
			if(mVerMax < newMData.fixedPhraseSubCategory.version) {
				mVerMax = newMData.fixedPhraseSubCategory.version;
			}
			if(mVerMax < newMData.fixedPhrase.version) {
				mVerMax = newMData.fixedPhrase.version;
			}
			if(mVerMax < newMData.avatarSeries.version) {
				mVerMax = newMData.avatarSeries.version;
			}
			if(mVerMax < newMData.farmBG.version) {
				mVerMax = newMData.farmBG.version;
			}

		   

			// ApiRequest keeps this maximum as a decimal string.
			SingletonMonoBehaviour<ApiRequest>.Instance.dat_ver = mVerMax.ToString();
			CommonFunc.Instance().debugLog("Master");
			//バージョンの確認
			if(CommonFunc.Instance().fileExists( "MasterVer" ,0)){
				// Cleared first because every check below adds to it.
				parentBase.gMVerSum	= 0;
				
				XmlSerializer loadSerializer2 = new XmlSerializer(typeof(MasterVersions));
				FileStream load_fs2 = new FileStream( FilePathMData + "/MasterVer", FileMode.Open, FileAccess.Read, FileShare.Read );
				
				thisMData = loadSerializer2.Deserialize(load_fs2) as MasterVersions;
				load_fs2.Close();
				
				// The field table needs both myfield and coufield, since getRequestMData writes
				// both from one download. Its bit is 1, hence the increment.
				if((newMData.field.version > thisMData.field.version) || !CommonFunc.Instance().fileExists("myfield",0) ||!CommonFunc.Instance().fileExists("coufield",0)){
					parentBase.gMVerSum++;
				}
				CommonFunc.Instance().debugLog("FieldVer:" + parentBase.gMVerSum);
				
				
				// The literals 2, 4 and 8 here and below are the CROP, OBJ and AVA flag values.
				if(newMData.crop.version > thisMData.crop.version || !CommonFunc.Instance().fileExists("crop",0)){
					parentBase.gMVerSum += 2;
				}
				CommonFunc.Instance().debugLog("cropVer:" + parentBase.gMVerSum);
				
				
				if(newMData.obj.version > thisMData.obj.version || !CommonFunc.Instance().fileExists("object",0)){
					parentBase.gMVerSum += 4;
				}
				CommonFunc.Instance().debugLog("obVer:j" + parentBase.gMVerSum);
				
				
				if(newMData.avatar.version > thisMData.avatar.version || !CommonFunc.Instance().fileExists("avatar_item",0)){
					parentBase.gMVerSum += 8;
				}
				CommonFunc.Instance().debugLog("avaVer:" + parentBase.gMVerSum);
				
				// Each check adds its flag at most once, so the sum equals a bitwise OR. If only
				// crop and help are newer, the mask is 2 + 2048 = 2050.
				if(newMData.item.version > thisMData.item.version ||  !CommonFunc.Instance().fileExists("item",0)){
					parentBase.gMVerSum += MDATA_ADD_ITEM;
				}
				CommonFunc.Instance().debugLog("itemVer:" + parentBase.gMVerSum);
				// Farmhouse versions are compared here even though the maxima above skip them.
				if(newMData.farmhouse.version > thisMData.farmhouse.version || !CommonFunc.Instance().fileExists("farm_house",0)){
					parentBase.gMVerSum += MDATA_ADD_FARMHOUSE;
				}
				CommonFunc.Instance().debugLog("farmhouseVer:" + parentBase.gMVerSum);
				if(newMData.house.version > thisMData.house.version || !CommonFunc.Instance().fileExists("house",0)){
					parentBase.gMVerSum		+= MDATA_ADD_HOUSE;
				}
				CommonFunc.Instance().debugLog("houseVer:" + parentBase.gMVerSum);
				if(newMData.gacha.version > thisMData.gacha.version || !CommonFunc.Instance().fileExists("gacha",0)){
					parentBase.gMVerSum		+= MDATA_ADD_GACHA;
				}
				CommonFunc.Instance().debugLog("gachaVer:" + parentBase.gMVerSum);
				if(newMData.help.version > thisMData.help.version || !CommonFunc.Instance().fileExists("help",0)){
					parentBase.gMVerSum		+= MDATA_ADD_HELP;
				}
				CommonFunc.Instance().debugLog("helpVer:" + parentBase.gMVerSum);
				if(newMData.helpChapter.version > thisMData.helpChapter.version || !CommonFunc.Instance().fileExists("help_chapter",0)){
					parentBase.gMVerSum		+= MDATA_ADD_HELP_CHAPTER;
				}
				CommonFunc.Instance().debugLog("helpChapterVer:" + parentBase.gMVerSum);
				if(newMData.fixedPhraseCategory.version > thisMData.fixedPhraseCategory.version || !CommonFunc.Instance().fileExists("fixed_phrase_category",0)){
					parentBase.gMVerSum		+= MDATA_ADD_FIXED_PHRASE_CATEGORY;
				}
				CommonFunc.Instance().debugLog("fixedPhraseCategoryVer:" + parentBase.gMVerSum);
				if(newMData.fixedPhraseSubCategory.version > thisMData.fixedPhraseSubCategory.version || !CommonFunc.Instance().fileExists("fixed_phrase_subcategory",0)){
					parentBase.gMVerSum		+= MDATA_ADD_FIXED_PHRASE_SUB_CATEGORY;
				}
				CommonFunc.Instance().debugLog("fixedPhraseSubCategoryVer:" + parentBase.gMVerSum);
				if(newMData.fixedPhrase.version > thisMData.fixedPhrase.version || !CommonFunc.Instance().fileExists("fixed_phrase",0)){
					parentBase.gMVerSum		+= MDATA_ADD_FIXED_PHRASE;
				}
				CommonFunc.Instance().debugLog("fixedPhraseVer:" + parentBase.gMVerSum);
				if(newMData.avatarSeries.version > thisMData.avatarSeries.version || !CommonFunc.Instance().fileExists("avatar_series",0)){
					parentBase.gMVerSum		+= MDATA_ADD_AVATAR_SERIES;
				}
				CommonFunc.Instance().debugLog("avatarSeriesVer:" + parentBase.gMVerSum);
				if(newMData.farmBG.version > thisMData.farmBG.version || !CommonFunc.Instance().fileExists("farm_bg",0)){
					parentBase.gMVerSum		+= MDATA_ADD_FARM_BG;
				}
				CommonFunc.Instance().debugLog("farm_bgVer:" + parentBase.gMVerSum);

				// The full sum becomes the "all" code 0, and an empty sum becomes -1, so that 0
				// never means "nothing to fetch".
				if(parentBase.gMVerSum == MDATA_ADD_ALL) {
					parentBase.gMVerSum = 0;
				} else if(parentBase.gMVerSum == 0) {	// 更新ファイルなし
					parentBase.gMVerSum = MDATA_ADD_NONE;
				}
				
				CommonFunc.Instance().debugLog("allVer:" + parentBase.gMVerSum);
			} else {
				// With no local version record, the stored master files are deleted and a full
				// download (mask 0) is requested.
				CommonFunc.Instance().deleteMasterFile(false);
				parentBase.gMVerSum = 0;
			}
			
			// The server's versions are kept until the requested tables have been saved. They are
			// written here only when no table needs downloading.
			m_newMVer = newMData;
			// With nothing to fetch, no getRequestMData pass will save these versions, so they are
			// written now.
			if(parentBase.gMVerSum == MDATA_ADD_NONE) {
				saveMasterVer(newMData);
			}
		}else{
			// The server request state is reset before the error window opens.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// Builds the handler for the error window's confirm button.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate;
			onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errorStr = string.Empty;
			errorStr = "データバージョン取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(errorStr);
			// Pressing the button plays the "back" sound, hides the window and reloads the Title
			// scene, so the version check starts over from there.
			onMouseDelegate.onUpAsButton  = delegate ( GUI3DTextureBase go ) { 
				SingletonAudio<SoundPlayer>.instance.playSE("back");	//SE
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true ,false);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}

	/// <summary>
	/// マスターバージョンを受け取ったものにセットします
	/// </summary>
	/// <param name="version">Version.</param>
	/// <param name="data">Data.</param>
public void setMasterVer(MVersion version, IDictionary data)
	{
		// int.Parse throws FormatException when id or version is not integer text, and that aborts
		// the whole reply handling.
		version.id = int.Parse(data["id"].ToString());
		version.name = data["name"].ToString();
		version.version = int.Parse(data["version"].ToString());
	}

	/// <summary>
	/// Replaces the MasterVer file (append is false) with UTF-8 XML that getMasterVerMax and
	/// getRequestMDataVer read back.
	/// </summary>
	private void saveMasterVer(MasterVersions ver)
	{
		XmlSerializer saveSerializer = new XmlSerializer(typeof(MasterVersions));
		// The StreamWriter creates the file if it does not exist yet.
		StreamWriter fs = new StreamWriter( Application.persistentDataPath + "/MasterVer", false, System.Text.Encoding.UTF8 );
		saveSerializer.Serialize( fs, ver );
		fs.Close();
	}

	

	/// <summary>
	/// Sends the mask as the "id" argument in decimal. A full download sends "0", crop plus help
	/// sends "2050", and no update sends "-1".
	/// </summary>
	public void getMastarData()
	{
		Hashtable arguments = new Hashtable();
		arguments.Add("id", parentBase.gMVerSum.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("data.get_data", arguments, getRequestMData,false);
	}
	
	/// <summary>
	/// Handles the data.get_data reply and writes one XML file for each table bit set in
	/// parentBase.gMVerSum.
	/// </summary>
	public void getRequestMData(ApiRequest.Result result)
	{	
		// A rejected result leaves the mask and the files untouched.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return ;
		}
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == GlobalDefine.serverResponseCode.OK) {
			CommonFunc.Instance().debugLog( "RequestMData ok" ) ;
		
		// With -1 nothing is written and MasterVer keeps its old versions.
		if(parentBase.gMVerSum != MDATA_ADD_NONE)
		{
			// Turns the "all" code into a mask with every bit set, so that each branch below
			// fires.
			if(parentBase.gMVerSum == MDATA_ALL)
			{
				parentBase.gMVerSum = MDATA_ADD_ALL;
			}
			
			// The reply object is keyed by the server's table names, which are the same names used
			// in the version list.
			IDictionary dicdata	= (IDictionary)MiniJSON.Json.Deserialize(result.text);
			//ここからデータ取得処理
			
			string FilePathMData = Application.persistentDataPath;
			
			XmlSerializer dataSerializer;
			StreamWriter fs;
			IList listdata;
			
			// The game data object converts each raw JSON list into typed entries through its set
			// methods.
			AppGameData gData = AppFunc.Instance().getGameData();

			// Flags are tested from highest to lowest, and each matched flag is subtracted, so
			// ">=" works as a bit test. For example, 131076 (FARM_BG + OBJ) matches here, leaves
			// 4, and then only the object branch matches.
			if(parentBase.gMVerSum >= MDATA_ADD_FARM_BG) {
			
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_FARM_BG;
				
				List<AppFarmBG> appFarmBG = new List<AppFarmBG>();
				
				listdata = (IList)dicdata["farm_bg"];
				
				// Fills the empty list passed in from the raw entries; that list is what gets
				// serialized.
				gData.setAppFarmBG(listdata, appFarmBG);
				
				dataSerializer = new XmlSerializer(typeof(List<AppFarmBG>));
				
				// Each table file is overwritten whole, never appended to.
				fs = new StreamWriter( FilePathMData + "/farm_bg" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appFarmBG);
				fs.Close();
			}


			if(parentBase.gMVerSum >= MDATA_ADD_AVATAR_SERIES) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_AVATAR_SERIES;
				
				List<AppAvatarSeries> appAvatarSeries = new List<AppAvatarSeries>();
				
				// Key "avatar_series" matches the file name that the version check looks for.
				listdata = (IList)dicdata["avatar_series"];
				
				gData.setAppAvatarSeries(listdata, appAvatarSeries);
				
				dataSerializer = new XmlSerializer(typeof(List<AppAvatarSeries>));
				
				fs = new StreamWriter( FilePathMData + "/avatar_series" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appAvatarSeries);
				fs.Close();
			}


			if(parentBase.gMVerSum >= MDATA_ADD_FIXED_PHRASE) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_FIXED_PHRASE;
				
				List<AppFixedPhrase> appFixedPhrase = new List<AppFixedPhrase>();
				
				// Key "fixed_phrase". The phrase, subcategory and category tables are each written
				// independently of one another.
				listdata = (IList)dicdata["fixed_phrase"];
				
				gData.setAppFixedPhrase(listdata, appFixedPhrase);
				
				dataSerializer = new XmlSerializer(typeof(List<AppFixedPhrase>));
				
				fs = new StreamWriter( FilePathMData + "/fixed_phrase" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appFixedPhrase);
				fs.Close();
			}

			
			if(parentBase.gMVerSum >= MDATA_ADD_FIXED_PHRASE_SUB_CATEGORY) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_FIXED_PHRASE_SUB_CATEGORY;
				
				List<AppFixedPhraseSubCategory> appFixedPhraseSubCategory = new List<AppFixedPhraseSubCategory>();
				
				listdata = (IList)dicdata["fixed_phrase_subcategory"];
				
				gData.setAppFixedPhraseSubCategory(listdata, appFixedPhraseSubCategory);
				
				dataSerializer = new XmlSerializer(typeof(List<AppFixedPhraseSubCategory>));
				
				fs = new StreamWriter( FilePathMData + "/fixed_phrase_subcategory" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appFixedPhraseSubCategory);
				fs.Close();
			}

			
			if(parentBase.gMVerSum >= MDATA_ADD_FIXED_PHRASE_CATEGORY) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_FIXED_PHRASE_CATEGORY;
				
				List<AppFixedPhraseCategory> appFixedPhraseCategory = new List<AppFixedPhraseCategory>();
				
				listdata = (IList)dicdata["fixed_phrase_category"];
				
				gData.setAppFixedPhraseCategory(listdata, appFixedPhraseCategory);
				
				dataSerializer = new XmlSerializer(typeof(List<AppFixedPhraseCategory>));
				
				fs = new StreamWriter( FilePathMData + "/fixed_phrase_category" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appFixedPhraseCategory);
				fs.Close();
			}

			
			//help chapter
			if(parentBase.gMVerSum >= MDATA_ADD_HELP_CHAPTER) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_HELP_CHAPTER;
				
				List<AppHelpChapter> appHelpChapter = new List<AppHelpChapter>();
				
				// Help chapters and help entries have separate bits and files, so either can be
				// refreshed alone.
				listdata = (IList)dicdata["help_chapter"];
				
				gData.setAppHelpChapter(listdata, appHelpChapter);
				
				dataSerializer = new XmlSerializer(typeof(List<AppHelpChapter>));
				
				fs = new StreamWriter( FilePathMData + "/help_chapter" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appHelpChapter);
				fs.Close();
			}
			
			//help
			if(parentBase.gMVerSum >= MDATA_ADD_HELP) {
	
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_HELP;
				
				List<AppHelp> appHelp = new List<AppHelp>();
				
				listdata = (IList)dicdata["help"];
				
				gData.setAppHelp(listdata, appHelp);
				
				dataSerializer = new XmlSerializer(typeof(List<AppHelp>));
				
				fs = new StreamWriter( FilePathMData + "/help" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appHelp);
				fs.Close();
			}
			
			//gacha
			if(parentBase.gMVerSum >= MDATA_ADD_GACHA) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_GACHA;
				
				List<AppGacha> appGacha = new List<AppGacha>();
				
				// Key "gacha"; a missing key gives a null list to setAppGacha.
				listdata = (IList)dicdata["gacha"];
				
				gData.setAppGacha(listdata, appGacha);
				
				dataSerializer = new XmlSerializer(typeof(List<AppGacha>));
				
				fs = new StreamWriter( FilePathMData + "/gacha" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appGacha);
				fs.Close();
			}
			
			//house
			if(parentBase.gMVerSum >= MDATA_ADD_HOUSE) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_HOUSE;
				
				List<AppHouse> appHouse = new List<AppHouse>();
				
				// "house" and "farm_house" are distinct tables with their own bits, keys and
				// files.
				listdata = (IList)dicdata["house"];
				
				gData.setAppHouse(listdata, appHouse);
				
				dataSerializer = new XmlSerializer(typeof(List<AppHouse>));
				
				fs = new StreamWriter( FilePathMData + "/house" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appHouse);
				fs.Close();
			}
			
			//farm_house
			if(parentBase.gMVerSum >= MDATA_ADD_FARMHOUSE) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_FARMHOUSE;
				
				List<AppFarmHouse> appFarmHouse = new List<AppFarmHouse>();
				
				listdata = (IList)dicdata["farm_house"];
				
				gData.setAppFarmHouse(listdata, appFarmHouse);
				
				dataSerializer = new XmlSerializer(typeof(List<AppFarmHouse>));
				
				fs = new StreamWriter( FilePathMData + "/farm_house" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appFarmHouse);
				fs.Close();
			}
			
			// These three bits have no table, but they must be removed so the remainder drops
			// below the next flag. Otherwise a mask of 129 (DATESPOT + FIELD) would pass the item
			// test below.
			if(parentBase.gMVerSum >= MDATA_ADD_DATESPOT) {
				parentBase.gMVerSum -= MDATA_ADD_DATESPOT;
			}
			if(parentBase.gMVerSum >= MDATA_ADD_CHATMENU) {
				parentBase.gMVerSum -= MDATA_ADD_CHATMENU;
			}
			if(parentBase.gMVerSum >= MDATA_ADD_PLAZA) {
				parentBase.gMVerSum -= MDATA_ADD_PLAZA;
			}
			if(parentBase.gMVerSum >= MDATA_ADD_ITEM) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum -= MDATA_ADD_ITEM;
				
				List<AppItem> appItem = new List<AppItem>();
				
				// The server key is "support_item" but the file is "item", which is the name the
				// version check tests for.
				listdata = (IList)dicdata["support_item"];
				
				gData.setAppItem(listdata, appItem);
				
				dataSerializer = new XmlSerializer(typeof(List<AppItem>));
				
				fs = new StreamWriter( FilePathMData + "/item" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appItem);
				fs.Close();
			}
			
			//avator
			if(parentBase.gMVerSum >= MDATA_ADD_AVA) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum	 -= MDATA_ADD_AVA;
				
				List<AppAvatar> appAva = new List<AppAvatar>();
				
				// The server key and the file name are both "avatar_item".
				listdata = (IList)dicdata["avatar_item"];
				
				gData.setAppAvatar(listdata, appAva);
				
				dataSerializer = new XmlSerializer(typeof(List<AppAvatar>));
				
				fs = new StreamWriter( FilePathMData + "/avatar_item" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appAva);
				fs.Close();
			}
			
			//object
			if(parentBase.gMVerSum >= MDATA_ADD_OBJ) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum	 -= MDATA_ADD_OBJ;
				
				List<AppObject> appObj = new List<AppObject>();
				
				// Key "object" feeds the "object" file; its flag value is 4.
				listdata = (IList)dicdata["object"];
				
				gData.setAppObject(listdata, appObj);
				
				dataSerializer =new XmlSerializer(typeof(List<AppObject>));
				
				fs = new StreamWriter( FilePathMData + "/object" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appObj);
				fs.Close();
			}
			
			//crop
			if(parentBase.gMVerSum >= MDATA_ADD_CROP) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum	-= MDATA_ADD_CROP;
				
				List<AppCrop> appCrop = new List<AppCrop>();
				
				// Key "crop" feeds the "crop" file; its flag value is 2.
				listdata = (IList)dicdata["crop"];
				
				gData.setAppCrop(listdata, appCrop);
				
				dataSerializer = new XmlSerializer(typeof(List<AppCrop>));
				
				fs = new StreamWriter( FilePathMData + "/crop" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs,appCrop);
				fs.Close();
			}
			
			//field
			if(parentBase.gMVerSum >= MDATA_ADD_FIELD) {
				
				//サーバーからデータを取得
				parentBase.gMVerSum--;
				
				//自分の農地情報の保存
				List<AppField> appMyF = new List<AppField>();
				
				// One farm_field list feeds two files. setAppMyFarm builds myfield here, and
				// setAppCoupleFarm builds coufield below.
				listdata = (IList)dicdata["farm_field"];
				
				gData.setAppMyFarm(listdata, appMyF);
				
				dataSerializer = new XmlSerializer(typeof(List<AppField>));
				
				fs = new StreamWriter( FilePathMData + "/myfield" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs, appMyF);
				fs.Close();
				
				//もろもろの保存
				List<AppField> appCouF = new List<AppField>();
				
				// The same list is read again, so both files come from the same server data.
				listdata = (IList)dicdata["farm_field"];
				
				gData.setAppCoupleFarm(listdata, appCouF);
				
				dataSerializer = new XmlSerializer(typeof(List<AppField>));
				
				// If either myfield or coufield were missing, the next version check would request
				// the field table again.
				fs = new StreamWriter( FilePathMData + "/coufield" , false, System.Text.Encoding.UTF8);
				dataSerializer.Serialize(fs,appCouF);
				fs.Close();
			}
			
			// The server's versions are saved only after every requested table has been written.
			if(m_newMVer != null) {
				// m_newMVer is null if no version reply has been handled on this component, and
				// then MasterVer is not touched. Starting from any mask in 1..262143, gMVerSum is
				// 0 by this point.
				saveMasterVer(m_newMVer);
			}
		}
			} else {
			// The same error path as the version check, with its own message text. It also returns
			// to the Title scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate;
			onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errorStr = string.Empty;
			errorStr = "マスターデータ取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(errorStr);
			// Confirm handler: plays the "back" sound, hides the window and reloads Title.
			onMouseDelegate.onUpAsButton  = delegate ( GUI3DTextureBase go ) { 
				SingletonAudio<SoundPlayer>.instance.playSE("back");	//SE
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true,false);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}

	}
	/// <summary>
	/// Loads all sixteen table files into the game data. FileMode.Open throws if any file is
	/// missing, so this runs after getRequestMData has finished or when the files already exist.
	/// The version check adds a bit for each of these files that is absent.
	/// </summary>
	public void setMasterData()
	{
		CommonFunc.Instance().debugLog("setMData ok");
		
		AppGameData gData = AppFunc.Instance().getGameData();
		
		string FilePathMData = Application.persistentDataPath;
		
		XmlSerializer loadSerializer;
		FileStream load_fs;
		
		//試しに読み込んでみます
		//MyFarmユーザーの農地
		loadSerializer = new XmlSerializer(typeof(List<AppField>));
		// myfield and coufield share the List<AppField> type but fill separate game data fields.
		load_fs = new FileStream( FilePathMData + "/myfield", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appMyFarm = loadSerializer.Deserialize(load_fs) as List<AppField>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("myfield ok");
		
		//CoupleFarmユーザーの農地
		loadSerializer = new XmlSerializer(typeof(List<AppField>));
		// A new serializer of the same type is built for the second field file.
		load_fs = new FileStream( FilePathMData + "/coufield", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appCoupleFarm = loadSerializer.Deserialize(load_fs) as List<AppField>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("coufield ok");

		loadSerializer = new XmlSerializer(typeof(List<AppCrop>));
		// Each step replaces the whole list in the game data instead of merging into it.
		load_fs = new FileStream( FilePathMData + "/crop", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appCrop = loadSerializer.Deserialize(load_fs) as List<AppCrop>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("crop ok");

		loadSerializer = new XmlSerializer(typeof(List<AppObject>));
		// The debug logs around this table mark each stage of its load.
		CommonFunc.Instance().debugLog("object serializer2");
		load_fs = new FileStream( FilePathMData + "/object", FileMode.Open, FileAccess.Read, FileShare.Read );
		CommonFunc.Instance().debugLog("object fs2");
		gData.m_appObject = loadSerializer.Deserialize(load_fs) as List<AppObject>;
		CommonFunc.Instance().debugLog("object gData.m_appObject");
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("object ok");
		
		loadSerializer = new XmlSerializer(typeof(List<AppAvatar>));
		load_fs = new FileStream( FilePathMData + "/avatar_item", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appAvatar = loadSerializer.Deserialize(load_fs) as List<AppAvatar>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("avatar_item ok");

		loadSerializer = new XmlSerializer(typeof(List<AppItem>));
		load_fs = new FileStream( FilePathMData + "/item", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appItem = loadSerializer.Deserialize(load_fs) as List<AppItem>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("item ok");


		loadSerializer = new XmlSerializer(typeof(List<AppFarmHouse>));
		// farm_house and house are loaded into separate lists, in the same way they are written.
		load_fs = new FileStream( FilePathMData + "/farm_house", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appFarmHouse = loadSerializer.Deserialize(load_fs) as List<AppFarmHouse>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("farm_house ok");

		loadSerializer = new XmlSerializer(typeof(List<AppHouse>));
		load_fs = new FileStream( FilePathMData + "/house", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appHouse = loadSerializer.Deserialize(load_fs) as List<AppHouse>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("house ok");

		loadSerializer = new XmlSerializer(typeof(List<AppGacha>));
		load_fs = new FileStream( FilePathMData + "/gacha", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appGacha = loadSerializer.Deserialize(load_fs) as List<AppGacha>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("gacha ok");
		
		loadSerializer = new XmlSerializer(typeof(List<AppHelp>));
		load_fs = new FileStream( FilePathMData + "/help", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appHelp = loadSerializer.Deserialize(load_fs) as List<AppHelp>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("help ok");

		
		loadSerializer = new XmlSerializer(typeof(List<AppHelpChapter>));
		load_fs = new FileStream( FilePathMData + "/help_chapter", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appHelpChapter = loadSerializer.Deserialize(load_fs) as List<AppHelpChapter>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("help_chapter ok");

		loadSerializer = new XmlSerializer(typeof(List<AppFixedPhraseCategory>));
		load_fs = new FileStream( FilePathMData + "/fixed_phrase_category", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appFixedPhraseCategory = loadSerializer.Deserialize(load_fs) as List<AppFixedPhraseCategory>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("fixed_phrase_category ok");

		loadSerializer = new XmlSerializer(typeof(List<AppFixedPhraseSubCategory>));
		load_fs = new FileStream( FilePathMData + "/fixed_phrase_subcategory", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appFixedPhraseSubCategory = loadSerializer.Deserialize(load_fs) as List<AppFixedPhraseSubCategory>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("fixed_phrase_subcategory ok");


		loadSerializer = new XmlSerializer(typeof(List<AppFixedPhrase>));
		load_fs = new FileStream( FilePathMData + "/fixed_phrase", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appFixedPhrase = loadSerializer.Deserialize(load_fs) as List<AppFixedPhrase>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("fixed_phrase ok");
		
		loadSerializer = new XmlSerializer(typeof(List<AppAvatarSeries>));
		load_fs = new FileStream( FilePathMData + "/avatar_series", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appAvatarSeries = loadSerializer.Deserialize(load_fs) as List<AppAvatarSeries>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("avatar_series ok");

		loadSerializer = new XmlSerializer(typeof(List<AppFarmBG>));
		// Farm backgrounds are loaded last; the debug log after this marks a completed load.
		load_fs = new FileStream( FilePathMData + "/farm_bg", FileMode.Open, FileAccess.Read, FileShare.Read );
		gData.m_appFarmBG = loadSerializer.Deserialize(load_fs) as List<AppFarmBG>;
		load_fs.Close();
		
		CommonFunc.Instance().debugLog("farm_bg ok");
	}
}
