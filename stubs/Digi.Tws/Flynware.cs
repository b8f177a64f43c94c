// Replacement for the maker's Flynware helpers (no registry serves them): the two extensions this project calls.
using System;
using System.Reflection;

namespace Flynware
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) { return string.IsNullOrEmpty(value); }
    }
}

namespace Flynware.Reflection
{
    public static class MemberInfoExtensions
    {
        public static T GetCustomAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(member, typeof(T));
        }
    }
}
