/*
 * A bed list row: SetBed stores the bed and shows its name, and a click asks the TeleportTool
 * found by tag at start to teleport to that bed.
 */
using Blocksters.Terrain;
using UnityEngine;

public class UIBedItem : MonoBehaviour
{
    public Bed bed;
    public UILabel label;
    public TeleportTool bedLocator;

    void Start()
    {
        bedLocator = GameObject.FindGameObjectWithTag("TeleportTool").GetComponent<TeleportTool>();
    }
    
    public void SetBed(Bed bed)
    {
        this.bed = bed;
        label.text = bed.name;
    }

    void OnClick()
    {
        bedLocator.TeleportToBed(bed);
    }
}
