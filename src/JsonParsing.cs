/*
 * Fetches a list of advertised apps and the player's country from two web services, then caches
 * the results for later scenes. Awake keeps the object alive across scene loads and starts both
 * requests; a response is parsed only when its request reports no error. Processjson stores the
 * status and per-app text in PlayerPrefs and collects three image URL lists in PJD. Three
 * coroutines then download each list, turn every image into a sprite, write it under
 * persistentDataPath and bump a per-kind count in PlayerPrefs. Processjson_2 stores only the
 * country name.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class JsonParsing : MonoBehaviour
{
    /// <summary>
    /// Both URLs are public but hidden from the Inspector, and Awake assigns them before the
    /// requests start.
    /// </summary>
    [HideInInspector]    public string url;
    [HideInInspector] public string url_2;
    bool SetData = false;
    /// <summary>
    /// Shared by Processjson and the three download coroutines, which all append to its lists.
    /// </summary>
    ParseJsonData PJD = new ParseJsonData();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The path holds the fixed number 15 and the app's identifier.
        url = "http://apps-api.example/artwork_apps/api/AdvertiseNewApplications/" + 15 + "/" + Application.identifier;
        url_2 = "http://geo-lookup.example/ipcity.php";
        StartCoroutine(APIcalling());
        StartCoroutine(APIcalling_2());
    }



    /// <summary>
    /// The string lists hold the filtered URLs in matching order, while the sprite lists fill in
    /// download order.
    /// </summary>
    public class ParseJsonData
    {
        public string Status;
        public List<string> thumb_image = new List<string>();
        public List<string> full_thumb_image = new List<string>();
        public List<string> full_thumb_image_landscape = new List<string>();
        public List<string> Applink = new List<string>();
        public List<Sprite> icon = new List<Sprite>();
        public List<Sprite> FullImage = new List<Sprite>();
        public List<Sprite> FullImage_landscape = new List<Sprite>();
    }




    IEnumerator APIcalling()
    {
        WWW www = new WWW(url);
        // Yielding the WWW pauses the coroutine until the request finishes.
        yield return www;
        if(www.error == null)
        {
            Processjson(www.text);

        }
    }




    IEnumerator APIcalling_2()
    {
        WWW www = new WWW(url_2);
        yield return www;
        if (www.error == null)
        {
            Processjson_2(www.text);
            
        }
    }



    public void Processjson(string JsonString)
    {
        print("Fetching JsonData ................."); 
        JsonData fetchdata = JsonMapper.ToObject(JsonString);
        
        

        // The response must have "status" and "data" keys, and "data" is read as an array.
        PJD.Status = fetchdata["status"].ToString();

        PlayerPrefs.SetString("Status", PJD.Status);
        // Entries missing any of the three images are skipped. The PlayerPrefs key suffix is the
        // entry's list position, the number its saved files get, so Download finds the link of the
        // ad shown.
        for (int i=0;i< fetchdata["data"].Count; i++)
        {
            if (fetchdata["data"][i]["thumb_image"].ToString() != string.Empty && fetchdata["data"][i]["full_thumb_image"].ToString() != string.Empty && fetchdata["data"][i]["full_thumb_image_landscape"].ToString() != string.Empty)
            {
                string tempString_1 = fetchdata["data"][i]["thumb_image"].ToString();
                // Spaces are escaped so the URL can be requested, so "a b.png" becomes
                // "a%20b.png".
                tempString_1 = tempString_1.Replace(" ", "%20");
                PJD.thumb_image.Add(tempString_1);
                PlayerPrefs.SetString("PackageName"+(PJD.thumb_image.Count - 1), fetchdata["data"][i]["package_name"].ToString());
                PlayerPrefs.SetString("AppName_Icon_Ads"+(PJD.thumb_image.Count - 1), fetchdata["data"][i]["name"].ToString());
                string tempString_2 = fetchdata["data"][i]["full_thumb_image"].ToString();
                tempString_2 = tempString_2.Replace(" ", "%20");
                PJD.full_thumb_image.Add(tempString_2);
                string tempString_3 = fetchdata["data"][i]["full_thumb_image_landscape"].ToString();
                tempString_3 = tempString_3.Replace(" ", "%20");
                PJD.full_thumb_image_landscape.Add(tempString_3);
                PlayerPrefs.SetString("Applink"+(PJD.thumb_image.Count - 1), fetchdata["data"][i]["app_link"].ToString());

            }

            
        }

        // The three downloads run side by side, each stepping through its own list one request at
        // a time.
        StartCoroutine(StoreImage_for_icon(PJD.thumb_image));
        StartCoroutine(StoreImage_Potrait(PJD.full_thumb_image));
        StartCoroutine(StoreImage_landscape(PJD.full_thumb_image_landscape));
    }


    IEnumerator StoreImage_Potrait(List<string> Urls)
    {

        for (int i = 0; i < Urls.Count; i++)
        {
            print("Potrait____" + i + "-----" + Urls[i] + "    " + Application.persistentDataPath);

            if (Urls[i] != string.Empty)
            {
                // LoadImageIntoTexture resizes the texture to the downloaded image, so 480x800 is
                // only a starting size.
                Texture2D texture = new Texture2D(480, 800);

                WWW www = new WWW(Urls[i]);
                yield return www;
                www.LoadImageIntoTexture(texture);



                PJD.FullImage.Add(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0)));


                // Files are named by list position, so texture_portrait0 matches the entry saved
                // with key suffix 0.
                string path = Application.persistentDataPath + "/texture_portrait" + i;

                print("path___" + i + " ----- " + path);

                File.WriteAllBytes(path, texture.EncodeToJPG());
                // Adds one per file written to whatever count the key already holds; a missing key
                // reads as 0.
                PlayerPrefs.SetInt("totalcount_portrait", PlayerPrefs.GetInt("totalcount_portrait") + 1);

            }

        }

    }
    IEnumerator StoreImage_landscape(List<string> Urls)
    {

        for (int i = 0; i < Urls.Count; i++)
        {
            print("Landscap____" + i + "-----" + Urls[i] + "    " + Application.persistentDataPath);

            if (Urls[i] != string.Empty)
            {
                Texture2D texture = new Texture2D(800, 480);

                WWW www = new WWW(Urls[i]);
                yield return www;
                www.LoadImageIntoTexture(texture);



                PJD.FullImage_landscape.Add(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0)));


                string path = Application.persistentDataPath + "/texture_landscape" + i;

                print("path___" + i + " ----- " + path);

                File.WriteAllBytes(path, texture.EncodeToJPG());
                PlayerPrefs.SetInt("totalcount_landscape", PlayerPrefs.GetInt("totalcount_landscape") + 1);

            }

        }





    }
    public IEnumerator StoreImage_for_icon(List<string> Urls)
    {

        for (int i = 0; i < Urls.Count; i++)
        {
            print("Icon____" + i + "-----" + Urls[i] + "    " + Application.persistentDataPath);

            if (Urls[i] != string.Empty)
            {
                WWW www = new WWW(Urls[i]);
                yield return www;
                // The starting size comes from the downloaded texture, and LoadImageIntoTexture
                // then sets the final size.
                Texture2D texture = new Texture2D(www.texture.height, www.texture.width);
                www.LoadImageIntoTexture(texture);
               

               
                PJD.icon.Add( Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0)));

          
                string path = Application.persistentDataPath + "/Icon" + i;
              
                // Icons are saved as PNG, unlike the full images, which are saved as JPG.
                File.WriteAllBytes(path, texture.EncodeToPNG());
                PlayerPrefs.SetInt("totalcount_icon", PlayerPrefs.GetInt("totalcount_icon") + 1);

            }

        }

    }


    public void Processjson_2(string JsonString)
    {
        print("Fetching JsonData 2222 .................");
      
        JsonData fetchdata = JsonMapper.ToObject(JsonString);
        // The response must carry a "countryName" key.
        PlayerPrefs.SetString("Country_Name", fetchdata["countryName"].ToString());
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
