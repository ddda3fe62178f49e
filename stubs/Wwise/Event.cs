// Stand-in for the Wwise audio engine (AK.Wwise): posting an event records the game object it was posted on.
// No sound is played.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AK.Wwise
{
    [Serializable]
    public class Event
    {
        [SerializeField]
        private string _name;

        public Event()
        {
        }

        public Event(string p_name)
        {
            _name = p_name;
        }

        public string Name => _name;

        public List<GameObject> Posts { get; } = new List<GameObject>();

        public uint Post(GameObject p_gameObject)
        {
            Posts.Add(p_gameObject);
            return (uint)Posts.Count;
        }
    }
}
