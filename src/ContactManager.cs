/*
 * Keeps the contact list behind a static Instance set in Awake, so other scripts can find contacts
 * by exact, case-sensitive name or add new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContactManager : MonoBehaviour {

    public Contact PlayerContact;

    public List<Contact> Contacts;

    public static ContactManager Instance { get; private set; }

    void Awake() {

        Instance = this;
    }

    public Contact CreateNewContact(string Name, Sprite Avatar) {

        var newContact = new Contact();
        newContact.Name = Name;
        newContact.Avatar = Avatar;
        Contacts.Add(newContact);

        return newContact;
    }

    /// <summary>
    /// Returns the first contact with this name, or creates one with no avatar, so repeated calls
    /// with one name give back the same object.
    /// </summary>
    public Contact GetOrCreateNewContact(string Name)
    {

        var contact = GetContact(Name);
        if (contact != null) {

            return contact;
        }

        return CreateNewContact(Name, null);
    }

    public Contact GetContact(string Name) {

        foreach (var contact in Contacts)
        {
            if (contact.Name == Name) {

                return contact;
            }
            
        }

        return null;
    }
}
