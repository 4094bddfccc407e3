using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The command, which is used for deleting configuration
    /// items.
    /// </summary>
    [DataContract]
    [Serializable]
    public class DeleteConfigurationItemCommand : CommonCommandBase
    {
        /// <summary>
        /// The Ids of the element that the delete call was made for.
        /// </summary>
        [DataMember]
        public string[] PrimaryIds { get; private set; }

        /// <summary>
        /// The optional, secondary Ids
        /// </summary>
        [DataMember]
        public string[] SecondaryIds { get; private set; }

        /// <summary>
        /// The name of the table where the objects with the specified ids reside.
        /// </summary>
        [DataMember]
        public string TableTypeName { get; private set; }

        /// <summary>
        /// The ConfigApi implementation should set this to true when user has accepted to delete evidence locked data.
        /// </summary>
        [DataMember]
        public bool UserAcceptedToDeleteEvidenceLockedData { get; set; }

        /// <summary>
        /// Constructs the command object.
        /// </summary>
        /// <param name="ids">
        /// The ids that apply to the specified type.
        /// </param>
        /// <param name="tableTypeName">
        /// The name of the table where the object with specified 
        /// ids resides.
        /// </param>
        public DeleteConfigurationItemCommand(string[] ids, string tableTypeName)
            : this(ids, null, tableTypeName) { }

        /// <summary>
        /// Constructs the command object.
        /// </summary>
        /// <param name="primaryIds">
        /// The ids that apply to the specified type.
        /// </param>
        /// <param name="secondaryIds">
        /// The optional, secondary ids that apply to the specified type - i.e. for storage containing archive information
        /// </param>
        /// <param name="tableTypeName">
        /// The name of the table where the object with specified 
        /// ids resides.
        /// </param>
        public DeleteConfigurationItemCommand(string[] primaryIds, string[] secondaryIds, string tableTypeName)
        {
            // The arrays are stored as given; SecondaryIds is null when the two-argument
            // constructor is used.
            PrimaryIds = primaryIds;
            SecondaryIds = secondaryIds;
            TableTypeName = tableTypeName;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DeleteConfigurationItemCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: the overload for this command type is chosen at compile time.
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DeleteConfigurationItemCommand)"/> method to
        /// complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
