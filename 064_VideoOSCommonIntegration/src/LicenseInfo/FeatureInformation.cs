/*
 * Builds the list of licensed features from a license document by checking a fixed set of feature
 * names one at a time. Plain features come from the static name array and carry no parameters,
 * while eight more features are added by explicit calls that also read a fixed list of parameter
 * names each. Both paths go through the same private helper. It asks the document whether the
 * feature is licensed, creates the feature through the factory, copies its parameter values and
 * stores the result in a dictionary keyed by name. The class is also a data holder whose
 * properties are set once in the constructor.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using VideoOS.Common.Interfaces.Licensing;
using System.Diagnostics;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Hold license feature information
    /// </summary>
    [DebuggerDisplay("FeatureInformation: {Name}")]
    public class FeatureInformation
    {
        /// <summary>
        /// Names checked with no parameter values, 48 entries in all. A name added here is queried
        /// automatically by QueryAllLicensedFeatures and counted by AllFeaturesCount, where the
        /// added 8 matches the eight explicit parameter calls (48 + 8 = 56). A feature that needs
        /// parameters belongs among the explicit calls instead.
        /// </summary>
        private static readonly string[] AllDefinedFeaturesWithoutParameters = new string[] {
            "Audio",
            "DeviceChannels",
            "DLKQuota",
            "Metadata",
            "HardwareLicensing",
            "ChannelLicensing",
            "ArchiveReducedFrameRate",
            "AxisOneClick",
            "FederatedSites",
            "AddToFederatedHierarchy",
            "EvidenceLock",
            "DevicePasswordManagement",
            "FirmwareUpdate",
            "LiveMultiStreaming",
            "Multicast",
            "RecordingServerFailover",
            "RecordingStorageEncryption",
            "RecordingStorageSigning",
            "RemoteConnectedServices",
            "Bookmarking",
            "RuleBasedBookmarking",
            "DRARIVELUseInternally",
            "DRARIVELUseExternally",
            "ManageAlarms",
            "SNMP",
            "TimeControlledAccessRights",
            "ManagementClientProfiles",
            "DifferentiatedAdministratorSecurity",
            "DualAuthorization",
            "ConfigurationReports",
            "SystemMonitor",
            "EdgeStorage",
            "SmartClientLogin",
            "MobileLogin",
            "ExtendedPtz",
            "CustomerDashboard",
            "SmartMap",
            "HardwareAcceleratedVMD",
            "ExtendedPrivacyMasking",
            "SaveSearches",
            "DLNAOutServer",
            "TwoStepVerification",
            "NvidiaVMD",
            "VPS",
            "AdaptiveStreaming",
            "ManagementServerFailover",
            "MultipleSimultaneousSearches",
            "RestrictedMedia",
        };

        /// <summary>
        /// Feature technical name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Feature display name
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Is feature licensed
        /// </summary>
        public bool Licensed { get; private set; }

        /// <summary>
        /// Is the feature expiring
        /// </summary>
        public bool Expires => ExpiryDate != DateTime.MaxValue;

        /// <summary>
        /// Is the feature feature visible
        /// </summary>
        public bool Visible { get; private set; }

        /// <summary>
        /// License expiry date
        /// </summary>
        public DateTime ExpiryDate { get; private set; }

        /// <summary>
        /// Feature parameters
        /// </summary>
        public Collection<FeatureParameterInformation> Parameters { get; private set; }

        /// <summary>
        /// Create a FeatureInformation object instance
        /// </summary>
        /// <param name="name">Technical name</param>
        /// <param name="displayName">Dislay name</param>
        /// <param name="licensed">Is if licensed</param>
        /// <param name="expiryDate">Expiry date</param>
        /// <param name="visible">Visible if not expired</param>
        public FeatureInformation(string name, string displayName, bool licensed, DateTime expiryDate, bool visible)
        {
            // Each property is assigned once here and the private setters keep it fixed
            // afterwards. Parameters is the exception: it is a mutable collection that starts
            // empty, and nothing in this class adds to it.
            Name = name;
            DisplayName = displayName;
            Licensed = licensed;
            ExpiryDate = expiryDate;
            Visible = visible;
            Parameters = new Collection<FeatureParameterInformation>();
        }


        /// <summary>
        /// Returns the number of features that are in license file
        /// </summary>
        /// <returns>Integer</returns>
        protected static int AllFeaturesCount() => AllDefinedFeaturesWithoutParameters.Length + 8;

        /// <summary>
        /// Get a list of all licensed features
        /// </summary>
        public static IEnumerable<IFeature> QueryAllLicensedFeatures(ILicenseDocument licenseDocument)
        {
            // A null document yields null rather than an empty sequence, so callers must check the
            // result before enumerating it.
            if (licenseDocument == null)
            {
                return null;
            }

            // Keyed by feature name, so a name stored twice keeps only the last feature built.
            // Only licensed features ever get an entry.
            Dictionary<string, IFeature> featureCollection = new Dictionary<string, IFeature>();

            // Each plain feature is checked with no parameter list and marked not visible.
            foreach (string featureName in AllDefinedFeaturesWithoutParameters)
            {
                AddToFeatureCollection(featureName, featureCollection, licenseDocument);
            }

            //Parameter_Limit_Feature
            AddToFeatureCollection("MultiStageVideoStorage",
                new List<string>() {
                    "MultiStageVideoStorageLimit"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter_Limit_Feature
            AddToFeatureCollection("SmartClientProfiles",
                new List<string>() {
                    "SmartClientProfilesLimit"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter_Feature
            AddToFeatureCollection("SmartWall",
                new List<string>() {
                    "SLC",
                    "Expires"
                },
                featureCollection,
                true,
                licenseDocument);

            //Parameter_Limit_Feature
            AddToFeatureCollection("PTZPriority",
                new List<string>() {
                    "PTZPriorityLimit"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter Feature
            AddToFeatureCollection("InterconnectedProducts",
                new List<string>() {
                    "30000",
                    "30001",
                    "30002",
                    "30005"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter Feature
            AddToFeatureCollection("AACAudioSupport",
                new List<string>() {
                    "EncodeCount",
                    "DecodeCount",
                    "AACLicenseCount"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter Feature
            AddToFeatureCollection("SearchCategories",
                new List<string>() {
                    "50F8A616-C795-49C4-A8EE-CAAB5C782CB8",
                    "0BE9585D-ECFE-4142-BE82-A962157F7090",
                    "8CB984FE-7A5E-4BF2-BDAA-E1E27EA48CFE",
                    "A33FB5B5-5F9E-49DD-BD1C-1ABB813AF961",
                    "DB8CB491-1713-4B4A-9E31-2FD30C748970",
                    "72443CEB-5A71-41B8-95AB-160A11F7E8F6",
                    "F1802236-DA43-4222-A056-501209379802",
                    "7C4765C6-BD67-45A1-9E0B-84313207379C",
                    "DE799EAA-7564-4882-8E86-B0FA85919559",
                    "4E22B171-B878-4751-8184-DD87B2DD65F1"
                },
                featureCollection,
                false,
                licenseDocument);

            //Parameter_Feature
            AddToFeatureCollection("CustomLicenseType",
               new List<string>() {
                    "VPS Driver"
               },
               featureCollection,
               false,
               licenseDocument);

            // The returned list is a new list built from the dictionary values. Its count ranges
            // from zero up to 56 when every checked name is licensed, because each of the 56
            // distinct names adds at most one entry.
            return new List<IFeature>(featureCollection.Values);
        }

        /// <summary>
        /// Shortcut for plain features: it passes a null parameter list and visible false to the
        /// full overload.
        /// </summary>
        private static void AddToFeatureCollection(
            string featureName,
            Dictionary<string, IFeature> featureCollection,
            ILicenseDocument licenseDocument)
        {
            // Forward to overloaded method without Parameters defined...
            AddToFeatureCollection(featureName, null, featureCollection, false, licenseDocument);
        }

        /// <summary>
        /// Step shared by every feature: it validates the name, skips unlicensed features, creates
        /// the feature, fills its parameter values and stores it under its name.
        /// </summary>
        private static void AddToFeatureCollection(
            string featureName,
            IEnumerable<string> parameters,
            Dictionary<string, IFeature> featureCollection,
            bool visible,
            ILicenseDocument licenseDocument)
        {
            // This throw sits outside the parameter try block, so a null or empty name ends the
            // whole QueryAllLicensedFeatures call instead of skipping one feature.
            if (string.IsNullOrEmpty(featureName))
            {
                throw new ArgumentException("featureName is null or empty", "featureName");
            }

            // The licensing check runs before the factory call, so no feature object is created
            // for an unlicensed name and the dictionary gets no entry for it.
            if (!licenseDocument.IsFeatureLicensed(featureName))
            {
                return;
            }

            IFeature feature = LicenseFactory.CreateNewFeature(featureName);
            // Visibility comes only from the caller's flag. Among the shown calls, only SmartWall
            // passes true.
            feature.Visible = visible;

            // Null marks a plain feature. An empty list would still add the feature, just with no
            // parameter values.
            if (parameters != null)
            {
                foreach (string parameterName in parameters)
                {
                    // An ArgumentException from reading or storing one parameter skips just that
                    // parameter, so the licensed feature is still added with whichever parameters
                    // succeeded. Any other exception type escapes and stops the whole query.
                    try
                    {
                        feature.Parameters[parameterName] =
                            GetFeatureParameterValue(featureName, parameterName, licenseDocument);
                    }
                    catch (ArgumentException)
                    {
                        // Feature parameter not found, continue to next...
                        continue;
                    }
                }
            }

            // Indexer assignment rather than Add, so storing a name a second time replaces the
            // earlier feature instead of throwing.
            featureCollection[featureName] = feature;
        }

        /// <summary>
        /// Passes the request straight to the document. An ArgumentException raised there is caught
        /// by the caller's try block and only skips that parameter.
        /// </summary>
        private static string GetFeatureParameterValue(
            string featureName,
            string featureParameterName,
            ILicenseDocument licenseDocument)
        {
            return licenseDocument.GetFeatureParameterValue(featureName, featureParameterName);
        }
    }
}
