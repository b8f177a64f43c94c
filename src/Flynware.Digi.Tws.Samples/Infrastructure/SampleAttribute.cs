/*
 * Marks a sample class with a number and a display name, at most once per class and only on
 * classes.
 */
using System;

namespace CALNERIX.Infrastructure
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal sealed class SampleAttribute : Attribute
    {

        public SampleAttribute(int number, string name)
        {
            Number = number;
            Name = name;
        }

        public int Number { get; }

        public string Name { get; }

    }
}
