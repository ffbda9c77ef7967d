/*
 * Drives one chess piece in a tick-based grid battle. GameController calls TikTok on every piece
 * with order 0 (attack) and then again with order 1 (move); these route through target search, an
 * attack cooldown, a one-off blink and single-cell steps. The piece's cell is kept in posX/posY
 * and recorded in the grid arrays obtained from MapController, which every step, blink and death
 * rewrites so other pieces see it. Physical motion runs as coroutines that slide the Rigidbody2D
 * and snap it onto the cell. Update rescales speed to the clock and triggers Death at zero HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChessController : MonoBehaviour
{
    // members dealing with movementSpeed
    readonly float        standardMovementSpeed   =   3.5f;
    /// <summary>
    /// Current speed in units per second, used by MoveToward; Update recomputes it every frame
    /// except during a blink, when BlinkCounter has raised it tenfold.
    /// </summary>
    float                 movementSpeed           =   3.5f;
    float                 angularSpeed            =   240f;

    // information of this Chess
    int             damage          =   1;
    int             searchRange     =   3;
    int             attackRange     =   1;
    int             attackInterval  =   1;
    /// <summary>
    /// Clock interval at which standardMovementSpeed applies; Update scales speed by its ratio to
    /// the live GameController interval.
    /// </summary>
    readonly float  standardClockInterval   =   1.4f;

    // sound effects of this Chess
    public AudioClip attackSound;

    public bool     isTower;
    public GameObject deathBlastPrefab;
    public GameObject bountyPrefab;
    public GameObject bountyBallPrefab;

    // flags for TikTok (just as the name tells)
    public static bool     tikToking;
    /// <summary>
    /// Loaded from blinkOnBirth; while true, each move tick tries a blink, and it is cleared only
    /// after a blink succeeds.
    /// </summary>
    private bool           holdBlink           =   false;
    /// <summary>
    /// Loaded in MountInfo; when true, Attack damages every enemy in range through AOEAttack
    /// instead of only the target.
    /// </summary>
    private bool           AOE                 =   false;

    // access to hook
    private HPManager   hPManager;

    // access to Component
    private Rigidbody2D rb;

    // state of this Chess
    bool            ready                   =   false;
    /// <summary>
    /// Side of this piece: it sets facing, the forward direction (+x for cold, -x for warm) and
    /// which codes count as enemies (cold hunts codes of 200 and up, warm codes 100 to 199).
    /// </summary>
    bool            isCold                  =   false;
    GameObject      target; //                  is null if have not found any
    /// <summary>
    /// Cooldown flag: set in Attack and cleared by TikTokAttack after attackInterval ticks; while
    /// set, the piece neither attacks nor moves.
    /// </summary>
    bool            attacking               =   false;
    int             attackCounter           =   0;
    bool            blinking                =   false;
    /// <summary>
    /// MoveToward and Attack wait for this to be false before going on.
    /// </summary>
    bool            rotating                =   false;

    // where this Chess is
    int             posX;
    int             posY;
    /// <summary>
    /// Written into VerboseMap at each step; Death passes chessCode % 100 to ResourceController, so
    /// 226 gives 26.
    /// </summary>
    int             chessCode               =   0;

    // more access
    SaberController     saberController;
    ArcherController    archerController;
    MageAttack mageAttack;
    AssasinAttack assasinAttack;

    /// <summary>
    /// Caches components, loads stats and only then sets ready; both TikTok phases test ready, so
    /// the piece does nothing on a tick that arrives before its stats are mounted.
    /// </summary>
    void Start()
    {
        rb  =   GetComponent<Rigidbody2D>();
        hPManager   =   GetComponent<HPManager>();
        saberController     =   GetComponent<SaberController>();
        archerController    =   GetComponent<ArcherController>();
        mageAttack          =   GetComponent<MageAttack>();
        assasinAttack       =   GetComponent<AssasinAttack>();

        // Loaded from Resources, which replaces any prefab assigned in the inspector.
        bountyBallPrefab    =   Resources.Load<GameObject>("Prefabs/Bounty Ball");
        
        MountInfo();

        ready   =   true;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed scales inversely with the clock interval so one step still fits inside one tick;
        // at interval 0.7 the speed is 3.5 * 1.4 / 0.7 = 7 units per second. A blink keeps its own
        // speed until it ends.
        if (!blinking)
        {
            movementSpeed   =   standardMovementSpeed * standardClockInterval / GameController.instance.clockInterval;
        }
        // Death destroys the GameObject, so this cleanup runs as soon as the HP manager reports
        // zero or less; passing true also spawns the bounty text and ball.
        if (hPManager.CurrentHP() <= 0)
        {
            Death(true);
        }
    }

    public int ChessCode()
    {
        return chessCode;
    }

    //  BEGIN TikToking!
    /*
        here's the method for this instance to do so
        code for Chess:
            100                 : base of Cold Hero
            [101 - 124]         : Cloak
            [125 - 148]         : Hammer
            [149 - 172]         : Sound
            [173 - 196]         : Shield
            200                 : base of Warm Hero
            [201 - 224]         : Fire
            [225 - 248]         : Bow
            [249 - 272]         : Bamboo
            [273 - 296]         : Mage
    */
    public void TikTok(int order)
    {
        // Order 0 is the attack phase and order 1 the move phase; GameController calls every piece
        // with 0 before calling any with 1.
        switch(order)
        {
            case 0:
                TikTokAttack();
                break;
            case 1:
                TikTokMove();
                break;
            default:
                Debug.LogError("TikTok with order " + order + "!");
                break;
        }

        // Reached on every path, including the error log, so GameController's loop can go on to
        // the next piece.
        tikToking   =   false;
    }

    // helper method of TikTok, deal with attacking thing
    void TikTokAttack()
    {
        // Cooldown count: with attackInterval 2, an attack on tick T leaves the piece busy on T+1
        // (counter 1), and on T+2 (counter 2) the flag clears and the piece may attack again in
        // that same call.
        if (attacking)
        {
            attackCounter++;
            if (attackCounter >= attackInterval)
            {
                attacking   =   false;
                attackCounter   =   0;

                if (this.CompareTag("Assasin"))
                {
                    // Hides the trail that Attack turned on for the assassin's strike.
                    this.GetComponent<TrailRenderer>().enabled=false;
                }
            }
        }

        // Only an idle piece acts: one still cooling down or mid-blink skips this tick.
        if (ready && !attacking && !blinking)
        {
            if (target != null)
            {
                // Keeps the current target while it is within attackRange; otherwise it switches
                // to any enemy already inside attackRange. If there is none, target stays set so
                // Move keeps chasing it.
                if (ChessDistance(target) <= attackRange)
                {
                    StartCoroutine(Attack());
                }
                else
                {
                    GameObject tmp  =   SearchForTarget(attackRange);
                    if (tmp != null)
                    {
                        target  =   tmp;
                        StartCoroutine(Attack());
                    }
                }
            }
            else
            {
                // With no target, it searches the wider searchRange; on a hit the recursive call
                // runs again with the new target, attacking this tick if that target is within
                // attackRange and otherwise only keeping it for Move.
                GameObject tmp  =   SearchForTarget(searchRange);
                if (tmp != null)
                {
                    target  =   tmp;
                    TikTokAttack();
                }
            }
        }
    }

    // helper method of TikTok, deal with moving thing
    void TikTokMove()
    {
        // A one-off blink toward the farthest enemy ahead in the same row; holdBlink stays set and
        // is retried each tick until BlinkToward succeeds.
        if (ready && !attacking && !blinking && holdBlink)
        {
            GameObject tmp  =   SearchForFarthestTarget();
            if (tmp  != null)
            {
                // BlinkToward has already updated the maps and started the slide; BlinkCounter
                // sets blinking at once, so the regular step below is skipped this tick.
                if(BlinkToward(tmp))
                {
                    target      =   tmp;
                    StartCoroutine(BlinkCounter());
                    holdBlink   =   false;
                }
            }
        }

        if (ready && !attacking && !blinking)
        {    
            if (target != null)
            {
                Move();
            }
            else
            {
                // If this search also fails, target stays null and Move falls back to stepping
                // forward.
                target  =   SearchForTarget(searchRange);
                Move();
            }
        }
    }

    // seems to be blinking, but blinking is a IEnumerator
    IEnumerator BlinkCounter()
    {
        // Trail shows only for the half second of fast movement.
        GetComponent<TrailRenderer>().enabled=true;

        blinking    =   true;
        // A tenfold speed for half a second lets the blink cover several squares during one
        // MoveToward, which has already set its velocity, so that is raised too; Update leaves the
        // speed alone while blinking, so the divide afterwards restores the base speed.
        movementSpeed   *=  10;
        rb.velocity     *=  10;
        yield return new WaitForSeconds(0.5f);
        movementSpeed   /=  10;
        blinking    =   false;
        GetComponent<TrailRenderer>().enabled=false;
    }

    // use to attack target, including Hurt() method
    IEnumerator Attack()
    {
        // rotate toward target
        if (!isTower)
        {
            // Cold sprites face +x and warm sprites face -x, so cold turns from Vector3.right and
            // warm from Vector3.left, and both end up pointing at the target. Towers never turn.
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.FromToRotation(Vector3.right, (target.transform.position - rb.transform.position))));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.FromToRotation(Vector3.left, (target.transform.position - rb.transform.position))));
            }

            while(rotating)
            {
                yield return 0;
            }
        }


        // The target may be gone after the rotation wait; then nothing is played or dealt and
        // attacking stays false, so the next tick can pick a new target.
        if (target != null)
        {
            // sound effect of attacking
            if (attackSound != null && attackSound.name == "archer_attack")
            {
                // The clip name picks the volume and position: saber plays at 2 and the others at
                // 0.3, and saber and mage are placed 10 units lower on z.
                AudioSource.PlayClipAtPoint(attackSound, this.transform.position, 0.3f);
            }
            else if (attackSound != null && attackSound.name == "saber_attack")
            {
                AudioSource.PlayClipAtPoint(attackSound, this.transform.position - new Vector3(0,0,10), 2f);
            }
            else if (attackSound !=null && attackSound.name == "assasin_attack")
            {
                AudioSource.PlayClipAtPoint(attackSound,this.transform.position,0.3f);
            }
            else if (attackSound !=null && attackSound.name == "mage_attack"){
                AudioSource.PlayClipAtPoint(attackSound,this.transform.position - new Vector3(0,0,10),0.3f);
            }


            // Starts the cooldown before damage is dealt, so the piece stays busy even if this hit
            // kills the target.
            attacking   =   true;

            // some particle which has neither significance nor function
            if (saberController)
            {
                // The saber and archer effects receive the world-space vector from this piece to
                // the target.
                saberController.SaberAttack(target.transform.position - this.transform.position);
            }

            // another one
            if (archerController)
            {
                archerController.ArcherAttack(target.transform.position - this.transform.position);
            }
            
            // magical sound and color effect
            if (mageAttack)
            {
                mageAttack.Attack();
            }

            if (assasinAttack)
            {
                // The trail stays on until TikTokAttack ends the cooldown; the assassin effect
                // gets the target's 2D position.
                GetComponent<TrailRenderer>().enabled = true;
                assasinAttack.target = new Vector2(target.transform.position.x,target.transform.position.y);
                assasinAttack.Attack();
            }


            // REAL Hurt, here we go!
            if (!AOE)
            {
                target.GetComponent<HPManager>().Hurt(damage);
            }
            else
            {
                AOEAttack();
            }
        }
    }

    // the most complex part of code for one day indeed
    void Move()
    {
        // Towers never leave their cell.
        if (isTower)
        {
            return;
        }

        // Each step below writes the destination cell into these arrays at once, before the slide
        // finishes, so pieces handled later in the same tick see that cell as taken; a cell counts
        // as free only when it holds 0.
        int[,]       verboseMap     =   MapController.instance.VerboseMap();
        GameObject[,]   objectMap   =   MapController.instance.ObjectMap();
        int[,]          map         =   MapController.instance.TerrianMap();

        // With no target, cold steps +x and warm steps -x, within the board edges.
        if (target == null)
        {
            bool selected   =   false;
            if (isCold)
            {
                if (posX + 1 <MapController.instance.col && verboseMap[posX + 1, posY] == 0)
                {
                    selected = true;

                    StartCoroutine(MoveToward(new Vector2(1, 0)));

                    // The vacated cell gets its value back from TerrianMap instead of 0; posX
                    // changes last because the writes above use the old position.
                    verboseMap[posX, posY]      =   map[posX, posY];
                    verboseMap[posX + 1, posY]  =   chessCode;
                    objectMap[posX, posY]       =   null;
                    objectMap[posX + 1, posY]   =   this.gameObject;
                    posX++;
                }
            }
            else
            {
                if (posX - 1 >= 0 && verboseMap[posX - 1, posY] == 0)
                {
                    selected = true;

                    StartCoroutine(MoveToward(new Vector2(-1, 0)));

                    verboseMap[posX, posY]      =   map[posX, posY];
                    verboseMap[posX - 1, posY]  =   chessCode;
                    objectMap[posX, posY]       =   null;
                    objectMap[posX - 1, posY]   =   this.gameObject;
                    posX--;
                }
            }

            // If forward is blocked or at the edge, it steps up or down in y, choosing at random
            // when both are free; with neither free the piece stays put this tick.
            if (!selected)
            {
                int choice  =   -1;

                bool low    =   (posY - 1 >= 0) && (verboseMap[posX, posY - 1] == 0);
                bool high   =   (posY + 1 < MapController.instance.row) && (verboseMap[posX, posY + 1] == 0);

                if (low && high)
                {
                    // Integer Random.Range excludes the upper bound, so this is 0 or 1.
                    choice  =   Mathf.FloorToInt(Random.Range(0, 2));
                }
                else if (low)
                {
                    choice  =   0;
                }
                else if (high)
                {
                    choice  =   1;
                }

                if (choice == 0)
                {
                    StartCoroutine(MoveToward(new Vector2(0, -1)));

                    verboseMap[posX, posY]      =   map[posX, posY];
                    verboseMap[posX, posY - 1]  =   chessCode;
                    objectMap[posX, posY]       =   null;
                    objectMap[posX, posY - 1]   =   this.gameObject;
                    posY--;
                }
                else if (choice == 1)
                {
                    StartCoroutine(MoveToward(new Vector2(0, 1)));

                    verboseMap[posX, posY]      =   map[posX, posY];
                    verboseMap[posX, posY + 1]  =   chessCode;
                    objectMap[posX, posY]       =   null;
                    objectMap[posX, posY + 1]   =   this.gameObject;
                    posY++;
                }
            }

            return;
        }
        
        /*
             verbose        ROWS 0 1 2 3 ..
        COLS    +---+---+---+---+---+---+---+
          0     |   |   |   |   |   |   |   |
                +---+---+---+---+---+---+---+
          1     |   |   |   |   |   |   |   |
                +---+---+---+---+---+---+---+
          2     |   |   |   |   |   |   |   |
                +---+---+---+---+---+---+---+
          ..    |   |   |   |   |   |   |   |
                +---+---+---+---+---+---+---+
        */
        int xGap;
        int yGap;

        // Bases have no ChessController, so fixed cells are used: a piece with code below 200
        // heads for (14,4) and one with code 200 and up for (1,4).
        if (target.CompareTag("Base"))
        {
            if ((chessCode) < 200)
            {
                // there are cold squares on the right half
                xGap    =   14 - posX;
                yGap    =   4 - posY;
            }
            else
            {
                // there areCold squares on the left half
                xGap    =   1 - posX;
                yGap    =   4 - posY;
            }
        }
        else
        {
            xGap    =   target.GetComponent<ChessController>().posX - posX;
            yGap    =   target.GetComponent<ChessController>().posY - posY;
        }

        // At Manhattan distance 1 or less it stops and leaves the rest to Attack; a gap of (1,0)
        // sums to 1, so there is no step.
        if (Mathf.Abs(xGap) + Mathf.Abs(yGap) <= 1)
        {
            return;
        }

        int scheme      =   -1; // -1 for nothing, 0 for X-direction, 1 for Y-direction
        // An axis is a candidate only if it closes the gap and its next cell is empty; for xGap -3
        // and yGap 2 it checks (posX-1,posY) and (posX,posY+1), and the random pick above chooses
        // when both are free.
        bool xPossible  =   xGap != 0 && verboseMap[posX + (int)Mathf.Sign(xGap), posY] == 0;
        bool yPossible  =   yGap != 0 && verboseMap[posX, posY + (int)Mathf.Sign(yGap)] == 0;

        if (xPossible && yPossible)
        {
            scheme  =   Mathf.FloorToInt(Random.Range(0, 2));
        }
        else if (xPossible)
        {
            scheme  =   0;
        }
        else if (yPossible)
        {
            scheme  =   1;
        }

        // If it is blocked while aligned on one axis, it sidesteps on the other by setting that
        // gap to ±1. For a target in the same column with the y cell blocked, xGap becomes -1 or
        // 1. If both gaps are nonzero and both cells are blocked, it does not move.
        if (scheme == -1 && xGap == 0)
        {
            bool minus  =   posX - 1 >= 0 && verboseMap[posX - 1, posY] == 0;
            bool plus   =   posX + 1 < MapController.instance.col && verboseMap[posX + 1, posY] == 0;

            if (minus && plus)
            {
                scheme          =   0;
                // Maps the random 0 or 1 to -1 or +1.
                xGap            =   Mathf.FloorToInt(Random.Range(0, 2)) * 2 - 1;
            }
            else if (minus)
            {
                scheme          =   0;
                xGap            =   -1;
            }
            else if (plus)
            {
                scheme          =   0;
                xGap            =   1;
            }
        }
        else if (scheme == -1 && yGap == 0)
        {
            bool minus  =   posY - 1 >= 0 && verboseMap[posX, posY - 1] == 0;
            bool plus   =   posY + 1 < MapController.instance.row && verboseMap[posX, posY + 1] == 0;

            if (minus && plus)
            {
                scheme          =   1;
                yGap            =   Mathf.FloorToInt(Random.Range(0, 2)) * 2 - 1;
            }
            else if (minus)
            {
                scheme          =   1;
                yGap            =   -1;
            }
            else if (plus)
            {
                scheme          =   1;
                yGap            =   +1;
            }
        }

        if (scheme == 0)
        {
            // The chosen gap is nonzero here, so Mathf.Sign gives exactly -1 or +1 and the piece
            // moves one cell.
            StartCoroutine(MoveToward(new Vector2(Mathf.Sign(xGap), 0)));

            verboseMap[posX, posY]                          =   map[posX, posY];
            verboseMap[posX + (int)Mathf.Sign(xGap), posY]  =   chessCode;
            objectMap[posX, posY]                           =   null;
            objectMap[posX + (int)Mathf.Sign(xGap), posY]   =   this.gameObject;
            posX    +=  (int)Mathf.Sign(xGap);

            return;
        }
        else if (scheme == 1)
        {
            StartCoroutine(MoveToward(new Vector2(0, Mathf.Sign(yGap))));

            verboseMap[posX, posY]                          =   map[posX, posY];
            verboseMap[posX, posY + (int)Mathf.Sign(yGap)]  =   chessCode;
            objectMap[posX, posY]                           =   null;
            objectMap[posX, posY + (int)Mathf.Sign(yGap)]   =   this.gameObject;
            posY    +=  (int)Mathf.Sign(yGap);

            return;
        }
    }

    // search for an enemy in certain range
    GameObject SearchForTarget(int range)
    {
        // Scans every cell within Manhattan distance range: i and j are the absolute x and y
        // offsets, and k and l their signs. Cells with a zero offset are visited more than once,
        // which is harmless. For range 1 the offsets are (0,0), (0,±1) and (±1,0).
        int[,]          verboseMap  =   MapController.instance.VerboseMap();
        GameObject[,]   objectMap   =   MapController.instance.ObjectMap();

        // Start value above any i+j this scan can reach while range is below 50.
        int     minDistance         =   100;
        GameObject target           =   null;

        for (int i = 0; i <= range; i++)
        {
            for (int j = 0; j <= range - i; j++)
            {
                for (int k = -1; k <= 1; k += 2)
                {
                    for (int l = -1; l <= 1; l += 2)
                    {
                        if (posX + i * k >= 0 && posX + i * k < MapController.instance.col)
                        {
                            if (posY + j * l >= 0 && posY + j * l < MapController.instance.row)
                            {
                                // Enemy test by code: cold accepts 200 and up, warm accepts 100 to
                                // 199.
                                if((isCold && verboseMap[posX + i * k, posY + j * l] >= 200)
                                    || (!isCold && verboseMap[posX + i * k, posY + j * l] >= 100
                                    && verboseMap[posX + i * k, posY + j * l] < 200))
                                {
                                    // Strict < keeps the first hit at the lowest distance, so
                                    // among equally near enemies the one with the smaller x offset
                                    // wins, and negative directions come before positive ones.
                                    if ((i + j) < minDistance)
                                    {
                                        minDistance =   i + j;
                                        target      =   objectMap[posX + i * k, posY + j * l];
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        return target;
    }

    // search for a farthest enemy behind
    GameObject SearchForFarthestTarget()
    {
        int[,]          verboseMap  =   MapController.instance.VerboseMap();
        GameObject[,]   objectMap   =   MapController.instance.ObjectMap();
        
        GameObject      target      =   null;
        // The walk goes forward along the piece's own row: +1 for cold, -1 for warm.
        int             direction   =   0;

        if (isCold)
        {
            direction   =   1;
        }
        else
        {
            direction   =   -1;
        }

        // Stops at the board edge or at a cell holding exactly 100 or 200, and overwrites target
        // at each enemy on the way, so the farthest one before the stop is returned. A cold piece
        // at x 3 with enemies at x 5 and 8 and 200 at x 13 gets the one at x 8.
        for (int i = posX + direction; ; i += direction)
        {
            if (i < 0 || i >= MapController.instance.col)
            {
                break;
            }

            if (verboseMap[i, posY] == (100) || verboseMap[i, posY] == (200))
            {
                break;
            }
            else
            {
                // Here cold needs a code above 200 and warm one from 101 to 199, since 100 and 200
                // have already ended the walk.
                if (isCold && verboseMap[i, posY] > 200)
                {
                    target  =   objectMap[i, posY];
                }
                else if (!isCold && verboseMap[i, posY] > 100 && verboseMap[i, posY] < 200)
                {
                    target  =   objectMap[i, posY];
                }
            }
        }

        return target;
    }
        
    /// <summary>
    /// Only sets the fields; it writes nothing into VerboseMap or ObjectMap.
    /// </summary>
    public void Initialize(bool cold, int positionX, int positionY, int codeForChess)
    {
        isCold      =   cold;
        posX        =   positionX;
        posY        =   positionY;
        chessCode   =   codeForChess;
    }

    /// <summary>
    /// Unregisters the piece, restores its cell to the terrain value, credits the opposite side
    /// (!isCold) with chessCode % 100, spawns effects and destroys the object. With isNormal false
    /// the resource is still credited, but no bounty text or ball is spawned.
    /// </summary>
    public void Death(bool isNormal)
    {
        // remove from SpawnController
        SpawnController.instance.RemoveChess(isCold, this.gameObject);

        // remove from maps which controler holds
        MapController.instance.ObjectMap() [posX, posY]     =   null;
        MapController.instance.VerboseMap()[posX, posY]    =    MapController.instance.TerrianMap()[posX, posY];

        // add to both resource managers
        int resource    =   ResourceController.instance.KillForResource(!isCold, chessCode % 100);

        // Death Blast
        if (deathBlastPrefab != null)
        {
            GameObject temp             =   Instantiate(deathBlastPrefab, rb.transform.position, Quaternion.identity);
            DeathBlastController deathBlast =   temp.GetComponent<DeathBlastController>();

            if(isCold)
            {
                // The blast takes the dying piece's colour: blue for cold, red for warm.
                deathBlast.SetColor(Color.blue);
            }
            else
            {
                deathBlast.SetColor(Color.red);
            }
        }

        // bounty sprite
        if (bountyPrefab != null & isNormal)
        {
            GameObject temp             =   Instantiate(bountyPrefab, rb.transform.position, Quaternion.identity);
            BountyController bounty     =   temp.GetComponent<BountyController>();

            bounty.SetText("+" + resource);
            // The bounty text takes the killer's colour, the reverse of the blast: red when a cold
            // piece dies.
            if (isCold )
            {
                bounty.SetColor(Color.red);
            }
            else
            {
                bounty.SetColor(Color.blue);
            }
        }

        // bounty maker
        if (bountyBallPrefab != null & isNormal)
        {
            GameObject temp             =   Instantiate(bountyBallPrefab, rb.transform.position, Quaternion.identity);
            BountyBallController bountyBall =   temp.GetComponent<BountyBallController>();

            // The ball goes to the killing side.
            bountyBall.Initialize(!isCold);
        }

        Destroy(this.gameObject);
    }

    /*
        there are convention about chessboard:

        +--+           +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
        |00| ChessMap: |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
        +--+           +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            VerboseMap:  row                                            posY
                0  1  2  3  4  5  6  7  8  9  10 11 12 13 14
            col  +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            0    |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
                 +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            1    |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
                 +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            2    |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
                 +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            3    |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
                 +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
            4    |  |  |  |  |  |  |  |  |  |  |  |  |  |  |  |
                 +--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
           posX
    */
    int ChessDistance(GameObject chess)
    {
        // Manhattan distance to another piece, or to the enemy base cell: (14,4) for a code below
        // 200, (1,4) otherwise.
        if (chess.CompareTag("Base"))
        {
            if (chessCode < 200)
            {
                int xDistance   =   Mathf.Abs(posX - 14);
                int yDistance   =   Mathf.Abs(posY - 4);
                
                // Base distance in y is reduced by one once it exceeds 1: cold at (10,7) gives x 4
                // and y 3→2, for a total of 6, while at (10,5) y stays 1.
                if (yDistance > 1)
                {
                    yDistance--;
                }

                return xDistance + yDistance;
            }
            else
            {
                int xDistance   =   Mathf.Abs(posX - 1);
                int yDistance   =   Mathf.Abs(posY - 4);

                if (yDistance > 1)
                {
                    yDistance--;
                }

                return xDistance + yDistance;
            }
        }
        else
        {
            // A non-base argument must carry a ChessController, since its grid position is read.
            ChessController otherChess  =   chess.GetComponent<ChessController>();
            int xDistance   =   Mathf.Abs(posX - otherChess.posX);
            int yDistance   =   Mathf.Abs(posY - otherChess.posY);
            
            return xDistance + yDistance;
        }
    }

    /*
        there are some convention about velocity:
    +-------------------+
    | ^   y^            |   Hero is cold
    | 1   |             |   Heading left when xLocalScale is -1
    | |   | down        |   Convention in GameController:
    | v   |             |   +-----------------+  +-----------------+
    | -1  |             |   |       Cold      |  |        Warm     |
    |     |             |   +-----------------+  +-----------------+
    |     +---->y<----> |   |<----B3 to Animate|  |<----B2 to Animate
    |      1 |    | -1  |   |(1, 0) => 45 B2   |  |(1, 0) => 45 B3
    |        |    |     |   |(0,-1) => 315B2   |  |(0,-1) => 135B3
    |     up |    |down |   |(-1,0) => 315B2   |  |(-1,0) => 135B3
    |        |    |     |   |(0, 1) => 45 B3   |  |(0, 1) => 225B2
    |        v    v     |   +-----------------+  +-----------------+
    |        -1   1     |
    |                   |
    +-------------------+

    */
    // move toward next target
    IEnumerator MoveToward(Vector2 direction)
    {
        // Aim is the current world position plus the direction, so a one-cell step of (±1,0) or
        // (0,±1) moves one world unit; longer vectors from BlinkToward slide several units.
        Vector3 aim =   rb.transform.position + new Vector3(direction.x, direction.y, 0);

        // move left
        if (direction.x < -0.1f)
        {
            // Angles are swapped by side because cold sprites face +x at rotation 0 and warm
            // sprites face -x.
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 180)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 0)));
            }
            while (rotating)
            {
                yield return null;
            }
            // Velocity is set only after the rotation wait; the x branches are tested first, so x
            // decides which axis is polled.
            rb.velocity =   direction * movementSpeed;

            // Polls once per frame until the position passes aim on this axis; the overshoot from
            // the last frame is removed by the snap below.
            while (rb.transform.position.x > aim.x)
            {
                yield return null;
            }
        }

        // move right
        else if (direction.x > 0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 0)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 180)));
            }

            while (rotating)
            {
                yield return null;
            }
            rb.velocity =   direction * movementSpeed;

            while (rb.transform.position.x < aim.x)
            {
                yield return null;
            }
        }

        // move down
        else if (direction.y < -0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, -90)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 90)));
            }

            while (rotating)
            {
                yield return null;
            }
            rb.velocity =   direction * movementSpeed;

            while (rb.transform.position.y > aim.y)
            {
                yield return null;
            }
        }

        // move up
        else if (direction.y > 0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, 90)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0, 0, -90)));
            }         

            while (rotating)
            {
                yield return null;
            }
            rb.velocity =   direction * movementSpeed;

            while (rb.transform.position.y < aim.y)
            {
                yield return null;
            }
        }

        // Stops and snaps exactly onto aim, so frame overshoot never builds up from step to step.
        rb.velocity     =   Vector2.zero;
        rb.transform.position   =   aim;

        yield return null;
    }

    /// <summary>
    /// Sets the rotation at once, then yields a single frame.
    /// </summary>
    IEnumerator RotateToward(Quaternion aim)
    {
        rb.transform.rotation   =   aim;
        yield return 0;
    }

    // Blink is the effect of move twice when the chess is just born
    // and there are some specific chess can blink in battle
    bool BlinkToward(GameObject obj)
    {
        // Looks for an empty cell beside obj, which must carry a ChessController. Cold prefers the
        // cell at +x and warm the cell at -x; otherwise it makes up to 20 random picks among the
        // four sides. It returns false without touching the maps if no cell is free or every pick
        // misses.
        int[,]          verboseMap  =   MapController.instance.VerboseMap();
        GameObject[,]   objectMap   =   MapController.instance.ObjectMap();
        int[,]          map         =   MapController.instance.TerrianMap();
        
        // possibility to move toward LEFT, RIGHT, DOWN, UP
        bool[]          eligible    =   new bool[4];
        
        // careless and efficient
        bool            isEligible  =   false; 

        // where is the aim?
        int             posXAim     =   obj.GetComponent<ChessController>().posX;
        int             posYAim     =   obj.GetComponent<ChessController>().posY;
        
        // available for LEFT
        if (posXAim != 0 && verboseMap[posXAim - 1, posYAim] == 0)
        {
            eligible[0] =   true;
            isEligible  =   true;
        }
      
        // available for RIGHT
        if (posXAim + 1 < MapController.instance.col && verboseMap[posXAim + 1, posYAim] == 0)
        {
            eligible[1] =   true;
            isEligible  =   true;
        }

        // available for DOWN
        if (posYAim != 0 && verboseMap[posXAim, posYAim - 1] == 0)
        {
            eligible[2] =   true;
            isEligible  =   true;
        }

        // available for UP
        if (posYAim + 1 < MapController.instance.row && verboseMap[posXAim, posYAim + 1] == 0)
        {
            eligible[3] =   true;
            isEligible  =   true;
        }

        // none of them
        if (!isEligible)
        {
            return false;
        }

        // deciding policy for Cold and Warm
        int choice  =   -1;
        if (isCold && eligible[1])
        {
            choice  =   1;
        }
        else if (!isCold && eligible[0])
        {
            choice  =   0;
        }
        else
        {
            int trial   =   0;

            bool success    =   false;
            while (trial < 20 && !success)
            {
                // Integer Random.Range gives 0 to 3, indexing LEFT, RIGHT, DOWN, UP. With only one
                // free side, all 20 picks miss with probability (3/4)^20, about 0.003.
                choice  =   Random.Range(0, 4);
                success =   eligible[choice];

                trial++;
            }

            if (!success)
            {
                return false;
            }
        }

        // output the aim
        int     posXGoal;
        int     posYGoal;
        
        // left
        if (choice == 0)
        {
            posXGoal    =   posXAim - 1;
            posYGoal    =   posYAim;
        }
        // right
        else if (choice == 1)
        {
            posXGoal    =   posXAim + 1;
            posYGoal    =   posYAim;
        }
        // down
        else if (choice == 2)
        {
            posXGoal    =   posXAim;
            posYGoal    =   posYAim - 1;
        }
        // up
        else if (choice == 3)
        {
            posXGoal    =   posXAim;
            posYGoal    =   posYAim + 1;
        }
        // bad value
        else 
        {
            Debug.LogError("Blink Target Reachable but choice of direction is -1");
            return false;
        }   
        // The vector may span several cells: from (3,2) to a goal of (8,2) it is (5,0), and
        // MoveToward slides the whole way, sped up by BlinkCounter.
        StartCoroutine(MoveToward(new Vector2(posXGoal - posX, posYGoal - posY)));

        // update information in maps
        verboseMap[posX, posY]      =   map[posX, posY];
        verboseMap[posXGoal, posYGoal]  =   chessCode;
        objectMap[posX, posY]       =   null;
        objectMap[posXGoal, posYGoal]   =   this.gameObject;
        posX    =   posXGoal;
        posY    =   posYGoal;

        return true;
    }

    // Attack around to deal damage, used in mage chess
    void AOEAttack()
    {
        int[,]          verboseMap  =   MapController.instance.VerboseMap();
        GameObject[,]   objectMap   =   MapController.instance.ObjectMap();
        // Same diamond scan as SearchForTarget, over attackRange. This list makes sure each enemy
        // is hurt once, even though cells with a zero offset are visited more than once.
        List<GameObject> cannotBeHurtAgain =   new List<GameObject>();

        for (int i = 0; i <= attackRange; i++)
        {
            for (int j = 0; j <= attackRange - i; j++)
            {
                for (int k = -1; k <= 1; k += 2)
                {
                    for (int l = -1; l <= 1; l += 2)
                    {
                        if (posX + i * k >= 0 && posX + i * k < MapController.instance.col)
                        {
                            if (posY + j * l >= 0 && posY + j * l < MapController.instance.row)
                            {
                                if((isCold && verboseMap[posX + i * k, posY + j * l] >= 200)
                                    || (!isCold && verboseMap[posX + i * k, posY + j * l] >= 100
                                    && verboseMap[posX + i * k, posY + j * l] < 200))
                                {
                                    GameObject temp     =   objectMap[posX + i * k, posY + j * l];
                                    if (!cannotBeHurtAgain.Contains(temp))
                                    {
                                        temp.GetComponent<HPManager>().Hurt(damage);
                                        cannotBeHurtAgain.Add(temp);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
    }
    //  TikToking done!
    
    // load informations from InfoKeeper
    bool MountInfo()
    {
        // Stats are found by the GameObject's tag, so the tag must match an InfoKeeper entry; on a
        // miss the error is logged and the field defaults stay.
        InfoKeeper.ChessInfo    tmp =   InfoKeeper.instance.GetInfo(this.gameObject.tag);

        if (tmp == null)
        {
            Debug.LogError(this.gameObject.name + " MountInfo failed!");
            return false;
        }

        // Uses hPManager, which Start caches before calling this method.
        hPManager.SetMaxHP(tmp.maxHP);
        damage          =   tmp.damage;

        attackRange     =   tmp.attackRange;
        searchRange     =   tmp.searchRange;
        attackInterval  =   tmp.attackInterval;

        holdBlink       =   tmp.blinkOnBirth;
        AOE             =   tmp.AOE;
        
        return true;
    }
}
