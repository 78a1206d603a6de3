/*
 * Immutable gold, VIP and experience bundle granted by goals. EditorReward is the inspector form,
 * turned into a Reward by GetCurrent.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorReward
{
    public int gold;
    public int vip;
    public int exp;

    public Reward GetCurrent()
    {
        return new Reward(gold, vip, exp);
    }
}

[Serializable]
public class Reward
{
    [SerializeField]
    private int gold;

    [SerializeField]
    private int vip;

    [SerializeField]
    private int exp;

    public Reward()
    {
        gold = 0;
        vip = 0;
        exp = 0;
    }

    public Reward(int gold, int vip, int exp)
    {
        this.gold = gold;
        this.vip = vip;
        this.exp = exp;
    }

    public int Gold
    {
        get
        {
            return gold;
        }
    }

    public int Vip
    {
        get
        {
            return vip;
        }
    }

    public int Exp
    {
        get
        {
            return exp;
        }
    }

    public bool IsEmpty()
    {
        return Gold == 0 && Vip == 0 && Exp == 0;
    }

    public static Reward empty
    {
        get
        {
            // A new instance on every access.
            return new Reward(0, 0, 0);
        }
    }

    public Reward Copy()
    {
        return new Reward(Gold, Vip, Exp);
    }

    public static Reward operator +(Reward reward1, Reward reward2)
    {
        // Returns a new Reward, so += rebinds the variable and leaves both operands unchanged. A
        // null operand throws.
        return new Reward(reward1.Gold + reward2.Gold, reward1.Vip + reward2.Vip, reward1.Exp + reward2.Exp);
    }
}
