/*
 * Supplies a fixed list of ten service type GUIDs. ConfigurableEntitySet.GetConfigurableEntities
 * passes this list to its server-type and per-server steps.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    public static class PerformanceRuleServiceTypes
    {
        #region Public Properties

        /// <summary>
        /// Each read returns a newly created array. Changing one result does not affect later
        /// reads. Because the IList is backed by an array, Add or Remove throws
        /// NotSupportedException.
        /// </summary>
        public static IList<Guid> RuleServiceTypes {
            get
            {
                return new[]
                {
                    new Guid("2D275C3A-50BC-4435-B0AD-ED3381FEDC1D"),
                    new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E"),
                    new Guid("3C944CF2-668F-4956-9EBE-A1C3F6BD6CD4"),
                    new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"),
                    new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3"),
                    new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C"),
                    new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2"),
                    new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6"),
                    new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21"),
                    new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80"),
                };
            }
        }

        #endregion
    }
}
