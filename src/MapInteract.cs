/*
 * Shows a popup while a Player-tagged collider is in the 2D trigger, and pressing E with the popup
 * visible hides it and activates Dialogue. After Dialogue is destroyed, E presses only write a log
 * message.
 */
using UnityEngine;

public class MapInteract : MonoBehaviour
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
        if (Input.GetKeyDown(KeyCode.E) && MessagePopUp.activeSelf && Dialogue)
        {
            MessagePopUp.SetActive(false);
            Dialogue.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.E) && !Dialogue)
        {
            Debug.Log("Test");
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
