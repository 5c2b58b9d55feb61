/*
 * Activates one of three cars at scene load according to the saved "SelectedPlayer" value, then
 * lets UI handlers swap that slot between its car object and its Player object. Each swap hides
 * the gameplay controls, places the slot's Transformation object at the outgoing object's pose,
 * and aims the VehicleCamera at it. A coroutine then waits three seconds, moves the incoming
 * object to the Transformation's pose, activates it and shows the controls again. The static
 * GamePlayUIController.isCarSelected flag is set at the start of each swap, and both mainCamera
 * (found in Awake) and gamePlayUI (found in Start) must exist before any handler runs.
 */
using UnityEngine;

using System.Collections;

public class CharacterSelectionController : MonoBehaviour {
    /// <summary>
    /// Every handler and coroutine calls HideControls or ShowControls on this object's
    /// GamePlayUIController.
    /// </summary>
    private GameObject gamePlayUI;
    /// <summary>
    /// Only the character coroutines retarget this joystick, pointing both axes at the Player that
    /// has just appeared.
    /// </summary>
    public EasyJoystick joystick;
	/// <summary>
	/// Indexed 0 to 2 by slot, in step with pp; SelectPlayer turns on only the entry for the chosen
	/// slot and never turns the others off.
	/// </summary>
	public GameObject[] Cp;
 	public GameObject[] pp;
    private GameObject mainCamera;
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;    

    /// <summary>
    /// One per slot; it is shown for the three seconds between hiding one form and showing the
    /// other, and its pose is copied onto the form that follows.
    /// </summary>
    public GameObject Transformation1;
    public GameObject Transformation2;
    public GameObject Transformation3;
    
        void Awake()
    {
        // Looked up in Awake so that it is ready for SelectPlayer on the next line, which sets the
        // camera target.
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        PlayerPrefs.GetInt("SelectedPlayer");
        SelectPlayer();
    }

