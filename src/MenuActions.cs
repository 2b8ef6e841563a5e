/*
 * Runs the main menu. It creates or loads a world through worldManager and hands the resulting
 * persistence to TerrainLoader.GlobalPersistence before showing the profiles page. Any failure
 * hides the current panel and shows the error panel, and prevWindow records which panel Ok should
 * bring back. Unlocking a world stores its description and routes the purchase through iap.
 * Confirmation dialogs hide the menu panels and restore their earlier visibility once answered. A
 * reset clears saved preferences but keeps the provisioned-world entry.
 */
using UnityEngine;
using System.Collections;

using Blocksters.Terrain.chunk;

using System;
using SmartLib;
public class MenuActions : MonoBehaviour
{
    public GameObject newGamePanel;
    public GameObject mainGamePanel;
    public GameObject settingsGamePanel;
    public GameObject profilesGamePanel;
    public GameObject profileNameGamePanel;
    public GameObject loadingScreen;

	public GameObject backSound;

	private bool loading = false;
	
	public UILabel worldName;
    public UILabel worldSeed;
    public UICheckbox worldTypeStory;
    public UICheckbox worldTypeCreative;
    public UICheckbox worldTypeHardcore;
    public GameObject exeption;
    public UILabel exeptionMessage;

    public WorldManager worldManager;
	
	public GameObject unlockWindow;

	public UIWorldStorage worldList;
    public GameObject[] target;
    public string targetMethod;
	
	public UIConfirm question;

	public GameObject progressBar;

    public GameObject hintPrefab;
    /// <summary>
    /// Panel that Ok reactivates. NewWorld and LoadWorld set it on failure, and PurchaseWorld sets
    /// it too.
    /// </summary>
    private GameObject prevWindow;

    /// <summary>
    /// World chosen in UnlockWorld; PurchaseWorld and OnProductPurchased use its seed.
    /// </summary>
    private  WorldManager.WorldDescription desc;
 
    public IAPManager iap;

    private  void Exit()
    {
        mainGamePanel.SetActive(false);
        Application.Quit();
    }

    public  void ShowError(string text)
    {
        unlockWindow.SetActive(false);
        exeption.SetActive(true);
        exeptionMessage.text = text;
    }

    public  void ShowProfilesPage()
    {
        NGUITools.SetActive(profilesGamePanel,true);
        // Sends OnClick to the profiles panel so it can refresh itself as if clicked.
        profilesGamePanel.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
    }

    public void LoadPlayScene() 
    {        

        profilesGamePanel.SetActive(false);
        profileNameGamePanel.SetActive(false);
        
		// Clears the menu background clip, then fades to black over 2 seconds while loading the
		// "PlayingMobile" scene with the given progress bar.
		backSound.audio.clip = null;
		LevelLoadFadeMenu.FadeAndLoadLevel( "PlayingMobile", Color.black, 2.0f,progressBar);
        Instantiate(hintPrefab, transform.position, transform.rotation);
        // iTween parameters: start from alpha 0 and reach the current alpha over 2 seconds with no
        // delay, so the loading screen fades in.
        Hashtable ht = new Hashtable();
        ht.Add("alpha", 0);
        ht.Add("time", 2.0f);
        ht.Add("delay", 0);

        iTween.FadeFrom(loadingScreen, ht);

        loadingScreen.SetActive(true); 
	}


