/*
 * Holds a camera's identifier and display name as a settable pair.
 */
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList
{
    public class CameraParams 
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
