/*
 * Fills one row of the conversation list with a contact's name, avatar and latest message, and
 * opens that contact's discussion when the row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContactPreviewData : MonoBehaviour
{
    public GenericMessage MessagePreviewRef;
    public Text NameRef;
    public Image AvatarRef;

    public Color ColorPeer;
    public Color ColorOdd;

    public MessagingAppManager AppManagerRef { get; private set; }

    public Contact ContactReference;

    public void SetPreviewMessage(MessagingAppManager InAppRef, int PositionIndex, Contact InContact, Message MessageTextPreview) {

        AppManagerRef = InAppRef;
        var image = GetComponent<Image>();
        // Even positions get ColorPeer and odd ones ColorOdd, so rows 0, 2 and 4 share one colour.
        image.color = PositionIndex % 2 == 0 ? ColorPeer : ColorOdd;

        SetPreviewMessage(InContact, MessageTextPreview);
    }

    public void SetPreviewMessage(Contact InContact, Message MessageTextPreview)
    {
        ContactReference = InContact;
        NameRef.text = InContact.Name;
        AvatarRef.sprite = InContact.Avatar;
        MessagePreviewRef.SetMessage(MessageTextPreview);
    }

    /// <summary>
    /// Needs the four-argument overload to have run first, because the two-argument one leaves
    /// AppManagerRef unset.
    /// </summary>
    public void HandleContactPreviewClick() {

        AppManagerRef.OpenDiscussion(ContactReference);
    }
}
