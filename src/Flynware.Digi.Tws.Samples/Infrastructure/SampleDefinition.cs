/*
 * Holds a sample's type, number and name, and creates a fresh instance of that type on each call
 * to run it against a host and port.
 */
using System;

namespace CALNERIX.Infrastructure
{
    internal sealed class SampleDefinition
    {

        public SampleDefinition(Type sampleType, int number, string name)
        {
            _sampleType = sampleType;
            Number = number;
            Name = name;
        }

        public int Number { get; }

        public string Name { get; }

        public void CreateAndExecuteSample(string hostName, int port)
        {
            // Activator needs a parameterless constructor, and the cast throws
            // InvalidCastException if the type is not an ISample.
            var sample = (ISample)Activator.CreateInstance(_sampleType);
            sample.Execute(hostName, port);
        }

        private readonly Type _sampleType;

    }
}
