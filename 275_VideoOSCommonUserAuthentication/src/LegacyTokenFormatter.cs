namespace VideoOS.Common.UserAuthentication
{
    using System;

    /// <summary>
    /// Formats a legacy token into its bits and bytes.
    /// </summary>
    /// <remarks>This is only meant to be used when dealing with legacy tokens.</remarks>
    public class LegacyTokenFormatter
    {
        private readonly string _token;

        private readonly string _header;
        private readonly string _guidString;
        private readonly string _serverAddress;
        private readonly string _serverAddressExtra;

        private readonly bool _isValid;

        char[] TokenSeparator = new char[] { '#' };

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyTokenFormatter"/> class.
        /// </summary>
        /// <param name="token">The token to be formatted.</param>
        public LegacyTokenFormatter(string token)
        {
            _token = token;
            // Expected shape is header#guid#address with an optional fourth part; fewer than three
            // parts leaves the token invalid and all parts null.
            if (!string.IsNullOrEmpty(_token))
            {
                var tokenParts = _token.Split(TokenSeparator, StringSplitOptions.None);
                if (tokenParts.Length > 2)
                {
                    _header = tokenParts[0];
                    _guidString = tokenParts[1];
                    _serverAddress = tokenParts[2];
                    _serverAddressExtra = tokenParts.Length > 3 ? tokenParts[3] : string.Empty;
                    // Only the GUID part decides validity; the header text is not checked here.
                    if (Guid.TryParse(_guidString, out _))
                    {
                        _isValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the token is valid.
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// Gets the token's ID.
        /// <para>A valid token is expected to have a valid GUID. (i.e. <see cref="IsValid"/> returns true).</para>
        /// </summary>
        public Guid Id
        {
            get
            {
                if (_isValid && Guid.TryParse(_guidString, out var result))
                {
                    return result;
                }

                throw new InvalidOperationException("Token is not valid");
            }
        }

        /// <summary>
        /// Gets a value containing what this token looks like with sensitive data removed,
        /// so that it can be output to logs without potentially revealing actual tokens.
        /// </summary>
        public string TokenForLogging
        {
            get
            {
                if (string.IsNullOrEmpty(_token))
                {
                    return string.Empty;
                }

                // Masking assumes a six-character header plus separator before the GUID, e.g.
                // 'TOKEN#' followed by 36 GUID characters.
                const int tokenGuidLength = 36;
                const int tokenHeaderLength = 6;
                const int visibleGuidLength = 8;

                if (_isValid && _token.Length > tokenHeaderLength + tokenGuidLength)
                {
                    // Keeps the header and first 8 GUID characters, masks the other 28, then
                    // appends everything after the GUID such as the address.
                    return _token.Substring(0, tokenHeaderLength + visibleGuidLength) + "-****-****-****-************" + _token.Substring(tokenHeaderLength + tokenGuidLength);
                }

                // Tokens that cannot be masked by layout are cut to 15 characters so the full
                // secret never reaches the log.
                const int maxViewedCharacters = 15;
                if (_token.Length > maxViewedCharacters)
                {
                    return _token.Substring(0, maxViewedCharacters) + "...";
                }

                return _token;
            }
        }

        /// <summary>
        /// Gets the token's server address.
        /// </summary>
        public string ServerAddress => _serverAddress;

        /// <summary>
        /// Gets the additional server address.
        /// </summary>
        public string ServerAddressExtra => _serverAddressExtra;

    }
}
