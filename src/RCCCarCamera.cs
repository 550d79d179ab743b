/*
 * Combines a chase camera with in-level menu and level-progress handling for the player's truck.
 * Start finds the car, caches its Rigidbody and sets day or night content for the saved level.
 * Update eases the tilt and field of view from the car's velocity and handles Escape, and
 * LateUpdate places the camera behind the car and looks at it. The button handlers pause by
 * freezing the car's bodies, resume by unfreezing them, and retry or advance by waiting for the
 * click clip before showing an interstitial and loading a scene chosen through the scene table.
 * Advancing also checks upgrade values stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class RCCCarCamera : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it is null until this camera's Start has run.
	/// </summary>
	public static RCCCarCamera Instance;
    public Transform playerCar;
	Rigidbody playerRigid;
	Camera cam;

	public float distance = 6.0f;
	public float height = 2.0f;
	public float heightOffset = 0.75f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public bool useSmoothRotation = true;

	public float minimumFOV = 50f;
	public float maximumFOV = 70f;
	public float maximumTilt = 15f;
	float tiltAngle = 0f;


    public GameObject dayModeContent;
    public GameObject nightModeContent;
    public Material[] skyBoxMaterials;
    GameObject headLights;
    public Button btnSceneMode;

    AudioSource[] allAudioSources;

    public GameObject Outer_Panel;
    public GameObject Warnning_Panel;
    public GameObject Upgrade_Warning;
    public GameObject Loading_Panel;
    public GameObject Padado;
    public GameObject Congras;
    public GameObject Padado2;
    /// <summary>
    /// scene maps a 1-based Level value to the scene number to load; for example Level 3 reads
    /// scene[2] = 1 and loads "Level1". Both tables have 20 entries, so Level must stay between 1
    /// and 20.
    /// </summary>
    int[] scene = {1,2,1,3,2,3,4,5,5,4,6,7,6,8,7,8,9,10,9,10};
    /// <summary>
    /// mode picks the skybox index for each level and chooses day (0) or night (1) content.
    /// </summary>
    int[] mode = {0,0,1,0,1,1,0,1,0,1,0,0,1,0,1,1,0,1,1,0};
    // Use this for initialization
    void Start () {
        Instance = this;
        Loading_Panel.SetActive(false);
        if (Congras!=null){
            Congras.SetActive(false);
            Padado2.SetActive(false);
        }
        // FromGame_Over is only reset when an InterstitialAdTest exists in the scene.
        if (FindObjectOfType<InterstitialAdTest>()!=null)
        {
          InterstitialAdTest.Instance.FromGame_Over = false;
        }
       if (Padado!=null)
       {
            Padado.SetActive(false);
            
       }
       if (Padado2!=null){
            Padado2.SetActive(false);
       }
		// If no car is found, Start returns before caching the Rigidbody and camera and before
		// DayModeChange, so Update and LateUpdate then return early.
		if (!playerCar) {
			if (FindObjectOfType<RCCCarControllerV2>())
				playerCar = FindObjectOfType<RCCCarControllerV2>().transform;
			else 
				return;
		}

		playerRigid = playerCar.GetComponent<Rigidbody>();
		cam = GetComponent<Camera> ();

		if (GetComponent<RCCCamManager>())
			GetComponent<RCCCamManager>().target = playerCar;

        headLights = GameObject.Find("HeadLights");
        DayModeChange();

    }
    /// <summary>
    /// Reads Level (1 if unset) and indexes mode with Level - 1; for example Level 3 gives mode[2]
    /// = 1, which selects skyBoxMaterials[1] and shows the night content. Level 1 takes its own
    /// branch, but since mode[0] is 0 the result matches the general path.
    /// </summary>
    public void DayModeChange()
    {
        if (PlayerPrefs.GetInt("Level", 1) == 1)
        {
            RenderSettings.skybox = skyBoxMaterials[mode[0]];
            dayModeContent.SetActive(true);
            nightModeContent.SetActive(false);
        }
        else
        {
            RenderSettings.skybox = skyBoxMaterials[mode[PlayerPrefs.GetInt("Level", 1) - 1]];
            if (mode[PlayerPrefs.GetInt("Level", 1)-1] == 0)
            {
                dayModeContent.SetActive(true);
                nightModeContent.SetActive(false);
            }
            else
            {
                dayModeContent.SetActive(false);
                nightModeContent.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The three audio helpers reload the array from the car controller on each call, so they act
    /// on whatever sources it holds at that moment.
    /// </summary>
    void StopAllAudio()
    {
        allAudioSources = RCCCarControllerV2.Instance.allAudioSources1;
        foreach (var item in allAudioSources)
        {
            item.Stop();
        }
    }
    void PauseAllAudio()
    {
        allAudioSources = RCCCarControllerV2.Instance.allAudioSources1;
        foreach (var item in allAudioSources)
        {
            item.Pause();
        }
    }
    void PlayAllAudio()
    {
        allAudioSources = RCCCarControllerV2.Instance.allAudioSources1;
        foreach (var item in allAudioSources)
        {
            item.Play();
        }
    }
    public void pauseGame()
    {
        print("Game Pause_________________________________________");
        InitiateTruckObject.Instance.Button_Click_Sound();
        allAudioSources = RCCCarControllerV2.Instance.allAudioSources1;
        // The coroutine is started by name, so it can be stopped by name here and in Resume;
        // restarting it keeps repeated presses from stacking pauses.
        StopCoroutine("pauseGame_1");
        StartCoroutine("pauseGame_1");
       
    }
    /// <summary>
    /// Freezes the car body plus one more Rigidbody that depends on SelectedTruckIndex: the car's
    /// sixth child for indices 0 and 1, and the second child of the car's parent for index 2; any
    /// other index freezes nothing.
    /// </summary>
    IEnumerator pauseGame_1()
    {
        if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 0)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            RCCCarControllerV2.Instance.gameObject.transform.GetChild(5).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 1)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            RCCCarControllerV2.Instance.gameObject.transform.GetChild(5).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            RCCCarControllerV2.Instance.gameObject.transform.parent.transform.GetChild(1).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }

        // WaitForSeconds runs on scaled time, so the wait for the click clip must finish before
        // timeScale is set to 0.
        yield return new WaitForSeconds(InitiateTruckObject.Instance.gameObject.GetComponent<AudioSource>().clip.length);
     
        PauseAllAudio();
        Time.timeScale = 0;
    }
    /// <summary>
    /// timeScale has to be restored first, or the WaitForSeconds in Retry_1 would never finish
    /// after a pause.
    /// </summary>
    public void Retry()
    {
        print("Retry_________________________________________");
        if(Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
       
        if(Padado != null)
        {
            print("Padado True From Retry............");
            Padado.SetActive(true);
        }

        InitiateTruckObject.Instance.Button_Click_Sound();
       
        StartCoroutine(Retry_1());
    } 
    /// <summary>
    /// Reloads the current level's scene: for example Level 5 reads scene[4] = 2 and loads
    /// "Level2". It needs an InterstitialAdTest in the scene to call ShowInterstitial.
    /// </summary>
    IEnumerator Retry_1()
    {
        yield return new WaitForSeconds(InitiateTruckObject.Instance.gameObject.GetComponent<AudioSource>().clip.length);
        FindObjectOfType<InterstitialAdTest>().ShowInterstitial();
        SceneManager.LoadSceneAsync("Level" + scene[PlayerPrefs.GetInt("Level", 1) - 1]);
    }

    /// <summary>
    /// cl is the next level. The move goes ahead only when the int stored under "level" + cl is 1;
    /// otherwise the warning panels appear. For each truck index, levels 6–10 and 11–15 are checked
    /// by Check_Engine against that truck's thresholds, and other levels are saved and loaded
    /// straight away. For example, truck 0 on Level 7 gives cl = 8 and Check_Engine(0, 8, 3800,
    /// 350, 7000, msg).
    /// </summary>
    public void NextLevel()
    {
        print("Next Level_________________________________________");
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        InitiateTruckObject.Instance.Button_Click_Sound();
        
        int cl = PlayerPrefs.GetInt("Level", 1) + 1;
        print("Total Stars :==> " + PlayerPrefs.GetInt("TotalStar"));
       
        if (PlayerPrefs.GetInt("level" + cl) == 1)
        {
            int index = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
            
            switch (index)
            {
                case 0:
                    // msg is in scope for the whole switch block, so cases 1 and 2 assign this
                    // same variable.
                    string msg = "";
                    if(cl > 5 && cl < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(index, cl, 3800, 350, 7000, msg);
                    }
                    else if(cl > 10 && cl < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(index, cl, 4800, 550, 8000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", cl);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        StartCoroutine(Nextlevel_1());
                    }                    
                    
                    break;
                case 1:
                    
                    if (cl > 5 && cl < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(index, cl, 4300, 370, 8000, msg);
                    }
                    else if (cl > 10 && cl < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(index, cl, 5300, 570, 9000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", cl);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        StartCoroutine(Nextlevel_1());
                    }                    
                
                    
                    break;
                case 2:
                    if (cl > 5 && cl < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(index, cl, 5000, 400, 9000, msg);
                    }
                    else if (cl > 10 && cl < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(index, cl, 6000, 600, 10000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", cl);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        StartCoroutine(Nextlevel_1());
                    }

                 
                    break;
                // A truck index outside 0–2 never advances the level.
                default:
                    print("Default Case From Checking Engine Upgration");
                    break;
            }
        }
        else
        {
            Outer_Panel.SetActive(true);
            Warnning_Panel.SetActive(true);
        }
    }

    /// <summary>
    /// Advances only when all three stored values for this truck ("E", "S" and "B" plus index,
    /// defaulting to 2800, 150 and 6000) reach e, s and b. With the defaults, truck 0 going to
    /// level 8 fails at once, because 2800 is below 3800, so msg goes into the Text on
    /// Upgrade_Warning's second child and the panel opens.
    /// </summary>
    void Check_Engine(int index, int level, int e, int s, int b,string msg)
    {
        if(PlayerPrefs.GetInt("E" + index, 2800) >= e && PlayerPrefs.GetInt("S" + index, 150) >= s && PlayerPrefs.GetInt("B" + index, 6000) >= b)
        {
            PlayerPrefs.SetInt("Level", level);
            print("Currnet level : " + PlayerPrefs.GetInt("Level"));
            StartCoroutine(Nextlevel_1());
        }
        else
        {
            // These logs read the keys without defaults, so unset values print 0 rather than the
            // defaults used in the check above.
            print("Your Truck no."+index+" has E == "+PlayerPrefs.GetInt("E"+index)+" S == "+ PlayerPrefs.GetInt("S" + index) + " B == "+ PlayerPrefs.GetInt("B" + index));
            print("Need >>> E = " + e+", S = "+s+", B"+b);
            Upgrade_Warning.transform.GetChild(1).GetComponent<Text>().text = msg;
            Outer_Panel.SetActive(true);
            Upgrade_Warning.SetActive(true);
        }
    }
    /// <summary>
    /// Level has already been saved as the new level, so the scene lookup loads the next level's
    /// scene.
    /// </summary>
    IEnumerator Nextlevel_1()
    {
        if(Padado != null)
        {
            print("Padado True From Next............");
            Padado.SetActive(true);
        }
        yield return new WaitForSeconds(InitiateTruckObject.Instance.gameObject.GetComponent<AudioSource>().clip.length);
        FindObjectOfType<InterstitialAdTest>().ShowInterstitial();
        SceneManager.LoadSceneAsync("Level" + scene[PlayerPrefs.GetInt("Level") - 1]);
    }
    /// <summary>
    /// timeScale is restored before the asynchronous load, since a pause may have left it at 0.
    /// </summary>
    public void BackToHome() {

        print("Home_________________________________________");

        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }


        Loading_Panel.SetActive(true);
        InitiateTruckObject.Instance.Button_Click_Sound();
        SceneManager.LoadSceneAsync("Home");
    }
    public void switchGarage()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        print("Load Garage_________________________________________");
        // FromUpgrade records whether the garage was opened while the upgrade warning was showing.
        if (Upgrade_Warning.activeSelf)
        {
            PlayerPrefs.SetInt("FromUpgrade", 1);
        }
        else
        {
            PlayerPrefs.SetInt("FromUpgrade", 0);
        }
        InitiateTruckObject.Instance.Button_Click_Sound();
        SceneManager.LoadSceneAsync("Garage");
    }
    public void Resume()
    {
        print("Game UnPause_________________________________________");
        // Stops a pending pause coroutine so it cannot set timeScale back to 0 after this resume.
        StopCoroutine("pauseGame_1");
        Time.timeScale = 1;

        // Clears all constraints on the same bodies pauseGame_1 froze, picked by the same
        // SelectedTruckIndex rules.
        if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 0)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            RCCCarControllerV2.Instance.gameObject.transform.GetChild(5).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 1)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            RCCCarControllerV2.Instance.gameObject.transform.GetChild(5).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
        {
            RCCCarControllerV2.Instance.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            RCCCarControllerV2.Instance.gameObject.transform.parent.transform.GetChild(1).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
        InitiateTruckObject.Instance.Button_Click_Sound();

        PlayAllAudio();

    }
    public void Congras_Open()
    {

        // The panel opens only on Level 20 while the car's lifePersentage is not zero.
        if (PlayerPrefs.GetInt("Level", 1) == 20 && RCCCarControllerV2.Instance.lifePersentage!=0)
        {
            Padado2.SetActive(true);
            Congras.SetActive(true);
        }
    }
    public void Congras_Close()
    {
        Congras.SetActive(false);
        Padado2.SetActive(false);
    }
    /// <summary>
    /// These two helpers let UI events show or hide any object passed to them.
    /// </summary>
    public void setActiveTrue(GameObject item)
    {
        item.SetActive(true);
    }
    public void setActiveFalse(GameObject item)
    {
        item.SetActive(false);
    }
    void Update () {
		
		if (!playerCar)
			return;

		// Refreshes the cached Rigidbody if the car's component has changed.
		if(playerRigid != playerCar.GetComponent<Rigidbody>())
			playerRigid = playerCar.GetComponent<Rigidbody>();

		// Tilt follows the negated sideways velocity in the car's local space, clamped to ±35 and
		// eased at a rate of 2 per second.
		tiltAngle  = Mathf.Lerp(tiltAngle, Mathf.Clamp(-playerCar.InverseTransformDirection(playerRigid.velocity).x, -35f, 35f), Time.deltaTime * 2f);

		if (!cam)
			cam = GetComponent<Camera>();
		
		// Mathf.Lerp clamps t, so the field of view reaches maximumFOV at 50 m/s; for example 25
		// m/s gives t = 0.5 and a field of view of 60.
		cam.fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, (playerRigid.velocity.magnitude * 3.0f) / 150f);


        // Escape opens the pause menu only when the pause, finish, bonus-coin and objective panels
        // are all hidden. Otherwise it closes the upgrade warning or the warning panel, along with
        // Outer_Panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!RCCCarControllerV2.Instance.PausePanel.activeSelf && !RCCCarControllerV2.Instance.GameFinishPanel.activeSelf && !RCCCarControllerV2.Instance.BonusCoinPanel.activeSelf && !InitiateTruckObject.Instance.Objective_Panel.activeSelf)
            {
                RCCCarControllerV2.Instance.PausePanel.SetActive(true);
                pauseGame();
            }
            else
            {
                if (Upgrade_Warning.activeSelf)
                {                   
                    Upgrade_Warning.SetActive(false);
                    Outer_Panel.SetActive(false);
                }
                else if (Warnning_Panel.activeSelf)
                {
                    
                    Warnning_Panel.SetActive(false);
                    Outer_Panel.SetActive(false);

                }
            }
        }
        // Keeps Outer_Panel on for as long as the upgrade warning is showing.
        if (Upgrade_Warning.activeSelf)
        {
            Outer_Panel.SetActive(true);
        }
    }

	void LateUpdate () {
				
		if (!playerCar || !playerRigid)
			return;

		// Forward velocity in the car's local space, scaled by 3; it is negative when reversing.
		float currentSpeed = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z * 3.0f;
				
		// Calculate the current rotation angles
		float wantedRotationAngle = playerCar.eulerAngles.y;
		float wantedHeight = playerCar.position.y + height;
				
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		if (useSmoothRotation)
			rotationDamping = Mathf.Lerp(0f, 3f, (playerRigid.velocity.magnitude * 3.0f) / 40f);
		
		// Below -10 (about 3.3 m/s in reverse) the target yaw turns 180°, so the camera swings in
		// front of the car while it reverses.
		if (currentSpeed < -10f)
			wantedRotationAngle = playerCar.eulerAngles.y + 180f;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight + Mathf.Lerp(-1f, 0f, (playerRigid.velocity.magnitude * 3.0f) / 20f), heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = playerCar.position; 
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);		
		
		// Always look at the target
		transform.LookAt(new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));

		// Roll uses tiltAngle but is clamped to ±10, which is tighter than the ±35 applied to
		// tiltAngle itself.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10f, 10f));

	}

}
