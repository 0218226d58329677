/*
 * Pairs a trigger popup with a dialogue object. Pressing E while the popup shows hides it and
 * activates Dialogue, and once Dialogue has been destroyed any E press loads "SampleScene 1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemInteractPlus : MonoBehaviour
{
    public GameObject MessagePopUp;
    public GameObject Dialogue;
    // Start is called before the first frame update
    void Start()
    {
        MessagePopUp.SetActive(false);
        Dialogue.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed GameObject converts to false in Unity, so this bool test tells whether
        // Dialogue still exists; deactivating it alone leaves the test true.
        if (Input.GetKeyDown(KeyCode.E) && MessagePopUp.activeSelf && Dialogue)
        {
            MessagePopUp.SetActive(false);
            Dialogue.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.E) && !Dialogue)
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
