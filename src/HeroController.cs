/*
 * Drives one player's cursor on the grid each frame. isCold picks gamepad 0 or 1 and a keyboard
 * layout; the left stick or keys set the Rigidbody2D velocity; face buttons or keys spawn chess
 * types 1 to 4 through ResourceController at the cursor. The right stick opens a board whose four
 * directions select the same types, updating its sprite, the stat labels from InfoKeeper and a
 * diamond of range squares, and the right shoulder spawns the selection. Cost labels are filled
 * once after a short delay and recoloured every frame by affordability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Input;
using UnityEngine.UI;

public class HeroController : MonoBehaviour
{
    public float movementSpeed = 4f;

    /// <summary>
    /// Seconds the right stick must stay released before the open board hides.
    /// </summary>
    public float boardDisappearTime;

    public GameObject board;
    public GameObject arrow;

    public SpriteRenderer boardSpriteRenderer;
    /// <summary>
    /// Indexed by imageType 0 to 4, where 0 is the neutral board with nothing selected.
    /// </summary>
    public Sprite[] boardSprites;

    /// <summary>
    /// Also passed to ResourceController as the side that pays for and owns spawns.
    /// </summary>
    public bool isCold = true;

    public ResourceController resourceController;

    private Rigidbody2D rb;

    /// <summary>
    /// -1 means no hide countdown is running; otherwise it holds the Time.time at which the right
    /// stick was released.
    /// </summary>
    private float boardCurrentTime;
    /// <summary>
    /// 0 for none, then 1 up/Saber, 2 right/Archer, 3 down/Assasin, 4 left/Mage; the same number is
    /// the InfoKeeper index and the spawn type.
    /// </summary>
    private int chooseDirection;

    private bool boardActive;

    private int imageType;
    private bool moving;

    private bool ableToMove;
    private bool ableToUseWheel;

    /// <summary>
    /// Index is chooseDirection - 1, and each entry must exactly match a name accepted by
    /// InfoKeeper.GetInfo(string).
    /// </summary>
    public string[] chessNames = { "Saber", "Archer", "Assasin", "Mage" };
    public RectTransform textRectTransform;
    public Text nameText, hpText, dmgText, rangeText;

    public Text costSaber, costArcher, costAssasin, costMage;

    public GameObject square;
    /// <summary>
    /// Last rounded grid cell, so range squares are rebuilt only when the cursor enters a new cell.
    /// </summary>
    private int previousX, previousY;
    /// <summary>
    /// Highlight objects created by ShowRange, which destroys them on every call.
    /// </summary>
    private List<GameObject> squares;

    // Start is called before the first frame update
    void Start()
    {
        // Blank until GetCost fills them in.
        costSaber.text = "";
        costArcher.text = "";
        costAssasin.text = "";
        costMage.text = "";

        squares = new List<GameObject>();
        rb = GetComponent<Rigidbody2D>();
        // Starts with no hide countdown pending.
        boardCurrentTime = -1f;

        boardActive = false;
        imageType = 0;
        chooseDirection = 0;

        SetName("");

        ableToMove = true;
        ableToUseWheel = true;

        StartCoroutine(GetCost());
    }

    // Update is called once per frame
    void Update()
    {
        // Example: x = 3.6 rounds to cell 4, and 3.4 to cell 3.
        int currentX = Mathf.RoundToInt(transform.position.x),
        currentY = Mathf.RoundToInt(transform.position.y);
        bool changed = false;
        if (currentX != previousX)
        {
            previousX = currentX;
            changed = true;
        }
        if (currentY != previousY)
        {
            previousY = currentY;
            changed = true;
        }
        if (changed)
        {
            // ShowRange only clears when the board is closed. With nothing selected, index 0 has
            // range 0, so only the cursor's own cell is marked.
            ShowRange(InfoKeeper.instance.GetInfo(chooseDirection).attackRange);
        }
        SetCostColor();
        // Keeps the stat labels over the cursor in screen space.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        textRectTransform.position = screenPos;
        int gamepadID = 0;
        if (!isCold)
        {
            gamepadID = 1;
        }
        // When this side has no gamepad, the keyboard branches below are used instead.
        var gamepad = XboxController.instance.GetGamepad(gamepadID);
        if (gamepad != null)
        {
            // At most one spawn per frame, with Y, B, A, X checked in that order for types 1 to 4.
            if (gamepad.yButton.wasPressedThisFrame)   //Spawn corresponding chess
            {
                ResourceController.instance.SpawnWithResource(this.isCold, 1, this.transform.position);
            }
            else if (gamepad.bButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(this.isCold, 2, this.transform.position);
            }
            else if (gamepad.aButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(this.isCold, 3, this.transform.position);
            }
            else if (gamepad.xButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(this.isCold, 4, this.transform.position);
            }
        }
        else if (this.isCold && Input.GetKeyDown(KeyCode.O) || !this.isCold && Input.GetKeyDown(KeyCode.T))
        {   //use keyboard to spawn
            ResourceController.instance.SpawnWithResource(this.isCold, 1, this.transform.position);
        }
        else if (this.isCold && Input.GetKeyDown(KeyCode.Semicolon) || !this.isCold && Input.GetKeyDown(KeyCode.H))
        {
            ResourceController.instance.SpawnWithResource(this.isCold, 2, this.transform.position);
        }
        else if (this.isCold && Input.GetKeyDown(KeyCode.L) || !this.isCold && Input.GetKeyDown(KeyCode.G))
        {
            ResourceController.instance.SpawnWithResource(this.isCold, 3, this.transform.position);
        }
        else if (this.isCold && Input.GetKeyDown(KeyCode.K) || !this.isCold && Input.GetKeyDown(KeyCode.F))
        {
            ResourceController.instance.SpawnWithResource(this.isCold, 4, this.transform.position);
        }

        float horizontalMove = 0f, verticalMove = 0f;
        if (gamepad != null)
        {
            horizontalMove = gamepad.leftStick.x.ReadValue();
            verticalMove = gamepad.leftStick.y.ReadValue();
        }
        else
        {
            if (this.isCold)
            {
                // Keys are checked in order, so holding Left and Right together gives 1.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    horizontalMove = -1f;
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    horizontalMove = 1f;
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    verticalMove = -1f;
                }
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    verticalMove = 1f;
                }
            }
            else
            {
                if (Input.GetKey(KeyCode.A))
                {
                    horizontalMove = -1f;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    horizontalMove = 1f;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    verticalMove = -1f;
                }
                if (Input.GetKey(KeyCode.W))
                {
                    verticalMove = 1f;
                }
            }
        }

        // Round snaps each axis to -1, 0 or 1 with a 0.65 dead zone, so analog stick input acts as
        // eight-way digital movement.
        verticalMove = Round(verticalMove);
        horizontalMove = Round(horizontalMove);
        if (!this.ableToMove)
        {
            verticalMove = 0f;
            horizontalMove = 0f;
        }
        
        if(Mathf.Approximately(verticalMove, 0f) && Mathf.Approximately(horizontalMove, 0f))
        {
            moving = false;
        }
        else
        {
            moving = true;
        }

        // Diagonals are scaled by 0.707 (about 1/√2): at speed 4, (1, 1) gives a velocity of about
        // (2.83, 2.83), length about 4, the same as straight movement.
        if (Mathf.Approximately(verticalMove, 0f) || Mathf.Approximately(horizontalMove, 0f))
        {
            rb.velocity = new Vector2(horizontalMove, verticalMove) * movementSpeed;
        }
        else
        {
            rb.velocity = new Vector2(horizontalMove, verticalMove) * 0.707f * movementSpeed;
        }

        float wheelHorizontal = 0f, wheelVertical = 0f;
        // The wheel has no keyboard mapping; without a gamepad the board never opens.
        if (ableToUseWheel && gamepad != null)
        {
            wheelHorizontal = gamepad.rightStick.x.ReadValue();
            wheelVertical = gamepad.rightStick.y.ReadValue();
        }

        // Uses |x| + |y| > 0.8 to open the board, and any deflection cancels a pending hide
        // countdown.
        if (Mathf.Abs(wheelHorizontal) + Mathf.Abs(wheelVertical) > 0.8f)
        {
            if (!boardActive)
            {
                boardActive = true;
                board.SetActive(true);
            }
            boardCurrentTime = -1f;
        }
        else
        {
            // Releasing the stick clears the selection at once, while the board itself stays open
            // until the countdown ends.
            if (imageType != 0)
            {
                imageType = 0;
                chooseDirection = 0;
                boardSpriteRenderer.sprite = boardSprites[0];
                SetName("");
            }
            // The first released frame starts the countdown; after boardDisappearTime the board
            // closes, and ShowRange(0) then only removes the squares because boardActive is
            // already false.
            if (boardActive && boardCurrentTime < 0f)
            {
                boardCurrentTime = Time.time; 
            }
            else if (boardActive && Time.time - boardCurrentTime > boardDisappearTime)
            {
                boardActive = false;
                board.SetActive(false);
                ShowRange(0);
                boardCurrentTime = -1f;
            }
        }

         if (boardActive)
        {
            wheelHorizontal = Round(wheelHorizontal);
            wheelVertical = Round(wheelVertical);
            
            int newDirection = 0;
            // Horizontal wins on diagonals: rounded (1, 1) becomes (1, 0) and selects Archer.
            if (Mathf.Abs(wheelHorizontal) > 0.5f)
            {
                wheelVertical = 0;
            }
            // The values are already -1, 0 or 1, so these tests act as equality checks. Example: a
            // stick at (0.5, 0.5) sums to 1.0 and opens the board, but both round to 0, so the
            // selection is 0.
            if (-0.5f < wheelHorizontal && wheelHorizontal < 0.5f && wheelVertical > 0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
                newDirection = 1;
            }
            else if (wheelHorizontal > 0.5f && -0.5f < wheelVertical && wheelVertical < 0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                newDirection = 2;
            }
            else if (-0.5f < wheelHorizontal && wheelHorizontal < 0.5f && wheelVertical < -0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
                newDirection = 3;
            }
            else if (wheelHorizontal < -0.5f && -0.5f < wheelVertical && wheelVertical < 0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0, 0, 90);
                newDirection = 4;
            }

            // A new direction refreshes the sprite, labels and range. The shoulder is only checked
            // in frames where the direction is unchanged.
            if (newDirection != this.chooseDirection)
            {
                this.chooseDirection = newDirection;
                this.imageType = newDirection;
                Debug.Log(this.imageType);
                boardSpriteRenderer.sprite = boardSprites[imageType];
                if (imageType != 0)
                {
                    SetName(chessNames[imageType - 1]);
                    ShowRange(InfoKeeper.instance.GetInfo(this.chooseDirection).attackRange);
                }
                else
                {
                    SetName("");
                }
            }
            else if (gamepad != null && gamepad.rightShoulder.wasPressedThisFrame) //choose and place
            {
                if (this.chooseDirection == 1)  //Saber
                {
                    ResourceController.instance.SpawnWithResource(this.isCold, 1, this.transform.position);
                }
                else if (this.chooseDirection == 2) //Archer
                {
                    ResourceController.instance.SpawnWithResource(this.isCold, 2, this.transform.position);
                }
                else if (this.chooseDirection == 3) //Assasin
                {
                    ResourceController.instance.SpawnWithResource(this.isCold, 3, this.transform.position);
                }
                else if (this.chooseDirection == 4) //Mage
                {
                    ResourceController.instance.SpawnWithResource(this.isCold, 4, this.transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s so that InfoKeeper.Start has filled its table before costs are read; any earlier
    /// read could find null entries.
    /// </summary>
    private IEnumerator GetCost()
    {
        yield return new WaitForSeconds(0.2f);
        costSaber.text = InfoKeeper.instance.GetInfo(1).cost.ToString();
        costArcher.text = InfoKeeper.instance.GetInfo(2).cost.ToString();
        costAssasin.text = InfoKeeper.instance.GetInfo(3).cost.ToString();
        costMage.text = InfoKeeper.instance.GetInfo(4).cost.ToString();
    }

    /// <summary>
    /// Green means CheckResource reports the type is affordable. Otherwise grey (0.5) divided by
    /// 0.7 gives a lighter grey of about 0.71.
    /// </summary>
    private void SetCostColor()
    {
        if (resourceController.CheckResource(isCold, 1))
        {
            this.costSaber.color = Color.green;
        }
        else
        {
            this.costSaber.color = Color.gray / .7f;
        }
        if (resourceController.CheckResource(isCold, 2))
        {
            this.costArcher.color = Color.green;
        }
        else
        {
            this.costArcher.color = Color.gray / .7f;
        }
        if (resourceController.CheckResource(isCold, 3))
        {
            this.costAssasin.color = Color.green;
        }
        else
        {
            this.costAssasin.color = Color.gray / .7f;
        }
        if (resourceController.CheckResource(isCold, 4))
        {
            this.costMage.color = Color.green;
        }
        else
        {
            this.costMage.color = Color.gray / .7f;
        }
    }


    /// <summary>
    /// Magnitudes below 0.65 map to 0, larger positive values to 1, and larger negative values to
    /// -1.
    /// </summary>
    private float Round(float a)
    {
        if (a < 0.65f && a > -0.65f)
            return 0f;
        if (a > 0.65f)
            return 1f;
        return -1f;
    }

    /// <summary>
    /// An empty string blanks all four labels; any other value is looked up by name in InfoKeeper,
    /// and two types get a suffix in the name label only.
    /// </summary>
    private void SetName(string type)
    {
        if(type == "")
        {
            nameText.text = "";
            hpText.text = "";
            dmgText.text = "";
            rangeText.text = "";
            return;
        }
        nameText.text = type;
        if (type == "Assasin")
            nameText.text = "Assasin(Blink)";
        else if(type == "Mage")
            nameText.text = "Mage(AOE)";
        hpText.text = InfoKeeper.instance.GetInfo(type).maxHP.ToString();
        dmgText.text = InfoKeeper.instance.GetInfo(type).damage.ToString();
        rangeText.text = "Range: " + InfoKeeper.instance.GetInfo(type).attackRange.ToString();
    }

    /// <summary>
    /// Rebuilds squares as a diamond of cells within Manhattan distance range of the cursor's
    /// rounded cell, clipped to x 0–15 and y 0–8. Example: range 1 away from the edges gives 5
    /// squares, and range 2 gives 13.
    /// </summary>
    public void ShowRange(int range)
    {
        foreach (GameObject obj in squares)
        {
            Destroy(obj);
        }
        squares.Clear();
        if (!boardActive)
        {
            return;
        }
        int x = Mathf.RoundToInt(transform.position.x), y = Mathf.RoundToInt(transform.position.y);
        for (int i = x - range; i <= x + range; i ++)
        {
            for(int j = y - (range - Mathf.Abs(i - x)); j <= y + (range - Mathf.Abs(i - x)); j ++)
            {
                if(i >=0 && i <= 15 && j >= 0 && j <= 8)
                    squares.Add(Instantiate(square, new Vector3(i, j), Quaternion.identity));
            }
        }
    }

    /// <summary>
    /// When false, Update zeroes the movement input, so the velocity is zero and Moving reports
    /// false.
    /// </summary>
    public void EnableMove(bool able)
    {
        this.ableToMove = able;
    }
    public void EnableWheel(bool able)
    {
        this.ableToUseWheel = able;
    }

    /// <summary>
    /// True when the rounded, gated movement input is non-zero in the latest Update.
    /// </summary>
    public bool Moving()
    {
        return this.moving;
    }
}
