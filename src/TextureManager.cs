using UnityEngine;
using System.Collections;
using System.IO;

public class TextureManager : MonoBehaviour {

    public string[] filenames; // filenames (only the filename) to the textures
    public Texture2D[] textures; // texture array
    public GameObject prefab; // reference to the prefab
    private string value;

    public int padding = 30; // How many pixels behind eacth button.
    public int cpacing = 30; // Distance between buttons, columnwise
    public int colums = 1; // amount of columns
    public ArrayList packNames = new ArrayList();// array of packnames. utilized by the instantiate prefab

    private GameObject eventReceiver; 
    private string functionName;
    private string path;

    /// <summary>
    /// Destroy is deferred until the frame ends, so childCount stays constant through the loop.
    /// </summary>
    public void ClearChildren() { // Clears the chilldren of this game object.
        Transform trans = this.transform;
        for (int child=0; child <trans.childCount;child++){
            Destroy(trans.GetChild(child).gameObject);
        }
    }
	// Use this for initialization
	void Start () {
        // Android reads packs from the external storage folder; other platforms use
        // persistentDataPath.
        if (Application.platform != RuntimePlatform.Android) {
            path = Application.persistentDataPath + "/Themes";
        } else {
            path = "/sdcard/BlockStory/Themes";
        }
        // Always good to check for existence.
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        // Reference the Texture Directory
        DirectoryInfo dicInfo = new DirectoryInfo(path);
        // Gets all directories
        DirectoryInfo[] dirInfo = dicInfo.GetDirectories();
        // adds all packnames into the packnames array.
        foreach (DirectoryInfo dir in dirInfo) {
            packNames.Add(dir.Name);
            Debug.Log("Texture pack name "+ dir.Name.ToString());
        }
        Init();
    }

    public void Init() { 
        ClearChildren(); // start with clearing any children

        // row is the x offset and line the downward y offset. Each new line adds padding.
        int line = 0; // the line the prefab will spawn at. increment by padding
        int row = 0; // the column the prefab will spawn at
        int curCol = 1; // Continues clumn-counting.
        foreach (string pack in packNames) {
            // Instantiate the object
            GameObject go = (GameObject)Instantiate(prefab);
             // Make it a child of this object
            go.transform.parent = this.transform; // "this" isn't critical, but obvious.

            // set the transform
            // Use localPosition to make the game object coordinate relative to the paren object
            go.transform.localPosition = new Vector3(row, -line, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localRotation = Quaternion.identity;

            // If we're supposed to place a new column we know how much to add.
            if (colums > curCol) { // we have more to go
                row += cpacing; // on the same line but on the next column.
            } else if (colums == curCol) { // we have reached the scale of our needs
                row = 0; // reset
                line += padding; // increment the line so we fit down.
                // Set to 0 rather than 1 because the increment below follows.
                curCol= 0; // reset as well.
            }

            // Assign the pack name to the UILabel of telling the what the option will do
            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = pack;

            // Assign the radiobutton root. Probably fine without, but assign it anyways.
            UICheckbox cbox = go.GetComponentInChildren<UICheckbox>();
            cbox.radioButtonRoot = this.transform;

            // setting up the variables
            UIRadioEvent uiTools = go.GetComponentInChildren<UIRadioEvent>();
            uiTools.eventReceiver = this.gameObject;
            uiTools.functionName = "OnRadio";
            uiTools.value = pack;

            curCol++; // let's not forget to increment, else we're going to create an endless loop.

        }
    }

    /// <summary>
    /// Files map to textures by index, so filenames and textures must line up one to one.
    /// </summary>
    IEnumerator ChangeTexture(string packName) {
        // Each call counts its own textures from 0, so two packs loading at once, or one stopped
        // midway, leave no count behind for the next.
        int texCount = 0;
        // Iterate through all the registered filenames in the array
        foreach (string filename in filenames) { 

            // Path string. Slightly different for OSX and Android.
            string fullpath = Path.Combine(Application.persistentDataPath + "/Themes/" + packName
                                             ,filename);
            string androidPath = Path.Combine("/sdcard/BlockStory/Themes/" + packName
                                               , filename);
            // The persistentDataPath copy is checked first; the Android path is tried only when it
            // is missing.
            if (File.Exists(fullpath)) {
                WWW loader = new WWW("file://" + fullpath);
                yield return loader; // put the action on hold until loader is done
                loader.LoadImageIntoTexture(textures[texCount]);
            } else if(Application.platform == RuntimePlatform.Android && File.Exists(androidPath)) {
                WWW loader = new WWW("file://" + androidPath);
                yield return loader;
                loader.LoadImageIntoTexture(textures[texCount]);
            } 
            // Moves to the next texture even when no file was found, so missing files leave that
            // texture unchanged.
            texCount++;
        }
    }


    void OnRadio(string value) {
        StartCoroutine(ChangeTexture(value));
    }
}
