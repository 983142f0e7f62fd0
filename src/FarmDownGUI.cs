/*
 * Shows a banner strip that scrolls one line of text right to left on the own farm. Maintenance
 * text comes first; otherwise the strip cycles through the parent farm's telop list. Rise rebuilds
 * the view through setActive, places it, starts the slide and calls setInfo to pick a text. Update
 * then moves the panel and drives the scroll from real time. When a telop pass ends, Update counts
 * the showing, saves the counts, prunes exhausted telops and queues the next one.
 */
using UnityEngine;

public class FarmDownGUI : MonoBehaviour
{
	public bool isAnime { get; private set; }
	/// <summary>
	/// Slide state read by Rise and Update: 1 steps the panel by moveY each frame, 2 leaves it at
	/// rest, -1 steps it back until it reaches initPosY.
	/// </summary>
	public int dirAnime { get; private set; }
	/// <summary>
	/// Per-frame slide step, set from consMoveY times the GUI rect height, with the sign flipped
	/// for the return.
	/// </summary>
	public float moveY { get; private set; }
	/// <summary>
	/// Set to -100 by Init, so the inbound step is negative and the panel moves toward y 0.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Height of the background strip, captured at the end of InitView. SetInitPosition raises the
	/// panel by it before the slide, and the return slide stops once y reaches it.
	/// </summary>
	public float initPosY { get; private set; }

	public const float closeTime = 20.0f;

	public MainFarmBase parentFarm { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject textBG { get; private set; }
	public GameObject textObj { get; private set; }

	public string[] textureImagePaths;
	
	public Texture2D[] texBase;
	
	public Texture2D texMain;
	public Rect[] rectUVs;
	
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;

	/// <summary>
	/// True while a text scrolls; Update runs the scroll block only while it is set and textObj
	/// exists.
	/// </summary>
	public bool textAnimeFlag = false;
	public float scrollLength = 0.0f;
	/// <summary>
	/// Pass start in whole milliseconds of Time.realtimeSinceStartup, so the scroll follows real
	/// time regardless of time scale.
	/// </summary>
	public int baseTimeMs;
	public int nowTimeMs;
	/// <summary>
	/// Text x at the right end of the strip, recorded in setInfo and reused as the start of every
	/// later pass.
	/// </summary>
	public float basePosX;
	public float endPosX;
	public float elapsedTime = 0.0f;
	/// <summary>
	/// Length of one pass in milliseconds, derived from the text width.
	/// </summary>
	public float scrollMaxTime = 0.0f;

	/// <summary>
	/// Text on screen; empty means nothing is queued, which Update checks before advancing to the
	/// next telop.
	/// </summary>
	public string telop;

	public static FarmDownGUI Instantiate(MainFarmBase parent)
	{
		// Creates the host under the parent farm's GUI root and runs Init, which leaves it
		// inactive until Rise.
		GameObject instanceObj = new GameObject("FarmDownGUI");

		instanceObj.transform.parent = parent.GUI.transform;

		instanceObj.AddComponent<FarmDownGUI> ();

		instanceObj.GetComponent<FarmDownGUI> ().Init (parent);

		return instanceObj.GetComponent<FarmDownGUI> ();
	}

	public void Init( MainFarmBase parent )
	{
		this.parentFarm = parent;

		consMoveY = -100.0f;

		AppGameData gameData = AppFunc.Instance().getGameData();

		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );
	}

