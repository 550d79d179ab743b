/*
 * Splash screen that animates a loading label and opens the Home scene after five seconds, after
 * setting the "From_Splash" flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Load_Home_Scene : MonoBehaviour
{
    public Text Loading_T;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("From_Splash", 1);
        StartCoroutine(Loading());
        StartCoroutine(Load_Home());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Loading()
    {

        // Cycles from one to four dots every 0.3 seconds, a 1.2 second loop that ends when the
        // scene is replaced.
        while (true)
        {
            Loading_T.text = "Loading.";
            yield return new WaitForSeconds(0.3f);
            Loading_T.text = "Loading..";
            yield return new WaitForSeconds(0.3f);
            Loading_T.text = "Loading...";
            yield return new WaitForSeconds(0.3f);
            Loading_T.text = "Loading....";
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator Load_Home()
    {

        yield return new WaitForSeconds(5.0f);
        // Starts the load without waiting for it to finish.
        SceneManager.LoadSceneAsync("Home");



    }
}
