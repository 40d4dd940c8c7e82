/*
 * Advances the static stage counter and reloads the main scene, or loads the results scene after
 * stage 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Goal : MonoBehaviour
{
    public void OnGoal()
    {
        if (MapBuilder.stageNum < 3)
        {
            MapBuilder.stageNum += 1;
            SceneManager.LoadScene("main");
        }
        else
        {
            SceneManager.LoadScene("result");
        }
    }
}
