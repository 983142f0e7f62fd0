/*
 * Works out, for each planted field on a farm, how far a crop has grown, which growth picture to
 * draw and which single status icon to show above it: bird, insect, harvest, guard, manure or dry.
 * calcCropGuard reports through its ref guardFlag whether the field is still protected, and
 * calcCropGrow takes a guardFlag that decides whether a due insect is applied. The methods share
 * two pieces of per-field state on the farm. farmObjImages[fieldNo] holds the crop picture, and
 * farmObjEffImages[fieldNo] is one effect slot that all the icons compete for. Each method
 * creates, replaces or clears that slot, and it clears only through setEffectDalete, which removes
 * an icon only if it is the one the caller names. Which icon wins therefore depends on each
 * method's checks on bird status, insect flag, growth and care time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 農場内の作物に対する判定や表示変更を行う
/// </summary>
public class FarmCropAction : MonoBehaviour
{
    /// <summary>
    /// 畑の作物成長判定
    /// </summary>
    /// <param name='parentFarm'>
    /// 呼出し元の農場クラス
    /// </param>
    /// <param name='fieldNo'>
    /// フィールド番号
    /// </param>
    /// <param name='uCrop'>
    /// 対象となる植えてある作物
    /// </param>
    /// <param name='bGrowth'>
    /// 成長段階
    /// </param>
    /// <param name='elapsedTime'>
    /// 経過時間
    /// </param>
    public void calcCropGrow(MainFarmBase parentFarm, int fieldNo, UserPutCrop uCrop, ref int bGrowth, ref int elapsedTime, bool guardFlag)
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
      
        // The flags are worked out first and applied to the effect slot only after the growth
        // picture has been updated.
        bool birdFlag = false;
        bool warmFlag = false;
        bool harvestFlag = false;

        // elapsedTime is handed back to the caller by ref. It starts as the farm's elapsed seconds
        // and may be shortened below when an insect becomes due.
        elapsedTime = parentFarm.elapsedUnixTime;
        
        // This is the growth ratio before any insect clamp, and only the bird check uses it. For
        // example, growth 300 plus elapsed 300 over maxGrowth 600 gives 1.0, which counts as fully
        // grown.
        float growthRate = (uCrop.growth + elapsedTime) / uCrop.maxGrowth;
        
        // warmBreed is read as a queue of growth values at which insects appear. A null list is
        // replaced and stored back on the crop so that the Count checks here and in calcCropGuard
        // are valid.
        if (uCrop.warmBreed == null) {
            uCrop.warmBreed = new List<float>();
        }
        
        if (uCrop.warmBreed.Count > 0) {
            
            // Only the head of the queue is looked at, so at most one insect can take effect per
            // call.
            float nextCrop = uCrop.warmBreed[0];
            
            if (!guardFlag)
            {
                if (uCrop.growth + elapsedTime >= nextCrop)
                {
                    // Growth is capped at the insect's appearance point. For example, growth 100,
                    // elapsed 50 and nextCrop 120 give elapsedTime 20, so growth plus elapsedTime
                    // lands exactly on 120.
                    elapsedTime = (int)(nextCrop - uCrop.growth);
                    uCrop.setWarmFlag(true);
                }
            }
            else
            {
                // While the field is guarded, the crop's insect flag is cleared even if an insect
                // is due.
                uCrop.setWarmFlag(false);
            }
        }
        
        // Birds are only considered for a crop whose growth ratio has reached 1.0.
        if (growthRate >= 1.0f) {

            // isIndication decides whether a marker is visible to the viewer. Both farm types
            // apply the same test, so birdFlag can only end true when the selected user is the
            // signed-in user.
            bool isIndication = true;

            //クリック不可対応
            if (gData.m_selectFarmType != FarmType.Couple) {

                if (gData.m_selectUserId != uData.m_user.id) {
                    isIndication = false;
                }
            } else {

                if (gData.m_selectUserId != uData.m_user.id) {
                    isIndication = false;
                }
            }

            if (uCrop.birdStatus != BirdStateEnum.None) {

                    //カカシ保証時間
                    DateTime dtNow = DateTime.Now;
                    // A scarecrow grace period is counted from the farm request time. With
                    // scarecrowTime 600, a bird becomes Existing only once the local clock is at
                    // least ten minutes past farmRequestTime; before that the status is Yet.
                    DateTime farmAccessTime = CommonFunc.Instance().setDateTime(parentFarm.farmRequestTime);
                    farmAccessTime = farmAccessTime.AddSeconds((int)uData.m_scarecrowTime);

                    if (dtNow >= farmAccessTime) {
                        uCrop.setBirdStatus(BirdStateEnum.Existing);
                    } else {
                        uCrop.setBirdStatus(BirdStateEnum.Yet);
                    }

                    // birdFlag follows the crop's new bird status, but it is cleared again when
                    // the viewer is not allowed to see the marker.
                    if (uCrop.birdStatus == BirdStateEnum.Existing) {
                        birdFlag = true;

                        //非表示設定なら削除
                        if (isIndication == false) {
                            birdFlag = false;
                        }

                    }

            }
        }
        
        // 虫の演出
        if (uCrop.warmFlag == true) {

            // Insects are shown to more viewers than birds are.
            bool isIndication = true;
            
            // クリック不可対応
            if (gData.m_selectFarmType != FarmType.Couple) {

                // On a non-couple farm, a viewer who is neither a friend nor a spouse is hidden
                // from the insect.
                if (parentFarm.isFriend == false && parentFarm.isSpouse == false) {
                    isIndication = false;
                }

                // Viewing your own selected farm always shows the insect, even after the friend or
                // spouse test above has hidden it.
                if (gData.m_selectUserId == uData.m_user.id) {
                    isIndication = true;
                }
                
            }
            else
            {

                // On a couple farm, only the signed-in user's own selection shows the insect.
                if (gData.m_selectUserId != uData.m_user.id)
                {
                    isIndication = false;
                }
            }

            // warmFlag is driven by uCrop.warmFlag, which the insect-queue step above may just
            // have set or cleared.
            warmFlag = true;

            if (isIndication == false) {
                warmFlag = false;
            }
        }
        
        // 作物の成長を追記する
        growthRate = (uCrop.growth + elapsedTime) / uCrop.maxGrowth;
        // growthRate has just been recomputed from the clamped elapsedTime. When growth plus
        // elapsedTime passes maxGrowth, the stored growth is pinned at maxGrowth.
        if (uCrop.growth + elapsedTime > uCrop.maxGrowth)
        {
            uCrop.setGrowth(uCrop.maxGrowth);
        }
        
        // 収穫エフェクト
        if (growthRate >= 1.0f && uCrop.birdStatus != BirdStateEnum.Existing && uCrop.warmFlag==false)
        {
            
            // The field data is read from the couple table or the own-farm table, depending on the
            // selected farm type.
            AppField myFarmData;
            
            // 農場データを取得する
            if (gData.m_selectFarmType != FarmType.Couple)
            {
                myFarmData = gData.getMyFarmData(uCrop.fieldId);
            }
            else
            {
                myFarmData = gData.getCoupleFarmData(uCrop.fieldId);
            }

            // The harvest marker follows the bird rule: only the signed-in user's own selection
            // sees it.
            bool isIndication = true;
            
            // クリック不可対応
            if (gData.m_selectFarmType != FarmType.Couple)
            {

                if (gData.m_selectUserId != uData.m_user.id)
                {
                    isIndication = false;
                }
            }
            else
            {

                if (gData.m_selectUserId != uData.m_user.id)
                {
                    isIndication = false;
                }
            }
            
            // harvestFlag requires full growth, no Existing bird and no insect, so a harvest icon
            // never competes with those two.
            harvestFlag = true;
            if (isIndication == false)
            {
                harvestFlag = false;
            }
        }

        // 作物の成長を描画する
        if (growthRate < 0.3f)
        {
            // bGrowth caches the stage that was last drawn, so setImage runs only when the stage
            // changes. The ratio bands are [0, 0.3) for stage 0, [0.3, 0.6) for stage 1, [0.6,
            // 1.0) for stage 2 and 1.0 or more for stage 3. For example, a ratio of 0.45 redraws
            // once at stage 1 and then does nothing on later calls until the ratio reaches 0.6.
            if (bGrowth != 0) {
                // 作りなおす必要がある場合は作りなおして、成長状態をしかるべき段階にセットする
                parentFarm.farmObjImages[fieldNo].GetComponent<FarmObjectImage>().setImage(parentFarm,
                                                                                           uCrop.cropId,
                                                                                           0,
                                                                                           fieldNo,
                                                                                           ItemKind.Crop,
                                                                                           BuildItemKind.CROP,
                                                                                           parentFarm.farmObjImages);
                // The caller's ref bGrowth is updated so that the next call can skip the redraw.
                bGrowth = 0;
            }
        }
        else if (growthRate < 0.6f)
        {
            if (bGrowth != 1) {
                // 作りなおす必要がある場合は作りなおして、成長状態をしかるべき段階にセットする
                parentFarm.farmObjImages[fieldNo].GetComponent<FarmObjectImage>().setImage(parentFarm,
                                                                                           uCrop.cropId,
                                                                                           1,
                                                                                           fieldNo,
                                                                                           ItemKind.Crop,
                                                                                           BuildItemKind.CROP,
                                                                                           parentFarm.farmObjImages);
                // Stage 1 is now recorded, so the picture is not rebuilt until the ratio leaves
                // the 0.3–0.6 band.
                bGrowth = 1;
            }
        }
        else if (growthRate < 1.0f)
        {
            if (bGrowth != 2) {
                // 作りなおす必要がある場合は作りなおして、成長状態をしかるべき段階にセットする
                parentFarm.farmObjImages[fieldNo].GetComponent<FarmObjectImage>().setImage(parentFarm,
                                                                                           uCrop.cropId,
                                                                                           2,
                                                                                           fieldNo,
                                                                                           ItemKind.Crop,
                                                                                           BuildItemKind.CROP,
                                                                                           parentFarm.farmObjImages);
                // Stage 2 is recorded for ratios from 0.6 up to just under 1.0.
                bGrowth = 2;
            }
        }
        else
        {
            if (bGrowth != 3) {
                // 作りなおす必要がある場合は作りなおして、成長状態をしかるべき段階にセットする
                parentFarm.farmObjImages[fieldNo].GetComponent<FarmObjectImage>().setImage(parentFarm,
                                                                                           uCrop.cropId,
                                                                                           3,
                                                                                           fieldNo,
                                                                                           ItemKind.Crop,
                                                                                           BuildItemKind.CROP,
                                                                                           parentFarm.farmObjImages);
                // Stage 3 covers every ratio of 1.0 or more, including ratios above 1 that can
                // occur before growth was pinned.
                bGrowth = 3;
            }
        }

        // カラス
        if (birdFlag == true) {
            // エフェクトがなかった場合は表示する
            if (parentFarm.farmObjEffImages[fieldNo] == null) {
            	// farmObjEffImages[fieldNo] is the field's only effect slot. Bird, insect,
            	// harvest, guard, manure and dry icons all use it, which is why each one checks it
            	// before creating an icon.
            	Destroy(parentFarm.farmObjEffImages[fieldNo]);

                // The animation setting picks the icon type: an animated EffFarm when it is On,
                // otherwise a static FarmNoneAnimation built from the farm's effect images, UVs
                // and material.
                if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {
                    parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "bird_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                }
                else {
                    parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("bird_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                }
            } else {
                // エフェクトがあった場合

            	if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {

                    // 生育アニメーションしていなければ

                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon_anime_1_ssa") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "bird_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                    }
                }
                else {

                    // With animation off, icons are told apart by image path. The bird replaces
                    // whatever other icon is currently in the slot, so it has the highest
                    // priority.
                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("bird_icon") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("bird_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                    }
                }
            }
            
            
        }
        // カラス以外
        else {
            // 削除する
            setEffectDalete(parentFarm, fieldNo, "bird_icon_anime_1_ssa", "bird_icon");
        }
        
        // 虫エフェクト
        if (warmFlag == true) {
            // エフェクトがなかった場合は表示する
            if (parentFarm.farmObjEffImages[fieldNo] == null) {
            	// An empty slot receives an insect icon with the same animated or static choice as
            	// the bird.
            	Destroy(parentFarm.farmObjEffImages[fieldNo]);

                if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {
                    parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "insect_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                }
                else {
                    parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("insect_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                }
            }
            else if (uCrop.birdStatus != BirdStateEnum.Existing) {
            
            	// An occupied slot is switched to the insect only when no bird is Existing, so the
            	// insect never pushes out a bird icon.
            	if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {

                    // 生育アニメーションしていなければ
                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("insect_icon_anime_1_ssa") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "insect_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                    }
                }
                else {

                    // In static mode, a slot whose image path lacks "insect_icon" is destroyed and
                    // rebuilt as the insect icon.
                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("insect_icon") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("insect_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                    }
                }
            }
        }
        else {
           // setEffectDalete removes the insect icon only if the slot currently holds it, so a
           // bird or harvest icon in the slot is left alone.
           setEffectDalete(parentFarm, fieldNo, "insect_icon_anime_1_ssa", "insect_icon");
        }
        
        // 収穫エフェクト
        if (harvestFlag == true) {
            // エフェクトがなかった場合は表示する
            if (parentFarm.farmObjEffImages[fieldNo] == null) {
                // An empty slot receives the harvest icon straight away; harvestFlag already
                // guarantees there is no bird and no insect.
                Destroy(parentFarm.farmObjEffImages[fieldNo]);

                if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {
                    parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "harvest_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                }
                else {
                    parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("harvest_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                }
            }
            else if (uCrop.birdStatus != BirdStateEnum.Existing) {
            
            	// An occupied slot is switched to harvest only when there is no Existing bird and
            	// no insect.
            	if (uCrop.warmFlag == false)
                {
                if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {


                          // 生育アニメーションしていなければ
                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("harvest_icon_anime_1_ssa") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "harvest_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                    }
                }
                else {

                    // In static mode, the harvest icon replaces any icon whose image path does not
                    // contain "harvest_icon".
                    if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("harvest_icon") == false) {
            	        // 一旦削除して
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        // エフェクト画像を置き換え
            	        parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("harvest_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                    }
                }
                }
            }
        }
        else {
           // Only a harvest icon is cleared here, for example after harvesting or when the viewer
           // is not allowed to see it.
           setEffectDalete(parentFarm, fieldNo, "harvest_icon_anime_1_ssa", "harvest_icon");
        }
    }

    /// <summary>
    /// 畑の作物ガード判定
    /// </summary>
    /// <param name='parentFarm'>
    /// 呼出し元の農場クラス
    /// </param>
    /// <param name='fieldNo'>
    /// フィールド番号
    /// </param>
    /// <param name='uCrop'>
    /// 対象となる植えてある作物
    /// </param>
    /// <param name='elapsedTimeCrop'>
    /// 経過時間
    /// </param>
    /// <param name='guardFlag'>
    /// 保護中制御
    /// </param>
    public void calcCropGuard(MainFarmBase parentFarm, int fieldNo, UserPutCrop uCrop, int elapsedTimeCrop, ref bool guardFlag)
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
      
        // dtNow is the farm's elapsed seconds, not a clock reading, and it is compared against
        // careTime.
        float dtNow = parentFarm.elapsedUnixTime;
        // useGuard is the guard time still remaining, floored at 0. For example, careTime 500 with
        // 200 elapsed leaves 300, so the field is guarded, while careTime 150 gives 0, so it is
        // not.
        float useGuard = uCrop.careTime - dtNow;
        
        if (useGuard <= 0) {
            useGuard = 0;
        }
        
        // guardFlag is reset on every call and set again only while guard time remains.
        guardFlag = false;
        
        // クリック不可対応
        bool isIndication = true;
        
        // A null insect queue is replaced here as well, because this method may run before
        // calcCropGrow.
        if (uCrop.warmBreed == null) {
            uCrop.warmBreed = new List<float>();
        }

        // 保護中の場合、出現時刻を過ぎた虫を取り除く
        if (uCrop.warmBreed.Count > 0 & useGuard > 0) {

            float nextCrop = uCrop.warmBreed[0];
            
            if (uCrop.growth + dtNow >= nextCrop) {
                // While guarded, an insect whose growth point has been reached is dropped from the
                // queue instead of being applied. Only the head is removed, so at most one is
                // removed per call.
                uCrop.warmBreed.RemoveAt(0);
            }
        }

        // Only the signed-in user's own selection sees the guard icon, on either farm type.
        if (gData.m_selectFarmType != FarmType.Couple) {
            
            if (gData.m_selectUserId != uData.m_user.id) {
                isIndication = false;
            }
        } else {

            if (gData.m_selectUserId != uData.m_user.id) {
                isIndication = false;
            }
        }
        
        // 保護中だったら
        if (useGuard > 0) {

            // guardFlag is set true even when the icon is hidden, so the protection holds
            // regardless of who is viewing.
            guardFlag = true;

            if (isIndication == true) {

                // This ratio uses the elapsedTimeCrop argument rather than the farm's elapsed
                // time.
                float growthRate = (uCrop.growth + elapsedTimeCrop) / uCrop.maxGrowth;

                // The guard icon yields to a bird, an insect or a fully grown crop. In those cases
                // it is cleared instead.
                if (uCrop.birdStatus != BirdStateEnum.Existing && uCrop.warmFlag == false && growthRate < 1.0f) {

                    // エフェクトがなかった場合は表示する
                    if (parentFarm.farmObjEffImages[fieldNo] == null) {
                        Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {
                            // An empty slot receives the guard icon, animated or static according
                            // to the animation setting.
                            parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                        }
                        else {
                            parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("guard_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                        }
                    } else {

                        if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {

                            // With animation on, the slot is rebuilt when its animation name does
                            // not contain the guard animation name.
                            if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("guard_icon_anime_1_ssa") == false) {
            	                // 一旦削除して
                                Destroy(parentFarm.farmObjEffImages[fieldNo]);
                                // エフェクト画像を置き換え
            	                parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                            }
                        }
                        else {

                            // With animation off, the slot is rebuilt when its image path does not
                            // contain "guard_icon".
                            if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("guard_icon") == false) {
            	                // 一旦削除して
                                Destroy(parentFarm.farmObjEffImages[fieldNo]);
                                // エフェクト画像を置き換え
            	                parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("guard_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                            }
                        }
                    }
                } else {
                    // A bird, an insect or full growth removes only the guard icon, leaving theirs
                    // in place.
                    setEffectDalete(parentFarm, fieldNo, "guard_icon_anime_1_ssa", "guard_icon");
                }
            } else {
                // Viewers who are not allowed to see it have any guard icon removed.
                setEffectDalete(parentFarm, fieldNo, "guard_icon_anime_1_ssa", "guard_icon");
            }
        }

        // ガード時間外の場合
        else {
            // Once guard time has run out, the guard icon is removed, provided it is the one
            // shown.
            setEffectDalete(parentFarm, fieldNo, "guard_icon_anime_1_ssa", "guard_icon");
        }
    }
    
    
    /// <summary>
    /// Shows a manure icon when the crop's fixRank is anything other than Seed, and clears that
    /// icon otherwise.
    /// </summary>
    public void calcCropFixRank(MainFarmBase parentFarm, int fieldNo, UserPutCrop uCrop, int elapsedTimeCrop)
    {
        
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
      
        float dtNow = parentFarm.elapsedUnixTime;
        
        CropRankEnum fixRank = uCrop.fixRank;
        
        // クリック不可対応
        bool isIndication = true;

        // The same rule applies on both farm types: the icon is visible only when the selected
        // user is the signed-in user.
        if(gData.m_selectFarmType != FarmType.Couple)
        {

            if (gData.m_selectUserId != uData.m_user.id)
            {
                isIndication = false;
            }
        }
        else
        {

            if (gData.m_selectUserId != uData.m_user.id)
            {
                isIndication = false;
            }
        }

        if(fixRank != CropRankEnum.Seed)
        {
            if (isIndication == true)
            {
            
                float growthRate = (uCrop.growth + elapsedTimeCrop) / uCrop.maxGrowth;

                // careTime is tested raw here, not as remaining time, so any positive careTime
                // suppresses the manure icon. The icon also yields to a bird, an insect or full
                // growth.
                if (uCrop.birdStatus != BirdStateEnum.Existing && uCrop.warmFlag == false && growthRate < 1.0f && uCrop.careTime <= 0)
                {
                
                    // エフェクトがなかった場合は表示する
                    if (parentFarm.farmObjEffImages[fieldNo] == null)
                    {
                    	Destroy(parentFarm.farmObjEffImages[fieldNo]);
                        if (gData.m_animationSetting.animationFlag == (int)OnOff.On)
                        {
                            // An empty slot receives the manure icon, animated or static according
                            // to the animation setting.
                            parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                        }
                        else
                        {
                            parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("manure1_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                        }
                    }
                    else
                    {

                        if (gData.m_animationSetting.animationFlag == (int)OnOff.On)
                        {

                            // With animation on, an occupied slot is rebuilt as manure when its
                            // animation name lacks the manure animation name.
                            if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("manure1_icon_anime_1_ssa") == false)
                            {
                                // 一旦削除して
                                Destroy(parentFarm.farmObjEffImages[fieldNo]);
                                // エフェクト画像を置き換え
                                parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                            }
                        }
                        else
                        {

                            // With animation off, the slot is rebuilt when its image path lacks
                            // "manure1_icon".
                            if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("manure1_icon") == false)
                            {
                                // 一旦削除して
                                Destroy(parentFarm.farmObjEffImages[fieldNo]);
                                // エフェクト画像を置き換え
                                parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("manure1_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                            }
                        }
                    }
                }
                else
                {
                    // A blocking condition removes only a manure icon.
                    setEffectDalete(parentFarm, fieldNo, "manure1_icon_anime_1_ssa", "manure1_icon");
                }
            }
            else
            {
                // A viewer who is not allowed to see it has any manure icon removed.
                setEffectDalete(parentFarm, fieldNo, "manure1_icon_anime_1_ssa", "manure1_icon");
            }
        }

        // 肥料ランクがない場合
        else
        {
            // A Seed rank means there is no manure, so any manure icon is cleared.
            setEffectDalete(parentFarm, fieldNo, "manure1_icon_anime_1_ssa", "manure1_icon");
        }
    }
    
    /// <summary>
    /// Clears the field's effect slot only when it holds the named icon. AName is matched against
    /// the animation name when animation is on, and notAName against the image path when it is off.
    /// Icons that do not match are left alone, which lets each caller remove its own icon without
    /// disturbing the others.
    /// </summary>
    public void setEffectDalete(MainFarmBase parentFarm, int fieldNo, string AName, string notAName)
    {

        AppGameData gData = AppFunc.Instance().getGameData();

        // エフェクトがあった場合
        if (parentFarm.farmObjEffImages[fieldNo] != null)
        {

            // The check has to match how the icon was created, because animated and static icons
            // carry different components.
            if (gData.m_animationSetting.animationFlag == (int)OnOff.On)
            {
                // 生育アニメーションしていれば
                if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains(AName) == true)
                {
                    // 削除する
                    Destroy(parentFarm.farmObjEffImages[fieldNo]);
                    // The slot is set to null straight after Destroy, because Unity destroys
                    // objects later in the frame. Later null checks in the same frame therefore
                    // see an empty slot and can create a new icon.
                    parentFarm.farmObjEffImages[fieldNo] = null;
                }
            }
            else
            {

                if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains(notAName) == true)
                {
                    // 削除する
                    Destroy(parentFarm.farmObjEffImages[fieldNo]);
                    // The slot is set to null here as well, so the static-mode path leaves the
                    // same empty state.
                    parentFarm.farmObjEffImages[fieldNo] = null;
                }
            }
        }
    }

    /// <summary>
    /// 畑の水判定
    /// </summary>
    /// <param name='parentFarm'>
    /// 呼出し元の農場クラス
    /// </param>
    /// <param name='fieldNo'>
    /// フィールド番号
    /// </param>
    /// <param name='uCrop'>
    /// 対象となる植えてある作物
    /// </param>
    /// <param name='elapsedTimeCrop'>
    /// 経過時間
    /// </param>
    public void calcCropWaterDry(MainFarmBase parentFarm, int fieldNo, UserPutCrop uCrop, int elapsedTimeCrop)
    {

        // The remaining water decides both the fill frame of the field picture and whether the dry
        // icon is shown.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        
        // The farm's current weather is read first, because rain and typhoon refill the field
        // before the remaining water is worked out.
        WeatherEnum weatherNum = parentFarm.getWeatherEnum();

        // dtNow starts as the stored water value and is replaced below by the remaining water.
        float dtNow = uCrop.water;
        float timeWatering = parentFarm.elapsedUnixTime;
        
        // 雨を直接検出する
        if (weatherNum == WeatherEnum.Rain || weatherNum == WeatherEnum.Typhoon) {
            // 水やりとはカウントしない
            timeWatering = 0;
            // Rain or typhoon tops the field up to the recovery value, and timeWatering set to 0
            // means no elapsed time is subtracted on this call.
            uCrop.setWater(AppDefine.FILED_WATER_RECOVERY);
        }

        // The remaining water is the stored water minus the elapsed seconds, floored at 0. For
        // example, water 1000 with 1200 elapsed leaves 0, so the field counts as dry.
        dtNow = uCrop.water - timeWatering;
        if (dtNow <= 0) {
            dtNow = 0;
        }

        // SSP対応
        if (AppFunc.Instance().getGameData().m_animationSetting.animationFlag == (int)OnOff.On) {

            // The fraction of the maximum water sets the frame of the field's SSA animation.
            float parcentageWater = dtNow / AppDefine.FIELD_WATER_MAX;
            // SSAアニメーションを停止状態にし、フレーム数を切り替える
            SsSprite ssSprite = parentFarm.farmFieldImages[fieldNo].GetComponentInChildren<SsSprite>();
            // The frame is rounded up and clamped to the range 0 to EndFrame. For example,
            // EndFrame 10 and a fraction of 0.42 give ceil(4.2), which is frame 5, so only a field
            // with no water at all shows frame 0.
            float waterFlame = (float)Math.Ceiling(ssSprite.EndFrame * parcentageWater);
            if (waterFlame > ssSprite.EndFrame) {
                waterFlame = ssSprite.EndFrame;
            } else if (waterFlame < 0) {
                waterFlame = 0;
            }

            // The frame is set directly, so the field picture reflects the water level rather than
            // playing as an animation.
            ssSprite.AnimFrame = waterFlame;
        }

        
        // クリック不可対応
        bool isIndication = true;

        // The dry icon follows the insect visibility rule. Friends and spouses see it on
        // non-couple farms and always on their own selection, while couple farms show it only on
        // their own selection.
        if (gData.m_selectFarmType != FarmType.Couple) {
            
            if (parentFarm.isFriend == false && parentFarm.isSpouse == false) {
                isIndication = false;
            }

            if (gData.m_selectUserId == uData.m_user.id) {
                isIndication = true;
            }
        } else {

            if (gData.m_selectUserId != uData.m_user.id) {
                isIndication = false;
            }
        }

        if (isIndication == true) {

            // The ratio uses the elapsedTimeCrop argument that the caller passes in.
            float growthRate = (uCrop.growth + elapsedTimeCrop) / uCrop.maxGrowth;
        
            // 育成完了したら演出を削除
            if (growthRate >= 1.0f) {
                // A fully grown crop no longer needs water, so its dry icon is removed.
                setEffectDalete(parentFarm, fieldNo, "dry_icon_anime_1_ssa", "dry_icon");
            }
        
            // 水が無かったらエフェクトを描画する
            else if (dtNow <= 0) {

                // エフェクト表示
                if (parentFarm.farmObjEffImages[fieldNo] == null &&
                    uCrop.birdStatus != BirdStateEnum.Existing && uCrop.warmFlag == false && growthRate < 1.0f && uCrop.careTime <= 0 && uCrop.fixRank == CropRankEnum.Seed) {

                    // エフェクトがなかった場合は表示する
                    Destroy(parentFarm.farmObjEffImages[fieldNo]);
                    // The dry icon has the lowest priority. It appears only in an empty slot and
                    // only with no bird, no insect, no care time and a Seed rank, and it never
                    // replaces another icon.
                    if (gData.m_animationSetting.animationFlag == (int)OnOff.On) {
                        parentFarm.farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "dry_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm);
                    }
                    else {
                        parentFarm.farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("dry_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects);
                    }
                }
            }
            // 水があれば乾燥エフェクトを削除する
            else {
                // Once the field has water again, only a dry icon is cleared.
                setEffectDalete(parentFarm, fieldNo, "dry_icon_anime_1_ssa", "dry_icon");
            }
        } else {
            // Viewers who are not allowed to see it have any dry icon removed.
            setEffectDalete(parentFarm, fieldNo, "dry_icon_anime_1_ssa", "dry_icon");
        }
    }
}
