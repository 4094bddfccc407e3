/*
 * Response carrying device presets as an XML string, set once at construction and serialized as a
 * data member.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Class representing an Synchronize device presets response.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SynchronizeDevicePresetsResponse : CommonResponseBase
    {
        /// <summary>
        /// The string is stored without parsing and may be null, so readers must parse and validate
        /// it themselves.
        /// </summary>
        [DataMember]
        public string PresetsXml { get; private set; }
        public SynchronizeDevicePresetsResponse(string presetsXml)
        {
            PresetsXml = presetsXml;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // Rejects a null visitor before dispatching to the presets overload of Visit.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
