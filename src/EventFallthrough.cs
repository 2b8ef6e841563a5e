/*
 * Receives NGUI input that lands on no UI widget and relays it to this object and its children as
 * Pressed, Releasing, Firing, Looking, ClickedBlock and Dragged messages. Update serves four modes
 * chosen from cursor lock, multi-touch, SplitTouchControls and a connected Moga controller; in the
 * mouse, split-touch and Moga modes it sends Firing or Looking every frame. In the touch modes a
 * press starts in the started state and becomes Looking after a drag past touchDragThreshold or
 * Firing after firingTimeout. OnDrop turns inventory items dropped outside the UI into loot in
 * front of the player.
 */
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class EventFallthrough : MonoBehaviour
{

  public const int DoorLayer = 29;

  public GameObject lootObj;
  public Transform player;
  public Inventory inventory;
  public MogaManager moga = null;

  /// <summary>
  /// Seconds a touch must stay within the drag threshold before it starts firing.
  /// </summary>
  public float firingTimeout = 0.5f;
  /// <summary>
  /// Compared squared with the touch's total movement, so 40 means a squared movement above 1600.
  /// </summary>
  public float touchDragThreshold = 40.0f;

  enum TouchState
  {
    none,
    started,
    Looking,
    Firing
  };

  private bool isPressed = false;
  private TouchState touchState = TouchState.none;
  /// <summary>
  /// The touch behind the current press; it is null when no press is active or a press was refused,
  /// and the direct-touch branch of Update stops on null.
  /// </summary>
  private UICamera.MouseOrTouch touch = null;
  /// <summary>
  /// Moga button state from the previous frame, used to send Pressed and Releasing only on changes.
  /// </summary>
  private bool controllerXPressed = false;

  void Start ()
  {
    // Both NGUI hooks send unhandled events and generic events to this object.
    UICamera.fallThrough = gameObject;
    UICamera.genericEventHandler = gameObject;

    if ( player == null )
    {
      player = GameObject.FindGameObjectWithTag( "Player" ).transform;
    }
  }

  public void OnClick ()
  {
    BroadcastMessage( "ClickedBlock", SendMessageOptions.DontRequireReceiver );
  }

  public void OnDrag ()
  {
    BroadcastMessage( "Dragged", SendMessageOptions.DontRequireReceiver );
  }

  public void OnPress ( bool pressed )
  {
    // Presses on other objects are ignored unless they are on the door layer.
    if ( UICamera.currentTouch.pressed != gameObject && UICamera.currentTouch.pressed.layer != DoorLayer )
    {
      return;
    }

    // A new press is refused while the inventory window is open; a release still ends the press.
    if ( pressed && inventory != null && inventory.isWindowOpen() )
    {
      touch = null;
      return;
    }

    Screen.lockCursor = true;

    touch = UICamera.currentTouch;
    Ray ray;

    // Direct touch aims through the finger's screen point; every other mode aims straight out of
    // the camera's centre.
    if ( Input.multiTouchEnabled && MogaManager.isMogaConnected == false && GameSettings.SplitTouchControls == false )
    {
      ray = Camera.main.ScreenPointToRay( new Vector3( touch.pos.x, touch.pos.y, 0 ) );
    }
    else
    {
      Vector3 p = Camera.main.transform.position;

      Vector3 d = Camera.main.transform.forward;

      ray = new Ray( p, d );
    }

    isPressed = pressed;

    if ( pressed )
    {
      Debug.Log( "pressed" );
      BroadcastMessage( "Pressed", ray, SendMessageOptions.DontRequireReceiver );
      touchState = TouchState.started;
    }
    else
    {
      Debug.Log ( "Released" );
      BroadcastMessage( "Releasing", SendMessageOptions.DontRequireReceiver );

      touch = null;
      touchState = TouchState.none;
    }
  }

  public void Update ()
  {
    // Mouse mode: with the cursor locked and no touch or controller, the camera's centre ray fires
    // while the button is held and looks otherwise.
    if ( Screen.lockCursor && MogaManager.isMogaConnected == false && Input.multiTouchEnabled == false )
    {
      Vector3 p = Camera.main.transform.position;
      Vector3 d = Camera.main.transform.forward;

      Ray ray = new Ray( p, d );

      if ( isPressed )
      {
        BroadcastMessage( "Firing", ray, SendMessageOptions.DontRequireReceiver );
      }
      else
      {
        BroadcastMessage( "Looking", ray, SendMessageOptions.DontRequireReceiver );
      }
    }

    // Split touch: the touch only decides whether to fire, while aiming stays at the screen
    // centre.
    if ( Input.multiTouchEnabled && MogaManager.isMogaConnected == false && GameSettings.SplitTouchControls == true )
    {
      Vector3 p = Camera.main.transform.position;
      Vector3 d = Camera.main.transform.forward;
      
      Ray ray = new Ray( p, d );

      switch ( touchState )
      {
        case TouchState.started:
          {
            // For example, a total drag of (30, 30) gives 1800, above 1600, so the touch looks;
            // once it leaves started, its state holds until release.
            if ( touch.totalDelta.SqrMagnitude() > ( touchDragThreshold * touchDragThreshold ) )
            {
              touchState = TouchState.Looking;
            }
            else if ( Time.time - touch.startTime > firingTimeout )
            {
              touchState = TouchState.Firing;
            }
          }
          break;
      }

      if ( isPressed && touchState == TouchState.Firing )
      {
        BroadcastMessage( "Firing", ray, SendMessageOptions.DontRequireReceiver );
      }
      else
      {
        BroadcastMessage( "Looking", ray, SendMessageOptions.DontRequireReceiver );
      }
    }

    // Direct touch: aims through the finger, and only Firing is sent; Looking is never sent in
    // this mode.
    if ( Input.multiTouchEnabled && MogaManager.isMogaConnected == false && GameSettings.SplitTouchControls == false )
    {
      if ( touch == null )
      {
        return;
      }
      
      if ( touch.pressed != gameObject && touch.pressed.layer != DoorLayer )
      {
        Debug.Log( "Exiting because of something touched", touch.pressed );
        return;
      }
      
      if ( inventory != null )
      {
        if ( inventory.isWindowOpen() )
        {
          Debug.Log( "Exiting because inventory is open" );
          return;
        }
      }

      Ray ray = Camera.main.ScreenPointToRay( new Vector3( touch.pos.x, touch.pos.y, 0 ) );

      switch ( touchState )
      {
        case TouchState.started:
          {
            if ( touch.totalDelta.SqrMagnitude() > ( touchDragThreshold * touchDragThreshold ) )
            {
              touchState = TouchState.Looking;
            }
            else if ( Time.time - touch.startTime > firingTimeout )
            {
              touchState = TouchState.Firing;
            }
          }
          break;
      }

      switch ( touchState )
      {
        case TouchState.Firing:
          {
            BroadcastMessage( "Firing", ray, SendMessageOptions.DontRequireReceiver );
          }
          break;
      }
    }

    if ( MogaManager.isMogaConnected && !Inventory.QuickAccessActive() && !inventory.isWindowOpen () )
    {
      Vector3 p = Camera.main.transform.position;
      Vector3 d = Camera.main.transform.forward;

      Ray ray = new Ray( p, d );

      // Version 1 controllers fire with R2 and the others with R1.
      int button = KeyEvent.KEYCODE_BUTTON_R1;
      if ( moga.version == 1 )
        button = KeyEvent.KEYCODE_BUTTON_R2;

      bool pressed = moga.GetButton( button, false );
      // Pressed goes out on the frame the button goes down and Releasing on the frame it comes up;
      // Firing or Looking follows on every frame.
      if ( pressed && controllerXPressed == false )
      {
        BroadcastMessage( "Pressed", ray, SendMessageOptions.DontRequireReceiver );
      }

      if ( !pressed && controllerXPressed == true )
      {
        BroadcastMessage( "Releasing", SendMessageOptions.DontRequireReceiver );
      }

      controllerXPressed = pressed;
      if ( pressed )
      {
        BroadcastMessage( "Firing", ray, SendMessageOptions.DontRequireReceiver );
      }
      else
      {        
        BroadcastMessage( "Looking", ray, SendMessageOptions.DontRequireReceiver );
      }
    }
  }

  /// <summary>
  /// Only collectable items dropped on an inventory slot spawn loot, two units in front of the
  /// player. An item with its own loot prefab gets its count through SetCount; any other item is
  /// rebuilt as a block from its name and data, and its count is passed to BlockLoot.
  /// </summary>
  void OnDrop ( GameObject go )
  {
    if (go.tag == "InventorySlot") {
      UIItemSlot slot = go.GetComponent<UIItemSlot>();
      InvGameItem draggedItem = UIItemSlot.GetDraggedItem();
      if (draggedItem != null && draggedItem.baseItem.collectable) {
        slot.DropOnDesktop();

        if (draggedItem.baseItem.loot != null) {
          var lootGo = (GameObject)Instantiate(draggedItem.baseItem.loot, player.position + (player.forward * 2), player.rotation);
          lootGo.BroadcastMessage("SetCount", draggedItem.count);
        }
        else {
          var lootGo = (GameObject)Instantiate(lootObj, player.position + (player.forward * 2), player.rotation);
          var block = new Block(BlockTypes.GetByName(draggedItem.baseItem.name), draggedItem.data);
          Debug.Log ( "block obtained " + block.type.name );
          lootGo.BroadcastMessage("SelectBlock", block);
          var loot = lootGo.GetComponentInChildren<BlockLoot>();
          Debug.Log ( "Obtained loot script " + loot + " with count " + draggedItem.count );
          loot.SelectBlock(block, draggedItem.count);
        }
      }
    }
  }
}