    private  void NewWorld()
    {

        try
        {

            IWorldPersistence persistence;


            // Stays Unset when no box is checked; otherwise the first checked box in the order Story,
            // Creative, Hardcore wins.
            WorldMode type = WorldMode.Unset;

            if (worldTypeStory.isChecked)
            {
                type = WorldMode.Story;
            }
            else if (worldTypeCreative.isChecked)
            {
                type = WorldMode.Creative;
            }
            else if (worldTypeHardcore.isChecked)
            {
                type = WorldMode.Hardcore;
            }

            // Create may throw, for example on a rejected name or seed; the catch below turns that
            // into the error panel.
            persistence = worldManager.Create(worldName.text, worldSeed.text,type);

		
		    TerrainLoader.GlobalPersistence = persistence;
        }
        catch (Exception e)
        {
            // The new-game panel is remembered so Ok returns the player to the same form.
            prevWindow = newGamePanel;
            Debug.LogError(e);
            newGamePanel.SetActive(false);
            exeption.SetActive(true);
            exeptionMessage.text = e.Message;
            return;
        }
        ShowProfilesPage();
        // After a successful creation, each non-null object in target receives targetMethod;
        // objects without a receiver are ignored.
        if (target != null)
        {
            foreach (GameObject go in target)
            {
                if(go != null)
                    go.SendMessage(targetMethod, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public  void LoadWorld(string worldName)
    {
        try
        {
            // Persistence is only published and the profiles page only shown if Load succeeds;
            // otherwise the main panel is swapped for the error panel.
            IWorldPersistence persistence = worldManager.Load(worldName);
            TerrainLoader.GlobalPersistence = persistence;
            ShowProfilesPage();
        }
        catch (Exception e)
        {
            prevWindow = mainGamePanel;
            Debug.LogError(e);
            mainGamePanel.SetActive(false);
            exeption.SetActive(true);
            exeptionMessage.text = e.Message;
        }
    }

    public  void Ok()
    {
		Debug.Log("Hide the error");
        prevWindow.SetActive(true);
        exeption.SetActive(false);
    }

	public void UnlockWorld(WorldManager.WorldDescription desc){
		this.desc = desc;
		mainGamePanel.SetActive(false);
		unlockWindow.SetActive(true);
	}

	private void HideUnlockWorld(){
		mainGamePanel.SetActive(true);
		unlockWindow.SetActive(false);
	}

	public void PurchaseWorld(){ 
        prevWindow = mainGamePanel;
        // purchaseKey returning true unlocks at once. Otherwise the unlock window stays open, and
        // OnProductPurchased performs the same unlock if the matching product id arrives.
        if(iap.purchaseKey(desc.seed))
		{
            HideUnlockWorld();
			worldList.Refresh();
		}
	}

    public void OnProductPurchased(string productid)
    {
        // Only the world-key product is handled, and the key goes to the world last passed to
        // UnlockWorld.
        if (productid == iap.WorldKeySKU)
        {
            iap.provisionKey(desc.seed);         
            HideUnlockWorld();
            worldList.Refresh();
        }
    }

	/// <summary>
	/// Single-button variant. It must call the three-argument overload first, because that overload
	/// shows yes/no and hides ok; the lines after it reverse that. A no-op stands in for the no
	/// action.
	/// </summary>
	public void Confirm(string message, System.Action okMethod){
		Confirm(message, okMethod,()=>{});
		question.noButton.gameObject.SetActive(false);
		question.yesButton.gameObject.SetActive(false);
		question.okButton.gameObject.SetActive(true);
	}

	public void Confirm(string message, Action yesMethod, Action noMethod){
        // Visibility is captured before hiding, and both answer closures reuse these captured
        // values. If settings was open and main closed, answering reopens only settings.
        bool mainActive = mainGamePanel.activeSelf;
        bool profilesActive = profilesGamePanel.activeSelf;
        bool settingsActive = settingsGamePanel.activeSelf;
        mainGamePanel.SetActive(false);
        profilesGamePanel.SetActive(false);
        settingsGamePanel.SetActive(false);


		question.gameObject.SetActive(true);
		question.label.text = message;
		
		question.noButton.gameObject.SetActive(true);
		question.yesButton.gameObject.SetActive(true);
		question.okButton.gameObject.SetActive(false);
		
		question.OnNo = () => {
		    mainGamePanel.SetActive(mainActive);
            profilesGamePanel.SetActive(profilesActive);
            settingsGamePanel.SetActive(settingsActive);
            question.gameObject.SetActive(false);
		    noMethod();};
        question.OnYes = () =>
        {
            mainGamePanel.SetActive(mainActive);
            profilesGamePanel.SetActive(profilesActive);
            settingsGamePanel.SetActive(settingsActive);
            question.gameObject.SetActive(false);
            yesMethod();
        };

		
	}

    private void ShowResetQuestion()
    {
        string message = Language.Get("Reset_Settings");
        Confirm(message, DoReset, () => { });
    }
    private void DoReset()
    {
        // Read before DeleteAll so the provisioned-world list survives the wipe and is written
        // back and saved.
        var provisionedWorlds = PlayerPrefs.GetString("Provisioned World");
        PlayerPrefs.DeleteAll();
        if (provisionedWorlds != null)
        {
            PlayerPrefs.SetString("Provisioned World", provisionedWorlds);
            PlayerPrefs.Save();
        }
    }
}