    // Use this for initialization
    void Start () {
        // Found only in Start, so the On...Down handlers must not run before Start or gamePlayUI is
        // still null.
        gamePlayUI = GameObject.FindGameObjectWithTag("GameControllerUI");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void SelectPlayer()
    {
        // Values 1 to 3 pick a slot. Any other value, including 0 when the key was never saved,
        // matches no branch, so no car is activated or deactivated and the camera target is left
        // as it was.
        if (PlayerPrefs.GetInt("SelectedPlayer") == 1)
        {
			Car1.SetActive (true);
			Cp [0].SetActive (true);
			pp [0].SetActive (true);
            mainCamera.GetComponent<VehicleCamera>().target = Car1.transform;
            Car2.SetActive(false);
            Car3.SetActive(false);

        }
        else if (PlayerPrefs.GetInt("SelectedPlayer") == 2)
        {
			Cp [1].SetActive (true);
			pp [1].SetActive (true);
			Car2.SetActive(true);
            mainCamera.GetComponent<VehicleCamera>().target = Car2.transform;
            Car1.SetActive(false);
            Car3.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("SelectedPlayer") == 3)
        {
			Cp [2].SetActive (true);
			pp [2].SetActive (true);
			Car3.SetActive(true);
			// Slot 3's camera follows the car's first child instead of its root, matching how
			// WaitCar3 and OnCharacterThreeDown treat Car3.
			mainCamera.GetComponent<VehicleCamera>().target = Car3.gameObject.transform.GetChild(0).gameObject.transform;
            Car1.SetActive(false);
            Car2.SetActive(false);
        }
    }
    public void OnCharacterOneDown()
    {
        // Cleared before the three-second wait, so other code reading this flag sees the character
        // state while the transformation is still playing.
        GamePlayUIController.isCarSelected = false;
        Car1.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
        // The pose is copied before the Transformation is activated, so it appears where the car
        // was.
        Transformation1.transform.position = Car1.transform.position;
        Transformation1.transform.rotation = Car1.transform.rotation;
        Transformation1.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Transformation1.gameObject.transform.GetChild(0).gameObject.transform;
        StartCoroutine(Wait1());
     

    }
    /// <summary>
    /// Started by OnCharacterOneDown. After three seconds it swaps the Transformation for Player1
    /// at the Transformation's pose, then hands the joystick and the controls to Player1.
    /// </summary>
    IEnumerator Wait1()
    {
        yield return new WaitForSeconds(3);
        Transformation1.SetActive(false);
        Player1.transform.position = Transformation1.transform.position;
        Player1.transform.rotation = Transformation1.transform.rotation;
        Player1.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Player1.gameObject.transform.GetChild(0).gameObject.transform; 


        joystick.XAxisTransform = Player1.transform;
        joystick.YAxisTransform = Player1.transform;
        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }
       public void OnCarOneDown()
    {
        GamePlayUIController.isCarSelected = true;
        Player1.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
        Transformation1.transform.position = Player1.transform.position;
        Transformation1.transform.rotation = Player1.transform.rotation;
        Transformation1.SetActive(true);
        // The car-bound handlers start the Animator at the "Reverse" state, whereas the
        // character-bound ones let it start from its default state on activation.
        Transformation1.GetComponent<Animator>().Play("Reverse");
        mainCamera.GetComponent<VehicleCamera>().target = Transformation1.gameObject.transform.GetChild(0).gameObject.transform;

        StartCoroutine(WaitCar1());
      
    }
    /// <summary>
    /// Unlike Wait1, this does not touch the joystick transforms, so they keep pointing at Player1
    /// after the car returns.
    /// </summary>
    IEnumerator WaitCar1()
    {
        yield return new WaitForSeconds(3);
        Transformation1.SetActive(false);
        Car1.transform.position = Transformation1.transform.position;
        Car1.transform.rotation = Transformation1.transform.rotation;
        Car1.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Car1.transform;
        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }

    /// <summary>
    /// Same sequence as OnCharacterOneDown, using Car2, Transformation2 and Wait2.
    /// </summary>
    public void OnCharacterTwoDown()
    {
        GamePlayUIController.isCarSelected = false;
        Car2.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
        Transformation2.transform.position = Car2.transform.position;
        Transformation2.transform.rotation = Car2.transform.rotation;
        Transformation2.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Transformation2.gameObject.transform.GetChild(0).gameObject.transform;
        StartCoroutine(Wait2());
       
    }
    IEnumerator Wait2()
    {
        yield return new WaitForSeconds(3);
        Transformation2.SetActive(false);
        Player2.transform.position = Transformation2.transform.position;
        Player2.transform.rotation = Transformation2.transform.rotation;
        Player2.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Player2.gameObject.transform.GetChild(0).gameObject.transform; 
        
        joystick.XAxisTransform = Player2.transform;
        joystick.YAxisTransform = Player2.transform;

        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }
		/// <summary>
		/// Mirror of OnCarOneDown for slot 2.
		/// </summary>
		public void OnCarTwoDown()
    {
        GamePlayUIController.isCarSelected = true;
        Player2.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
        Transformation2.transform.position = Player2.transform.position;
        Transformation2.transform.rotation = Player2.transform.rotation;
        Transformation2.SetActive(true);
        Transformation2.GetComponent<Animator>().Play("Reverse");
        mainCamera.GetComponent<VehicleCamera>().target = Transformation2.gameObject.transform.GetChild(0).gameObject.transform;

        StartCoroutine(WaitCar2());
       
    }
    IEnumerator WaitCar2()
    {
        yield return new WaitForSeconds(3);
        Transformation2.SetActive(false);
        Car2.transform.position = Transformation2.transform.position;
        Car2.transform.rotation = Transformation2.transform.rotation;
        Car2.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Car2.transform;
        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }
    /// <summary>
    /// Slot 3 takes the Transformation's pose from Car3's first child rather than from Car3 itself,
    /// and OnCarThreeDown likewise reads Player3's first child.
    /// </summary>
    public void OnCharacterThreeDown()
    {
        GamePlayUIController.isCarSelected = false;
        Car3.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
		Transformation3.transform.position = Car3.gameObject.transform.GetChild(0).gameObject.transform.position;
		Transformation3.transform.rotation = Car3.gameObject.transform.GetChild(0).gameObject.transform.rotation;
        Transformation3.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Transformation3.gameObject.transform.GetChild(0).gameObject.transform;
        StartCoroutine(Wait3());
       
    }
    IEnumerator Wait3()
    {
        yield return new WaitForSeconds(3);
        Transformation3.SetActive(false);
        Player3.transform.position = Transformation3.transform.position;
        Player3.transform.rotation = Transformation3.transform.rotation;
        Player3.SetActive(true);
        mainCamera.GetComponent<VehicleCamera>().target = Player3.gameObject.transform.GetChild(0).gameObject.transform; 
        
        joystick.XAxisTransform = Player3.transform;
        joystick.YAxisTransform = Player3.transform;
        
        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }
		public void OnCarThreeDown()
    {
        GamePlayUIController.isCarSelected = true;
        Player3.SetActive(false);
        gamePlayUI.GetComponent<GamePlayUIController>().HideControls();
        Transformation3.transform.position = Player3.transform.GetChild(0).transform.position;
        Transformation3.transform.rotation = Player3.transform.GetChild(0).transform.rotation;
        Transformation3.SetActive(true);
        Transformation3.GetComponent<Animator>().Play("Reverse");
        mainCamera.GetComponent<VehicleCamera>().target = Transformation3.gameObject.transform.GetChild(0).gameObject.transform;

        StartCoroutine(WaitCar3());
      
    }
    /// <summary>
    /// After three seconds Car3 gets the Transformation's root pose, and the camera goes back to
    /// Car3's first child, as in SelectPlayer.
    /// </summary>
    IEnumerator WaitCar3()
    {
        yield return new WaitForSeconds(3);
        Transformation3.SetActive(false);
        Car3.transform.position = Transformation3.transform.position;
        Car3.transform.rotation = Transformation3.transform.rotation;
        Car3.SetActive(true);
		mainCamera.GetComponent<VehicleCamera>().target = Car3.transform.GetChild(0).gameObject.transform;
        gamePlayUI.GetComponent<GamePlayUIController>().ShowControls();
    }
}
