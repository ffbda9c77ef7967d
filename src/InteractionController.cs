/*
 * Runs a scripted tutorial as one long coroutine, then loads the Main scene. The coroutine
 * alternates typed instruction text with gates that wait for the player. Each step marks a target
 * cell for both heroes with SetDestination, waits in WaitToReachDestination until both heroes are
 * on their cells, then sets a soldier type with SetSpawnType and waits in WaitToSpawn until
 * AddSpawnCount has been called enough times. The shared blink flag starts and stops every
 * PanelBlink highlight together. SpawnController's type and the game clock are switched around
 * each gate, as are hero movement and the spawn wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InteractionController : MonoBehaviour
{
    /// <summary>
    /// Single instance that other scripts reach, for example to call AddSpawnCount; it is set in
    /// Awake.
    /// </summary>
    public static InteractionController instance;

    public Text introText;
    public GameObject blueArrow;
    public GameObject redArrow;
    public GameObject blueSquare;
    public GameObject redSquare;

    public GameObject coldHero;
    public GameObject warmHero;
    public GameObject leftStick;
    public GameObject rightStick;
    public GameObject rightBumper;
    public GameObject buttonPanel;
    public GameObject shortcutPanel;
    public GameObject A;
    public GameObject X;
    public GameObject OR;
    public GameObject Y;

    public GameObject arrows;


    /// <summary>
    /// Counts AddSpawnCount calls since the last SetSpawnType reset; WaitToSpawn polls it against
    /// its target count.
    /// </summary>
    private int spawnCount;
    /// <summary>
    /// Arrows and squares created by SetDestination, kept so FixPosition can destroy them once both
    /// heroes arrive.
    /// </summary>
    private List<GameObject> indicatorGameobjects;


    //soldierStats

    public GameObject soldierStatsPanelCold;
    public GameObject soldierStatsPanelWarm;

    public Image soldierImageCold;
    public Image soldierImageExtraCold;
    public Text soldierNameTextCold;
    public Text soldierStatsTextCold;
    public Image soldierImageWarm;
    public Image soldierImageExtraWarm;
    public Text soldierNameTextWarm;
    public Text soldierStatsTextWarm;
    public Sprite[] soldierImageListCold;
    public Sprite[] soldierImageListWarm;
    public Sprite[] soldierImageExtraListCold;
    public Sprite[] soldierImageExtraListWarm;

    /// <summary>
    /// Indexed by type - 1 in SetStatSeparate, so type 1 is the first entry and valid stat types
    /// are 1 to 4.
    /// </summary>
    readonly string[] soldierNameTextList = {
        "Saber",
        "Archer",
        "Mage",
        "Assasin"
    };
    readonly string[] soldierStatsTextList = {
        "Type: Melee\nHP: High\nDamage: Low\nCost: Low",
        "Type: Ranged\nHP: Low\nDamage: Medium\nCost: Low",
        "Type: Ranged\nHP: Low\nDamage: High\nCost: High",
        "Type: Melee\nHP: Medium\nDamage: Medium\nCost: Medium"
    };
    readonly string[] soldierAbilityTextList = {
        "Ability: None",
        "Ability: None",
        "Ability: Blast Attack\nAttack hurts every enemy in attack range.",
        "Ability: Blink\nOn birth, blink to the farthest enemy soldier in the same row."
    };
    readonly string[] soldierStrategyTextList = {
        "Saber is the basic tank soldier.",
        "Spawn archers behind sabers to get some protection.",
        "Use mage to kill a large number of enemies.",
        "Use assasin to assasinate fragile enemies like mage."
    };
    /// <summary>
    /// Shared by every running PanelBlink; setting it false ends all of them on their next frame
    /// and restores each panel's original color.
    /// </summary>
    private bool blink;
    /// <summary>
    /// Amount per second that PanelBlink's ratio changes; with 2 the highlight goes from plain to
    /// full and back in about one second.
    /// </summary>
    public float panelBlinkSpeed;


    void Awake()
    {
        // Keeps the first controller; any later copy destroys its own GameObject, so instance
        // stays the same.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The list is created before Intro starts because SetDestination adds to it.
        indicatorGameobjects = new List<GameObject>();
        StartCoroutine(Intro());
        blink = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Intro()
    {
        // Delays the setup below until the end of the scene's first frame.
        yield return new WaitForEndOfFrame();
        // Freezes both heroes and their spawn wheels and turns off SpawnController's cold and warm
        // sides while the opening text plays.
        warmHero.GetComponent<HeroController>().EnableMove(false);
        coldHero.GetComponent<HeroController>().EnableMove(false);
        warmHero.GetComponent<HeroController>().EnableWheel(false);
        coldHero.GetComponent<HeroController>().EnableWheel(false);
        SpawnController.instance.SetCold(false);
        SpawnController.instance.SetWarm(false);
        yield return new WaitForSeconds(2f);
        // Each SetIntroText is awaited, so the next step starts only after the text is fully typed
        // and its half-second pause ends.
        yield return StartCoroutine(SetIntroText("War is coming! We need to spawn soldiers to destroy the enemy's base!"));
        arrows.SetActive(true);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(SetIntroText("The health bar on the top indicates the health status of the bases."));
        yield return new WaitForSeconds(1f);
        arrows.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        shortcutPanel.SetActive(true);
        yield return StartCoroutine(SetIntroText("We can spawn four types of soldiers: saber, archer, assasin, and mage."));
        yield return new WaitForSeconds(2f);
        shortcutPanel.SetActive(false);
        yield return StartCoroutine(SetIntroText("First, let's spawn a saber."));
        // Stat 1 shows the first name and stats entries on both panels, but only the cold panel
        // becomes visible until MoveStatsPanel.
        SetStat(1);
        yield return new WaitForSeconds(2f);
        MoveStatsPanel();
        yield return StartCoroutine(SetIntroText("To spawn a soldier, first use leftstick to move your hero to the spawn position."));
        // Targets cell (4,3) for the cold hero and the mirrored cell (11,3) for the warm hero,
        // since 15 - 4 = 11.
        SetDestination(4, 3);
        yield return StartCoroutine(WaitToReachDestination(4, 3));
        yield return StartCoroutine(SetIntroText("Then we can use rightstick to select saber and press right bumper to confirm the selection."));
        // The number goes straight to SpawnController.ChangeTypeControl and does not index the
        // local arrays; the mage step below pairs stat 3 with type 4, and the assasin step pairs
        // stat 4 with type 3.
        SetSpawnType(1);

        // Turns both spawn sides back on; they were switched off at the start and stay on for the
        // rest of the coroutine.
        SpawnController.instance.SetCold(true);
        SpawnController.instance.SetWarm(true);
        rightStick.SetActive(true);
        rightBumper.SetActive(true);
        // Waits for two AddSpawnCount calls after the reset in SetSpawnType, then starts the
        // clock.
        yield return StartCoroutine(WaitToSpawn(2));
        rightStick.SetActive(false);
        rightBumper.SetActive(false);

        yield return new WaitForSeconds(2f);
        MoveBackStatPanel();
        yield return StartCoroutine(SetIntroText("Sabers are the basic tank soldiers. We would like to spawn archers behind them."));
        SetStat(2);
        yield return new WaitForSeconds(2f);
        MoveStatsPanel();

        yield return StartCoroutine(SetIntroText("Similarly, use leftstick to move your hero to the spawn position."));
        SetDestination(5, 3);
        yield return StartCoroutine(WaitToReachDestination(5, 3));
        yield return StartCoroutine(SetIntroText("Then we can use rightstick to select archer and press right bumper to confirm the selection."));
        SetSpawnType(2);

        rightStick.SetActive(true);
        rightBumper.SetActive(true);
        yield return StartCoroutine(WaitToSpawn(2));
        rightStick.SetActive(false);
        rightBumper.SetActive(false);

        yield return StartCoroutine(SetIntroText("Archers are fragile, but they have high damage."));
        yield return new WaitForSeconds(6f);
        MoveBackStatPanel();
        SpawnController.instance.DestroyAll();
        yield return StartCoroutine(SetIntroText("Once you are familiar with the soldiers, you can use the shortcut keys to spawn them."));

        shortcutPanel.SetActive(true);
        yield return StartCoroutine(SetIntroText("The four face buttons correspond to the four types of soldiers at the same wheel position."));
        yield return StartCoroutine(SetIntroText("Now, let's spawn some sabers."));
        shortcutPanel.SetActive(false);

        yield return StartCoroutine(SetIntroText("Use leftstick to move."));
        SetDestination(7, 2);
        yield return StartCoroutine(WaitToReachDestination(7, 2));
        yield return StartCoroutine(SetIntroText("Press Y to spawn saber."));
        SetSpawnType(1);

        // Turns off the wheels that SetSpawnType just enabled, while SpawnController keeps type 1
        // and the Y prompt is shown.
        warmHero.GetComponent<HeroController>().EnableWheel(false);
        coldHero.GetComponent<HeroController>().EnableWheel(false);
        Y.SetActive(true);
        // Passing false keeps the clock stopped between consecutive saber steps; the third wait at
        // (7,4) starts it.
        yield return StartCoroutine(WaitToSpawn(2, false));
        Y.SetActive(false);

        yield return StartCoroutine(SetIntroText("Use leftstick to move."));
        SetDestination(7, 3);
        yield return StartCoroutine(WaitToReachDestination(7, 3));
        yield return StartCoroutine(SetIntroText("Press Y to spawn saber."));
        SetSpawnType(1);

        warmHero.GetComponent<HeroController>().EnableWheel(false);
        coldHero.GetComponent<HeroController>().EnableWheel(false);
        Y.SetActive(true);
        yield return StartCoroutine(WaitToSpawn(2, false));
        Y.SetActive(false);

        yield return StartCoroutine(SetIntroText("Use leftstick to move."));
        SetDestination(7, 4);
        yield return StartCoroutine(WaitToReachDestination(7, 4));
        yield return StartCoroutine(SetIntroText("Press Y to spawn saber."));
        SetSpawnType(1);

        warmHero.GetComponent<HeroController>().EnableWheel(false);
        coldHero.GetComponent<HeroController>().EnableWheel(false);
        Y.SetActive(true);
        yield return StartCoroutine(WaitToSpawn(2));
        Y.SetActive(false);

        yield return new WaitForSeconds(3f);



        yield return StartCoroutine(SetIntroText("There are so many sabers. It's time to use mage to kill all of them."));
        SetStat(3);
        yield return StartCoroutine(SetIntroText("Mages are expensive, but they are very powerful when used properly."));
        MoveStatsPanel();
        SetDestination(5, 3);
        yield return StartCoroutine(WaitToReachDestination(5, 3));
        yield return StartCoroutine(SetIntroText("We can use either right stick and right bumper or the shortcut key X to spawn mage."));
        SetSpawnType(4);
        X.SetActive(true);
        OR.SetActive(true);
        yield return StartCoroutine(WaitToSpawn(2));
        X.SetActive(false);
        OR.SetActive(false);

        yield return StartCoroutine(SetIntroText("Mage will attack all the enemies within its range."));
        yield return new WaitForSeconds(2f);
        MoveBackStatPanel();
        SpawnController.instance.DestroyAll();
        yield return StartCoroutine(SetIntroText("Wow, mages are so powerful! But they are also fragile."));
        yield return StartCoroutine(SetIntroText("We can use assasins to kill fragile enemies like mage and archer."));
        SetStat(4);
        yield return new WaitForSeconds(2f);
        MoveStatsPanel();

        // Places four soldiers on each side directly, with ChangeTypeControl(-1) set before the
        // calls and ChangeTypeControl(0) after them.
        SpawnController.instance.ChangeTypeControl(-1);
        SpawnController.instance.SpawnChess(true, 1, new Vector3(7, 3, 0));
        SpawnController.instance.SpawnChess(true, 1, new Vector3(7, 4, 0));
        SpawnController.instance.SpawnChess(true, 1, new Vector3(7, 5, 0));
        SpawnController.instance.SpawnChess(true, 4, new Vector3(5, 5, 0));
        SpawnController.instance.SpawnChess(false, 1, new Vector3(8, 3, 0));
        SpawnController.instance.SpawnChess(false, 1, new Vector3(8, 4, 0));
        SpawnController.instance.SpawnChess(false, 1, new Vector3(8, 5, 0));
        SpawnController.instance.SpawnChess(false, 4, new Vector3(10, 3, 0));
        SpawnController.instance.ChangeTypeControl(0);
        // With plus, the warm target is two rows higher: the cold hero goes to (3,3) and the warm
        // hero to (12,5).
        SetDestination(3, 3, true);
        yield return StartCoroutine(WaitToReachDestination(3, 3, true));
        yield return StartCoroutine(SetIntroText("We can use either right stick and right bumper or the shortcut key A to spawn assasin."));
        SetSpawnType(3);
        A.SetActive(true);
        OR.SetActive(true);
        yield return StartCoroutine(WaitToSpawn(2, false));
        A.SetActive(false);
        OR.SetActive(false);


        yield return StartCoroutine(SetIntroText("Assasin will blink to the farthest enemy on its row."));
        // Starts the clock directly because WaitToSpawn was called with false, so it runs during
        // the following 8-second wait.
        StartClock();
        yield return new WaitForSeconds(8f);
        MoveBackStatPanel();
        SpawnController.instance.DestroyAll();
        yield return StartCoroutine(SetIntroText("Now, let's start a real battle!"));

        warmHero.GetComponent<HeroController>().EnableMove(true);
        coldHero.GetComponent<HeroController>().EnableMove(true);
        // Sets type -1 and waits one second before loading Main by name; that name must match a
        // scene in the build settings.
        SpawnController.instance.ChangeTypeControl(-1);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Main");

    }

    void SetStat(int type)
    {
        // Both panels are filled below, but only the cold one is shown here; MoveStatsPanel shows
        // the warm one.
        soldierStatsPanelCold.SetActive(true);
        SetStatSeparate(type, soldierImageCold, soldierImageListCold, soldierImageExtraListCold, soldierImageExtraCold, soldierNameTextCold, soldierStatsTextCold);
        SetStatSeparate(type, soldierImageWarm, soldierImageListWarm, soldierImageExtraListWarm, soldierImageExtraWarm, soldierNameTextWarm, soldierStatsTextWarm);

    }
    /// <summary>
    /// Fills one side's panel at index type - 1 from the shared text arrays and that side's sprite
    /// arrays; type 3 reads index 2. A null extra sprite hides the extra image, and any other
    /// sprite is shown in it.
    /// </summary>
    void SetStatSeparate(int type, Image soldierImage, Sprite[] soldierImageList, Sprite[] soldierImageExtraList, Image soldierImageExtra, Text soldierNameText, Text soldierStatsText)
    {
        soldierImage.sprite = soldierImageList[type - 1];
        soldierNameText.text = soldierNameTextList[type - 1];
        soldierStatsText.text = soldierStatsTextList[type - 1];
        if (soldierImageExtraList[type - 1] == null)
        {
            soldierImageExtra.gameObject.SetActive(false);
        }
        else
        {
            soldierImageExtra.gameObject.SetActive(true);
            soldierImageExtra.sprite = soldierImageExtraList[type - 1];
        }
    }
    void SetDestination(int x, int y, bool plus = false)
    {
        // Plus raises only the warm side's target by two rows; the cold side always uses y.
        int newY = y;
        if (plus)
        {
            newY = y + 2;
        }
        GameObject indicator;
        // Arrows are offset by their prefab's local position, and squares sit exactly on the cell;
        // red markers go in column 15 - x, mirroring across the 16 columns.
        indicator = Instantiate(blueArrow, blueArrow.transform.localPosition + new Vector3(x, y), Quaternion.identity);
        indicatorGameobjects.Add(indicator);
        indicator = Instantiate(redArrow, redArrow.transform.localPosition + new Vector3(15 - x, newY), Quaternion.identity);
        indicatorGameobjects.Add(indicator);
        indicator = Instantiate(blueSquare, new Vector3(x, y), Quaternion.identity);
        indicatorGameobjects.Add(indicator);
        indicator = Instantiate(redSquare, new Vector3(15 - x, newY), Quaternion.identity);
        indicatorGameobjects.Add(indicator);

        // Unfreezes both heroes and resets the spawn type to 0 while they walk; the clock stays
        // stopped until a later gate restarts it.
        warmHero.GetComponent<HeroController>().EnableMove(true);
        coldHero.GetComponent<HeroController>().EnableMove(true);
        SpawnController.instance.ChangeTypeControl(0);

        buttonPanel.SetActive(true);
        leftStick.SetActive(true);
        StopClock();
    }
    IEnumerator WaitToReachDestination(int x, int y, bool plus = false)
    {
        // Sets the shared flag before starting the blink, so the highlight runs until both heroes
        // arrive.
        blink = true;
        Color color = new Color(0.5f, 0.5f, 0f, 0.6f);
        StartCoroutine(PanelBlink(color, buttonPanel));
        int newY = y;
        if (plus)
        {
            newY = y + 2;
        }
        // Polls every 0.1 s, and both heroes must be on their cells at the same check, so if one
        // walks off after arriving the wait continues.
        while (!CheckHeroPosition(x, y, true) || !CheckHeroPosition(x, newY, false))
        {
            yield return new WaitForSeconds(0.1f);
        }
        blink = false;
        // Removes the markers and freezes both heroes on their cells before the prompts are
        // hidden.
        FixPosition();
        leftStick.SetActive(false);
        buttonPanel.SetActive(false);

    }
    IEnumerator WaitToSpawn(int count, bool startclock = true)
    {
        blink = true;
        Color color = new Color(0.5f, 0.5f, 0f, 0.6f);
        // The three highlights share the flag, so they all stop together when the count is
        // reached.
        StartCoroutine(PanelBlink(color, soldierStatsPanelCold));
        StartCoroutine(PanelBlink(color, soldierStatsPanelWarm));
        StartCoroutine(PanelBlink(color, buttonPanel));
        // Counts only calls made after the last SetSpawnType reset; the loop ends at the first
        // check where the total is at or above count.
        while (spawnCount < count)
        {
            yield return new WaitForSeconds(0.1f);
        }
        blink = false;
        buttonPanel.SetActive(false);
        // Once the count is reached, resets SpawnController's type to 0 and turns both wheels off.
        SpawnController.instance.ChangeTypeControl(0);
        warmHero.GetComponent<HeroController>().EnableWheel(false);
        coldHero.GetComponent<HeroController>().EnableWheel(false);
        if (startclock)
        {
            StartClock();
        }

    }

    /// <summary>
    /// Rounds the hero's world position to the nearest integer cell. The warm hero is checked
    /// against the mirrored column 15 - x, so x is always given in cold-side coordinates.
    /// </summary>
    bool CheckHeroPosition(int x, int y, bool isCold)
    {
        if (isCold)
        {
            int coldx = Mathf.RoundToInt(coldHero.transform.position.x);
            int coldy = Mathf.RoundToInt(coldHero.transform.position.y);
            Debug.Log(coldx);
            Debug.Log(coldy);
            if (coldx != x || coldy != y)
            {
                return false;
            }
        }
        else
        {
            int warmx = Mathf.RoundToInt(warmHero.transform.position.x);
            int warmy = Mathf.RoundToInt(warmHero.transform.position.y);
            Debug.Log(warmx);
            Debug.Log(warmy);
            if (warmx != 15 - x || warmy != y)
            {
                return false;
            }
        }
        return true;
    }

    void FixPosition()
    {
        foreach (GameObject indicator in indicatorGameobjects)
        {
            Destroy(indicator);
        }
        // Clears the list after destroying the markers so the next SetDestination starts empty.
        indicatorGameobjects.Clear();
        warmHero.GetComponent<HeroController>().EnableMove(false);
        coldHero.GetComponent<HeroController>().EnableMove(false);
    }
    void SetSpawnType(int type)
    {
        // Type 0 disables both wheels and any other value enables them; it also shows the button
        // panel and resets spawnCount, so it must come before each WaitToSpawn.
        SpawnController.instance.ChangeTypeControl(type);
        if (type != 0)
        {
            warmHero.GetComponent<HeroController>().EnableWheel(true);
            coldHero.GetComponent<HeroController>().EnableWheel(true);
        }
        else
        {
            warmHero.GetComponent<HeroController>().EnableWheel(false);
            coldHero.GetComponent<HeroController>().EnableWheel(false);
        }
        buttonPanel.SetActive(true);
        spawnCount = 0;
    }

    void StartClock()
    {
        GameController.instance.SetClockActive(true);
    }
    void StopClock()
    {
        GameController.instance.SetClockActive(false);
    }

    IEnumerator SetIntroText(string s)
    {
        // Types the string one character at a time, 0.03 s apart, then pauses 0.5 s; a
        // 60-character line takes about 2.3 s.
        introText.text = "";
        for (int i = 0; i < s.Length; i++)
        {
            introText.text = s.Substring(0, i + 1);
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.5f);
    }

    void MoveStatsPanel()
    {
        soldierStatsPanelWarm.SetActive(true);
        // The slide assumes each panel starts near the origin, which MoveBackStatPanel restores.
        StartCoroutine(MoveStatPanelSeparate(soldierStatsPanelCold, new Vector2(-527, -332)));
        StartCoroutine(MoveStatPanelSeparate(soldierStatsPanelWarm, new Vector2(527, -332)));
    }

    IEnumerator MoveStatPanelSeparate(GameObject soldierStatsPanel, Vector2 movePosition)
    {
        // Each frame adds movePosition * 0.8 * deltaTime, so from the origin the panel reaches its
        // target in about 1.25 s; because the step is the whole target vector, x and y arrive
        // together.
        float moveSpeed = 0.8f;
        // Stops when the rounded x matches the target or x passes it in magnitude, then snaps to
        // the exact target.
        while (Mathf.RoundToInt(soldierStatsPanel.GetComponent<RectTransform>().anchoredPosition.x) != Mathf.RoundToInt(movePosition.x))
        {
            soldierStatsPanel.GetComponent<RectTransform>().anchoredPosition += movePosition * moveSpeed * Time.deltaTime;
            if (Mathf.Abs(soldierStatsPanel.GetComponent<RectTransform>().anchoredPosition.x) > Mathf.Abs(movePosition.x))
            {
                soldierStatsPanel.GetComponent<RectTransform>().anchoredPosition = movePosition;
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        soldierStatsPanel.GetComponent<RectTransform>().anchoredPosition = movePosition;
    }

    void MoveBackStatPanel()
    {
        soldierStatsPanelCold.SetActive(false);
        soldierStatsPanelWarm.SetActive(false);
        // Hides both panels and returns them to the origin so the next slide starts from zero.
        soldierStatsPanelCold.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        soldierStatsPanelWarm.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    IEnumerator PanelBlink(Color color, GameObject panel)
    {
        // Captures the panel's color at start so it can be restored once blink turns false.
        Color originalColor = panel.GetComponent<Image>().color;
        float ratio = 0;
        bool up = true;
        while (blink)
        {
            if (up)
            {
                // The ratio ramps up to 1, then down to 0, and repeats; it can overshoot by one
                // frame's step, but Color.Lerp clamps it to 0 to 1.
                if (ratio < 1)
                {
                    ratio += Time.deltaTime * panelBlinkSpeed;
                }
                else
                {
                    up = false;
                    ratio -= Time.deltaTime * panelBlinkSpeed;
                }
            }
            else
            {
                if (ratio > 0)
                {
                    ratio -= Time.deltaTime * panelBlinkSpeed;
                }
                else
                {
                    up = true;
                    ratio += Time.deltaTime * panelBlinkSpeed;
                }
            }
            panel.GetComponent<Image>().color = Color.Lerp(originalColor, color, ratio);
            yield return new WaitForEndOfFrame();
        }
        panel.GetComponent<Image>().color = originalColor;
    }
    /// <summary>
    /// Public so other scripts can report a spawn; WaitToSpawn compares the total against its
    /// count.
    /// </summary>
    public void AddSpawnCount()
    {
        spawnCount++;
    }
}
