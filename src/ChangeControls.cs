/*
 * Lets one UI button rebind one entry of Controller2.Controls, chosen by controlAssigned, and
 * shows that binding's name in its child Text. Start captures every active Button and writes the
 * current binding. activeChange arms the rebind, disables the captured buttons and turns this one
 * red and non-interactable. OnGUI then takes the next key or mouse-button event as the new binding
 * and disarms, and the following Update sees the disarmed but still non-interactable button and
 * restores every captured button and the white colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeControls : MonoBehaviour
{
  /// <summary>
  /// True from activeChange until OnGUI stores the next key or click.
  /// </summary>
  public bool changeControl;

  public enum ControlList {
    UP,
    LEFT,
    DOWN,
    RIGHT,
    SPRINT,
    JUMP,
    ATTACK,
    AIMING,
    SPELL,
    HEAL,
    INTERRACT
  }

  [SerializeField] ControlList controlAssigned;

  /// <summary>
  /// Filled once in Start; FindObjectsOfType returns only active objects, so buttons activated
  /// later are not disabled during a rebind.
  /// </summary>
  Button[] allButtons;

    // Start is called before the first frame update
  void Start()
  {
    allButtons = FindObjectsOfType<Button>();
    // The label shows the KeyCode name from ToString, for example Space or Mouse0.
    switch (controlAssigned) {
      case ControlList.UP: 
        GetComponentInChildren<Text>().text = Controller2.Controls.up.ToString();
      break;
      case ControlList.LEFT:
        GetComponentInChildren<Text>().text = Controller2.Controls.left.ToString();
      break;
      case ControlList.DOWN:
        GetComponentInChildren<Text>().text = Controller2.Controls.down.ToString();
      break;
      case ControlList.RIGHT:
        GetComponentInChildren<Text>().text = Controller2.Controls.right.ToString();
      break;
      case ControlList.SPRINT:
        GetComponentInChildren<Text>().text = Controller2.Controls.sprint.ToString();
      break;
      case ControlList.JUMP:
        GetComponentInChildren<Text>().text = Controller2.Controls.jump.ToString();
      break;
      case ControlList.ATTACK:
        GetComponentInChildren<Text>().text = Controller2.Controls.attack.ToString();
      break;
      case ControlList.AIMING:
        GetComponentInChildren<Text>().text = Controller2.Controls.aiming.ToString();
      break;
      case ControlList.SPELL:
        GetComponentInChildren<Text>().text = Controller2.Controls.spell.ToString();
      break;
      case ControlList.HEAL:
        GetComponentInChildren<Text>().text = Controller2.Controls.heal.ToString();
      break;
      case ControlList.INTERRACT:
        GetComponentInChildren<Text>().text = Controller2.Controls.interract.ToString();
      break;
    }
  }

  public void activeChange() {
    changeControl = true;
    foreach (Button but in allButtons) {
      but.enabled = false;
    }
    // The loop above disables this button's component too if it was captured; interactable false
    // and the red tint are what Update checks for and undoes.
    gameObject.GetComponent<Button>().interactable = false;
    gameObject.GetComponent<Image>().color = Color.red;
  }

  void OnGUI() {
    if (changeControl) {
      Event e = Event.current;

      // Any key event qualifies, and the first one after activeChange is taken. Mouse clicks map
      // by offset from Mouse0: e.button 1, the right button, gives KeyCode.Mouse1, which relies on
      // the mouse KeyCodes being consecutive.
      if (e.isKey || e.type == EventType.MouseDown) {
        switch (controlAssigned) {
          case ControlList.UP:
            Controller2.Controls.up = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.up.ToString();
          break;
          case ControlList.LEFT:
            Controller2.Controls.left = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.left.ToString();
          break;
          case ControlList.DOWN:
            Controller2.Controls.down = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.down.ToString();
          break;
          case ControlList.RIGHT:
            Controller2.Controls.right = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.right.ToString();
          break;
          case ControlList.SPRINT:
            Controller2.Controls.sprint = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.sprint.ToString();
          break;
          case ControlList.JUMP:
            Controller2.Controls.jump = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.jump.ToString();
          break;
          case ControlList.ATTACK:
            Controller2.Controls.attack = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.attack.ToString();
          break;
          case ControlList.AIMING:
            Controller2.Controls.aiming = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.aiming.ToString();
          break;
          case ControlList.SPELL:
            Controller2.Controls.spell = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.spell.ToString();
          break;
          case ControlList.HEAL:
            Controller2.Controls.heal = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.heal.ToString();
          break;
          case ControlList.INTERRACT:
            Controller2.Controls.interract = e.isKey ? e.keyCode : KeyCode.Mouse0 + e.button;
            GetComponentInChildren<Text>().text = Controller2.Controls.interract.ToString();
          break;
        }
        // Cleared only after the binding and label are written; Update restores the buttons on its
        // next run.
        changeControl = false;
      }
    }
  }

  void Update() {

    // Runs every frame but acts once after each rebind, when changeControl is already false yet
    // this button is still non-interactable.
    if (!changeControl && !gameObject.GetComponent<Button>().interactable) {
      foreach (Button but in allButtons) {
        but.enabled = true;
      }
      gameObject.GetComponent<Button>().interactable = true;
      gameObject.GetComponent<Image>().color = Color.white;
    }
  }
}
