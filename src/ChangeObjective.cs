/*
 * Replaces the text shown by the Text component on its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeObjective : MonoBehaviour
{
    public void setText(string text)
    {
        GetComponent<Text>().text = text;
    }
}
