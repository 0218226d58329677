/*
 * Types dialogue lines into a TextMeshPro label one character per textSpeed seconds, starting from
 * Start. Each left click or E press either completes the partly typed line or, if it is fully
 * shown, moves on to the next one. After the last line the object is deactivated and destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class DialogueScript : MonoBehaviour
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
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            if(textComponent.text == textLines[index])
            {
                NextLine();
            }
            else
            {
                // Stopping the typing coroutine first keeps it from appending more characters
                // after the full line is set.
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
        if (index < textLines.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(PrintLine());
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

    }
}
