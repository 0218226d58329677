/*
 * Lets the player plant a tree at this object's position. Entering the 2D trigger shows a popup,
 * and pressing E while it is visible spawns TreeToPlant, increments Planted on the TreeCounter
 * component and destroys PlantArea.
 */
using UnityEngine;

public class ItemInteract1 : MonoBehaviour
{
    [Header("MessagePopUp")]
    public GameObject MessagePopUp1;
    public GameObject PlantArea;
    [Header("TreePlanting")]
    public GameObject TreeToPlant;

    public GameObject TreeCounter;
    // Start is called before the first frame update
    void Start()
    {
        MessagePopUp1.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && MessagePopUp1.activeSelf) 
        {
            GoPlantTrees();
            Destroy(PlantArea);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MessagePopUp1.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MessagePopUp1.SetActive(false);
        }
    }

    private void GoPlantTrees()
    {
        Instantiate(TreeToPlant, transform.position, Quaternion.identity);
        // TreeCounter picks up the new Planted value on its next Update and refreshes its label.
        TreeCounter.GetComponent<TreeCounter>().Planted++;
    }
}
