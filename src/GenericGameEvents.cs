using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls the handlers registered under an event name when that event is sent.
/// </summary>
public class GenericGameEvents : MonoBehaviour
{
    public delegate void EventFunc(object obj);

    /// <summary>
    /// Handle for a registered handler; Release removes it.
    /// </summary>
    public class Tag
    {
        private GenericGameEvents owner;
        private string name;
        private EventFunc func;

        public Tag(GenericGameEvents owner, string name, EventFunc func)
        {
            this.owner = owner;
            this.name = name;
            this.func = func;
        }

        /// <summary>
        /// Calls the handler unless the tag has been released.
        /// </summary>
        public void Call(object obj)
        {
            if (owner != null) {
                func(obj);
            }
        }

        /// <summary>
        /// The owner is cleared first, so a second Release does nothing.
        /// </summary>
        public void Release()
        {
            GenericGameEvents o = owner;
            owner = null;

            if (o != null) {
                o.events[name].Remove(this);
            }
        }
    }

    private static GenericGameEvents instance;
    public static GenericGameEvents Instance
    {
        get {
            if (instance == null) {
                instance = SystemRoot.FindOrMakeSystemObject<GenericGameEvents>("GenericGameEvents", false);
            }
            return instance;
        }
    }

    private Dictionary<string, List<Tag>> events = new Dictionary<string, List<Tag>>();

    public Tag RegisterEvent(string name, EventFunc func)
    {
        List<Tag> list;
        if (!events.TryGetValue(name, out list)) {
            list = new List<Tag>();
            events.Add(name, list);
        }

        Tag tag = new Tag(this, name, func);
        list.Add(tag);
        return tag;
    }

    public void SendEvent(string name, object obj)
    {
        List<Tag> list;
        if (events.TryGetValue(name, out list)) {
            // Works on a copy, so handlers can release tags while being called; released ones are
            // skipped.
            Tag[] current = list.ToArray();
            for (int i = 0; i < current.Length; i++) {
                current[i].Call(obj);
            }
        }
    }
}
