/*
 * Removes its object once the sprite's frame counter drops below the highest frame seen, which
 * marks the end of playback. m_sprite is not fetched here, so it must already be assigned on the
 * prefab.
 */
using UnityEngine;

public class EffPush : MonoBehaviour
{
    //---------------------------------------------------------------------------
    #region 非公開変数

    public SsSprite m_sprite;
    private float frame;

    #endregion
    //---------------------------------------------------------------------------
    #region 公開メソッド

    // Use this for initialization
	void Start () {
        frame = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        // 再生済み時間チェックが正常に動かないため
        // アニメーションフレーム変数で処理している
	    if (frame <= m_sprite._animeFrame) {
	        frame = m_sprite._animeFrame;
	    } else {
            m_sprite.Pause();
            renderer.enabled = false;
            Destroy(this.gameObject);
	    }
	}

    #endregion
}
