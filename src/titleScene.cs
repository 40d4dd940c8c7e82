using UnityEngine;
using UnityEngine.SceneManagement;

public class titleScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Frame-counted speeds and timers assume this 60 fps target.
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Reset so a new run always starts at stage 1.
            MapBuilder.stageNum = 1;
            SceneManager.LoadScene("main");
        }
    }
}
