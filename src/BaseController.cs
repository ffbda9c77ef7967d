/*
 * Ends the game once this base's HP reaches zero, passing the opposite side to GameController. Its
 * side and chess code come from Initialize; maximum HP is loaded from InfoKeeper one frame after
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseController : MonoBehaviour
{
    HPManager hPManager;

    bool isCold;
    int chessCode;

    // Start is called before the first frame update
    void Start()
    {
        hPManager = GetComponent<HPManager>();
        StartCoroutine(MountInfo());
    }

    // Update is called once per frame
    void Update()
    {
        if (hPManager.CurrentHP() <= 0)
        {
            // Keeps being called every frame while HP stays at or below zero.
            GameController.instance.GameEnd(!isCold);
        }
    }

    public int ChessCode() { return chessCode; }

    public void Initialize(bool cold, int codeForChess) { isCold = cold; chessCode = codeForChess; }

    IEnumerator MountInfo()
    {
        // Waits one frame before reading InfoKeeper.
        yield return 0;
        hPManager.SetMaxHP(InfoKeeper.instance.GetInfo(tag).maxHP);
        yield return 0;
    }
}
