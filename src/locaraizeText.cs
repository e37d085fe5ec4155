/*
 * Stores an English string and an effect flag, and at start checks whether the device language is
 * Japanese.
 */
using UnityEngine;

public class locaraizeText : MonoBehaviour
{
    public string enText;
    public bool fontEffectFlg;


    // Use this for initialization
    void Start()
    {

        if (Application.systemLanguage.ToString() != "Japanese")
        {
        }


    }


}
