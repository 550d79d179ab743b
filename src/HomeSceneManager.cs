/*
 * Runs the home menu. On Start it shows the saved truck, seeds default PlayerPrefs on first
 * launch, unlocks levels from the star total and draws each level button's stars or lock. Picking
 * a level goes through setCurrentLevel, which checks the lock, then Check_Engine, which checks
 * truck stats, then Open_IntroPanel; SwitchScene then loads the scene for the stored Level. The
 * field i is a shared cursor over cached offline ads, saved as App_ID, and Escape in Update closes
 * the topmost open panel in a fixed priority order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class HomeSceneManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it refers to whichever instance ran Start last.
    /// </summary>
    public static HomeSceneManager Instance;

    /// <summary>
    /// Indexed by the saved SelectedTruckIndex; Start activates entries 0 to 2, so at least three
    /// trucks are expected.
    /// </summary>
    public GameObject[] Trucks;
    public Transform[] spawnPoints;
    public Text txtCoins, txtStars;
    public GameObject animObject, mainCamera, mainCanvas, loadingCanvas, controlPanel, Content, level_Lock_Warning, OuterPanel_1, OuterPanel, OuterPanel_2, Exit_Panel, Upgrade_Warning, Level_Panel, Intro_Panel;
    public GameObject OfflineAds;
    public GameObject MoreGame;

    /// <summary>
    /// i is the offline ad cursor: loaded from App_ID in Start and advanced by both ShowOfflineAds
    /// methods. currentindex keeps the index of the ad last shown, for Download. skipped counts
    /// consecutive missing ad indices and ends the retry recursion.
    /// </summary>
    int i, currentindex, skipped;
    public GameObject Thnku, Main_emoji;
    public Sprite[] emoji_list;

    [HideInInspector]
    public int switchScene = 1;
    /// <summary>
    /// Maps a level to a scene: level L loads "Level" + scene[L-1]. For example, level 4 reads
    /// scene[3] = 3 and loads "Level3". Twenty entries cover levels 1 to 20, and each scene is
    /// shared by two levels.
    /// </summary>
    int[] scene = new int[] { 1, 2, 1, 3, 2, 3, 4, 5, 5, 4, 6, 7, 6, 8, 7, 8, 9, 10, 9, 10 };

    public Image Image_ladnscap, Image_Icon;
    int emoj_index;
    GameObject emoj;
    Vector2 emoj_po;

    public delegate void BackButtonDelegate();
    BackButtonDelegate BackEvent;

    void Start()
    {
        Instance = this;

        BackEvent = OpenExitPannel;

        Main_emoji.SetActive(false);
        Thnku.SetActive(false);
        OfflineAds.SetActive(false);
        Intro_Panel.SetActive(false);

        print(" ----------------------------------- Truck : " + PlayerPrefs.GetInt("SelectedTruckIndex", 0));

        // A saved index of 0, 1 or 2 activates that truck. Any other saved value activates
        // Trucks[0] instead.
        if (PlayerPrefs.GetInt("SelectedTruckIndex",0) == 0)
        {
            Trucks[(PlayerPrefs.GetInt("SelectedTruckIndex"))].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex") == 1)
        {
            Trucks[(PlayerPrefs.GetInt("SelectedTruckIndex"))].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("SelectedTruckIndex") == 2)
        {
            Trucks[(PlayerPrefs.GetInt("SelectedTruckIndex"))].SetActive(true);
        }
        else
        {
            Trucks[0].SetActive(true);
        }

        if (Trucks[(PlayerPrefs.GetInt("SelectedTruckIndex"))].activeSelf)
            print("Truck Dekhayo..........................");

        // FirstTime defaults to 1, so this block runs once on a fresh install. It zeroes coins and
        // stars, sets the truck lock flags, unlocks levels 1 to 10, locks levels 11 to 20 and
        // clears every level's stars.
        if (PlayerPrefs.GetInt("FirstTime", 1) == 1)
        {
            PlayerPrefs.SetInt("FirstTime", 0);
            PlayerPrefs.SetInt("TotalCoins", 0);
            PlayerPrefs.SetInt("TotalStar", 0);
            PlayerPrefs.SetInt("ShowAds", 1);
            PlayerPrefs.SetInt("Truck0Lock", 1);
            PlayerPrefs.SetInt("Truck1Lock", 0);
            PlayerPrefs.SetInt("Trucik2Lock", 0);
            PlayerPrefs.SetInt("Level", 1);

            for (int i = 1; i < 21; i++)
            {
                if (i < 11)
                {
                    PlayerPrefs.SetInt("level" + i, 1);
                    PlayerPrefs.SetInt("star" + i, 0);
                }
                else
                {
                    PlayerPrefs.SetInt("level" + i, 0);
                    PlayerPrefs.SetInt("star" + i, 0);
                }
            }
        }

        // Only the stored string "1" enables the MoreGame button component; any other value or a
        // missing key disables it. The null checks let a scene leave MoreGame unassigned.
        if (PlayerPrefs.GetString("Status", "0") == "1")
        {
            if (MoreGame != null)
            {
                MoreGame.GetComponent<Button>().enabled = true;
            }
        }
        else
        {
            if (MoreGame != null)
            {
                MoreGame.GetComponent<Button>().enabled = false;
            }
        }

        // Resumes the offline ad rotation from the saved position.
        i = PlayerPrefs.GetInt("App_ID", 0);
        // From_Splash defaults to 1 and is cleared before the interstitial is shown. Later Start
        // calls skip the ad while the flag stays 0.
        if (PlayerPrefs.GetInt("From_Splash", 1) == 1)
        {
            PlayerPrefs.SetInt("From_Splash", 0);
            InterstitialAdTest.Instance.ShowInterstitial();
        }

        // Walks level buttons 1 to 20 as Content children 0 to 19. The unlock checks use a strict
        // greater-than: 26 stars unlock levels 11 to 15, 41 stars unlock 16 to 19, and 51 stars
        // unlock 20. These unlocks are saved and never undone here. Children 2 to 5 show 0, 1, 2
        // or 3+ stars, and child 6 is the lock overlay.
        for (int i = 1; i < 21; i++)
        {
            if (PlayerPrefs.GetInt("TotalStar") > 25)
            {
                PlayerPrefs.SetInt("level" + 11, 1);
                PlayerPrefs.SetInt("level" + 12, 1);
                PlayerPrefs.SetInt("level" + 13, 1);
                PlayerPrefs.SetInt("level" + 14, 1);
                PlayerPrefs.SetInt("level" + 15, 1);
            }
            if (PlayerPrefs.GetInt("TotalStar") > 40)
            {
                PlayerPrefs.SetInt("level" + 16, 1);
                PlayerPrefs.SetInt("level" + 17, 1);
                PlayerPrefs.SetInt("level" + 18, 1);
                PlayerPrefs.SetInt("level" + 19, 1);
            }
            if (PlayerPrefs.GetInt("TotalStar") > 50)
            {
                PlayerPrefs.SetInt("level" + 20, 1);
            }
            if (PlayerPrefs.GetInt("level" + (i)) == 1)
            {
                Content.transform.GetChild(i - 1).GetChild(2).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(3).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(4).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(5).gameObject.SetActive(false);
                // Only buttons for levels 6 to 20 have child 6 cleared on unlock; buttons 1 to 5
                // are not touched there.
                if (i > 5)
                {
                    Content.transform.GetChild(i - 1).GetChild(6).gameObject.SetActive(false);
                }
                // Any stored star count of 3 or more falls into the last branch and shows child 5.
                if (PlayerPrefs.GetInt("star" + i, 0) == 0)
                {
                    Content.transform.GetChild(i - 1).GetChild(2).gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("star" + i, 0) == 1)
                {
                    Content.transform.GetChild(i - 1).GetChild(3).gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("star" + i, 0) == 2)
                {
                    Content.transform.GetChild(i - 1).GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    Content.transform.GetChild(i - 1).GetChild(5).gameObject.SetActive(true);
                }
            }
            else
            {
                Content.transform.GetChild(i - 1).GetChild(2).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(3).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(4).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(5).gameObject.SetActive(false);
                Content.transform.GetChild(i - 1).GetChild(6).gameObject.SetActive(true);
            }
        }

        // Concatenating with string.Empty turns the int totals into display text.
        txtCoins.text = string.Empty + PlayerPrefs.GetInt("TotalCoins");
        txtStars.text = string.Empty + PlayerPrefs.GetInt("TotalStar");
    }

    /// <summary>
    /// Uses the same rotation as ShowOfflineAds, but puts the icon on the first image and the
    /// landscape picture on the second, and activates both. It reads "texture_landscape" + i and
    /// "Icon" + i from persistentDataPath and does nothing when totalcount_landscape is 0.
    /// </summary>
    public void ShowOfflineAds1(Image image, Image image1)
    {
        print("App_ID----------------------------------?      " + PlayerPrefs.GetInt("App_ID", 0));
        print("totalcount----------------------------------?      " + PlayerPrefs.GetInt("totalcount_landscape", 0));

        if (PlayerPrefs.GetInt("totalcount_landscape", 0) == 0)
            return;

        // Set before the file check. A skip recurses and overwrites it, so it ends as the index
        // actually shown.
        currentindex = i;
        // 1x1 placeholders; LoadImage resizes each texture to the decoded image.
        Texture2D texture2D = new Texture2D(1, 1);
        Texture2D texture_icon = new Texture2D(1, 1);

        print(" File.Exists-----------------------------?      " + File.Exists(Application.persistentDataPath + "/texture_landscape" + i));
        print(" File.Exists-----------------------------?      " + File.Exists(Application.persistentDataPath + "/Icon" + i));


        // An index is skipped when either file is missing, so only complete ad pairs are shown.
        if (!File.Exists(Application.persistentDataPath + "/texture_landscape" + i)  || !File.Exists(Application.persistentDataPath + "/Icon" + i))
        {
            // Example: with a count of 3 and a missing pair at index 2, i becomes 3, wraps to 0,
            // and the next call tries index 0.
            i++;
            // Wraps the index back to 0 at totalcount or past it (a stored index from a longer
            // list), so indices run 0..totalcount-1.
            if (i >= PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                i = 0;
            }
            // Once every index has been skipped, no complete pair is cached and nothing is shown.
            if (++skipped > PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                skipped = 0;
                return;
            }
            // Retries the next index with the same images. Example with a count of 2 and no files
            // at all: i goes 0→1, 1→0, 0→1 while skipped reaches 1, 2, 3. The third skip exceeds
            // 2, so the method returns having shown nothing.
            ShowOfflineAds1(image, image1);
        }
        else
        {
            // Resets the skip budget so the next call starts fresh.
            skipped = 0;
            texture_icon.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/Icon" + i));
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sprite = Sprite.Create(texture_icon, new Rect(0, 0, texture_icon.width, texture_icon.height), new Vector2(0.0f, 0.0f));
            image.sprite = sprite;

            image.gameObject.SetActive(true);

            
            texture2D.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/texture_landscape" + i));
            Sprite sprite1 = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.0f, 0.0f));
            image1.sprite = sprite1;
            image1.gameObject.SetActive(true);

            // Moves past the shown ad and saves the position, so the next call, even after a
            // restart, shows the next pair. Example: with a count of 3 and index 2 shown, i
            // becomes 3, equals the count, resets to 0, and App_ID is saved as 0.
            i++;

            print("totalcount  ------------------  >     " + PlayerPrefs.GetInt("totalcount_landscape", 0));

            if (i == PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                i = 0;
            }
            PlayerPrefs.SetInt("App_ID", i);

            print("App_ID----------set ------------------------?   >>>   " + PlayerPrefs.GetInt("App_ID", 0));
        }
    }

    /// <summary>
    /// Puts the landscape picture into image and the icon into image1 without activating either. A
    /// skip retries with the Image_ladnscap and Image_Icon fields rather than the parameters, so
    /// retries always target those fields.
    /// </summary>
    public void ShowOfflineAds(Image image, Image image1)
    {
        if (PlayerPrefs.GetInt("totalcount_landscape", 0) == 0)
            return;

        currentindex = i;
        Texture2D texture2D = new Texture2D(1, 1);
        Texture2D texture_icon = new Texture2D(1, 1);

        if (!File.Exists(Application.persistentDataPath + "/texture_landscape" + i) || !File.Exists(Application.persistentDataPath + "/Icon" + i))
        {
            i++;
            if (i >= PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                i = 0;
            }
            if (++skipped > PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                skipped = 0;
                return;
            }
            ShowOfflineAds(Image_ladnscap, Image_Icon);
        }
        else
        {
            skipped = 0;
            texture_icon.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/Icon" + i));
            Sprite sprite = Sprite.Create(texture_icon, new Rect(0, 0, texture_icon.width, texture_icon.height), new Vector2(0.0f, 0.0f));
            image1.sprite = sprite;

            texture2D.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/texture_landscape" + i));
            Sprite sprite1 = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.0f, 0.0f));
            image.sprite = sprite1;
     
            i++;

            print("totalcount_landscape  ------------------  >     " + PlayerPrefs.GetInt("totalcount_landscape", 0));

            if (i == PlayerPrefs.GetInt("totalcount_landscape", 0))
            {
                i = 0;
            }
            PlayerPrefs.SetInt("App_ID", i);
            print("App_ID----------set ------------------------?   >>>   " + PlayerPrefs.GetInt("App_ID", 0));
        }
    }

    /// <summary>
    /// Opens the link saved under "Applink" + currentindex, meaning the ad most recently shown. A
    /// missing key passes "0".
    /// </summary>
    public void Download()
    {
        Application.OpenURL(PlayerPrefs.GetString("Applink" + currentindex, "0"));
    }

    public void Close_Offline_Ads()
    {
        Click_Button_Sound();
        OfflineAds.SetActive(false);
    }

    /// <summary>
    /// Sound defaults to on (1). The clip on this object's AudioSource is also what Rate_App_1
    /// waits for.
    /// </summary>
    public void Click_Button_Sound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing A saves a screenshot to the same file name each time, replacing the previous
        // one.
        if(Input.GetKeyDown(KeyCode.A))
        {
            ScreenCapture.CaptureScreenshot("ss1.png");

        }
        // Each press closes only the first open panel in this order. The exit panel opens only
        // when none of the three outer backdrops is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (OfflineAds.activeSelf)
            {
                OfflineAds.SetActive(false);
            }
            else if (Intro_Panel.activeSelf)
            {
                Intro_Panel.SetActive(false);
            }
            else if (level_Lock_Warning.activeSelf)
            {
                OuterPanel_1.SetActive(false);
                level_Lock_Warning.SetActive(false);
            }
            else if (Upgrade_Warning.activeSelf)
            {
                OuterPanel_1.SetActive(false);
                Upgrade_Warning.SetActive(false);
            }
            else if (Level_Panel.activeSelf)
            {
                OuterPanel.SetActive(false);
                Level_Panel.SetActive(false);
            }
            else if (controlPanel.activeSelf)
            {
                OuterPanel.SetActive(false);
                controlPanel.SetActive(false);
            }
            else if (Exit_Panel.activeSelf)
            {
                // Plays the closing animation; the panel is deactivated 0.5 seconds later.
                StartCoroutine("CloseExitPannel");
            }
            else if (!OuterPanel.activeSelf && !OuterPanel_1.activeSelf && !OuterPanel_2.activeSelf)
            {
                // Cancels a pending close by name, so a close still waiting out its delay cannot
                // hide the panel just reopened. Both places start that coroutine by name, so
                // stopping it by name works.
                StopCoroutine("CloseExitPannel");
                OpenExitPannel();
            }
        }
    }

    /* Exit pannel methodes Start*/
    public void OpenExitPannel()
    {
        // Resets the rating panel. It plays Rateus from the start and hides the chosen emoji and
        // the thanks label. It then returns the labels of rating buttons 2 to 6 to grey, size 13
        // and y −32, undoing any earlier pick.
        OuterPanel_2.SetActive(true);
        Exit_Panel.SetActive(true);
        Main_emoji.SetActive(false);
        Thnku.SetActive(false);
        Exit_Panel.GetComponent<Animator>().Play("Rateus", -1, 0.0f);

        for (int i = 2; i < 7; i++)
        {
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -32);
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<Text>().color = new Color32(178, 178, 178, 255);
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<Text>().fontSize = 13;
        }
    }
    /// <summary>
    /// Waits 0.5 seconds so the Rateus_rev animation can play before the panel and its backdrop are
    /// hidden.
    /// </summary>
    public IEnumerator CloseExitPannel()
    {
        Exit_Panel.GetComponent<Animator>().Play("Rateus_rev", -1, 0.0f);
        yield return new WaitForSeconds(0.5f);
        OuterPanel_2.SetActive(false);
        Exit_Panel.SetActive(false);
    }

    public void ExitGame_Y()
    {
        Click_Button_Sound();
        Application.Quit();
    }

    public void ExitGame_N()
    {
        Click_Button_Sound();
        StartCoroutine("CloseExitPannel");
    }

    /// <summary>
    /// index is the rating button's sibling index, 2 to 6, and selects emoji_list[index − 2], so
    /// emoji_list needs five sprites. Indexes 2 to 4 toggle Thnku off and on so it is freshly
    /// activated. Indexes 5 and 6 open the store page once the emoji is in place.
    /// </summary>
    public void Rate_emoj(int index)
    {
        Click_Button_Sound();
        // Stops the previous slide and label drop by name, where they were started by name.
        // Otherwise they would keep running against the reassigned emoj and emoj_po.
        StopCoroutine("Rate_emoj_1");
        StopCoroutine("emoji_text_anim");
        emoj_index = index;

        emoj = Exit_Panel.transform.GetChild(1).GetChild(emoj_index).gameObject;
        emoj_po = emoj.GetComponent<RectTransform>().anchoredPosition;

        if (index == 2 || index == 3 || index == 4)
        {
            Thnku.SetActive(false);
            Thnku.SetActive(true);
        }

        // On the first pick the main emoji appears directly over the chosen button. Later picks
        // slide it there through Rate_emoj_1.
        if (!Main_emoji.activeSelf)
        {
            Main_emoji.SetActive(true);
            Main_emoji.GetComponent<Image>().sprite = emoji_list[emoj_index - 2];
            Main_emoji.GetComponent<RectTransform>().anchoredPosition = emoj_po;
            if (emoj_index == 5 || emoj_index == 6)
            {
                StartCoroutine(Rate_App_1());
            }
        }
        else
        {
            Main_emoji.GetComponent<Image>().sprite = emoji_list[emoj_index - 2];
            StartCoroutine("Rate_emoj_1");
        }

        for (int i = 2; i < 7; i++)
        {
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -32);
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<Text>().color = new Color32(178, 178, 178, 255);
            Exit_Panel.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<Text>().fontSize = 13;
        }

        // Starts the label drop for the newly chosen button after every label was reset to −32.
        StartCoroutine("emoji_text_anim");

        // Enlarges and whitens the chosen label while the others stay grey at size 13.
        emoj.transform.GetChild(0).GetComponent<Text>().fontSize = 14;
        emoj.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Moves the main emoji toward emoj_po by up to 30 units per 0.01 s wait, then snaps it there.
    /// Only x is compared. Example: 95 units away takes steps of 30, 30, 30 and 5.
    /// </summary>
    IEnumerator Rate_emoj_1()
    {
        while (Main_emoji.GetComponent<RectTransform>().anchoredPosition.x != emoj_po.x)
        {
            yield return new WaitForSeconds(0.01f);
            Main_emoji.GetComponent<RectTransform>().anchoredPosition = Vector2.MoveTowards(Main_emoji.GetComponent<RectTransform>().anchoredPosition, emoj_po, 30f);
        }
        Main_emoji.GetComponent<RectTransform>().anchoredPosition = emoj_po;
        if (emoj_index == 5 || emoj_index == 6)
        {
            StartCoroutine(Rate_App_1());
        }
    }

    /// <summary>
    /// Lowers the chosen label 2 units per 0.01 s wait until y is −40 or below. Starting from −32,
    /// that takes four steps: −34, −36, −38, −40.
    /// </summary>
    IEnumerator emoji_text_anim()
    {
        while (emoj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y > -40f)
        {
            yield return new WaitForSeconds(0.01f);
            emoj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, emoj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y - 2f);
        }
    }

    public void Rate_App()
    {
        Click_Button_Sound();
        StartCoroutine(Rate_App_1());
    }

    /// <summary>
    /// Waits for the click clip's length so the sound can finish before the store page for this
    /// app's identifier opens.
    /// </summary>
    public IEnumerator Rate_App_1()
    {
        yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    /* Exit pannel methodes END*/

    public void setCurrentLevel(int level)
    {
        // A stored 0, or a missing key, means locked: the lock warning shows the same star
        // threshold that Start uses to unlock that level. Locked levels outside 11 to 20 only
        // print.
        if (PlayerPrefs.GetInt("level" + level) == 0)
        {
            setTrue(level_Lock_Warning);
            setTrue(OuterPanel_1);

            switch (level)
            {
                case 11:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 25 Star to unlock this level";
                    break;
                case 12:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 25 Star to unlock this level";
                    break;
                case 13:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 25 Star to unlock this level";
                    break;
                case 14:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 25 Star to unlock this level";
                    break;
                case 15:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 25 Star to unlock this level";
                    break;
                case 16:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 40 Star to unlock this level";
                    break;
                case 17:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 40 Star to unlock this level";
                    break;
                case 18:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 40 Star to unlock this level";
                    break;
                case 19:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 40 Star to unlock this level";
                    break;
                case 20:
                    level_Lock_Warning.transform.GetChild(1).GetComponent<Text>().text = "Need More than 50 Star to unlock this level";
                    break;
                default:
                    print("Default Case From setCurrentLevel");
                    break;
            }
            print("Currnet level : " + level);
        }
        else
        {
            // Unlocked levels 6 to 10 and 11 to 15 must pass a per-truck stat check; levels 1 to 5
            // and 16 to 20 open directly. Example: truck 1 on level 12 needs E ≥ 5300, S ≥ 570 and
            // B ≥ 9000. Truck indexes other than 0 to 2 only print.
            int selectedTruckIndex = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
            switch (selectedTruckIndex)
            {
                case 0:
                    string msg;
                    if (level > 5 && level < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(selectedTruckIndex, level, 3800, 350, 7000, msg);
                    }
                    else if (level > 10 && level < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(selectedTruckIndex, level, 4800, 550, 8000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", level);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        Open_IntroPanel();
                    }
                    break;
                case 1:
                    if (level > 5 && level < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(selectedTruckIndex, level, 4300, 370, 8000, msg);
                    }
                    else if (level > 10 && level < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(selectedTruckIndex, level, 5300, 570, 9000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", level);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        Open_IntroPanel();
                    }
                    break;
                case 2:
                    if (level > 5 && level < 11)
                    {
                        msg = "To Play this Level first Upgrade Your Truck with 5 level";
                        Check_Engine(selectedTruckIndex, level, 5000, 400, 9000, msg);
                    }
                    else if (level > 10 && level < 16)
                    {
                        msg = "To Play this Level First Fully Upgrade your Truck";
                        Check_Engine(selectedTruckIndex, level, 6000, 600, 10000, msg);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Level", level);
                        print("Currnet level : " + PlayerPrefs.GetInt("Level"));
                        Open_IntroPanel();
                    }
                    break;
                default:
                    print("Default Case From Checking Engine Upgration");
                    break;
            }
        }
    }
    /// <summary>
    /// Compares the truck's stored E, S and B against the minimums e, s and b. Missing keys default
    /// to 2800, 150 and 6000, which are below every threshold passed in here, so an unupgraded
    /// truck fails. On success it stores Level and opens the intro; otherwise it shows msg in the
    /// upgrade warning over OuterPanel_1.
    /// </summary>
    void Check_Engine(int index, int level, int e, int s, int b, string msg)
    {
        if (PlayerPrefs.GetInt("E" + index, 2800) >= e && PlayerPrefs.GetInt("S" + index, 150) >= s && PlayerPrefs.GetInt("B" + index, 6000) >= b)
        {
            PlayerPrefs.SetInt("Level", level);
            print("Currnet level : " + PlayerPrefs.GetInt("Level"));
            Open_IntroPanel();
        }
        else
        {
            print("Your Truck no." + (index) + " has E == " + PlayerPrefs.GetInt("E" + index) + " S == " + PlayerPrefs.GetInt("S" + index) + " B == " + PlayerPrefs.GetInt("B" + index));
            print("Need >>> E = " + e + ", S = " + s + ", B" + b);

            Upgrade_Warning.transform.GetChild(1).GetComponent<Text>().text = msg;
            setTrue(Upgrade_Warning);
            setTrue(OuterPanel_1);
        }
    }


    /// <summary>
    /// Shows the offline ad panel alongside the intro panel and closes the level panel and all
    /// three backdrops. Each level opened advances the ad rotation by one.
    /// </summary>
    public void Open_IntroPanel()
    {
        print("Offline Ads..............................");
        OfflineAds.SetActive(true);
        ShowOfflineAds(Image_ladnscap, Image_Icon);
        Intro_Panel.SetActive(true);
        Level_Panel.SetActive(false);
        OuterPanel.SetActive(false);
        OuterPanel_1.SetActive(false);
        OuterPanel_2.SetActive(false);
    }
    /// <summary>
    /// Hides the menu and camera, shows the loading screen, and picks the scene from the stored
    /// Level. Level defaults to 1 and maps through scene[0] to "Level1".
    /// </summary>
    public void SwitchScene()
    {
        animObject.SetActive(true);
        mainCanvas.SetActive(false);
        mainCamera.SetActive(false);
        loadingCanvas.SetActive(true);

        switchScene = scene[PlayerPrefs.GetInt("Level",1)-1];
        InterstitialAdTest.Instance.ShowInterstitial();
        StartCoroutine(startSwitchScene());
    }

    IEnumerator startSwitchScene()
    {
        // The scene loads only after a fixed 6-second wait; the async load is started but not
        // awaited.
        yield return new WaitForSeconds(6f);
        SceneManager.LoadSceneAsync("Level" + switchScene);
    }

    /* Garage switch methodes Start*/

    public void switchGarage()
    {
        // Saves FromUpgrade as 1 when the garage is entered while the upgrade warning is showing,
        // and 0 otherwise.
        if (Upgrade_Warning.activeSelf)
        {
            PlayerPrefs.SetInt("FromUpgrade", 1);
        }
        else
        {
            PlayerPrefs.SetInt("FromUpgrade", 0);
        }

        SceneManager.LoadSceneAsync("Garage");
    }
    /* Garage switch methodes END */

    /* More agme button methode START*/
    public void MoreApps()
    {
        StartCoroutine(Check_Net_For_MoreApp());
    }

    /// <summary>
    /// Uses a web request as a connection check. The developer's store page opens only when the
    /// request reports no error; otherwise nothing happens.
    /// </summary>
    IEnumerator Check_Net_For_MoreApp()
    {
        WWW www = new WWW("http://google.com");
        yield return (www);

        if (www.error == null)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Brisavio+Game+Studios");
        }
    }
    /* More agme button methode END*/

    public void ToggleObject(GameObject toggleObject)
    {
        toggleObject.SetActive(!toggleObject.activeSelf);
    }

    public void setFalse(GameObject Object)
    {
        Object.SetActive(false);
    }
    public void setTrue(GameObject Object)
    {
        // The object named ControlsPanel highlights the saved control choice. With Control 0,
        // child 1 is full size and opaque while child 2 is at 0.9 scale and alpha 125; with 1 the
        // roles swap. Child 2 keeps a negative x scale, so it stays mirrored.
        if(Object.name == "ControlsPanel")
        {
            if (PlayerPrefs.GetInt("Control", 0) == 0)
            {
                controlPanel.transform.GetChild(1).localScale = new Vector3(1, 1, 1);
                controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                controlPanel.transform.GetChild(2).localScale = new Vector3(-0.9f, 0.9f, 0.9f);
                controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 125);

            }
            else
            {
                controlPanel.transform.GetChild(1).localScale = new Vector3(0.9f, 0.9f, 0.9f);
                controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
                controlPanel.transform.GetChild(2).localScale = new Vector3(-1f, 1f, 1f);
                controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
        }
        Object.SetActive(true);
    }

    public void selectControl(string control)
    {
        // "Arrow" saves 1 and any other string saves 0, using the same visuals that setTrue
        // applies when the panel opens.
        if (control.Equals("Arrow"))
        {
            PlayerPrefs.SetInt("Control", 1);
            controlPanel.transform.GetChild(1).localScale = new Vector3(0.9f, 0.9f, 0.9f);
            controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
            controlPanel.transform.GetChild(2).localScale = new Vector3(-1f, 1f, 1f);
            controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
            controlPanel.transform.GetChild(1).localScale = new Vector3(1, 1, 1);
            controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            controlPanel.transform.GetChild(2).localScale = new Vector3(-0.9f, 0.9f, 0.9f);
            controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
        }
    }

    #region Social Methodes
    public void shareApp()
    {
        Click_Button_Sound();
        StartCoroutine(ShareApp_1());
    }

    /// <summary>
    /// A short wait lets the click sound start. It then builds an Android ACTION_SEND text intent,
    /// with the product name as subject and the store link in the body, and starts it from the
    /// current Unity activity. These Java calls work only in an Android player.
    /// </summary>
    IEnumerator ShareApp_1()
    {
        yield return new WaitForSeconds(0.1f);
        string subject = Application.productName;
        string body = "Download and Enjoy This Amazing Game \n https://play.google.com/store/apps/details?id=" + Application.identifier;
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
    #endregion
}
