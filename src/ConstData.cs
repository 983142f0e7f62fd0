using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Balance constants. Most fields start at 0 or null until filled, and only the four set in the
/// constructor have defaults. FARM_SNOW_ADD_AP and the CROP_RANK multipliers are float, while the
/// other AP costs are int.
/// </summary>
[System.Serializable]
public class ConstData {

    /// <summary>
    /// ステータスレベル最大値.
    /// </summary>
    public int STATUS_LEVEL_MAX;

    /// <summary>
    /// 体力最大値.
    /// </summary>
    public int AP_MAX;

	/// <summary>
	/// 体力最大値.
	/// </summary>
	public int STR_MAX;

	/// <summary>
	/// 知力最大値.
	/// </summary>
	public int INTE_MAX;


    /// <summary>
    /// 開墾で消費する体力.
    /// </summary>
    public int FARM_FIELD_FROM_FLAT_AP;

    /// <summary>
    /// 種まきで消費する体力.
    /// </summary>
    public int FARM_SOW_THE_SEED_AP;

    /// <summary>
    /// 水まきで消費する体力.
    /// </summary>
    public int FARM_SPRINKLE_WATER_AP;

    /// <summary>
    /// 保温で消費する体力.
    /// </summary>
    public int FARM_TAKE_WARM_AP;

    /// <summary>
    /// 防鳥で消費する体力.
    /// </summary>
    public int FARM_TAKE_BIRD_AP;

    /// <summary>
    /// 収穫で消費する体力.
    /// </summary>
    public int FARM_HARVST_AP;

    /// <summary>
    /// 雪かきで消費する体力.
    /// </summary>
    public float FARM_SNOW_ADD_AP;


    /// <summary>
    /// 一時間当たりの水回復量.
    /// </summary>
    public int FILED_WATER_RECOVERY;

    /// <summary>
    /// 水最大値.
    /// </summary>
    public int FIELD_WATER_MAX;


    /// <summary>
    /// ランク：種倍率.
    /// </summary>
    public float CROP_RANK_SEED;

    /// <summary>
    /// ランク：Ｂ倍率.
    /// </summary>
    public float CROP_RANK_B;

    /// <summary>
    /// ランク：Ａ倍率.
    /// </summary>
    public float CROP_RANK_A;

    /// <summary>
    /// ランク：Ｓ倍率.
    /// </summary>
    public float CROP_RANK_S;


    /// <summary>
    /// 倉庫増設可能回数.
    /// </summary>
    public int ADD_WAREHOUSE_NUM;

    /// <summary>
    /// 畑増設可能回数.
    /// </summary>
    public int ADD_FIELD_NUM;


    /// <summary>
    /// 倉庫増設単価.
    /// </summary>
    public int ADD_WAREHOUSE_GOLD;

    /// <summary>
    /// 畑増設単価.
    /// </summary>
    public int ADD_FIELD_GOLD;


    /// <summary>
    /// 倉庫増設時増加レベル.
    /// </summary>
    public int ADD_WAREHOUSE_LEVEL_INTERVAL;

    /// <summary>
    /// 畑増設時増加レベル.
    /// </summary>
    public int ADD_FIELD_LEVEL_INTERVAL;

    /// <summary>
    /// プロポーズ時必要閲覧度.
    /// </summary>
    public int PROPOSE_FRIENDSHIP_NEED;

    /// <summary>
    /// プロポーズ時必要とキャラのレベル.
    /// </summary>
    public int PROPOSE_MARRIAGE_LEVEL_NEED;

    /// <summary>
    /// レベルアップ購入の必要レベル.
    /// </summary>
    public int ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE;

    /// <summary>
    /// 初心者プレイヤーレベル.
    /// </summary>
    public int PLAYER_BEGINNER_LEVEL;

    /// <summary>
    /// 家拡張時のアイテム収納数拡張最大量.
    /// </summary>
    public int HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP;

    /// <summary>
    /// プレイヤーの畑の最大数.
    /// </summary>
    public int PLAYER_MAX_FIELD;


    /// <summary>
    /// カラス出現開始日時.
    /// </summary>
    public string FARM_BIRD_ST_DTTM;

    /// <summary>
    /// カラス出現終了日時.
    /// </summary>
    public string FARM_BIRD_ED_DTTM;


    /// <summary>
    /// 体力回復（石鹸購入時）.
    /// </summary>
    public int AP_RECOVER_PRICE;

    /// <summary>
    /// プレゼント機能の間隔時間.
    /// </summary>
    public int PRESENT_INTERVAL_TIME;

    /// <summary>
    /// コンストラクタです.
    /// </summary>
    public ConstData() {

        // Defaults come from AppDefine, so a fresh instance holds those limits rather than 0 for
        // these two fields.
        this.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP = AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP;

        this.PLAYER_MAX_FIELD = AppDefine.PLAYER_MAX_FIELD;

        // The bird start and end strings begin empty rather than null, so string methods called on
        // them before data is loaded do not throw.
        this.FARM_BIRD_ST_DTTM = string.Empty;

        this.FARM_BIRD_ED_DTTM = string.Empty;

    }
}
