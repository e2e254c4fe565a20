// Stands in for MvvmCross's target-binding registry: which event of a view object is its click and which tells a value change.
using System;
using System.Collections.Generic;

namespace MvvmCross.Binding
{
    public static class MvxTargetBindings
    {
        private static readonly Dictionary<(Type, string), string> changeEvents = new Dictionary<(Type, string), string>();

        /// <summary>
        /// A command bound without For() runs when the first of these events that the target has
        /// is raised.
        /// </summary>
        public static List<string> CommandEvents { get; } = new List<string> { "Activated", "Click" };

        /// <summary>
        /// Tells that targetType (or a subclass) raises eventName when the user changes
        /// propertyName, so the new value goes back to the view model.
        /// </summary>
        public static void RegisterChangeEvent(Type targetType, string propertyName, string eventName)
        {
            lock (changeEvents)
            {
                changeEvents[(targetType, propertyName)] = eventName;
            }
        }

        /// <summary>
        /// The registered event of the nearest class, else "PropertyChanged"-style
        /// "&lt;property&gt;Changed" when the target has it, else null.
        /// </summary>
        public static string GetChangeEvent(Type targetType, string propertyName)
        {
            lock (changeEvents)
            {
                for (var type = targetType; type != null; type = type.BaseType)
                {
                    if (changeEvents.TryGetValue((type, propertyName), out var eventName))
                    {
                        return eventName;
                    }
                }
            }

            var conventional = propertyName + "Changed";
            return targetType.GetEvent(conventional) != null ? conventional : null;
        }
    }
}
