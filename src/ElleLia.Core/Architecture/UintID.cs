/*
 * Serializable uint identifier that Unity stores through its private field. Equality and hashing
 * use only that value, and a uint converts to it implicitly. Its text is eight uppercase hex
 * digits, zero-padded: 255 gives 000000FF.
 */
using System;

namespace ElleLia.Core.Architecture.Data
{
    [Serializable]
    public struct UintID : IEquatable<UintID>
    {
        [UnityEngine.SerializeField]
        private uint _value;

        public UintID(uint p_value)
        {
            _value = p_value;
        }

        public uint Value => _value;

        public string ToHex() => _value.ToString("X8");

        public bool Equals(UintID p_other) => _value == p_other._value;

        public override bool Equals(object p_other) => p_other is UintID other && Equals(other);

        /// <summary>
        /// Values above int.MaxValue wrap to negative numbers in the default unchecked context;
        /// equal IDs still hash alike.
        /// </summary>
        public override int GetHashCode() => (int)_value;

        public override string ToString() => ToHex();

        public static bool operator ==(UintID p_left, UintID p_right) => p_left._value == p_right._value;

        public static bool operator !=(UintID p_left, UintID p_right) => p_left._value != p_right._value;

        public static implicit operator UintID(uint p_value) => new UintID(p_value);
    }
}
