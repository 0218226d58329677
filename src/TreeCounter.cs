/*
 * Tracks trees planted against a goal of NeedPlant and shows "Planted/NeedPlant Tree Planted" in a
 * label. OutroScene loads once the goal is met.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TreeCounter : MonoBehaviour
{
    public int Planted = 0;
    public int NeedPlant = 10;
    private int CountPlant;
    public TMP_Text treeCounterUI;

    private void Start()
    {
        TreeCounting();
        CountPlant = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // CountPlant trails Planted by at most one step per frame, and the label is redrawn at
        // each step; when Planted goes from 0 to 2, the redraw happens on two frames.
        if(Planted > CountPlant) 
        {
            CountPlant++;
            TreeCounting();
        }

        if(Planted >= NeedPlant)
        {
            PlantComplete();
        }
    }

    public void PlantComplete() 
    { 
        SceneManager.LoadScene("OutroScene");
    }

    public void TreeCounting()
    {
        treeCounterUI.text = Planted.ToString() + "/" + NeedPlant.ToString() + " Tree Planted";
    }
}
