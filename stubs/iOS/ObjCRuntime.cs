// Stand-in for the iOS ObjCRuntime binding attributes that the binding definition carries.
using System;

namespace ObjCRuntime
{
    [AttributeUsage(AttributeTargets.All)]
    public class StaticAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class BaseTypeAttribute : Attribute
    {
        public BaseTypeAttribute(Type type)
        {
        }
    }
}
