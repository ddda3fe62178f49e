// Small working replacement for Zenject: bindings of a contract to a single instance, built through the
// concrete type's constructor from the given arguments and the container's other bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        public Binding Bind<TContract>()
        {
            Binding binding = new Binding(typeof(TContract));
            _bindings.Add(binding);
            return binding;
        }

        public void Install(ScriptableObjectInstaller p_installer)
        {
            p_installer.SetContainer(this);
            p_installer.InstallBindings();
        }

        /// <summary>Builds the instances of the non-lazy bindings, in the order they were bound.</summary>
        public void ResolveRoots()
        {
            foreach (Binding binding in _bindings.Where(p_binding => p_binding.IsNonLazy).ToArray())
            {
                GetInstance(binding);
            }
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        private object Resolve(Type p_contract)
        {
            // The first binding for the contract wins; Zenject throws when several match, and
            // throws its own ZenjectException rather than this one when none does.
            Binding binding = _bindings.Find(p_binding => p_binding.Contract == p_contract)
                ?? throw new InvalidOperationException($"Unable to resolve {p_contract.Name}: it is not bound.");
            return GetInstance(binding);
        }

        private object GetInstance(Binding p_binding)
        {
            if (p_binding.Instance != null)
            {
                return p_binding.Instance;
            }

            // Only the constructor with the most parameters is used and no [Inject] fields or
            // methods are filled, unlike Zenject; a circular dependency recurses until the stack
            // overflows instead of being reported.
            ConstructorInfo constructor = p_binding.Concrete.GetConstructors().OrderByDescending(p_ctor => p_ctor.GetParameters().Length).First();
            List<object> arguments = new List<object>(p_binding.Arguments);
            object[] values = constructor.GetParameters().Select(p_parameter => GetArgument(p_parameter.ParameterType, arguments)).ToArray();

            p_binding.Instance = constructor.Invoke(values);
            return p_binding.Instance;
        }

        private object GetArgument(Type p_type, List<object> p_arguments)
        {
            int index = p_arguments.FindIndex(p_argument => p_argument == null ? !p_type.IsValueType : p_type.IsInstanceOfType(p_argument));
            if (index < 0)
            {
                return Resolve(p_type);
            }

            object argument = p_arguments[index];
            p_arguments.RemoveAt(index);
            return argument;
        }
    }

    public class Binding
    {
        internal Binding(Type p_contract)
        {
            Contract = p_contract;
            Concrete = p_contract;
        }

        internal Type Contract { get; }
        internal Type Concrete { get; private set; }
        internal object Instance { get; set; }
        internal object[] Arguments { get; private set; } = Array.Empty<object>();
        internal bool IsNonLazy { get; private set; }

        public Binding To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public Binding FromInstance(object p_instance)
        {
            Instance = p_instance;
            return this;
        }

        /// <summary>Every binding keeps a single instance here.</summary>
        public Binding AsSingle() => this;

        public Binding WithArguments(params object[] p_arguments)
        {
            Arguments = p_arguments;
            return this;
        }

        public Binding NonLazy()
        {
            IsNonLazy = true;
            return this;
        }
    }

    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        protected DiContainer Container { get; private set; }

        internal void SetContainer(DiContainer p_container) => Container = p_container;

        public abstract void InstallBindings();
    }
}
