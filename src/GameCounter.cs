using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named integer counter that tells its listeners about every change; found by its asset name.
/// </summary>
[PersistentScriptableObject]
public class GameCounter : ScriptableObject
{
    [SerializeField]
    private int _startValue;
    [SerializeField]
    private int _increase = 1;

    public delegate void OnChangeFunc(GameCounter counter, int value);

    /// <summary>
    /// Handle for a registered listener; Stop removes it.
    /// </summary>
    public class Tag
    {
        private GameCounter owner;
        private OnChangeFunc func;

        public Tag(GameCounter owner, OnChangeFunc func)
        {
            this.owner = owner;
            this.func = func;
        }

        /// <summary>
        /// Calls the listener unless the tag has been stopped.
        /// </summary>
        public void Tell(int value)
        {
            if(owner != null) {
                func(owner, value);
            }
        }

        /// <summary>
        /// The owner is cleared first, so a second Stop does nothing.
        /// </summary>
        public void Stop()
        {
            GameCounter o = owner;
            owner = null;

            if(o != null) {
                o.listeners.Remove(this);
            }
        }
    }

    private int currentValue;
    private List<Tag> listeners = new List<Tag>();

    static List<GameCounter> allCounters = new List<GameCounter>();

    public int Value {
        get {
            return currentValue;
        }
    }

    void OnEnable()
    {
        allCounters.Add(this);
        currentValue = _startValue;
    }

    void OnDisable()
    {
        allCounters.Remove(this);
    }

    public Tag RegisterListener(OnChangeFunc func)
    {
        Tag tag = new Tag(this, func);
        listeners.Add(tag);
        return tag;
    }

    public void Add(int n)
    {
        currentValue += n;
        Notify();
    }

    public void Increase()
    {
        Add(_increase);
    }

    public void Reset(bool notify)
    {
        currentValue = _startValue;
        if(notify) {
            Notify();
        }
    }

    private void Notify()
    {
        // Works on a copy, so listeners can stop tags while being told; stopped ones are skipped.
        Tag[] current = listeners.ToArray();
        for(int i = 0; i < current.Length; i++) {
            current[i].Tell(currentValue);
        }
    }

    public static GameCounter GetCounter(string name)
    {
        // Searches newest first, so with duplicate names the last loaded counter wins.
        for(int i = allCounters.Count - 1; i >= 0; i--) {
            if(allCounters[i].name == name)
                return allCounters[i];
        }

        return null;
    }
}
