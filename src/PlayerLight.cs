/*
 * Computes the player's torch light from the red, green and blue light stats of the equipped
 * items, and sends intensity, reach and colour to every listed material. Items that give no light
 * in the current medium have their share taken back: torch and candle inside liquid, trident
 * outside it. It recomputes whenever the head enters a block or an item is equipped, and once in
 * Start.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class PlayerLight : MonoBehaviour
{
	public InvEquipment equipment;
	public TerrainNavigator motor;
	public Material[] materials;
	public float minRed = 1.0f/3.0f;
	public float minGreen= 1.0f/3.0f;
	public float minBlue = 1.0f/3.0f;
	
	// Use this for initialization
	void Start ()
	{
		motor.EnterBlock += new TerrainNavigator.BlockEnterDelegate(HeadEnterBlock);
		equipment.ItemEquipped += new InvEquipment.ItemEquippedDelegate(OnItemEquipped);
		OnItemEquipped(InvBaseItem.Slot.LeftHand, null);
	}
	
	/// <summary>
	/// Returns false and changes nothing when the named item's slot is empty or holds a different
	/// item.
	/// </summary>
	bool SubstractIfEquiped(string itemName, ref float red, ref float green, ref float blue) {
		InvBaseItem theItem = InvDatabase.FindByName(itemName);
		InvGameItem equiped = equipment.GetItem(theItem.slot);
		if (equiped == null)
			return false;
		
		if (equiped.baseItem != theItem)
			return false;

		red   -= equiped.AddStats(InvStat.Identifier.RedLight, InvStat.Modifier.Added, 0f);
		green -= equiped.AddStats(InvStat.Identifier.GreenLight, InvStat.Modifier.Added, 0f);
		blue  -= equiped.AddStats(InvStat.Identifier.BlueLight,  InvStat.Modifier.Added, 0f);
		return true;
	}
	
	public void UpdateLight() {
		float red   = equipment.ApplyStats(InvStat.Identifier.RedLight,   0f);
		float green = equipment.ApplyStats(InvStat.Identifier.GreenLight, 0f);
		float blue  = equipment.ApplyStats(InvStat.Identifier.BlueLight,  0f);
		
		if (motor.block.IsLiquid) {
			SubstractIfEquiped("Hand Torch", ref red, ref green, ref blue);
			SubstractIfEquiped("Candle", ref red, ref green, ref blue);
		} else {
			SubstractIfEquiped("Trident", ref red, ref green, ref blue);
		}
		
		float totalLight = (red+green+blue);
		// A total below the sum of the minimums resets all three channels: with the default
		// minimums, (0.2, 0.1, 0) totals 0.3 and becomes one third each.
		if (totalLight < minRed+minGreen+minBlue) {
			red = minRed;
			green = minGreen;
			blue = minBlue;
			totalLight = minRed+minGreen+minBlue;
		}
		
		float biggest = Mathf.Max(red, green, blue);
		
		float intensity = totalLight;
		// Intensity 1 gives (15+18)/11 = 3, and intensity 2 gives 48/11, about 4.36.
		float range = (intensity*15+33-15)/11;
		
		// Dividing by the largest channel sets that channel to 1: (0.6, 0.3, 0.3) becomes (1, 0.5,
		// 0.5).
		Color lightColor = new Color(red/biggest,green/biggest,blue/biggest,1f);
		// Torch properties are sent to all the materials
		foreach (Material material in materials) {
			material.SetFloat("_TorchIntensity", intensity);
			material.SetFloat("_TorchExtraDistance", range);
			material.SetColor("_TorchColor", lightColor);
		}
	}
	public void OnItemEquipped(InvBaseItem.Slot slot, InvGameItem item) {
		UpdateLight();
	}
	
	public void HeadEnterBlock(Block block) {
		UpdateLight();
	}
}
