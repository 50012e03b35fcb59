/*
 * Toggles the screen at the given index on or off. Indices past the end of the list are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public List<GameObject> UIScreen;
    public void ShowScreen(int id)
    {
        if(UIScreen.Count > id)
        UIScreen[id].SetActive(!UIScreen[id].activeSelf);
    }
}
