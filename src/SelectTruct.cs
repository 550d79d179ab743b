using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The garage's truck selection. It holds the previous and next buttons and the overlay that the
/// garage panels share, and takes the player back to Home.
/// </summary>
public class SelectTruct : MonoBehaviour
{
    public static SelectTruct Instance;
    public GameObject Prev, Next, OuterPanel;

    void Awake()
    {
        // Set here so that GarageSceneManager.Start can already use it.
        Instance = this;
    }

    public void BackToHome()
    {
        SceneManager.LoadSceneAsync("Home");
    }
}
