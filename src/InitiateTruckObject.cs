/*
 * Spawns the truck the player picked for the current level, and shows the level's objectives and a
 * clock that counts up. Start reads the "Level" and "SelectedTruckIndex" PlayerPrefs and fills the
 * objective panel from the per-level tables. It then picks a spawn point from the level's mode and
 * calls IntialteTruck. IntialteTruck clones the chosen prefab, scales it, and shows or hides
 * certain children depending on the mode. The clock stays at 00 : 00 until StartTime is called,
 * and the sound methods check the "Sound" setting before playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitiateTruckObject : MonoBehaviour
{


    /// <summary>
    /// Set in Start, so it is null for any caller that runs before this object's Start.
    /// </summary>
    public static InitiateTruckObject Instance;

    /// <summary>
    /// Indexed by "SelectedTruckIndex". Index 2 is handled differently throughout: its controller
    /// sits on a child, and it uses different child indices.
    /// </summary>
    public GameObject[] truckList;
    public GameObject Objective_Panel;
    public Transform spawnPoint;
    public Transform spawnPoint1;
    public Transform spawnPoint2;
    public Transform spawnPoint3;

    /// <summary>
    /// Holds the prefab first, then the spawned clone once Instantiate returns.
    /// </summary>
    GameObject playerTruck;
    Transform TruckSpawnPoint;

    public int SEC;
    public int MIN;
    public Text TXTTime;

    /// <summary>
    /// One entry per level, read at Level - 1, so level 1 shows 10000.
    /// </summary>
    public int[] Level_Coins = new int[] { 10000, 12500, 14000, 14500, 15250,16350,18050,19800 ,21050,22200,22800,23200,24150,25050,25800,26350,27000,28050,29050,30000};
    public int[] Level_Min, Level_Sec;

    /// <summary>
    /// One scene number per level, read at Level - 1; here it only appears in the log line in
    /// Start.
    /// </summary>
    int[] scene = new int[] { 1, 2, 1, 3, 2, 3, 4, 5, 5, 4, 6, 7, 6, 8, 7, 8, 9, 10, 9, 10 };

    /// <summary>
    /// Per-level mode at index Level - 1. Mode 0 uses spawnPoint or spawnPoint1 and hides two truck
    /// children; mode 1 uses spawnPoint2 or spawnPoint3 and shows them.
    /// </summary>
    int[] mode = new int[] { 0, 0, 1, 0, 1, 1, 0, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 1, 0 };

    /// <summary>
    /// Guards StartTime so the clock coroutine is started at most once.
    /// </summary>
    bool firstTime = true;
    // Start is called before the first frame update
    void Start()
    {



        Instance = this;

        // Level_Min and Level_Sec pair up per level, so level 4 gives 5 and 0, shown as "05 : 00".
        // Every table here holds 20 entries, so "Level" must be between 1 and 20.
        Level_Min = new int[] { 3, 3, 3, 5, 3, 6, 7, 3,4,10,8,4,7,7,4,7,7,7,7,7 };
        Level_Sec = new int[] { 30, 40, 30, 0, 40, 0, 30, 30,30,0,30,0,50,30,0,0,0,30,30,30 };
        
        Objective_Panel.SetActive(true);


        // The panel texts are reached by child position, so they must sit at exactly these indices
        // under the panel's first child.
        Objective_Panel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Level " + PlayerPrefs.GetInt("Level", 1) + " Objectives";

        Objective_Panel.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "" + Level_Coins[PlayerPrefs.GetInt("Level", 1) - 1] ;

        // ToString("00") pads each part to two digits, so level 1 shows "03 : 30".
        Objective_Panel.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = Level_Min[PlayerPrefs.GetInt("Level", 1) - 1].ToString("00") + " : " + Level_Sec[PlayerPrefs.GetInt("Level", 1) - 1].ToString("00");

        // The clock counts up from zero; the level limits above are only displayed, not compared
        // against here.
        MIN = 0;
        SEC = 0;

        TXTTime.text = MIN.ToString("00") + " : " + SEC.ToString("00");

        // Level 1 has mode 0 anyway, so this branch picks the same point as the next one.
        if (PlayerPrefs.GetInt("Level", 1) == 1)
        {

            if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
            {
                TruckSpawnPoint = spawnPoint1;
            }
            else
            {
                TruckSpawnPoint = spawnPoint;
            }


        }
        else if (mode[PlayerPrefs.GetInt("Level", 1) - 1] == 0)
        {

            if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
            {
                TruckSpawnPoint = spawnPoint1;
            }
            else
            {
                TruckSpawnPoint = spawnPoint;
            }

          


        }
        else
        {
            // Mode 1 levels, such as level 3, use the second pair of points, and truck 2 again
            // takes the odd-numbered one.
            if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
            {
                TruckSpawnPoint = spawnPoint3;
            }
            else
            {
                TruckSpawnPoint = spawnPoint2;
            }
        }

        print("Current level :-" + PlayerPrefs.GetInt("Level", 1) + " ,Current_Scene :-" + scene[PlayerPrefs.GetInt("Level", 1) - 1] + " ,Mode :-" + mode[PlayerPrefs.GetInt("Level", 1) - 1]);
     
        // Needs TruckSpawnPoint set above, so it must run after the branch.
        IntialteTruck();
    }

    public void IntialteTruck()
    {



        // The prefab itself is edited before cloning. Enabling its controller first makes the
        // clone start with the controller on.
        playerTruck = truckList[PlayerPrefs.GetInt("SelectedTruckIndex", 0)];


        if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
        {
         
            // Truck 2 keeps its controller on a child object, so GetComponentInChildren is used.
            playerTruck.GetComponentInChildren<RCCCarControllerV2>().enabled = true;
        }
        else
        {
         
            playerTruck.GetComponent<RCCCarControllerV2>().enabled = true;
        }

        playerTruck = Instantiate(playerTruck, TruckSpawnPoint.position, TruckSpawnPoint.rotation);


        



        // Trucks 0 and 1 are scaled through whichever controller FindObjectOfType returns. Truck 2
        // is scaled directly through the clone and two of its children.
        if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 0)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 1)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.localScale = new Vector3(0.69f, 0.69f, 0.69f);

        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
        {
            playerTruck.transform.localScale = new Vector3(0.8f, 0.8f, 0.75f);

            playerTruck.transform.GetChild(1).localScale = new Vector3(2.578369f, 3.0f, 2.578368f);

            playerTruck.transform.GetChild(1).GetChild(1).localScale = new Vector3(1.0f, 0.87f, 1.0f);
        }


        // Mode 0 hides children 6 and 7 (5 and 6 for truck 2), and mode 1 shows them, so the same
        // prefab serves both modes.
        if (mode[PlayerPrefs.GetInt("Level", 1) - 1] == 0)
        {


            if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 0)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(false);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(7).gameObject.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 1)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(false);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(7).gameObject.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(5).gameObject.SetActive(false);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(false);
            }

        }



        else
        {

            if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 0)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(true);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(7).gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 1)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(true);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(7).gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("SelectedTruckIndex", 0) == 2)
            {
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(5).gameObject.SetActive(true);
                FindObjectOfType<RCCCarControllerV2>().transform.GetChild(6).gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Needs RCCCarControllerV2.Instance to be set. Plays this object's AudioSource, then five
    /// sounds on that controller, only while "Sound" is 1 (the default).
    /// </summary>
    public void Click_Button_Sound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {

            print("Click Button Sound______________________________________");
            GetComponent<AudioSource>().Play();
            RCCCarControllerV2.Instance.engineSoundOn.Play();
            RCCCarControllerV2.Instance.engineSoundOff.Play();
            RCCCarControllerV2.Instance.skidSound.Play();
            RCCCarControllerV2.Instance.windSound.Play();
            RCCCarControllerV2.Instance.brakeSound.Play();

        }
    }

    /// <summary>
    /// Same check as above, but plays only this object's AudioSource.
    /// </summary>
    public void Button_Click_Sound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {

            print("Button Click Sound______________________________________");
            GetComponent<AudioSource>().Play();

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Later calls do nothing once firstTime is false.
    /// </summary>
    public void StartTime()
    {
        if (firstTime)
        {
            firstTime = false;
            StartCoroutine(updateTime());

        }
       
    }

    /// <summary>
    /// Each run waits one second, ticks once and then starts a fresh run of itself, so the clock
    /// keeps going for as long as this object lives.
    /// </summary>
    IEnumerator updateTime()
    {

        yield return new WaitForSeconds(1.0f);
        SEC++;
        // At 60 seconds the minute rolls over, so 00 : 59 becomes 01 : 00.
        if(SEC == 60)
        {
            MIN++;
            SEC = 0;


        }

        TXTTime.text = MIN.ToString("00") + " : " + SEC.ToString("00");

        StartCoroutine(updateTime());
    }




}
