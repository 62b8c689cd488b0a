/*
 * Carries a Waters folder preview, made of dead-time parameters and whether a lock mass function
 * exists, and converts it to and from a string-keyed dictionary. ToDictionary omits unset
 * dead-time values, and parsing leaves a value unset when its key is absent, so IsSet survives the
 * round trip. The "IsADC" and "hasALockMass" keys are required: a missing key throws
 * KeyNotFoundException, and a non-bool value throws InvalidCastException.
 * UserHasRequestedDeadTimeCorrection is not carried, so it comes back false.
 */
using System.Collections.Generic;

namespace WatersRawFolderReaderCommon
{
    public class WatersFolderPreviewInformation
    {
        const string lteff = "Lteff";
        const string veff = "Veff";
        const string resolution = "Resolution";
        const string isADC = "IsADC";
        const string hasALockMass = "hasALockMass";
        public DeadTimeCorrectionFolderParameters DeadTimeParameters { get; private set; }
        public bool HasALockMassFunction { get; private set; }

        public WatersFolderPreviewInformation(IDictionary<string, object> data)
            : this(Parse(data), (bool)data[hasALockMass])
        {
        }

        public WatersFolderPreviewInformation(DeadTimeCorrectionFolderParameters deadTimeParameters, bool hasALockMassFunction)
        {
            DeadTimeParameters = deadTimeParameters;
            HasALockMassFunction = hasALockMassFunction;
        }

        public IDictionary<string, object> ToDictionary()
        {
            var data = new Dictionary<string, object>();
            AddParameterIfSet(data, lteff, DeadTimeParameters.Lteff);
            AddParameterIfSet(data, veff, DeadTimeParameters.Veff);
            AddParameterIfSet(data, resolution, DeadTimeParameters.Resolution);
            data.Add(isADC, DeadTimeParameters.IsAdc);
            data.Add(hasALockMass, HasALockMassFunction);
            return data;
        }

        static DeadTimeCorrectionFolderParameters Parse(IDictionary<string, object> data)
        {
            var parameters = new DeadTimeCorrectionFolderParameters();
            SetIfPresent(parameters.Lteff, lteff, data);
            SetIfPresent(parameters.Veff, veff, data);
            SetIfPresent(parameters.Resolution, resolution, data);
            parameters.IsAdc = (bool)data[isADC];
            return parameters;
        }

        /// <summary>
        /// The stored object must be a boxed double; a boxed int or float fails the unboxing cast.
        /// </summary>
        static void SetIfPresent(DeadTimeCorrectionParameter<double> parameter, string name, IDictionary<string, object> data)
        {
            object value;
            if (data.TryGetValue(name, out value)) 
                parameter.Value = (double) value;
        }

        static void AddParameterIfSet<T>(IDictionary<string, object> data, string name, DeadTimeCorrectionParameter<T> parameter)
        {
            if (parameter.IsSet)
                data.Add(name, parameter.Value);
        }
    }
}
