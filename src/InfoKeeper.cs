/*
 * Holds a single shared table of six ChessInfo stat records, filled in Start and looked up by
 * index or by name. Awake makes the first instance the global one. The index order matches
 * ChessList and the spawn and direction numbers 1 to 4 used elsewhere. Both lookups log an error
 * and return null for unknown keys.
 */
using System;
using UnityEngine;

public class InfoKeeper : MonoBehaviour
{
    public static InfoKeeper instance = null;

    /// <summary>
    /// Six empty slots until Start fills them, so lookups made before then return null.
    /// </summary>
    private ChessInfo[] infos = new ChessInfo[6];   //containing six chesses
    /// <summary>
    /// A class, so GetInfo hands out the stored object itself, and changes made through it alter
    /// the table for every caller.
    /// </summary>
    [Serializable]
    public class ChessInfo
    {
        public int maxHP;                       //Initial hp of the chess
        public int damage;                      //Damage of the chess' attack
        public int searchRange;                 //Its distance to reach for an enemy to attack
        public int attackRange;                 //Its distance to attack the enemy at hand
        public int attackInterval = 1;          //The the total time(sec) between two attacks
        public bool blinkOnBirth;               //Whether it blinks to the enemy attacked last time when it is born
        public bool AOE;                        //Area of effect or target(single)
        public bool isTower;                    //Whether the chess is a tower
        public int cost;                        //The cost of resource
    }

    /// <summary>
    /// Values line up with the infos indices, from Base at 0 to ArcherTower at 5.
    /// </summary>
    private enum ChessList
    {
        Base = 0,
        Saber,
        Archer,
        Assasin,
        Mage,
        ArcherTower
    }

    /// <summary>
    /// The first instance becomes the global one; any later copy destroys its whole GameObject, not
    /// just this component.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        //Base
        infos[0] = new ChessInfo();
        // Base: a free tower with 50 HP and no damage or range. HeroController uses its
        // attackRange of 0 when nothing is selected.
        infos[0].maxHP = 50;
        infos[0].damage = 0;
        infos[0].searchRange = 0;
        infos[0].attackRange = 0;
        infos[0].attackInterval = 1;
        infos[0].blinkOnBirth = false;
        infos[0].AOE = false;
        infos[0].isTower = true;
        infos[0].cost = 0;

        //Saber
        infos[1] = new ChessInfo();
        infos[1].maxHP = 15;
        infos[1].damage = 1;
        infos[1].searchRange = 3;
        infos[1].attackRange = 1;
        infos[1].attackInterval = 1;
        infos[1].blinkOnBirth = false;
        infos[1].AOE = false;
        infos[1].isTower = false;
        infos[1].cost = 5;

        //Archer
        infos[2] = new ChessInfo();
        infos[2].maxHP = 6;
        infos[2].damage = 3;
        infos[2].searchRange = 3;
        infos[2].attackRange = 2;
        infos[2].attackInterval = 1;
        infos[2].blinkOnBirth = false;
        infos[2].AOE = false;
        infos[2].isTower = false;
        infos[2].cost = 8;

        //Assasin
        infos[3] = new ChessInfo();
        infos[3].maxHP = 8;
        infos[3].damage = 3;
        infos[3].searchRange = 3;
        infos[3].attackRange = 1;
        infos[3].attackInterval = 1;
        infos[3].blinkOnBirth = true;
        infos[3].AOE = false;
        infos[3].isTower = false;
        infos[3].cost = 12;

        //Mage
        infos[4] = new ChessInfo();
        infos[4].maxHP = 6;
        infos[4].damage = 5;
        infos[4].searchRange = 2;
        infos[4].attackRange = 3;
        // The Mage has the slowest attack, at 2 seconds, but it is the only type with area damage.
        infos[4].attackInterval = 2;
        infos[4].blinkOnBirth = false;
        infos[4].AOE = true;
        infos[4].isTower = false;
        infos[4].cost = 20;

        //Tower for stress test
        infos[5] = new ChessInfo();
        // Index 5 is reachable only by index or by name "ArcherTower", not through the four hero
        // spawn directions.
        infos[5].maxHP = 25;
        infos[5].damage = 2;
        infos[5].searchRange = 3;
        infos[5].attackRange = 3;
        infos[5].attackInterval = 1;
        infos[5].blinkOnBirth = false;
        infos[5].AOE = false;
        infos[5].isTower = true;
        infos[5].cost = 25;
    }

    /// <summary>
    /// Names are compared exactly and are case-sensitive; they must match HeroController.chessNames
    /// for the stat labels to fill.
    /// </summary>
    public ChessInfo GetInfo(string chessName)
    {
        if (chessName == "Base")
        {
            return infos[0];
        }
        else if(chessName == "Saber")
        {
            return infos[1];
        }
        else if (chessName == "Archer")
        {
            return infos[2];
        }
        else if (chessName == "Assasin")
        {
            return infos[3];
        }
        else if (chessName == "Mage")
        {
            return infos[4];
        }
        else if (chessName == "ArcherTower")
        {
            return infos[5];
        }
        else
        {
            Debug.LogError("Trying to get the info of an non-existing chess " + chessName + "!");
            return null;
        }
    }

    public ChessInfo GetInfo(int order)
    {
        // Valid indices are 0 to 5.
        if (order >= 0 && order < infos.Length)
        {
            return infos[order];
        }
        else
        {
            Debug.LogError("Trying to get the info of an non-existing chess No." + order + "!");
            return null;
        }
    }
}
