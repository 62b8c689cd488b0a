/*
 * Converts folder preview information to and from a string-keyed dictionary of boxed values.
 * ToDictionary emits Lteff, Veff and Resolution only when set, and always adds IsADC and
 * hasALockMass. The dictionary constructor runs Parse to rebuild the dead-time parameters, then
 * reads the lock-mass flag. The user's dead-time request is not carried in the dictionary, so it
 * is false after parsing.
 */
namespace WatersRawFolderReaderCommon
{
    using System.Collections.Generic;

    public class WatersFolderPreviewInformation
    {
        public DeadTimeCorrectionFolderParameters DeadTimeParameters { get; private set; }

        public bool HasALockMassFunction { get; private set; }

        const string lteff = "Lteff";
        const string veff = "Veff";
        const string resolution = "Resolution";
        const string isADC = "IsADC";
        const string hasALockMass = "hasALockMass";

        /// <summary>
        /// A missing IsADC or hasALockMass key throws KeyNotFoundException, and both values must be
        /// boxed bools.
        /// </summary>
        public WatersFolderPreviewInformation(IDictionary<string, object> data)
            :this(Parse(data), (bool)(data[hasALockMass]))
        {
            
        }

        public WatersFolderPreviewInformation(DeadTimeCorrectionFolderParameters deadTimeParameters, bool hasALockMassFunction)
        {
            this.DeadTimeParameters = deadTimeParameters;
            this.HasALockMassFunction = hasALockMassFunction;
        }

        public IDictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();
            AddParameterIfSet(dict, lteff, this.DeadTimeParameters.Lteff);
            AddParameterIfSet(dict, veff, this.DeadTimeParameters.Veff);
            AddParameterIfSet(dict, resolution, this.DeadTimeParameters.Resolution);
            dict.Add(isADC, this.DeadTimeParameters.IsAdc);
            dict.Add(hasALockMass, this.HasALockMassFunction);

            return dict;
        }

        private static DeadTimeCorrectionFolderParameters Parse(IDictionary<string, object> data)
        {
            var parameter = new DeadTimeCorrectionFolderParameters();
            SetIfPresent(parameter.Lteff, lteff, data);
            SetIfPresent(parameter.Veff, veff, data);
            SetIfPresent(parameter.Resolution, resolution, data);
            parameter.IsAdc = (bool)data[isADC];
            return parameter;
        }

        private static void SetIfPresent(DeadTimeCorrectionParameter<double> parameter, string name, IDictionary<string, object> data)
        {
            object value;
            if (data.TryGetValue(name, out value))
            {
                // The unboxing cast needs a boxed double; a boxed int or float throws
                // InvalidCastException.
                parameter.Value = (double)value;
            }
        }

        private static void AddParameterIfSet<T>(IDictionary<string, object> data, string name, DeadTimeCorrectionParameter<T> parameter)
        {
            if (parameter.IsSet)
            {
                // Add throws on a repeated key; each caller passes a distinct name.
                data.Add(name, parameter.Value);
            }
        }
    }
}
