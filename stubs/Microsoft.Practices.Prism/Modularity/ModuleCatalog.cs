// Replaces Prism 4's Microsoft.Practices.Prism.Modularity.IModuleCatalog, ModuleCatalog and ModuleInfo.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism.Modularity
{
    public class ModuleInfo
    {
        public ModuleInfo(Type moduleType, IEnumerable<string> dependsOn)
        {
            ModuleType = moduleType;
            ModuleName = moduleType.Name;
            DependsOn = new List<string>(dependsOn);
        }

        public string ModuleName { get; private set; }
        public Type ModuleType { get; private set; }
        public IList<string> DependsOn { get; private set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
    }

    /// <summary>
    /// Modules added in code, named after their type.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        /// <summary>
        /// In the order modules must be initialised: each after the modules it depends on, else in the order added.
        /// </summary>
        public IEnumerable<ModuleInfo> Modules
        {
            get
            {
                var ordered = new List<ModuleInfo>();
                foreach (var module in _modules)
                    AddInOrder(module, ordered, new HashSet<string>());
                return ordered;
            }
        }

        /// <summary>
        /// A second module with the same type name is accepted here, unlike Prism 4, whose catalog
        /// refuses it with DuplicateModuleException.
        /// </summary>
        public ModuleCatalog AddModule(Type moduleType, params string[] dependsOn)
        {
            _modules.Add(new ModuleInfo(moduleType, dependsOn));
            return this;
        }

        private void AddInOrder(ModuleInfo module, List<ModuleInfo> ordered, HashSet<string> visiting)
        {
            if (ordered.Contains(module)) return;
            // Prism 4 reports a cycle with CyclicDependencyFoundException and an unknown
            // dependency with ModuleNotFoundException; this stub throws InvalidOperationException
            // for both, and only when Modules is read.
            if (!visiting.Add(module.ModuleName))
                throw new InvalidOperationException("Cyclic module dependency at " + module.ModuleName);
            foreach (var name in module.DependsOn)
            {
                var dependency = _modules.FirstOrDefault(m => m.ModuleName == name);
                if (dependency == null)
                    throw new InvalidOperationException("Module " + module.ModuleName + " depends on the missing module " + name);
                AddInOrder(dependency, ordered, visiting);
            }
            ordered.Add(module);
        }
    }
}
