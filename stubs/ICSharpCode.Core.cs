// Stand-in for the host's add-in core (ICSharpCode.Core): the string table, the add-in tree and
// the add-ins that create classes by name. Only the members this library and the example call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The host's localized strings; here the table in ResourceService.restext.
    /// </summary>
    public static class ResourceService
    {
        static readonly ResourceManager strings = new ResourceManager("ResourceService", typeof(ResourceService).Assembly);

        /// <summary>
        /// The string stored under the key; a key the table lacks comes back as it is.
        /// </summary>
        public static string GetString(string key)
        {
            return strings.GetString(key) ?? key;
        }
    }

    /// <summary>
    /// The add-ins the host has loaded; the host (here the example) registers them.
    /// </summary>
    public static class AddInTree
    {
        static readonly List<AddIn> addIns = new List<AddIn>();

        public static IList<AddIn> AddIns
        {
            get { return addIns; }
        }
    }

    /// <summary>
    /// One loaded add-in: an assembly whose classes are created by full name.
    /// </summary>
    public class AddIn
    {
        readonly Assembly assembly;

        public AddIn(Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>
        /// A new instance of the class, made with its parameterless constructor; null when the
        /// add-in has no class of that name.
        /// </summary>
        public object CreateObject(string className)
        {
            return CreateObject(className, null);
        }

        /// <summary>
        /// A new instance of the class, made with the constructor that takes these arguments;
        /// null when the add-in has no class of that name.
        /// </summary>
        public object CreateObject(string className, object[] args)
        {
            Type type = assembly.GetType(className);
            if (type == null)
                return null;
            return Activator.CreateInstance(type, args);
        }
    }
}
