/*
 * Defines wedding records whose properties are readable anywhere but written only through their
 * set methods. WeddingOwn ties a coupleIdx to one userId; WeddingOther adds a bless value and
 * keeps its user ids in a public userIds list that has no setter and starts null. WeddingGift
 * describes one item by kind, id and num.
 */
using System.Collections.Generic;

//式場（PC）
public class WeddingOwn
{
    public int coupleIdx { get; private set; }
    public int userId { get; private set; }
    public string marriage_dttm { get; private set; }
    public string expiry_dttm { get; private set; }
    public int attend { get; private set; }

    public void setCoupleIdx(int coupleIdx) { this.coupleIdx = coupleIdx; }
    public void setUserId(int userId) { this.userId = userId; }
    /// <summary>
    /// Setter names drop the underscore of the snake_case properties, as setMarriageDttm does for
    /// marriage_dttm.
    /// </summary>
    public void setMarriageDttm(string marriage_dttm) { this.marriage_dttm = marriage_dttm; }
    public void setExpiryDttm(string expiry_dttm) { this.expiry_dttm = expiry_dttm; }
    public void setAttend(int attend) { this.attend = attend; }
}

//結婚式（PC）/(NPC)
public class WeddingOther
{
    public int coupleIdx { get; private set; }
    public string marriage_dttm { get; private set; }
    public string expiry_dttm { get; private set; }
    public int attend { get; private set; }
    public int bless { get; private set; }
    /// <summary>
    /// userIds is a plain field, so callers assign or fill it directly and must handle null.
    /// </summary>
    public List<int> userIds;

    public void setCoupleIdx(int coupleIdx) { this.coupleIdx = coupleIdx; }
    public void setMarriageDttm(string marriage_dttm) { this.marriage_dttm = marriage_dttm; }
    public void setExpiryDttm(string expiry_dttm) { this.expiry_dttm = expiry_dttm; }
    public void setAttend(int attend) { this.attend = attend; }
    public void setBless(int bless) { this.bless = bless; }
}

//結婚式（ギフト）
public class WeddingGift
{
    public ItemKind itemKind { get; private set; }
    public int itemId { get; private set; }
    public int num { get; private set; }

    public void setItemKind(ItemKind itemKind) { this.itemKind = itemKind; }
    public void setItemId(int itemId) { this.itemId = itemId; }
    public void setNum(int num) { this.num = num; }
}
