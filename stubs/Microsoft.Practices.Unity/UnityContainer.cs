// Stand-in for Unity 2's container (Microsoft.Practices.Unity): type mappings and constructor
// injection, only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
        IUnityContainer RegisterType(Type from, Type to);

        object Resolve(Type type);
    }

    public class UnityContainer : IUnityContainer
    {
        private readonly Dictionary<Type, Type> mappings = new Dictionary<Type, Type>();

        public IUnityContainer RegisterType(Type from, Type to)
        {
            lock (this.mappings)
            {
                this.mappings[from] = to;
            }

            return this;
        }

        /// <summary>
        /// Creates the type mapped to the requested one (or the type itself) through its longest
        /// public constructor, resolving each of its parameters the same way.
        /// </summary>
        public object Resolve(Type type)
        {
            Type target;
            lock (this.mappings)
            {
                if (!this.mappings.TryGetValue(type, out target))
                {
                    target = type;
                }
            }

            if (target.IsInterface || target.IsAbstract)
            {
                throw new InvalidOperationException("No type is mapped to " + type.FullName + ".");
            }

            var constructor = target.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                return Activator.CreateInstance(target);
            }

            return constructor.Invoke(constructor.GetParameters().Select(p => this.Resolve(p.ParameterType)).ToArray());
        }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo));
        }

        public static T Resolve<T>(this IUnityContainer container)
        {
            return (T)container.Resolve(typeof(T));
        }
    }
}
