/*
 * Keeps gold totals for the cold and warm sides and shows them in two UI texts every frame. Each
 * side gains one gold every 0.5 s. SpawnWithResource checks the side's gold against a per-order
 * cost and asks SpawnController.instance to place the piece. It deducts the cost only when that
 * placement succeeds; a shortfall shakes the side's text instead. Kills pay a bounty that is a
 * share of the victim's cost, rising linearly from 30% to 60% over the first 120 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that tracks each side's gold, pays kill bounties and charges for spawns; costs are
/// read from InfoKeeper at the end of the first frame.
/// </summary>
public class ResourceController : MonoBehaviour
{
    public Text coldGoldText;
    public Text warmGoldText;
    readonly float coldGoldPerSecond = 2f;
    readonly float warmGoldPerSecond = 2f;
    /// <summary>
    /// Indexed directly by order, so valid orders are 0 to 5. Every entry is zero until
    /// InitializeGoldList fills it.
    /// </summary>
    private int[] chessGoldCost = new int[6];
    float goldTextVibrationTime = 0.5f;
    float goldTextVibrationSpeed = 0.01f;
    float goldTextVibrationDistance = 0.3f;

    readonly float initialBountyPercent = 0.3f;
    readonly float maxBountyPercent = 0.6f;
    readonly float maxBountyTime = 120f;

    private int coldGold = 5;
    private int warmGold = 5;

    bool coldTextVibration = false;
    bool warmTextVibration = false;
    public static ResourceController instance;

    float coldCounter = 0;
    float warmCounter = 0;
    float timer = 0;
    /// <summary>
    /// Starts at 0 and is first set in the first Update, because timer begins below maxBountyTime.
    /// </summary>
    float bountyPercent;

    public int KillForResource(bool isCold,int order)
    {
        // Example: a cost of 10 at 60 s gives bountyPercent 0.45, and 10*0.45 = 4.5 is floored to
        // 4 gold. The same amount is returned to the caller.
        int bounty = Mathf.FloorToInt(chessGoldCost[order] * bountyPercent);
        if (isCold)
        {
            coldGold += bounty;
        }
        else
        {
            warmGold += bounty;
        }
        return bounty;
    }

    public bool CheckResource(bool isCold,int order)
    {
        if (isCold)
        {
            // Gold equal to the cost counts as enough.
            if (coldGold >= chessGoldCost[order])
            {
                return true;
            }
        }
        else
        {
            if (warmGold >= chessGoldCost[order])
            {
                return true;
            }
        }
        return false;
    }

    public bool SpawnWithResource(bool isCold,int order,Vector3 pos)
    {
        if (isCold)
        {
            if (coldGold >= chessGoldCost[order])
            {
                // Gold is taken only after SpawnChess reports success, so a blocked or occupied
                // cell costs nothing.
                if(SpawnController.instance.SpawnChess(isCold, order, pos)){
                    coldGold -= chessGoldCost[order];
                }
            }
            else
            {
                NotEnoughGold(isCold);
            }
        }
        else
        {
            if (warmGold >= chessGoldCost[order])
            {
                if(SpawnController.instance.SpawnChess(isCold, order, pos)){
                    warmGold -= chessGoldCost[order];
                }
            }
            else
            {
                NotEnoughGold(isCold);
            }
        }
        // True on every path, whether or not a piece was placed or gold spent.
        return true;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second instance removes its whole GameObject, so instance keeps pointing at the
            // first.
            Destroy(gameObject);
            return;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(InitializeGoldList());
    }

    // Update is called once per frame
    private void Update()
    {
        // Once timer passes 120 s the bounty stops changing. The last call lands at or past the
        // limit, so it sets exactly maxBountyPercent.
        if(timer<maxBountyTime){
            timer+=Time.deltaTime;
            ModifyBountyPercent();
        }

        GoldGrow();
    }

    void GoldGrow()
    {
        coldCounter += Time.deltaTime;
        warmCounter += Time.deltaTime;
        // 1/coldGoldPerSecond is 0.5 s, and at most one gold per side is added per frame.
        // Subtracting instead of zeroing keeps the leftover, so a 0.7 s frame adds one gold and
        // carries 0.2 s.
        if (coldCounter > 1 / coldGoldPerSecond)
        {
            coldGold += 1;
            coldCounter -= 1 / coldGoldPerSecond;
        }
        if (warmCounter > 1 / warmGoldPerSecond)
        {
            warmGold += 1;
            warmCounter -= 1 / warmGoldPerSecond;
        }
        coldGoldText.text = coldGold.ToString();
        warmGoldText.text = warmGold.ToString();
    }

    void NotEnoughGold(bool isCold)
    {
        // The per-side flag keeps repeated failures from stacking shakes on the same text.
        if (isCold && !coldTextVibration)
        {
            StartCoroutine(VibrateGoldText(isCold));
        }
        if (!isCold && !warmTextVibration)
        {
            StartCoroutine(VibrateGoldText(isCold));
        }

    }
    IEnumerator InitializeGoldList()
    {
        // Waits for the end of the first frame so InfoKeeper.instance is set before the costs are
        // read, and before SpawnController allows spawning again.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < chessGoldCost.Length; i++)
        {
            chessGoldCost[i] = InfoKeeper.instance.GetInfo(i).cost;
        }
        yield return 0;
    }
    IEnumerator VibrateGoldText(bool isCold)
    {
        float time = 0;
        float direction = -1;
        if (isCold)
        {
            Vector3 origPosLocal = coldGoldText.transform.localPosition;
            coldTextVibration = true;
            while (time < goldTextVibrationTime)
            {
                time += Time.deltaTime;
                // Moves 0.01 per frame and reverses once the text is more than 0.3 past its
                // starting local x. After 0.5 s the start position is restored and the flag
                // cleared.
                coldGoldText.transform.Translate(direction * goldTextVibrationSpeed, 0, 0);
                if (coldGoldText.transform.localPosition.x < origPosLocal.x - goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                else if (coldGoldText.transform.localPosition.x > origPosLocal.x + goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                yield return 0;
            }
            coldGoldText.transform.localPosition = origPosLocal;
            coldTextVibration = false;
        }
        else
        {
            Vector3 origPosLocal = warmGoldText.transform.localPosition;
            warmTextVibration = true;
            while (time < goldTextVibrationTime)
            {
                time += Time.deltaTime;
                warmGoldText.transform.Translate(direction * goldTextVibrationSpeed, 0, 0);
                if (warmGoldText.transform.localPosition.x < origPosLocal.x - goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                else if (warmGoldText.transform.localPosition.x > origPosLocal.x + goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                yield return 0;
            }
            warmGoldText.transform.localPosition = origPosLocal;
            warmTextVibration = false;
        }
        yield return 0;
    }
    void ModifyBountyPercent(){
        if(timer<maxBountyTime){
            // Linear blend by elapsed time: at 60 s, (0.6*60 + 0.3*60)/120 = 0.45.
            bountyPercent=(maxBountyPercent*timer+initialBountyPercent*(maxBountyTime-timer))/maxBountyTime;
        }
        else{
            bountyPercent=maxBountyPercent;
        }
    }
}
