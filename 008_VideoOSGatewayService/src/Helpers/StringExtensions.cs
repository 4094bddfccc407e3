namespace VideoOS.GatewayService.Helpers
{
    /// <summary>
    /// <c>text.IsNullOrEmpty()</c> as SessionController calls it (Microsoft.IdentityModel.Tokens, which
    /// it imports for that, keeps its collection helper internal in the version the tree uses).
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
