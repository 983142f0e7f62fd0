/*
 * Shows one farm field's level marker: a level-dependent effect animation, an "LV." label and
 * three digit sprites, all drawn from the parent farm's atlas. Instantiate parents the object
 * under parent.baseTrout and leaves it inactive. setActive(true) builds the view, and setInit then
 * stores the field and level, picks the effect, prints the digits and moves the marker over the
 * field's collider. levelUpShowStart plays a one-shot animation with the second digit set. When
 * that animation object is gone, Update or levelUpAnimationClear restores normal digits and sets
 * visibility from parentFarm.isTroutViewFlag.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------
// 文字列：スコア等は常に3桁
//----------------------------------------------------
public class TroutObject : MonoBehaviour
{
	// レベル表記は3桁
	public const int digit = 3;		
    public MainFarmBase parentFarm { get; private set; }
	public GameObject GUI { get; private set; }
	public int fieldNo { get; private set; }
	public int fieldId { get; private set; }


	/// <summary>
	/// Looping level effect; setTroutLevelColor replaces its animation to match the level.
	/// </summary>
	public GameObject effect;

	public GameObject levelObj;
	/// <summary>
	/// Three digit sprites, index 0 for hundreds and index 2 for units.
	/// </summary>
	public List<GameObject> numberList;
	
	public int level;
	public int nowExp;
	public int nextExp;
	public int baseExp;

	/// <summary>
	/// True while the level-up animation runs; Update ends the display when the animation object
	/// disappears.
	/// </summary>
	public bool levelupFlag = false;
	public bool isAnimaFinishFlag = false;
	public GameObject anima;
	public SsSprite m_sprite = null;

    //--------------------------------------------------
    // インスタンス化
    //--------------------------------------------------
    static public GameObject Instantiate(MainFarmBase parent)
	{
		GameObject obj = new GameObject("TroutObject");
		obj.transform.parent = parent.baseTrout.transform;
		obj.AddComponent<TroutObject>();
		obj.GetComponent<TroutObject>().Init(parent);
		return obj;
	}
	
	public void Init(MainFarmBase parent)
	{
		this.parentFarm = parent;
		this.numberList = new List<GameObject> ();
		
		// InitView
		gameObject.SetActive(false);
	}
	
	//--------------------------------------------------
	public void OnDestroy()
	{
		setActive(false);
	}
	
	/*--------------------------------------------------
	// 表示・非表示
	--------------------------------------------------*/
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		
		if(!isActive){
			// Destroying GUI also removes the effect, label, digits and any running level-up
			// animation, all parented under it.
			Destroy(GUI);
			return;
		}
		
		// InitView
		InitView();
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false);
	}

	/*--------------------------------------------------
	// 表示・非表示
	--------------------------------------------------*/
	public void activeView(bool isActive)
	{
		// Only shows or hides; unlike setActive it neither builds nor destroys the view.
		this.gameObject.SetActive(isActive);
	}

	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> ontext = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> ontex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);

		this.levelupFlag = false;
		this.isAnimaFinishFlag = false;
		
		// GUI
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		// The previous digits died with the old GUI, so stale references are dropped before
		// rebuilding.
		this.numberList.Clear();


		//----------------------------------------------------
		// エフェクトのプレハブを読み込み、マテリアルをセットする
		//----------------------------------------------------
		this.effect = (GameObject)Instantiate( Resources.Load("Prefab/FarmEffect"));
		this.effect.GetComponent<SsSprite>().Animation = Resources.Load("Image/effect/ani/assets/masu_level_01_anime_1_ssa") as SsAnimation;						
		this.effect.AddComponent("EffFarm");
		// Scaled by the farm's fieldAdjustRatio so the effect matches the field size.
		this.effect.transform.localScale = new Vector3( this.parentFarm.fieldAdjustRatio, this.parentFarm.fieldAdjustRatio, 1.0f);
		this.effect.layer = 2;
		this.effect.transform.parent = this.GUI.transform;

		

		//----------------------------------------------------
		// 主語
		//----------------------------------------------------
		string imagePath;
		Rect[] rects;
		int[] pieces;		
		float levelObjChangeX, levelObjChangeY;
		float posX, posY; 

		float widthRatio = this.parentFarm.widthRatio*4.0f;
		
		// LV.
		rects = new Rect[1];
		// Atlas slot 45 is the label. Slots 46–65 are the digit images: ChangeTexture(n) picks the
		// nth of these, so 0–9 are one set and 10–19 the second set.
		pieces = new int[]{45};	
		rects = CommonFunc.Instance().getGUI3DRectArray(this.parentFarm.rectUVs, pieces);
		this.levelObj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, this.parentFarm.textureImagePaths[pieces[0]], this.parentFarm.baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		this.levelObj.transform.localScale = new Vector3( this.levelObj.transform.localScale.x*widthRatio, this.levelObj.transform.localScale.y*widthRatio, 1.0f);
		this.levelObj.transform.position = this.effect.transform.position;		
		
		levelObjChangeX = 0.0f;
		// Moves the label down by half its height, below the effect's centre.
		levelObjChangeY = (float)-this.levelObj.transform.localScale.y/2.0f;
		this.levelObj.transform.Translate( levelObjChangeX, levelObjChangeY, -0.0001f );
		this.levelObj.GetComponent<MeshCollider>().enabled = false;
		this.levelObj.transform.parent = this.GUI.transform;
		
		// 全長計算
		float totalWidthLength = (float)this.levelObj.transform.localScale.x;
		
		// 数字3ケタ
		for(int i=0; i<3; i++)
		{
			// 数字
			rects = new Rect[20];

			pieces = new int[]{46,47,48,49,50,51,52,53,54,55,56,57,58,59,60,61,62,63,64,65};	
			rects = CommonFunc.Instance().getGUI3DRectArray(this.parentFarm.rectUVs, pieces);
			GameObject numberObj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, this.parentFarm.textureImagePaths[pieces[0]], this.parentFarm.baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			numberObj.transform.localScale = new Vector3( numberObj.transform.localScale.x*widthRatio, numberObj.transform.localScale.y*widthRatio, 1.0f);
			numberObj.transform.position = this.levelObj.transform.position;
			numberObj.GetComponent<MeshCollider>().enabled = false;
			numberObj.transform.parent = GUI.transform;

			totalWidthLength += (float)(numberObj.transform.localScale.x);
			this.numberList.Add( numberObj );
		}
		
		// 位置調整
		levelObjChangeX = -(totalWidthLength)/2.0f + this.levelObj.transform.localScale.x/2.0f;		
		this.levelObj.transform.Translate( levelObjChangeX, 0.0f, 0.0f);
		
		// Each digit starts at the previous item's centre and moves right by half of each width,
		// so neighbours touch.
		this.numberList[0].transform.position = this.levelObj.transform.position;
		levelObjChangeX = this.levelObj.transform.localScale.x/2.0f + this.numberList[0].transform.localScale.x/2.0f;
		this.numberList[0].transform.Translate(levelObjChangeX, 0.0f, 0.0f);
		
		this.numberList[1].transform.position = this.numberList[0].transform.position;
		levelObjChangeX = this.numberList[0].transform.localScale.x/2.0f + this.numberList[1].transform.localScale.x/2.0f;
		this.numberList[1].transform.Translate(levelObjChangeX, 0.0f, 0.0f);	

		this.numberList[2].transform.position = this.numberList[1].transform.position;
		levelObjChangeX = this.numberList[1].transform.localScale.x/2.0f + this.numberList[2].transform.localScale.x/2.0f;
		this.numberList[2].transform.Translate(levelObjChangeX, 0.0f, 0.0f);
	}//InitView
	
	//------------------------------------------------------------
	// セット
	//------------------------------------------------------------
	public void setInit(int fieldNo, int fieldId, int level, int nowExp, int baseExp, int nextExp)
	{
		// Must follow InitView, since the digits, effect and label it updates are created there;
		// fieldNo must index parentFarm.farmColliders.
		this.fieldNo = fieldNo;
		this.fieldId = fieldId;
		
		this.level = level;
		this.nowExp = nowExp;
		this.baseExp = baseExp;
		this.nextExp = nextExp;
		
		// レベル数字
		setFontNumber(level, false);
		setTroutLevelColor();
		// 位置
		setPosition(parentFarm.farmColliders[fieldNo].transform.position);
	}
	
	public void setPosition(Vector3 basePos)
	{				
		// Subtracts fieldNo × 0.001 from the object's current z, so higher field numbers sit
		// slightly nearer; each call subtracts again.
		this.transform.position = new Vector3(basePos.x, basePos.y, this.transform.position.z - this.fieldNo*0.001f);
		
		//	エフェクト
		this.effect.transform.position = new Vector3(this.effect.transform.position.x, this.effect.transform.position.y, basePos.z);
		// The effect goes 50 behind the field's z and the label and digits 10 in front, keeping
		// the text over the effect.
		this.effect.transform.Translate(0.0f, 0.0f, 50);
		
		//	LV表示
		this.levelObj.transform.position = new Vector3(this.levelObj.transform.position.x, this.levelObj.transform.position.y, basePos.z);
		this.levelObj.transform.Translate(0.0f, 0.0f, -10);
		for(int i=0; i<3; i++)
		{
			this.numberList[i].transform.position = new Vector3(this.numberList[i].transform.position.x, this.numberList[i].transform.position.y, basePos.z);
			this.numberList[i].transform.Translate(0.0f, 0.0f, -10);
		}
	}
	
	//--------------------------------------------------
	// アイテム情報の更新
	//--------------------------------------------------
	public void setInfo(int level, int nowExp, int baseExp, int nextExp)
	{
		// Stores values only; digits and effect are refreshed only by setInit or the level-up
		// calls.
		this.level = level;
		this.nowExp = nowExp;
		this.baseExp = baseExp;
		this.nextExp = nextExp;
	}

	public void setTroutLevelColor()
	{
		string eff 	 = "Image/effect/ani/assets/";
		// Level bands: 1 or less uses 00, 2–9 uses 01, each following ten up to 89 uses the next
		// index, and 90 or more uses 10. Example: level 35 falls in 30–39 and loads 04.
		if (level <= 1) {
			eff = eff + "masu_level_00_anime_1_ssa";
		}else if (level > 1 && level < 10 ){
			eff = eff + "masu_level_01_anime_1_ssa";
		}else if (level >= 10 && level < 20 ){
			eff = eff + "masu_level_02_anime_1_ssa";
		}else if (level >= 20 && level < 30 ){
			eff = eff + "masu_level_03_anime_1_ssa";
		}else if (level >= 30 && level < 40 ){
			eff = eff + "masu_level_04_anime_1_ssa";
		}else if (level >= 40 && level < 50 ){
			eff = eff + "masu_level_05_anime_1_ssa";
		}else if (level >= 50 && level < 60 ){
			eff = eff + "masu_level_06_anime_1_ssa";
		}else if (level >= 60 && level < 70 ){
			eff = eff + "masu_level_07_anime_1_ssa";
		}else if (level >= 70 && level < 80 ){
			eff = eff + "masu_level_08_anime_1_ssa";
		}else if (level >= 80 && level < 90 ){
			eff = eff + "masu_level_09_anime_1_ssa";
		}else {
			eff = eff + "masu_level_10_anime_1_ssa";
		}
		this.effect.GetComponent<SsSprite>().Animation = Resources.Load(eff) as SsAnimation;	
	}
	
	//------------------------------------------------------------
	// レベルの数字
	//------------------------------------------------------------
	private void setFontNumber(int level, bool isShowFlag)
	{
		int tmpLv = level;
		int num = 0;
		
		// Fills digits from units to hundreds. Level 7 shows 0, 0, 7, and a level above 999 shows
		// only its last three digits, so 1234 shows 234.
		for(int i = 2; i>=0; i--)
		{
			num = tmpLv%10;
			tmpLv /= 10;
			
			if(isShowFlag)
			{
				// Moves the index into the second digit set (atlas 56–65) used during level-up.
				num += 10;
			}
			
			this.numberList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(num);	
		}
	}

	public void levelUpShowStart()
	{
		this.activeView(true);
		this.levelupFlag = true;
		this.isAnimaFinishFlag = false;

		this.anima = (GameObject)Instantiate( Resources.Load("Prefab/FarmEffect") );
		this.anima.GetComponent<SsSprite>().Animation = Instantiate (Resources.Load("Image/effect/ani/assets/Lvup_anime_1_ssa")) as SsAnimation;
		// Plays once and destroys its own object at the end; Update detects this as anima becoming
		// null.
		this.anima.GetComponent<SsSprite> ().PlayCount = 1;
		this.anima.GetComponent<SsSprite> ().DestroyAtEnd = true;

		this.anima.AddComponent("EffFarm");
		this.anima.transform.localScale = new Vector3( this.parentFarm.fieldAdjustRatio, this.parentFarm.fieldAdjustRatio, 1.0f);
		// Placed at the effect's x and y, just in front of the label in z.
		this.anima.transform.position = new Vector3(this.effect.transform.position.x, this.effect.transform.position.y, this.levelObj.transform.position.z-0.0001f);
		this.anima.layer = 2;
		this.anima.transform.parent = this.GUI.transform;

		setFontNumber(level, true);
	}
	
	public void levelUpAnimationClear()
	{
		// Ends the level-up early with the same restore steps Update runs when the animation
		// finishes on its own.
		Destroy( this.anima );
		setFontNumber(level, false);
		this.isAnimaFinishFlag = true;
		this.levelupFlag = false;
		this.activeView(this.parentFarm.isTroutViewFlag);
	}

	void Update()
	{
		// Unity reports a destroyed object as null, so this fires on the first frame after the
		// one-shot animation destroys itself.
		if (this.levelupFlag && this.anima == null){
			setFontNumber(level, false);
			this.isAnimaFinishFlag = true;
			this.levelupFlag = false;
			this.activeView(this.parentFarm.isTroutViewFlag);
		}
	}


}//TroutObject
