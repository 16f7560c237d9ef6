/*
 * A named conversation partner; Avatar stays null when the contact is created from a name alone.
 */
using UnityEngine;

[System.Serializable]
public class Contact {

    public string Name;
    public Sprite Avatar;
}
