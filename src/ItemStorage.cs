/*
 * Holds a fixed array of size slots, each wrapping one InvGameItem and raising OnItemChange with
 * its index when the item is replaced or its count changes. Awake runs Init, then the subclass's
 * Load, then subscribes ItemChangeSave to every slot. So this subscription does not fire for
 * anything Load puts in the slots, but it does fire for every later change. Enumeration yields the
 * slot items in index order, nulls included.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ItemStorage : MonoBehaviour, IEnumerable<InvGameItem>
{
    public int size = 43;
   
    protected class Slot
    {
        public event OnItemChangedDelegate OnItemChange;
        InvGameItem _item;
        /// <summary>
        /// Set by Init so that change events carry the slot's position.
        /// </summary>
        internal int index;

        void OnCountChanged(InvGameItem item)
        {
            if (OnItemChange != null)
            {
                OnItemChange(index, item);
            }
        }

        public InvGameItem item
        {
            get
            {
                return _item;
            }
            // Moves the count subscription from the old item to the new one, so count changes on a
            // removed item no longer reach this slot. The replacement itself is reported as a
            // change, even when value is null.
            set
            {
                if (_item != null)
                {
                    _item.OnCountChange -= OnCountChanged;
                }
                _item = value;
                if (_item != null)
                {
                    _item.OnCountChange += OnCountChanged;
                }
                OnCountChanged(value);
            }
        }
    }
    public delegate void OnItemChangedDelegate(int index, InvGameItem item);

    protected Slot[] slots;

    protected abstract void Load();
	protected abstract void ItemChangeSave(int key, InvGameItem item);
	
    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (Slot slot in slots)
        {
            yield return slot.item; 
        }
    }

    /// <summary>
    /// Calling Init again throws away all slots along with their subscribers.
    /// </summary>
    public void Init()
    {
        slots = new Slot[size];
        for (int i = 0; i < size; i++)
        {
            slots[i] = new Slot();
            slots[i].index = i;            
        }
    }

    void Awake()
    {
        Init();
        Load();
        SaveOnChange();
    }

	protected virtual void SaveOnChange()
	{
		foreach (var slot in  slots) {
			slot.OnItemChange += ItemChangeSave;
		}
	}

    public void subscribe(int key, OnItemChangedDelegate del)
    {
        slots[key].OnItemChange += del;
    }
    public void unsubscribe(int key, OnItemChangedDelegate del)
    {
        slots[key].OnItemChange -= del;
    }

    //Value Accesors for slot
    public InvGameItem this[int key]
    {
        get
        {            
            return slots[key].item;
        }
        set
        {   
            slots[key].item = value;
        }
    }

    public IEnumerator<InvGameItem> GetEnumerator()
    {
        foreach (Slot slot in slots)
        {
            yield return slot.item;
        } 
    }
}
