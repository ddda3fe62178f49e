using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    /// <summary>Pairs each saved type deriving from <typeparamref name="T"/> with the register it is saved in.</summary>
    [Serializable]
    public class TypesRegistersData<T>
    {
        [SerializeField]
        private List<TypeRegisterPair> _registers = new List<TypeRegisterPair>();

        public RegisterDefinitionSO GetRegisterByType(Type p_type)
        {
            return _registers.Find(p_pair => Type.GetType(p_pair.TypeName) == p_type)?.Register;
        }

        public Type GetTypeByRegister(RegisterDefinitionSO p_register)
        {
            TypeRegisterPair pair = _registers.Find(p_pair => p_pair.Register == p_register);
            return pair == null ? null : Type.GetType(pair.TypeName);
        }
    }

    [Serializable]
    public class TypeRegisterPair
    {
        /// <summary>The assembly-qualified name of the saved type.</summary>
        public string TypeName;
        public RegisterDefinitionSO Register;
    }
}
