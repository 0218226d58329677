/*
 * Loads SampleScene after a frame count: with start 0 and end 2, this happens on the second Update
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public int start;
    public int end = 2;

    void Update()
    {
        start++;
        if (start >= end)
        {
            SceneManager.LoadScene("SampleScene");
        }
    }
}
