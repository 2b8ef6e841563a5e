/*
 * Manages saved worlds as folders under a worlds folder inside Application.persistentDataPath.
 * Names are reduced to an allowed character set before they become folder names. Create refuses an
 * existing folder, and Load refuses a missing folder or a world whose seed the IAPManager does not
 * report as provisioned. Delete removes a folder only if it sits directly in the worlds folder.
 * List turns every folder with a readable seed into a WorldDescription for the menus, and the
 * static loadedWorldName keeps the name last passed to Create or Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    public IAPManager iap;

    private const string ValidCharacters = "абвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ" + 
                                           "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_. ";

    public static string loadedWorldName = null;

    /// <summary>
    /// Every character outside ValidCharacters becomes a space and the ends are trimmed, so
    /// "My/World!" becomes "My World". A name left empty, such as "///", throws with a localized
    /// message.
    /// </summary>
    private string SanitizeName(string text)
    {
        StringBuilder sb = new StringBuilder();        
        foreach (char c in text)
        {
            if (ValidCharacters.Contains("" + c))
            {
                sb.Append(c);
            }
            else
            {
                sb.Append(" ");
            }
        }
        string name = sb.ToString().Trim();
        if (name == string.Empty)
        {
            throw new Exception(string.Format(Language.Get("InvalidWorldName"), text)); 
        }
        return name;
    }

    public IWorldPersistence Create(string name, string seed, WorldMode mode)
    {
        // Stored before sanitizing and before any check, so it keeps the raw name even when the
        // call then throws.
        loadedWorldName = name;
        string path = Path.Combine(Application.persistentDataPath, "worlds");
        name = SanitizeName(name);
        path = Path.Combine(path, name);
        DirectoryInfo directory = new DirectoryInfo(path);
        if (directory.Exists)
        {
            throw new Exception(string.Format(Language.Get("WorldExist"), name));
        }

        Debug.Log("Storing world in directory " + path);

        // This method only checks that the folder is absent; the seed and mode go to the returned
        // persistence.
        return new FSWorldPersistence(directory, seed) { Mode = mode };
    }

    public IWorldPersistence Load(string name)
    {
        loadedWorldName = name;
        string path = Path.Combine(Application.persistentDataPath, "worlds");
        name = SanitizeName(name);
        path = Path.Combine(path, name);
        DirectoryInfo directory = new DirectoryInfo(path);
        if (!directory.Exists)
        {
            throw new Exception(string.Format(Language.Get("NotFound"), name));
        }

        Debug.Log("Storing world in directory " + path);
        FSWorldPersistence persistence = new FSWorldPersistence(directory);
        // The seed is read back from the folder, and only a provisioned seed lets the world load;
        // otherwise an IOException is thrown.
        if (iap.isProvisioned(persistence.seed))
        {
            return persistence;
        }
        throw new IOException("Please purchase the world and you will be able to load it");        
    }

    private string getSeed(DirectoryInfo d)
    {
        // Any failure to read the folder yields null, which List uses to skip that folder.
        try
        {
            FSWorldPersistence persistence = new FSWorldPersistence(d);
            return persistence.seed;
        }
        catch
        {
            return null;
        }
    }

    public WorldMode GetMode(DirectoryInfo d)
    {
        FSWorldPersistence persistence = new FSWorldPersistence(d);
        return persistence.Mode;
    }

    public List<WorldDescription> List()
    {
        string path = Path.Combine(Application.persistentDataPath, "worlds");
        Debug.Log("Searching for worlds in directory " + path);
        DirectoryInfo directory = new DirectoryInfo(path);
        // A missing worlds folder gives an empty list instead of an error.
        if (!directory.Exists)
        {
            return new List<WorldDescription>();
        }
        // Each folder with a readable seed becomes one description. getSeed runs up to three times
        // per folder, and each run builds a new FSWorldPersistence.
        var dirs = from d
                       in directory.GetDirectories()
                   where getSeed(d) != null
                   select new WorldDescription { name = d.Name, path = d.FullName, 
                                                  provisioned = iap.isProvisioned(getSeed(d)), 
                                                  lastAccessTime = d.LastAccessTime,
                                                  seed = getSeed(d),
                                                  mode = GetMode(d)};
        return dirs.ToList();
    }

    public void Delete(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, "worlds");
        name = SanitizeName(name);
        DirectoryInfo worlds = new DirectoryInfo(path);
        path = Path.Combine(path, name);
        DirectoryInfo directory = new DirectoryInfo(path);
        // Only a folder directly in the worlds folder is a world: "." or ".." would resolve to the
        // worlds folder itself or the data folder above it.
        if (!directory.Exists || directory.Parent.FullName != worlds.FullName)
        {
            throw new Exception(string.Format(Language.Get("NotFound"), name));
        }

        // The delete is recursive, so the folder and everything in it are removed.
        directory.Delete(true);
    }

    private static bool IsFull()
    {
        return true;
    }

    /// <summary>
    /// Plain record filled by List; provisioned holds the IAPManager result at the time of listing.
    /// </summary>
    public class WorldDescription
    {
        public string name;
        public bool provisioned;
        public string path;
        public DateTime lastAccessTime;
        public string seed;
        public WorldMode mode;
    }
}
