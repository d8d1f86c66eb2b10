/*
 * Counts down a 50-second round while the GamePlay scene is active. When it reaches zero, it
 * freezes time and shows the winner by player score.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    Scene scene;
    public TMP_Text timeLeftTxt;
    public float timeLeft;
    public GameObject redSide;
    public GameObject blueSide;
    int redTrashCnt;
    int blueTrashCnt;
    int redScore;
    int blueScore;
    void Start()
    {
        timeLeft = 50f;
    }

    void Update()
    {
        scene = SceneManager.GetActiveScene();
        if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            timeLeftTxt.text = "Time: " + timeLeft.ToString("F2");
            // The label is written before the decrement. Once Time.timeScale is 0, deltaTime is 0,
            // so timeLeft stops changing and each frame rewrites the win text.
            timeLeft -= Time.deltaTime;
            redTrashCnt = redSide.GetComponent<TrashCounter>().trashCnt;
            blueTrashCnt = blueSide.GetComponent<TrashCounter>().trashCnt;
            redScore = GameObject.Find("Red Player").GetComponent<PlayerMovement>().score;
            blueScore = GameObject.Find("Blue Player").GetComponent<PlayerMovement>().score;

            
            if (timeLeft <= 0)
            {
                string winningStr;
                // Only player scores decide the winner, and a tie goes to Red.
                if (blueScore > redScore)
                {
                    winningStr = "Blue Team Wins";
                }
                else
                {
                    winningStr = "Red Team Wins";
                }
                Time.timeScale = 0;
                timeLeftTxt.text = winningStr + "\nPress [SPACE] to Restart";
            }
        }
    }
}
