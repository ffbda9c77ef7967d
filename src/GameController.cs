/*
 * Singleton that runs the battle clock and the end of the game. Update adds up frame time, and
 * each clockInterval ExecuteChess calls TikTok on every piece from SpawnController: first an
 * attack pass over all of them, then a move pass, so attacks see positions from before anyone
 * moves. GameEnd runs its body at most once: it freezes the heroes, spawning and the clock, and
 * shows the result. After three seconds, Update waits for any key to return to the Start scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public AudioClip fire_win;
    public AudioClip fire_steady;
    public AudioClip ice_win;
    public AudioClip ice_steady;

    public GameObject warmWin;

    // stands for speed of tick-tock, so the smaller, the faster
    public float clockInterval  =   1.0f;
    float clockCounter  =   0;
    bool clockEnabled   =   true;


    bool gameEnded          =   false;
    bool isMainGame         =   false;
    bool readyToRestart     =    false;

    /// <summary>
    /// The first instance to wake keeps the static slot; any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if  (instance   ==  null)
        {
            instance    =   this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
        {
            isMainGame  =   true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TransitionController.instance.LoadScene("Start");
        }

        // Once the game has ended, the clock no longer advances; only the restart key is read.
        if (readyToRestart)
        {
            if (Input.anyKeyDown)
            {
                endPanel.gameObject.SetActive(false);
                TransitionController.instance.LoadScene("Start");
            }

            return;
        }

        clockCounter    +=  Time.deltaTime;

        if (clockCounter >= clockInterval)
        {
            // Reset to 0 rather than reduced, so the frame's remainder is dropped: an interval of
            // 1.0 reached at 1.03 starts the next tick from 0.
            clockCounter    =   0;

            ExecuteChess();
        }
    }

    IEnumerator GameEndDelay()
    {
        yield return new WaitForSeconds(3);
        readyToRestart  =   true;
    }

    void ExecuteChess()
    {
        // SetClockActive(false), which GameEnd calls, stops both passes.
        if (!clockEnabled)
        {
            return;
        }

        // for all colds, attack first then move
        foreach (GameObject k in SpawnController.instance.GetChessList())
        {
            // Destroyed pieces compare equal to null in Unity and are skipped.
            if (k == null || ChessController.tikToking)
            {
                continue;
            }

            ChessController.tikToking    =   true;
            k.GetComponent<ChessController>().TikTok(0);
        }

        // The move pass runs only after every piece has finished its attack phase.
        foreach (GameObject k in SpawnController.instance.GetChessList())
        {
            if (k == null || ChessController.tikToking)
            {
                continue;
            }

            ChessController.tikToking    =   true;
            k.GetComponent<ChessController>().TikTok(1);
        }
    }

    public void GameEnd(bool coldWon)
    {
        // Guards against a second call, so sounds and effects play only once.
        if (gameEnded)
        {
            return;
        }

        // lock user control
        GameObject.Find("Cold Hero").GetComponent<HeroController>().EnableMove(false);
        GameObject.Find("Warm Hero").GetComponent<HeroController>().EnableMove(false);
        SpawnController.instance.ChangeTypeControl(0);
        SetClockActive(false);

        // display win or lose
        if (coldWon)
        {
            // win text
            endText.text    =   "Ice Victory!";
            // Chained assignment gives the result text and the prompt the same colour.
            endText.color   =   promptText.color    =   Color.blue;

            // enable frost effect
            Camera.main.GetComponent<FrostEffect>().enabled    =   true;

            // win sound
            AudioSource.PlayClipAtPoint(ice_win, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(ice_win, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(ice_steady, new Vector3(0, 0, -10));
        }
        else
        {
            // win text
            endText.text    =   "Fire Victory!";
            endText.color   =   promptText.color    =   Color.red;

            Instantiate(warmWin, MapController.instance.Center(), Quaternion.identity);

            Camera.main.GetComponent<Distortion>().enabled     =   true;

            // win sound
            AudioSource.PlayClipAtPoint(fire_win, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(fire_win, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(fire_steady, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(fire_win, new Vector3(0, 0, -10));
            AudioSource.PlayClipAtPoint(fire_steady, new Vector3(0, 0, -10));
        }

        // display end panel
        endPanel.gameObject.SetActive(true);

        gameEnded   =   true;
        // The delay keeps a key pressed during play from skipping the end screen at once.
        StartCoroutine(GameEndDelay());
    }

    public UnityEngine.UI.Image endPanel;
    public UnityEngine.UI.Text endText;

    public UnityEngine.UI.Text promptText;

    // whether it's main game, used when destroing Gamecontroller
    public bool IsMainGame()
    {
        // True only when the active scene at Start was named "Main".
        return isMainGame;
    }

    public void SetClockActive(bool active)
    {
        clockEnabled    =   active;
    }
}
