/*
 * Read-only pair of a token string and an object of type T, both fixed by the constructor.
 */
namespace VideoOS.Management.Server
{
    internal class EnumeratedHierarchicalNode<T>
    {
        public string Token { get; }

        public T ReferencedObject { get; }

        public EnumeratedHierarchicalNode(string token, T referencedObject)
        {
            Token = token;
            ReferencedObject = referencedObject;
        }
    }
}
