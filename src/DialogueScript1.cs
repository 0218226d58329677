/*
 * Plays dialogue lines one character per textSpeed seconds. A left click or E press finishes the
 * current line, or advances once it is fully shown. Dismissing the last line deactivates the
 * object and loads the scene named "SampleScene 1".
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogueScript1 : MonoBehaviour
{
    public TextMeshProUGUI textComponent;
    public string[] textLines;
    public float textSpeed;

    private int index;

    void Start()
    {
        textComponent.text = string.Empty;
        StartDialogue();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            // Equality with the full line means PrintLine has already typed every character.
            if (textComponent.text == textLines[index])
            {
                NextLine();
            }
            else
            {
                StopAllCoroutines();
                textComponent.text = textLines[index];
            }


        }
    }

    void StartDialogue()
    {
        index = 0;
        StartCoroutine(PrintLine());
    }

    IEnumerator PrintLine()
    {
        foreach (char s in textLines[index].ToCharArray())
        {
            textComponent.text += s;
            yield return new WaitForSeconds(textSpeed);
        }
    }

    void NextLine()
    {
        // With three lines, presses at index 0 and 1 advance, and a press on index 2 ends the
        // dialogue.
        if (index < textLines.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(PrintLine());
        }
        else
        {
            gameObject.SetActive(false);
            SceneManager.LoadScene("SampleScene 1");
        }
    }
}
