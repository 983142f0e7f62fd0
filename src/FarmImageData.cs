/*
 * Loads the SpriteStudio animation for a crop, object or house and attaches it to the farm's
 * sprite at farmObjImages[fieldNo]. Each Request method first records what was asked for and
 * builds an item name and a local asset-bundle path. It then checks the shared m_recAnimeList
 * cache in the game data: a cached entry with that name is applied at once, and otherwise a
 * CacheAnimationLoad coroutine reads the bundle, adds the animation to the cache and applies it.
 * m_asynCount on the app manager is raised while each load is in progress and lowered on every
 * exit path.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Data
/// </summary>
public class FarmImageData : MonoBehaviour
{
    /// <summary>
    /// These fields record the most recent request. The second CacheAnimationLoad overload reads
    /// fieldNo and parentBase from them.
    /// </summary>
    public int fieldNo;
    public int itemId;
    public ItemKind itemKind;
    public string itemName;
    public BuildItemKind buildItemKind;

    public GameObject baseObject;
    public MainFarmBase parentBase;

    /// <summary>
    /// アニメーション要求
    /// </summary>
    public void RequestCrop(MainFarmBase parent, int id, int growth, int fieldNo, ItemKind kind, BuildItemKind buildItem, bool hFlip = false)
    {
        // The request details are stored before any loading, so that a coroutine finishing later
        // can reach parentBase.
        parentBase = parent;
        itemId = id;
        this.fieldNo = fieldNo;
        itemKind = kind;
        buildItemKind = buildItem;

        // The crop's animation name depends on both the crop id and its growth stage, so every
        // stage has its own cache entry.
        itemName = CommonFunc.getCropAnimationId(id, growth);

        string alias = "IOS";
        alias = "ANDROID";
        string dataFolderPath = Application.persistentDataPath + "/AssetBundle/" + alias + "/" + buildItemKind;
        String loadFilePath = "file://" + dataFolderPath + "/" + itemName + ".unity3d";

        /// 新アニメロードローチェック
        AppGameData gData = AppFunc.Instance().getGameData();
        Boolean isLoadAnime = false;
        // The cache is searched by item name. A hit applies the shared animation straight away and
        // starts no load.
        foreach (RecycleAnime recycle in gData.m_recAnimeList) {

            if (recycle.itemName != itemName) {
                continue;
            }

            isLoadAnime = true;

            // hFlip is applied on the cache-hit path as well, so mirrored placement does not
            // depend on whether a load was needed.
            parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().hFlip = hFlip;
            parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = recycle.anime;
            break;
        }

        if (isLoadAnime == false) {
            // On a cache miss, the coroutine loads the bundle asynchronously, and the sprite
            // changes only once it finishes.
            StartCoroutine(CacheAnimationLoad(loadFilePath, itemName, fieldNo, hFlip));
        }
    }
    /// <summary>
    /// アニメーション要求
    /// </summary>
    public void RequestObject(MainFarmBase parent, int id, int fieldNo, ItemKind kind, BuildItemKind buildItem, bool hFlip = false)
    {
        parentBase = parent;
        itemId = id;
        this.fieldNo = fieldNo;
        itemKind = kind;
        buildItemKind = buildItem;

        // Object names are the id zero-padded to seven digits. For example, id 42 becomes
        // "object_0000042".
        itemName = "object_" + id.ToString("d7");

        string alias = "IOS";
        alias = "ANDROID";
        string dataFolderPath = Application.persistentDataPath + "/AssetBundle/" + alias + "/" + buildItemKind;
        String loadFilePath = "file://" + dataFolderPath + "/" + itemName + ".unity3d";

        /// 新アニメロードローチェック
        AppGameData gData = AppFunc.Instance().getGameData();
        Boolean isLoadAnime = false;
        foreach (RecycleAnime recycle in gData.m_recAnimeList) {

            if (recycle.itemName != itemName) {
                continue;
            }

            isLoadAnime = true;

            parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().hFlip = hFlip;
            parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = recycle.anime;
            break;
        }

        if (isLoadAnime == false) {
            // On a cache miss, the object is loaded by the same coroutine, with hFlip passed
            // through.
            StartCoroutine(CacheAnimationLoad(loadFilePath, itemName, fieldNo, hFlip, true));
        }
    }
    /// <summary>
    /// アニメーション要求
    /// </summary>
    public void RequestHouse(MainFarmBase parent, int id, int fieldNo, ItemKind kind, BuildItemKind buildItem)
    {
        parentBase = parent;
        itemId = id;
        this.fieldNo = fieldNo;
        itemKind = kind;
        buildItemKind = buildItem;

        // Houses use the same "object_" naming as objects.
        itemName = "object_" + id.ToString("d7");

        string alias = "IOS";
        alias = "ANDROID";
        string dataFolderPath = Application.persistentDataPath + "/AssetBundle/" + alias + "/" + buildItemKind;
        String loadFilePath = "file://" + dataFolderPath + "/" + itemName + ".unity3d";

        CommonFunc.Instance().debugLog(loadFilePath);

        /// 新アニメロードローチェック
        AppGameData gData = AppFunc.Instance().getGameData();
        Boolean isLoadAnime = false;
        foreach (RecycleAnime recycle in gData.m_recAnimeList) {

            if (recycle.itemName != itemName) {
                continue;
            }

            isLoadAnime = true;
            
            // On a cache hit, houses set only the animation and do not change hFlip.
            parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = recycle.anime;
            break;
        }

        if (isLoadAnime == false) {
            // On a cache miss, the house load always passes hFlip false.
            StartCoroutine(CacheAnimationLoad(loadFilePath, itemName, fieldNo, false, true));
        }
    }
    
    /// <summary>
    /// Loader.
    /// </summary>
    public IEnumerator CacheAnimationLoad(string path, string itemName, int fieldNo, bool hFlip = false, bool objFlg = false)
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        
        // The counter goes up before the download. Each exit path below lowers it once.
        AppManager.GetAppManager().m_asynCount++;
        
        using (WWW www = new WWW(path)) {
            
            CommonFunc.Instance().debugLog(path);
            // Execution resumes here after the file read has completed.
            yield return www;
            
            if (www.error != null) {
                CommonFunc.Instance().debugLog("error : " + www.error + ":" + path);
                // On a read error, the counter is lowered before leaving early, because the
                // decrement at the end is never reached.
                AppManager.GetAppManager().m_asynCount--;
                yield break;
            }
            
            AssetBundle bundle = www.assetBundle;

            if (itemName == string.Empty) {
                CommonFunc.Instance().debugLog("none : " + path);
            }
            else if (bundle != null) {

                parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().hFlip = hFlip;
                // The cache is checked again after the wait, because another load of the same item
                // may have finished and cached it in the meantime. Reusing that entry avoids
                // adding a duplicate.
                bool flg = false;

                // 新アニメロードローチェック
                foreach (RecycleAnime recycle in gData.m_recAnimeList) {

                    if (recycle.itemName != itemName) {
                        continue;
                    }

                    flg = true;
                    
                    CommonFunc.Instance().debugLog(itemName);
                    parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = recycle.anime;
                    break;
                }

                if (flg == false) {
                    RecycleAnime rec = new RecycleAnime();
                    // The animation asset inside the bundle is named "<itemName>_anime".
                    rec.anime = (SsAnimation)bundle.Load(itemName + "_anime");
                    rec.itemName = itemName;
                    gData.m_recAnimeList.Add(rec);
                    // The newly loaded animation goes into the shared cache first, so later
                    // requests for the same item skip the load.
                    parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = rec.anime;
                }

            } else {
                CommonFunc.Instance().debugLog("null");
            }
            
            // The counter is lowered on the normal path as well, whether the bundle loaded or not.
            AppManager.GetAppManager().m_asynCount--;
            if (bundle != null) {
                // Unload(false) frees the bundle but keeps assets already loaded from it, which
                // the cache and the sprite still reference.
                bundle.Unload(false);
            }
            www.Dispose();
            
        }
    }
    
    
        /// <summary>
    /// Loader.
    /// </summary>
    public IEnumerator CacheAnimationLoad(string path, string itemName, SsAnimation ssa, bool hFlip = false)
    {
        // Works like the loader above, but targets the fieldNo field stored by the last request
        // instead of a parameter.
        AppGameData gData = AppFunc.Instance().getGameData();
        
        AppManager.GetAppManager().m_asynCount++;
        
        using (WWW www = new WWW(path)) {
       
            yield return www;
            
            if (www.error != null) {
                CommonFunc.Instance().debugLog("error:" + www.error + ":" + path);
                AppManager.GetAppManager().m_asynCount--;
                yield break;
            }
            
            AssetBundle bundle = www.assetBundle;

            if (itemName == string.Empty) {
                CommonFunc.Instance().debugLog("none");
            } else if (bundle != null) {
                CommonFunc.Instance().debugLog(path);
                // On a cache hit, this overload applies the animation and hFlip to farmObjImages
                // at the stored fieldNo.
                parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().hFlip = hFlip;
                bool flg = false;

                // 新アニメロードローチェック
                foreach (RecycleAnime recycle in gData.m_recAnimeList) {

                    if (recycle.itemName != itemName) {
                        continue;
                    }

                    flg = true;

                    parentBase.farmObjImages[fieldNo].GetComponent<SsSprite>().Animation = recycle.anime;
                    break;
                }
                
                if (flg == false) {
                    // On a cache miss, this overload only adds the loaded animation to the shared
                    // cache and does not assign it to a sprite.
                    ssa = (SsAnimation)bundle.Load(itemName + "_anime");

                    RecycleAnime rec = new RecycleAnime();
                    rec.anime = (SsAnimation)bundle.Load(itemName + "_anime");
                    rec.itemName = itemName;
                    gData.m_recAnimeList.Add(rec);
                }

            }
            
            AppManager.GetAppManager().m_asynCount--;
            if (bundle != null) {
                bundle.Unload(false);
            }
            www.Dispose();
            
        }
    }
}
