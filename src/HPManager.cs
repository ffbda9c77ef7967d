/*
 * Keeps hit points between 0 and maxHP. Heal caps at maxHP, Hurt plays the particle effect and
 * floors at 0, and SetMaxHP also refills the current value.
 */
using UnityEngine;

public class HPManager : MonoBehaviour
{
    public int maxHP = 10;
    public int currentHP;

    public ParticleSystem ps;
    // Start is called before the first frame update
    void Start()
    {
        currentHP = maxHP;
    }

    public void Heal(int num)
    {
        currentHP += num;
        if (currentHP > maxHP) currentHP = maxHP;
    }

    public void Hurt(int num)
    {
        ps.Play();
        currentHP -= num;
        if (currentHP <= 0)
        {
            currentHP = 0;
        }
    }

    public int CurrentHP()
    {
        return currentHP;
    }

    public int MaxHP()
    {
        return maxHP;
    }

    public void SetMaxHP(int value)
    {
        maxHP = value;
        currentHP = value;
    }
}
