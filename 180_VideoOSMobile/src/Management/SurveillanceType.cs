namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// The product of the connected surveillance server, as SurveillanceServer maps it from the site's
    /// server type and subtype.
    /// </summary>
    public enum SurveillanceType
    {
        Unknown,
        MeltaLio,
        MeltaLioGo,
        MeltaLioBasisPlus,
        MeltaLioEssential,
        MeltaLioNvr,
        MeltaLioExpress,
        MeltaLioProfessional,
        MeltaLioEnterprise,
        MeltaLioEssentialPlus,
        MeltaLioProfessionalPlus,
        MeltaLioExpert,
        MeltaLioCorporate,
        Professional,
        COP
    }
}