	public void setActive(bool isActive)
	{
		// Deactivating destroys the atlas, both materials and the GUI root, and with it textBG and
		// textObj, which are parented to it.
		gameObject.SetActive(isActive);

		if( !isActive ){
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( GUI );
		}
		else{
			// InitView ends by deactivating the object again, so callers of setActive(true) must
			// reactivate it, as Rise does.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}

	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 vec = new Vector3( 0.0f, 0.0f, 0.0f );

		// Stops any scroll in progress; setInfo restarts it against the new objects.
		textAnimeFlag = false;

		elapsedTime = 0.0f;
		scrollLength = gameData.m_screenRect.width;
		scrollMaxTime = 0.0f;

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		isAnime = false;

		telop = string.Empty;

		initCreateFlag = false;

		//テクスチャ読み込みー＞名前登録名前を元に自動で読み込む
		//読み込むパスを登録
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
		};
		
		//テクスチャリストの数を登録して、
		texBase = new Texture2D[ textureImagePaths.Length ];
		
		//データを読み込みます。
		//メモリに読み込んだ直後のデータ
		for ( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		//UVを1で作った場合が、Packする前の画像
		//Rect型で帰って来ます。従って
		//リフレッシュ用
		texMain = new Texture2D( 0, 0 );
		// Packs the loaded images into one atlas with 1 pixel padding and at most 4096 a side.
		// rectUVs[i] matches textureImagePaths[i], so picNumber values are path indices.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		//ここでテクスチャからマテリアルを作成
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		
		//読み込んだテクスチャは削除します。
		for ( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = null;
		}
		
		System.GC.Collect ();
		
		//ここでGUIの座標を指定
		//本来であればUnityGUIが持っているz座標は0です。
		//なので必ずマイナスの値になります。
		vec = new Vector3( 0.0f, 0.0f, -3.0f );
		
		//位置、大きさ、UV座標などいろんなものをまとめて１枚のテクスチャから切り抜いて登録出来る
		//こんな感じでRect配列を作成して
		Rect[] rectArray = new Rect[1];
		int[] picNumber = new int[] { 1 };
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, picNumber);
		
		//一発で登録します。ここで指定する７つのパラメーターはとても重要です。
		//layerは-1にすると親と同じになりますが、親のlayerが初期レイヤー(=0)だった場合
		//修正がかかりませんので、ポップアップ用のレイヤーを作っておいて０以外登録するようにしてください。
		textBG = GUI3DTextureBase.Instantiate(
			0, 
			vec,
			rectArray, 
			textureImagePaths[picNumber[0]], 
			baseMaterial, 
			gameData.m_ScaleGUI, 
			mouseDelTex, 
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		textBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.125f, textBG.transform.position.z ) );
		// Stretches the strip to 1.05 times the screen width and 0.05 times its height: a 1000 by
		// 2000 screen gives 1050 by 100.
		textBG.transform.localScale = new Vector3( gameData.m_screenRect.width * 1.05f, gameData.m_screenRect.height * 0.05f, textBG.transform.localScale.z );
		textBG.transform.parent = GUI.transform;
		textBG.layer = 10;
		// Collider off so the strip catches no touches.
		textBG.GetComponent<MeshCollider>().enabled = false;
		
		textBG.transform.parent = GUI.transform;
		//あとで使用する汎用マテリアルを登録
		baseMaterial = textBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		textBG.SetActive(false);
		
		
		//テキストオブジェクト作成
		//表示したい文字列
		string text = string.Empty;
		//フォントサイズ
		int fontSize = 50;
		
		//初期位置合わせ用
		Vector3 pos = vec;
		
		//登録するときは、インスタンス名、表示したい文字列、座標、文字寄せ、文寄せ、フォントサイズ、フォントカラーの７つをセットで登録し
		//コリジョンつける場合はコンポーネントのmouseDelに各種デリゲートを登録する
		
		textObj = GUI3DTextBase.Instantiate(
			0,
			text,
			pos,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			fontSize,
			Color.white,
			mouseDel,
			null);
		
		//相対位置指定で対象のボタンオブジェクトの上最前面に表示
		textObj.transform.position = textBG.transform.position;
		// Moves the text 0.0001 further along negative z so it draws in front of the strip.
		textObj.transform.Translate( 0, 0, -0.0001f );
		textObj.layer = 10;
		textObj.GetComponent<MeshCollider>().enabled = false;
		
