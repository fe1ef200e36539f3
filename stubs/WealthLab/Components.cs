// Stand-in for the platform's component library (namespace Fidelity.Components), which can't be
// had here: the assembly loader and the machine's time zones, with only the members that the
// plug-in calls.
namespace Fidelity.Components
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Finds the public, non-abstract classes derived from the class named by BaseClass in the
    /// .dll files in Path.
    /// </summary>
    public class AssemblyLoader
    {
        public string BaseClass { get; set; }

        public string Path { get; set; }

        public List<Type> Types
        {
            get
            {
                List<Type> types = new List<Type>();
                foreach (string file in Directory.GetFiles(this.Path, "*.dll"))
                {
                    try
                    {
                        foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                        {
                            if (type.IsClass && !type.IsAbstract && this.IsDerived(type))
                            {
                                types.Add(type);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // No .NET assembly, or one that fails to load: passed over.
                    }
                }

                return types;
            }
        }

        public object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }

        private bool IsDerived(Type type)
        {
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.FullName == this.BaseClass)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// A time zone of this machine.
    /// </summary>
    public class TimeZoneInformation
    {
        public string DisplayName { get; private set; }

        public string Name { get; private set; }

        public static List<TimeZoneInformation> TimeZones
        {
            get
            {
                List<TimeZoneInformation> zones = new List<TimeZoneInformation>();
                foreach (TimeZoneInfo info in TimeZoneInfo.GetSystemTimeZones())
                {
                    // Shown by its id too: Mono's display names are bare abbreviations, and its grid
                    // combo box cells keep the text shown rather than the value.
                    zones.Add(new TimeZoneInformation { DisplayName = info.Id, Name = info.Id });
                }

                return zones;
            }
        }
    }
}
