/*
 * Holds at most one power-up element for a slot and swaps it on request. Both SetPowerUPOnSlot
 * overloads first retire any current element by parking it below the screen, switching off its
 * input and deactivating it. They then ask PowerUpPrefabFactory for a new element, place it at the
 * slot's x,y and link it back to this slot. Elements later reach the slot's cooldown mask through
 * that back-link, so _cooldownMask must be assigned before any element is set. IsEmptySlot and
 * PUpElement are updated together by these methods.
 */
using UnityEngine;
/************************************************************************************/
public class PowerUpSlot : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself; these constructors only matter if called directly, and
    /// the second one requires a non-null element.
    /// </summary>
    public PowerUpElement _powerUpElement;
    /// <summary>
    /// The mask is sized from each new element's scale here, and the elements drive it themselves
    /// through slot._cooldownMask.
    /// </summary>
    public Transparent _cooldownMask;
    public string slotName;
    private bool _isEmpty;
    public bool _isActive;
    public bool _isBlocked;
    public int _index;
    private Vector2 _position;
    /***********************************************************************************/
    public PowerUpSlot()
    {
        _powerUpElement = null;
        _isEmpty = true;
        _isActive = false;
        _index = -1;
        slotName = string.Empty;
    }
    /***********************************************************************************/
    public PowerUpSlot(string name, bool isEmpty, bool isBlocked, bool isActive, int index, PowerUpElement element)
    {
        _powerUpElement = element;
        _powerUpElement.slot = this;
        _isEmpty = isEmpty;
        _isActive = isActive;
        _isBlocked = isBlocked;
        _index = index;
        slotName = name;
    }
    /***********************************************************************************/
    public PowerUpElement PUpElement
    {
        get { return _powerUpElement; }
        set { _powerUpElement = value; }
    }
    /***********************************************************************************/
    public bool IsEmptySlot
    {
        get { return _isEmpty; }
        set { _isEmpty = value; }
    }

    /***********************************************************************************/
    public bool IsActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    /***********************************************************************************/
    public bool IsBlocked
    {
        get { return _isBlocked; }
        set { _isBlocked = value; }
    }

    /***********************************************************************************/
    public Vector2 PositionVec2
    {
        // Drops z, and elements are positioned with this 2D value, so the slot's depth is not
        // passed on.
        get { return new Vector2(transform.position.x, transform.position.y); }
    }

    /***********************************************************************************/
    public Vector3 PositionVec3
    {
        get { return transform.position; }
    }

    /***********************************************************************************/
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
    /***********************************************************************************/
    // Use this for setting power up element
    public void SetPowerUPOnSlot(MenuPowerUpItem item)
    {
        // An empty slot takes the new element directly. Otherwise the old one is retired first, so
        // only the new one stays active.
        if (IsEmptySlot)
        {
            _SetPowerUpElement(item); 
        }
        else if (!IsEmptySlot)
        {
            if (PUpElement != null)
            {
                // Moves the old element off-screen to y = -800 rather than destroying it, because
                // the registry keeps the instance.
                PUpElement.position = new Vector2(PositionVec2.x, -800.0f);
                // Input is switched off before deactivation so the parked element no longer reacts
                // to taps.
                PUpElement.registerInput = false;
                PUpElement.gameObject.SetActiveRecursively(false);
                PUpElement = null;

            }
            _SetPowerUpElement(item);
        }
    }
    /***********************************************************************************/
    public void SetPowerUPOnSlot(Utils.POWER_UP_ELEMENT_TYPE item)
    {
        if (IsEmptySlot)
        {
            _SetPowerUpElement(item);
        }
        else if (!IsEmptySlot)
        {
            if (PUpElement != null)
            {
                // As in the item overload, the replaced element is moved off-screen, made inactive
                // and takes no input.
                PUpElement.position = new Vector2(PositionVec2.x, -800.0f);
                PUpElement.gameObject.SetActiveRecursively(false);
                PUpElement.registerInput = false;
                PUpElement = null;
                // Marking the slot empty matters when itemType is NONE. _SetPowerUpElement then
                // returns early, so a filled slot given NONE ends up cleared and flagged empty,
                // not flagged full with no element.
                IsEmptySlot = true;

            }
            _SetPowerUpElement(item);
        }
    }
    /***********************************************************************************/
    // Use for remove power up
    public void RemovePOwerUpElement()
    {
        _RemovePOwerUpElement();
    }
    /***********************************************************************************/
    private void _SetPowerUpElement(MenuPowerUpItem item)
    {
        // This only overwrites the reference. Callers must retire any previous element first, or
        // it stays visible and active.
        PUpElement = PowerUpPrefabFactory.CreatePowerUp(item.itemType);
        PUpElement.gameObject.SetActiveRecursively(true);
        PUpElement.registerInput = true;
        PUpElement.position = PositionVec2;
        // The back-link lets the element reach this slot's cooldown mask while it runs.
        PUpElement.slot = this;
        IsEmptySlot = false;
        // The cooldown mask follows the scale of the element it covers.
        _cooldownMask.SetSizeFromSlot(_powerUpElement.transform.localScale);
    }
    /***********************************************************************************/
    private void _SetPowerUpElement(Utils.POWER_UP_ELEMENT_TYPE itemType)
    {
        // NONE creates nothing and leaves IsEmptySlot as the caller left it.
        if(itemType == Utils.POWER_UP_ELEMENT_TYPE.NONE)
            return;

        PUpElement = PowerUpPrefabFactory.CreatePowerUp(itemType);
        PUpElement.gameObject.SetActiveRecursively(true);
        PUpElement.position = PositionVec2;
        PUpElement.slot = this;
        IsEmptySlot = false;
        _cooldownMask.SetSizeFromSlot(_powerUpElement.transform.localScale);
    }
    /***********************************************************************************/
    private void _RemovePOwerUpElement()
    {
        // Does nothing on an empty slot, so calling it twice is harmless.
        if (PUpElement != null)
        {
            PUpElement.position = new Vector2(PositionVec2.x, -800.0f);
            PUpElement.registerInput = false;
            PUpElement.gameObject.SetActiveRecursively(false);
            PUpElement = null;
            IsEmptySlot = true;
        }
    }
    /***********************************************************************************/
}
