namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Holds the text value of a vector graphics resource.
    /// </summary>
    public class VectorGraphicsResource
    {
        public VectorGraphicsResource(string value)
        {
            // Null is accepted, but a null Value makes the item setter throw.
            Value = value;
        }

        public string Value { get; }
    }
}