		//カレントを親に登録
		textObj.transform.parent = GUI.transform;
		//汎用マテリアルを取得
		baseTextMaterial = textObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		textObj.SetActive(false);
		
		
		//開始時のポジションを取得
		initPosY = textBG.transform.localScale.y;
		
		gameObject.SetActive(false);
	}

	public void Rise()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		string uaa = string.Empty;

		if( isAnime ){


			// A Rise during a slide only reverses a return in progress; an inbound or resting
			// panel is left as it is.
			switch( dirAnime ){
				
			case 1:
				break;
				
			case -1:
				gameObject.SetActive(true);
				dirAnime = 1;
				moveY = consMoveY * gameData.m_screenGUIRect.height;
				break;
				
			case 2:
				break;
			}
		}
		else{
			
			// Tearing down and rebuilding gives a fresh atlas, materials and text objects on every
			// new show.
			setActive( false );
			setActive( true );
			
			// Raises the panel by the strip height so the inbound slide starts above its rest
			// position at y 0.
			SetInitPosition();
			
			gameObject.SetActive(true);

			dirAnime = 1;
			moveY = consMoveY * gameData.m_screenGUIRect.height;

			isAnime = true;
		}

		// Runs on every Rise, so a repeated call picks the text again and restarts the scroll.
		setInfo();
	}
	
	/// <summary>
	/// Outside the Own farm type, both objects stay hidden. Maintenance text wins over telops.
	/// Otherwise the first telop with text that still has showings left is scrolled.
	/// </summary>
	public void setInfo()
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();

		string uaa = string.Empty;

		textAnimeFlag = false;

		textBG.SetActive(false);
		textObj.SetActive(false);

		// Any other farm type leaves both objects off from the lines above.
		if( gameData.m_selectFarmType == FarmType.Own ){

			telop = string.Empty;

			if( parentFarm.maintText != string.Empty ){
				
				textBG.SetActive(true);
				textObj.SetActive(true);

				textAnimeFlag = true;
				textObj.transform.position = textBG.transform.position;
				// Starts the text half the strip width to the right of the strip's position, at
				// its right end.
				textObj.transform.Translate( textBG.transform.localScale.x / 2.0f, 0, -0.0001f );

				telop = parentFarm.maintText;
				textObj.GetComponent<GUI3DTextBase>().ChangeText( telop );

				baseTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
				nowTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
				basePosX = textObj.transform.position.x;
				// A pass ends half a screen width left of zero, plus the text's full rendered
				// width further left.
				endPosX = -gameData.m_screenRect.width / 2.0f - textObj.renderer.bounds.size.x;
				elapsedTime = nowTimeMs - baseTimeMs;

				scrollLength = gameData.m_screenRect.width + textObj.renderer.bounds.size.x;
				// One screen width of travel takes 8000 ms: a 1000-wide screen and 500-wide text
				// give scrollLength 1500 and scrollMaxTime 12000.
				scrollMaxTime = 8000.0f * scrollLength / gameData.m_screenRect.width;
			}
			else if( parentFarm.telopList.Count > 0 && parentFarm.telopList.Count > parentFarm.telopIndex && parentFarm.telopIndex >= 0 ){

				for( int i=0; i < parentFarm.telopList.Count; ++i ){
					
					TelopInfo tInfo = parentFarm.telopList[i];

					if( tInfo.text == string.Empty )
						continue;
					
					// Entries with num 0 are never shown; num -1 or below shows with no count
					// check.
					if( tInfo.num == 0 )
						continue;
					
					if( -1 >= tInfo.num ){
						telop = tInfo.text;
					}
					else{
						bool find = false;
						// A positive num needs a setting with the same id whose count is still
						// below it; with no such setting the telop is skipped. A match already at
						// the cap only moves the search on to later settings.
						foreach( TelopSetting tSetting in gameData.m_telopSettings ){
							if( tInfo.id == tSetting.id ){

								if( tInfo.num <= tSetting.num )
									continue;

								find = true;
								telop = tInfo.text;
								break;
							}
						}
					}

					if( telop != string.Empty ){
						// Records the shown entry so Update can count its showing and advance from
						// it.
						parentFarm.telopIndex = i;
						
						textBG.SetActive(true);
						textObj.SetActive(true);
						
						textAnimeFlag = true;
						textObj.transform.position = textBG.transform.position;
						textObj.transform.Translate( textBG.transform.localScale.x / 2.0f, 0, -0.0001f );
						
						textObj.GetComponent<GUI3DTextBase>().ChangeText( telop );

						baseTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
						nowTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
						basePosX = textObj.transform.position.x;
						endPosX = -gameData.m_screenRect.width / 2.0f - textObj.renderer.bounds.size.x;
						elapsedTime = nowTimeMs - baseTimeMs;
						
						scrollLength = gameData.m_screenRect.width + textObj.renderer.bounds.size.x;
						scrollMaxTime = 8000.0f * scrollLength / gameData.m_screenRect.width;
						break;
					}
				}
			}
		}
	}
	
	public void Hide()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		// Stores the return step and hides the panel at once at the origin, without the sliding
		// case -1 of Update.
		moveY = -consMoveY * gameData.m_screenGUIRect.height;
		isAnime = false;
		
		gameObject.SetActive(false);

		this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
	}
	
	//使用頻度が高いメソッドは関数にしておきます。
	public void OnDown( GUI3DTextureBase gui )
	{
		// Image 1 while held, image 0 on release or exit; holding also blocks farm touches until
		// release.
		gui.ChangeTexture(1);
		parentFarm.SetTouchEnable(false);
	}
	
	public void OnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
		parentFarm.SetTouchEnable(true);
	}
	
	public void OnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}

	private void SetInitPosition()
	{
		this.gameObject.transform.Translate( 0, this.initPosY, 0 );
	}

	void Update()
	{
		if( isAnime ){

			AppGameData gameData = AppFunc.Instance().getGameData();
			
			switch ( dirAnime ){

			case 1:
				// Steps by moveY once per frame; the first frame below zero snaps the panel to the
				// origin and arms the return step.
				this.gameObject.transform.Translate( 0.0f, moveY, 0.0f );
				
				if( this.gameObject.transform.position.y < 0.0f ){
					this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					moveY = -consMoveY * gameData.m_screenGUIRect.height;
					
					dirAnime = 2;
				}
				break;

			case -1:
				this.gameObject.transform.Translate( 0.0f, moveY, 0.0f );

				// The return ends once the panel is back at the strip height; it is then torn down
				// and reset, and farm touches are restored.
				if( initPosY <= this.gameObject.transform.position.y ){
					
					setActive( false );
					
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					this.gameObject.SetActive(false);
					
					this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					
					parentFarm.SetTouchEnable(true);
				}
				break;
				
			case 2:
				break;
			}
		}

		if( textAnimeFlag && textObj != null ){

			// Both objects are hidden each frame and shown again only while a pass runs or a next
			// telop is queued, so a finished maintenance pass stays hidden.
			textBG.SetActive(false);
			textObj.SetActive(false);

			float current = Time.realtimeSinceStartup;

			nowTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
			elapsedTime = nowTimeMs - baseTimeMs;

			if( elapsedTime < scrollMaxTime ){

				textBG.SetActive(true);
				textObj.SetActive(true);

				// Linear move from basePosX toward endPosX: with scrollMaxTime 12000 and 6000 ms
				// elapsed, rate is 0.5 and the text sits halfway.
				float rate = elapsedTime / scrollMaxTime;
				
				Vector3 endPos = new Vector3( endPosX - basePosX, textObj.transform.position.y, textObj.transform.position.z );
				
				Vector3 targetPos = new Vector3( endPos.x * rate, endPos.y, endPos.z );
				
				// Resetting to basePosX first makes each frame place the text absolutely instead
				// of adding to the last move.
				textObj.transform.position = new Vector3( basePosX, textObj.transform.position.y, textObj.transform.position.z );
				textObj.transform.Translate( targetPos.x, 0, 0 );

			}
			
			else if( parentFarm.maintText == string.Empty && parentFarm.telopList.Count > 0 && parentFarm.telopList.Count > parentFarm.telopIndex && parentFarm.telopIndex >= 0 && telop != string.Empty ){

				AppGameData gameData = AppFunc.Instance().getGameData();

				textBG.SetActive(true);
				textObj.SetActive(true);

				// Restarts the clock and returns the text to the right end for the next pass.
				baseTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
				nowTimeMs = (int)(Time.realtimeSinceStartup * 1000.0f);
				elapsedTime = nowTimeMs - baseTimeMs;

				textObj.transform.position = new Vector3( basePosX, textObj.transform.position.y, textObj.transform.position.z );

				telop = string.Empty;

				// Counts the showing against the first setting with the shown telop's id and
				// rewrites the whole list as UTF-8 XML to the telopSetting file, replacing its
				// contents. With no matching setting nothing is counted or saved.
				for( int i=0; i < gameData.m_telopSettings.Count; ++i ){
					if( parentFarm.telopList[parentFarm.telopIndex].id == gameData.m_telopSettings[i].id ){
						TelopSetting tSetting = gameData.m_telopSettings[i];
						tSetting.num++;
						gameData.m_telopSettings[i] = tSetting;
						
						System.Xml.Serialization.XmlSerializer serial
							= new System.Xml.Serialization.XmlSerializer( typeof( System.Collections.Generic.List<TelopSetting> ) );
						System.IO.StreamWriter swriter = new System.IO.StreamWriter(Application.persistentDataPath + "/telopSetting", false, System.Text.Encoding.UTF8 );
						serial.Serialize(swriter, gameData.m_telopSettings );
						swriter.Close();
						break;
					}
				}

				// Walks backward so RemoveAt does not shift the entries still to be checked. A removal
				// at or before telopIndex lowers it, so the ++ below lands on the entry after the shown one.
				for( int i=parentFarm.telopList.Count - 1; i >= 0; --i ){
					
					// Only num exactly -1 skips the check; any other entry stays only while a
					// setting with its id has a count below its num.
					if( parentFarm.telopList[i].num == -1 )
						continue;
					
					bool find = false;
					foreach( TelopSetting tSetting in gameData.m_telopSettings ){
						if( parentFarm.telopList[i].id == tSetting.id ){
							
							if( parentFarm.telopList[i].num <= tSetting.num )
								continue;
							
							find = true;
							break;
						}
					}
					
					if( !find ){
						if( i <= parentFarm.telopIndex )
							--parentFarm.telopIndex;
						parentFarm.telopList.RemoveAt(i);
					}
				}

				// Example: list A, B, C with B shown at index 1 and now exhausted. Removing B
				// lowers the index to 0, and this step makes it 1, which is C. Past the end it
				// wraps to 0.
				++parentFarm.telopIndex;
				if( parentFarm.telopList.Count <= parentFarm.telopIndex ){
					parentFarm.telopIndex = 0;
				}

				// If pruning emptied the list, telop stays empty and the banner is hidden.
				if( parentFarm.telopList.Count > 0 && parentFarm.telopList.Count > parentFarm.telopIndex && parentFarm.telopIndex >= 0 ){
					telop = parentFarm.telopList[parentFarm.telopIndex].text;
				}
				
				if( telop == string.Empty ){
					textBG.SetActive(false);
					textObj.SetActive(false);
				}
				else{
					textObj.GetComponent<GUI3DTextBase>().ChangeText( parentFarm.telopList[parentFarm.telopIndex].text );
					// Only the end point and duration are recomputed; basePosX stays from setInfo.
					endPosX = -gameData.m_screenRect.width / 2.0f - textObj.renderer.bounds.size.x;

					scrollLength = gameData.m_screenRect.width + textObj.renderer.bounds.size.x;
					scrollMaxTime = 8000.0f * scrollLength / gameData.m_screenRect.width;
				}
			}
		}
	}

}
