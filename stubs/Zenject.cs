// Stand-in for Zenject (and its ModestTree asserts): the binding kinds the installers use, one shared
// instance per concrete type, constructor and [Inject] field injection, and ResolveAll for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }

    public class Binding
    {
        internal Type contract;
        internal Type whenInjectedInto;
        internal Func<object> provider;
    }

    public class BindingConditionSetter
    {
        readonly Binding binding;

        internal BindingConditionSetter(Binding binding)
        {
            this.binding = binding;
        }

        public void WhenInjectedInto<T>()
        {
            binding.whenInjectedInto = typeof(T);
        }
    }

    public class Binder<TContract>
    {
        readonly DiContainer container;
        readonly Binding binding;

        internal Binder(DiContainer container, Binding binding)
        {
            this.container = container;
            this.binding = binding;
        }

        public BindingConditionSetter ToSingle()
        {
            return To(() => container.Single(typeof(TContract)));
        }

        public BindingConditionSetter ToSingle<TConcrete>() where TConcrete : TContract
        {
            return To(() => container.Single(typeof(TConcrete)));
        }

        public BindingConditionSetter ToSingleInstance(TContract instance)
        {
            return To(() => instance);
        }

        public BindingConditionSetter ToSingleGameObject()
        {
            return To(() => container.Single(typeof(TContract), () => new GameObject(typeof(TContract).Name).AddComponent(typeof(TContract))));
        }

        public BindingConditionSetter ToSingleMonoBehaviour<TConcrete>(GameObject gameObject) where TConcrete : Component, TContract
        {
            return To(() => container.Single(typeof(TConcrete), () => gameObject.GetComponent<TConcrete>() ?? gameObject.AddComponent<TConcrete>()));
        }

        BindingConditionSetter To(Func<object> provider)
        {
            binding.provider = provider;
            return new BindingConditionSetter(binding);
        }
    }

    public class DiContainer
    {
        readonly List<Binding> bindings = new List<Binding>();
        readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public Binder<TContract> Bind<TContract>()
        {
            var binding = new Binding { contract = typeof(TContract) };
            bindings.Add(binding);
            return new Binder<TContract>(this, binding);
        }

        public T Instantiate<T>(params object[] args)
        {
            return (T)Instantiate(typeof(T), false, args);
        }

        public List<T> ResolveAll<T>()
        {
            return bindings.Where(b => b.contract == typeof(T)).Select(b => (T)b.provider()).Distinct().ToList();
        }

        internal object Single(Type type, Func<object> create = null)
        {
            if (!singles.TryGetValue(type, out var instance))
            {
                singles[type] = instance = create == null ? Instantiate(type, true, new object[0]) : create();
            }
            return instance;
        }

        object Instantiate(Type type, bool isSingle, object[] args)
        {
            var extra = args.Where(a => a != null).ToList();
            var parameters = type.GetConstructors()[0].GetParameters().Select(p =>
            {
                var arg = extra.FirstOrDefault(p.ParameterType.IsInstanceOfType);
                extra.Remove(arg);
                return arg ?? Resolve(p.ParameterType, type)
                    ?? (p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
            }).ToArray();
            var instance = Activator.CreateInstance(type, parameters);
            if (isSingle)
            {
                singles[type] = instance;
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsDefined(typeof(InjectAttribute))))
                {
                    field.SetValue(instance, Resolve(field.FieldType, type));
                }
            }
            return instance;
        }

        /// <summary>
        /// Resolve returns null for a type with no matching binding, so constructor parameters fall
        /// back to their default or zero value and [Inject] fields are set to null. Zenject instead
        /// throws a resolve exception for a missing required dependency.
        /// </summary>
        object Resolve(Type type, Type injectedInto)
        {
            if (type == typeof(DiContainer))
            {
                return this;
            }
            var binding = bindings.FirstOrDefault(b => b.contract == type && (b.whenInjectedInto == null || b.whenInjectedInto == injectedInto));
            return binding?.provider();
        }
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Assert hit");
            }
        }
    }
}
