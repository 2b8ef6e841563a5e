/*
 * One row of the world list. ShowWorld fills the label, padlock and mode icon from a
 * WorldDescription, and the two click handlers pass that same description to the subscribers of
 * OnClick or OnDelete. Unlocked worlds show white text without a padlock, while locked ones show
 * red text and keep it.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;

public class WorldDisplay : MonoBehaviour
{
    public delegate void OnClickDelegate(WorldManager.WorldDescription desc);
    public event OnClickDelegate OnClick;
    public event OnClickDelegate OnDelete;
    private WorldMode mode;
    public UILabel label;
    public GameObject padlock;
    public UISlicedSprite typeSprite;
    public UISlicedSprite backgroundSprite;

    private WorldManager.WorldDescription desc;

    private void Start()
    {
        // Before ShowWorld has run there is no description, so the padlock is hidden.
        if (desc != null)
        {
            padlock.SetActiveRecursively(!desc.provisioned);
        }
        else
        {
            padlock.SetActiveRecursively(false);
        }
    }

    private void SetTypeIcon()
    {
        // Only Creative, Hardcore and Story change the icon, its scale and the background colour;
        // any other mode keeps the template's look.
        switch (mode)
        {
            case WorldMode.Creative:
                typeSprite.spriteName = "Creative";
                typeSprite.gameObject.transform.localScale = new Vector3(1f, 0.9f, 1f);
                backgroundSprite.color = Color.green;
                break;
            case WorldMode.Hardcore: 
                typeSprite.spriteName = "SkullDie";
                typeSprite.gameObject.transform.localScale = new Vector3(0.9f, 1f, 1f);
                backgroundSprite.color = Color.black;
                break;
                case WorldMode.Story:
                typeSprite.spriteName = "ScrollColor";
                typeSprite.gameObject.transform.localScale = new Vector3(0.8f,1f,1f);
                backgroundSprite.color = Color.red;
                break;
        }
    }

    public void ShowWorld(WorldManager.WorldDescription desc)
    {
        this.desc = desc;
        mode = this.desc.mode;
        if (desc.provisioned)
        {
            // Unlocked worlds lose the padlock object entirely instead of just hiding it.
            Destroy(padlock);
        }
        label.text = desc.name;
        label.color = desc.provisioned? Color.white: Color.red;
        SetTypeIcon();
    }

    public void OnWorldClick()
    {
        // Nothing happens when no handler is subscribed.
        if (OnClick != null)
        {
            OnClick(desc);
        }
    }

    public void OnWorldDeleteClick()
    {
        if (OnDelete != null)
        {
            OnDelete(desc);
        }
    }

}
