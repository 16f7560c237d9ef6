using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode so changing Emoji in the inspector swaps the sprite; the caches are serialized
/// so GetEmojiDatas returns data without a new lookup.
/// </summary>
[ExecuteInEditMode]
public class EmojiImageSet : MonoBehaviour
{
    public Emoji Emoji;

    [SerializeField, HideInInspector]
    private Emoji EmojiCache;

    [SerializeField, HideInInspector]
    private EmojiDatas EmojiDatasCache;

    void Start()
    {
        SetEmoji(Emoji);
    }

    void Update() {

        if (EmojiCache != Emoji) {

            SetEmoji(Emoji);
        }
    }

    private void SetEmoji(Emoji InEmoji) {

        EmojiManager foundEmojiManager = FindObjectOfType<EmojiManager>();
        if (foundEmojiManager)
        {

            // With no EmojiManager, or no entry for the emoji, the sprite is left alone, but
            // EmojiCache still updates so the lookup is not retried every frame.
            EmojiDatasCache = foundEmojiManager.FindEmojiDatasByEmoji(Emoji);
            var image = GetComponent<Image>();
            if (EmojiDatasCache != null)
                image.sprite = EmojiDatasCache.Image;
        }

        EmojiCache = Emoji;
    }

    public EmojiDatas GetEmojiDatas() {

        return EmojiDatasCache;
    }
}
