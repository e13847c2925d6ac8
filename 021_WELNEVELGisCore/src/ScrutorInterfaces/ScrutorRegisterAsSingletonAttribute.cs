using System;

namespace WELNEVEL.GisCore.ScrutorInterfaces
{
    /// <summary>
    /// Marks a class that is to live as one singleton of type T.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ScrutorRegisterAsSingletonAttribute<T> : Attribute
    {
    }
}
