/*
 * Finds every sample class by reflection and lets the console user choose one to run by its
 * number. The field initializer scans the assembly that holds ISample for concrete types that
 * implement it and carry SampleAttribute, turns each into a definition and keys them by number.
 * PromptForSample lists them in ascending number order and reads one choice. Its result tells the
 * caller whether to keep looping, and the definition it hands back may be null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Flynware;
using Flynware.Reflection;

namespace CALNERIX.Infrastructure
{


    internal sealed class SampleManager
    {

        public bool PromptForSample(out SampleDefinition sampleDefinition)
        {

            Console.WriteLine("Liste des exemples :");
            foreach (var sample in _sampleDefinitions.Values.OrderBy(sd => sd.Number))
                Console.WriteLine("  [{0}] {1}", sample.Number, sample.Name);
            Console.Write("Entrez le numéro de l'exemple à lancer ou vide pour quitter : ");

            // The out parameter starts as null so an invalid choice is returned as true with a
            // null definition, and the caller just prompts again.
            sampleDefinition = null;
            var sampleNumberString = Console.ReadLine();
            // An empty line ends the prompt loop by returning false.
            if (sampleNumberString.IsNullOrEmpty())
                return false;

            int sampleNumber;
            // Both non-numeric input such as "abc" and an unknown number such as 99 land here,
            // print the message and fall through to return true.
            if (!Int32.TryParse(sampleNumberString, NumberStyles.Number, CultureInfo.CurrentCulture, out sampleNumber)
                || !_sampleDefinitions.TryGetValue(sampleNumber, out sampleDefinition))
            {
                Console.WriteLine("Numéro d'exemple invalide.");
            }

            return true;

        }

        private static Dictionary<int, SampleDefinition> GetSampleDefinitions()
        {
            // ToDictionary throws if two samples declare the same number, so duplicate numbers
            // fail construction of the manager.
            return (from t in typeof(ISample).Assembly.GetTypes()
                    where !t.IsAbstract && typeof(ISample).IsAssignableFrom(t) && t.IsDefined(typeof(SampleAttribute), false)
                    select CreateSampleDefinition(t)).ToDictionary(sample => sample.Number);
        }

        private static SampleDefinition CreateSampleDefinition(Type sampleType)
        {
            var sampleAttribute = sampleType.GetCustomAttribute<SampleAttribute>();
            // The where filter above already guarantees the attribute, so this assert only checks
            // that invariant in debug builds.
            System.Diagnostics.Debug.Assert(sampleAttribute != null, "sampleAttribute != null");

            return new SampleDefinition(sampleType, sampleAttribute.Number, sampleAttribute.Name);
        }

        readonly Dictionary<int, SampleDefinition> _sampleDefinitions = GetSampleDefinitions();

    }
}
