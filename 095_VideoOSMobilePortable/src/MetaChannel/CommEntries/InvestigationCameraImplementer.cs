using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Data structure for holding information of a camera on the server and the resulting evidence exports.
    /// </summary>
    public class InvestigationCameraImplementer : InvestigationExportsImplementer, IInvestigationCamera
    {
        #region Attributes

        /// <summary>
        ///     Gets the cameraId.
        /// </summary>
        /// <value>The cameraId.</value>
        public System.Guid CameraId { get; set; }

        /// <summary>
        ///     Gets or sets the related microphone.
        /// </summary>
        /// <value>The related microphone.</value>
        public System.Guid RelatedMicrophone { get; set; }

        /// <summary>
        ///     Gets or sets the related speaker.
        /// </summary>
        /// <value>The related speaker.</value>
        public System.Guid RelatedSpeaker { get; set; }

        /// <summary>
        ///     Gets or sets the camera name.
        /// </summary>
        /// <value>The camera name.</value>
        public string CameraName { get; set; }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="InvestigationCameraImplementer" /> class.
        /// </summary>
        public InvestigationCameraImplementer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvestigationCameraImplementer"/> class from an implementation of IInvestigationCamera interface.
        /// </summary>
        /// <param name="implementer">The implementer.</param>
        public InvestigationCameraImplementer(IInvestigationCamera implementer) : base(implementer)
        {
            // By this point base(implementer) has already copied the export ids. A null
            // implementer gets through the base constructor but throws NullReferenceException
            // here.
            CameraId = implementer.CameraId;
            CameraName = implementer.CameraName;
            RelatedMicrophone = implementer.RelatedMicrophone;
            RelatedSpeaker = implementer.RelatedSpeaker;
        }
    }

    /// <summary>
    /// Compares two <see cref="InvestigationCameraImplementer"/> objects using their <see cref="InvestigationCameraImplementer.CameraId"/> values. 
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEqualityComparer{VideoOS.Mobile.Portable.MetaChannel.CommEntries.InvestigationCameraImplementer}" />
    public class InvestigationCameraImplementerCameraIdComparer : IEqualityComparer<InvestigationCameraImplementer>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(InvestigationCameraImplementer x, InvestigationCameraImplementer y)
        {
            // Only CameraId is compared, so two records of the same camera count as equal even
            // when their names, audio devices or export ids differ. Passing a null argument throws
            // NullReferenceException.
            return x.CameraId == y.CameraId;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        public int GetHashCode(InvestigationCameraImplementer obj)
        {
            // Hashes the same single field that Equals compares, which keeps equal cameras in the
            // same hash bucket; a null obj throws NullReferenceException.
            return (obj.CameraId).GetHashCode();
        }
    } 
}
