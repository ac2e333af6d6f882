/*
 * Builds a static lookup from power-up type to its PowerUpElement out of the inspector array, then
 * copies the player's saved levels into those elements and scales every element's size from the
 * BOOST element's size to the screen. A single factory survives scene loads, and a later duplicate
 * destroys its own GameObject before touching the lookup. The static methods then read or change
 * the shared elements through the lookup, so they depend on Awake having run first.
 */
using UnityEngine;
using System.Collections.Generic;
/*****************************************************************************************/
[System.Serializable]
public class PowerUpElementStorage
{
    public Utils.POWER_UP_ELEMENT_TYPE name;
    public PowerUpElement powerUpElementResources;
    /// <summary>
    /// Shared by every storage entry and rebuilt in Awake; Add throws if two entries in
    /// elementPrototypes have the same name.
    /// </summary>
    public static Dictionary<Utils.POWER_UP_ELEMENT_TYPE, PowerUpElement> powerUpElementLookup
        = new Dictionary<Utils.POWER_UP_ELEMENT_TYPE, PowerUpElement>();
}
/*****************************************************************************************/
public class PowerUpPrefabFactory : MonoBehaviour
{
    /// <summary>
    /// One inspector entry per type, read only in Awake while the game is playing.
    /// </summary>
    public PowerUpElementStorage[] elementPrototypes;

    // Implements as a Singleton
    private static PowerUpPrefabFactory _instance = null;
    /***********************************************************************************/
    // Use this for initialization
    void Awake()
    {
        // A second factory destroys itself, so the lookup and saved levels are not applied again.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        if (Application.isPlaying)
        {
            // Cleared first so a rebuild does not hit duplicate keys left from an earlier build.
            PowerUpElementStorage.powerUpElementLookup.Clear();
            for (int i = 0; i < elementPrototypes.Length; i++)
            {
                PowerUpElementStorage.powerUpElementLookup.Add(elementPrototypes[i].name, elementPrototypes[i].powerUpElementResources);
            }
        }
        // Inicialize runs even when not playing, against whatever the lookup already holds.
        Inicialize();
        DontDestroyOnLoad(gameObject);
    }
    /**********************************************************************************/
    // Use this for top level
    private void Inicialize()
    {
        // Saved types with no prototype are skipped, and the raw level field is written, bypassing
        // the Level property's setter.
        PowerUp[] powers = PlayerStatInfo.PowerUpInf.powersUp;
        for (int i = 0; i < powers.Length; ++i)
        {
            if (PowerUpElementStorage.powerUpElementLookup.ContainsKey(powers[i].type))
            {
                PowerUpElement pUp = PowerUpElementStorage.powerUpElementLookup[powers[i].type];
                pUp.level = powers[i].level;
            }
        }
        // inicialize all size of childs
        PowerUpElement boost = PowerUpElementStorage.powerUpElementLookup[Utils.POWER_UP_ELEMENT_TYPE.BOOST];
        // BOOST must be in the lookup or this throws; its size is scaled by screen width over
        // DestinityWidth and height over DestinityHeight, so ratios of 2 and 2 turn 100x50 into
        // 200x100.
        Vector2 size = new Vector2(boost.size.x * (Screen.width / Utils.DestinityWidth), boost.size.y * (Screen.height / Utils.DestinityHeight));
        boost.size = size;
        // Every element, BOOST included, then gets the boost's scaled size, so all power-ups end
        // up the same size.
        foreach (KeyValuePair<Utils.POWER_UP_ELEMENT_TYPE, PowerUpElement> pair in PowerUpElementStorage.powerUpElementLookup)
        {
            pair.Value.size = size;
        }
    }
    /**********************************************************************************/
    // Use this for ceate new power up elements of needed type
    public static PowerUpElement CreatePowerUp(Utils.POWER_UP_ELEMENT_TYPE elementType)
    {
        // NONE gives null; any other type missing from the lookup throws KeyNotFoundException, and
        // the returned object is the stored element itself.
        if(elementType == Utils.POWER_UP_ELEMENT_TYPE.NONE)
            return null;

        return PowerUpElementStorage.powerUpElementLookup[elementType];
    }
    /**********************************************************************************/
    public static void SetPowerUpLevel(Utils.POWER_UP_ELEMENT_TYPE elementType, Utils.POWER_UP_LEVEL level)
    {
        if (elementType == Utils.POWER_UP_ELEMENT_TYPE.NONE)
            return;

        // Goes through the Level property, so subclass setters recompute their timings.
        PowerUpElement element = PowerUpElementStorage.powerUpElementLookup[elementType];
        element.Level = level;
    }
    /**********************************************************************************/
    public static void SetPause(bool pause)
    {
        // Sets pause on every registered element; the Update methods of the subclasses return
        // early while it is true.
        foreach (KeyValuePair<Utils.POWER_UP_ELEMENT_TYPE, PowerUpElement> pair in PowerUpElementStorage.powerUpElementLookup)
        {
            pair.Value.pause = pause;
        }
    }
}
