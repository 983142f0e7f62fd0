/*
 * Spawns an effect prefab at a given object's position under a MainFarmBase, plays its SsSprite
 * animation, and, when it is set to play once, destroys it at the end of the animation.
 * Instantiate loads the prefab and the animation asset, attaches the component named by className,
 * positions and scales the model, and passes onceFlag through Init when that component is EffFarm.
 * Update detects the end of playback by watching _animeFrame fall back below the highest frame
 * seen so far.
 */
using UnityEngine;

public class EffFarm : MonoBehaviour
{
    //---------------------------------------------------------------------------
    #region 非公開変数

    private SsSprite m_sprite;
    /// <summary>
    /// Highest animation frame seen so far; a smaller value later means playback wrapped.
    /// </summary>
    private float frame;
    private bool endFlag;
    
    #endregion



    //---------------------------------------------------------------------------
    #region エディタ調整変数

    //一回だけ再生
    public bool once_flg;

    #endregion



    //---------------------------------------------------------------------------
    #region ゲッタメソッド

    public bool EndFlag()
    {
        // Turns true only in the frame when the object is destroyed.
        return endFlag;
    }
    #endregion



    //---------------------------------------------------------------------------
    #region 公開メソッド

    // Use this for initialization
	void Start ()
	{
        frame = 0f;
        endFlag = false;
        m_sprite = this.gameObject.GetComponent<SsSprite>();
	}

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="flg">一回だけ再生するか</param>
    private void Init(bool flg) {
        // Instantiate calls this right after AddComponent, before Start, and Start does not touch
        // once_flg, so the value holds from the first Update.
        once_flg = flg;
    }
	

	// Update is called once per frame
	void Update () {
	    // When false, the animation loops and the object is never removed here.
	    if( once_flg ) {
			if( endFlag ) {
                return; // 終了していたら何もしない
			}

	        // 再生済みタイマーが正常に動かないため
	        // アニメーションフレーム変数監視で処理している
	        if( frame <= m_sprite._animeFrame ) {
                // 再生中
	            frame = m_sprite._animeFrame;
	        } else {
                // 再生終了
	            m_sprite.Pause();
	            // If frames run 0 to 10 and then read 0, frame (10) exceeds 0, so the sprite is
	            // paused, hidden and destroyed.
	            renderer.enabled = false;

				Destroy ( this.gameObject );

	            endFlag = true;
	        }
	    }
	}

    #endregion
    //---------------------------------------------------------------------------
    #region インスタンス生成

    /// <summary>
    /// インスタンスの生成
    /// </summary>
    /// <param name="prefabName">プレハブファイル名</param>
    /// <param name="animeName">アニメファイル名</param>
    /// <param name="className">アタッチするクラス名</param>
    /// <param name="gameObject">位置の基準となるオブジェクト</param>
    /// <param name="parent">親オブジェクト</param>
    /// <param name="onceFlag">一度のみ再生ならtrue、ループなら falseを指定</param>
    public static GameObject Instantiate(string prefabName,
                                         string animeName,
                                         string className,
                                         GameObject gameObject,
                                         MainFarmBase parent,
                                         bool onceFlag = true,
										 bool glintFlag = false )
    {
        // モデルプレハブ読み込み

		GameObject model = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/"+prefabName));
        if ( model )
		{
            // Assetsフォルダ以下の画像ファイルしか AddComponentされないので、
		    model.GetComponent<SsSprite>().Animation = Instantiate(Resources.Load("Image/effect/ani/assets/" + animeName)) as SsAnimation;
            // Attaches the component by its class name string.
            model.AddComponent(className);
            
            Vector3 pos = gameObject.transform.position;
            
			// Pulls the effect 40 units toward smaller z from the reference object; glint effects
			// are offset by only 0.00001.
			float addZ = 40.0f;

			if ( glintFlag ) {
				addZ = 0.00001f;
			}

			model.transform.position = new Vector3(pos.x, pos.y, pos.z - addZ);
			// Matches the field's scale ratio, leaving z at 1.
			model.transform.localScale = new Vector3(parent.fieldAdjustRatio, parent.fieldAdjustRatio, 1f);
            model.transform.parent = parent.transform;


			if ( animeName == "bird_icon_anime_1_ssa" || 
			     animeName == "insect_icon_anime_1_ssa" ||
			     animeName == "harvest_icon_anime_1_ssa" ||
			     animeName == "guard_icon_anime_1_ssa" ||
			     animeName == "manure1_icon_anime_1_ssa" ||
			     animeName == "dry_icon_anime_1_ssa") {
				// These icon animations are drawn 1.3 times larger; a ratio of 1 becomes 1.3.
				model.transform.localScale = new Vector3(model.transform.localScale.x * 1.3f, model.transform.localScale.y * 1.3f, model.transform.localScale.z);
				
			}

			if ( className == "EffFarm" ) {
                model.GetComponent<EffFarm>().Init(onceFlag);
            }


            return model;
        }
		// Returned when the prefab could not be loaded or instantiated.
		return null;
	}


    #endregion
}
