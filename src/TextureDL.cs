using UnityEngine;
using System;

public class TextureDL {
    public int id;
    public string path;
    public Texture2D texture;
    public Action<TextureDL> cb;

    /// <summary>
    /// 汎用ダウンロード機能を作成
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="path">path</param>
    /// <param name="callback">コールバック</param>
    public static void Create(int id, string path, Action<TextureDL> callback) {
        TextureDL dl = new TextureDL();
        dl.Init(id, path, callback);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="path">パス</param>
    /// <param name="callback">ダウンロード後に呼ばれる</param>
    public void Init(int id, string path, Action<TextureDL> callback) {
        this.id = id;
        this.path = path;
        this.cb = callback;
        // The callback reaches this object only through the method group call, so it stays alive
        // until the download answers.
        SingletonMonoBehaviour<HttpRequest>.Instance.DownloadTexture(path,  call );
    }

    /// <summary>
    /// テクスチャを受け取る
    /// </summary>
    /// <param name="texture">テクスチャ</param>
    public void call(TextureDL texture) {
        // On failure cb is never invoked, so a caller waiting on it gets no notice of the error.
        if (texture != null) {
            // テクスチャ成功
            this.texture = texture.texture;
            // cb must not be null; it is called without a check.
            cb(this);
            CommonFunc.Instance().debugLog("dl true :" + id);
        } else {
            // テクスチャ読み込み失敗
            CommonFunc.Instance().debugLog("dl failed : " + id);
        }
    }
}
