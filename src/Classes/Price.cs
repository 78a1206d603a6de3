/*
 * Immutable gold and VIP amount pair used for costs. EditorPrice is an inspector-editable form
 * turned into a Price by GetCurrent.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorPrice
{
    public int gold;
    public int vip;

    public Price GetCurrent()
    {
        return new Price(gold, vip);
    }
}

[Serializable]
public class Price
{
    /// <summary>
    /// Private but serialized, so values set on the asset load in while code can only read them.
    /// </summary>
    [SerializeField]
    private int gold;

    [SerializeField]
    private int vip;

    /// <summary>
    /// Create a price with 0 gold and 0 vip
    /// </summary>
    public Price()
    {
        gold = 0;
        vip = 0;
    }

    /// <summary>
    /// Create a price
    /// </summary>
    /// <param name="gold">Gold</param>
    /// <param name="vip">Vip</param>
    public Price(int gold, int vip)
    {
        this.gold = gold;
        this.vip = vip;
    }

    /// <summary>
    /// Gold.
    /// </summary>
    public int Gold
    {
        get
        {
            return gold;
        }
    }

    /// <summary>
    /// Vip
    /// </summary>
    public int Vip
    {
        get
        {
            return vip;
        }
    }

    public static Price WithGold(int gold)
    {
        return new Price(gold, 0);
    }

    public static Price WithVip(int vip)
    {
        return new Price(0, vip);
    }

    public bool HasGoldPrice()
    {
        // Only strictly positive amounts count.
        return gold > 0;
    }

    public bool HasVipPrice()
    {
        return vip > 0;
    }

    public bool HasBothPrices()
    {
        return gold > 0 && vip > 0;
    }

    public bool HasNoPrices()
    {
        // Exact zero test. A negative gold with zero VIP makes this, HasGoldPrice and HasVipPrice
        // all false.
        return gold == 0 && vip == 0;
    }

    public override string ToString()
    {
        return string.Format("[Price: Gold={0}, Vip={1}]", Gold, Vip);
    }
}
