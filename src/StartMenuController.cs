/*
 * Runs the start menu from the keyboard or up to two gamepads. Up and down move a highlight
 * through selectionImage without wrapping, and Space or the A button loads the highlighted entry's
 * scene through TransitionController. A stick move needs the stick past 0.8, then back within 0.2
 * of centre before the next move, so holding it steps only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Input;
using UnityEngine.SceneManagement;

public class StartMenuController : MonoBehaviour
{
    bool gamepad1SwitchReady=true;
    bool gamepad2SwitchReady=true;

    public Image[] selectionImage;
    int selection;
    Gamepad gamepad1;
    Gamepad gamepad2;
    // Start is called before the first frame update
    void Start()
    {
        InitializeController();
    }

    // Update is called once per frame
    void Update()
    {
        // Repeated every frame so that a gamepad found later is still picked up while its slot is
        // null.
        InitializeController();

        if(gamepad1!=null && !gamepad1SwitchReady && Mathf.Abs(gamepad1.leftStick.ReadValue().y)<=0.2f){
            gamepad1SwitchReady=true;
        }
        if(gamepad2!=null && !gamepad2SwitchReady && Mathf.Abs(gamepad2.leftStick.ReadValue().y)<=0.2f){
            gamepad2SwitchReady=true;
        }

        // Selection is checked first, so a press and a stick move in the same frame only select.
        if (Input.GetKeyDown(KeyCode.Space) || (gamepad1 != null && gamepad1.aButton.wasPressedThisFrame) || (gamepad2 != null && gamepad2.aButton.wasPressedThisFrame))
        {
            Select(selection);
        }
        else if ((Input.GetKeyDown(KeyCode.UpArrow)) ||(gamepad1!=null && gamepad1SwitchReady && gamepad1.leftStick.ReadValue().y>0.8f) || (gamepad2!=null && gamepad2SwitchReady && gamepad2.leftStick.ReadValue().y>0.8f))
        {
            SwitchSelection(selection - 1);
            // Both pads are locked after any move, even one made from the keyboard or the other
            // pad.
            gamepad1SwitchReady=false;
            gamepad2SwitchReady=false;
        }
        else if ((Input.GetKeyDown(KeyCode.DownArrow)) ||(gamepad1!=null && gamepad1SwitchReady && gamepad1.leftStick.ReadValue().y<-0.8f) || (gamepad2!=null && gamepad2SwitchReady && gamepad2.leftStick.ReadValue().y<-0.8f))
        {
            SwitchSelection(selection + 1);
            gamepad1SwitchReady=false;
            gamepad2SwitchReady=false;
        }
    }

    void SwitchSelection(int choice){
        if (choice < 0 || choice >= selectionImage.Length){
            return;
        }
        selectionImage[selection].gameObject.SetActive(false);
        selectionImage[choice].gameObject.SetActive(true);
        selection=choice;
    }

    void Select(int choice){
        if (choice < 0 || choice >= selectionImage.Length){
            return;
        }
        // Entries past index 1 pass the bounds check but do nothing.
        switch (choice){
            case 0:
                TransitionController.instance.LoadScene("Main");
                break;
            case 1:
                TransitionController.instance.LoadScene("Solrotia_tutorial");
                break;
        }
    }

    void InitializeController(){
        if(gamepad1==null){
            gamepad1=XboxController.instance.GetGamepad(0);
        }
        if(gamepad2==null){
            gamepad2=XboxController.instance.GetGamepad(1);
        }
    }
}
