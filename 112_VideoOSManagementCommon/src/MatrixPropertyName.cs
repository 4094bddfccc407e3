namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of the properties necessary for creating and configuring
    /// a matrix with the Functions function type.
    /// </summary>
    public static class MatrixPropertyName
    {
        /// <summary>
        /// The name of the Function.Value property that holds the IP address for the computer
        /// running the matrix application.
        /// </summary>
        public const string Address = "Address";

        /// <summary>
        /// The name of the Function.Value property that holds the port the matrix is listening on.
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// The name of the Function.Value property that holds the password to use when connecting
        /// to the matrix.
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// The name of the Function.Value property that holds the integer type of the matrix command.
        /// </summary>
        public const string MatrixCommandType = "MatrixCommandType";

        /// <summary>
        /// An appended string property that holds the camera IDs of the cameras used in the matrix.
        /// Multiple camera IDs are demarcated with "||" between each ID.
        /// </summary>
        public const string MatrixCameraList = "MatrixCameraList";
    }
}
