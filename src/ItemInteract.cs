/*
 * Shows a message popup while an object tagged Player is inside this object's 2D trigger, and
 * hides it when the player leaves. Pressing E while the popup is visible loads the scene named
 * "SampleScene 1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemInteract : MonoBehaviour
{
    public GameObject MessagePopUp;
    // Start is called before the first frame update
    void Start()
    {
        MessagePopUp.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && MessagePopUp.activeSelf) 
        {
            SceneManager.LoadScene("SampleScene 1");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) 
    {
        if (collision.CompareTag("Player")) 
        {
            MessagePopUp.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MessagePopUp.SetActive(false);
        }
    }


}
