/*
 * Splits the screen between the two cars and keeps time nearly stopped until Space is pressed. R
 * reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class splitScreenEnabler : MonoBehaviour
{
    public Camera p1Cam;
    public Camera p2Cam;
    public Text insertControllerText;
    private void Start()
    {
        // 0.001 slows the world to a thousandth of normal speed rather than stopping it. A reload
        // runs Start again, so time slows down once more.
        Time.timeScale = .001f;
    }

    void Awake()
    {
        insertControllerText.text = "Connect controllers and press SpaceBar to start!";
    }
    // Update is called once per frame
    void Update()
    {
        startCheck();
    }
    void startCheck()
    {
        // Viewport rects are normalized: Player 1 gets the upper half, Player 2 the lower.
        p1Cam.rect = new Rect(0, 0.5f, 1, 0.5f);
        p2Cam.rect = new Rect(0, 0, 1, 0.5f);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            insertControllerText.enabled = false;
            Time.timeScale = 1;

        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }


    }
}
