/*
 * Serializable bundle of typed damage amounts that can be summed or scaled as a whole.
 */
using UnityEngine;

[System.Serializable]
public struct Damage
{
    [System.Serializable]
    public struct Data
    {
        public float dmg;
        public DamageType type;

        public Data(float dmg, DamageType type)
        {
            this.dmg = dmg;
            this.type = type;
        }

        public Data Scale(float s)
        {
            return new Data(dmg * s, type);
        }
    }

    [SerializeField]
    private Data[] _damage;

    public Damage(Data[] data)
    {
        _damage = data;
    }

    public float TotalDamage()
    {
        float ret = 0;
        // An empty array sums to 0.
        for (int i = _damage.Length - 1; i >= 0; --i) {
            ret += _damage[i].dmg;
        }
        return ret;
    }

    public Damage Scale(float s)
    {
        // A factor of 1 returns this struct with the same array. Any other factor builds a new
        // array: scaling {10, 4} by 0.5 gives {5, 2}, with the same types.
        if (s == 1)
            return this;

        Data[] scaled = new Data[_damage.Length];
        for(int i = _damage.Length - 1; i >= 0; --i) {
            scaled[i] = _damage[i].Scale (s);
        }

        return new Damage (scaled);
    }
}
