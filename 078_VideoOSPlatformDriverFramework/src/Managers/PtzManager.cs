/*
 * Base PTZ handling for a driver: presets, movement, lens commands and aux outputs are virtual
 * no-ops for subclasses to override. Only the two query methods return something, an empty preset
 * list and a null position.
 */
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Data.Ptz;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class PtzManager
    {
        public PtzManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        public virtual ICollection<string> GetPresets(string deviceId)
        {
            // Returns an empty array rather than null, so callers can enumerate the result without
            // a check.
            return new string[0];
        }

        public virtual void AddPreset(string deviceId, string name)
        {
        }

        public virtual void UpdatePreset(string deviceId, string name)
        {
        }

        public virtual void DeletePreset(string deviceId, string name)
        {
        }

        public virtual void ActivatePreset(string deviceId, string name)
        {
        }

        public virtual void CenterAndZoomToRectangle(string deviceId, PtzRectangleData data)
        {
        }

        public virtual void CenterOnPositionInView(string deviceId, PtzCenterData data)
        {
        }

        public virtual void MoveStart(string deviceId, PtzMoveStartData ptzArgs)
        {
        }

        public virtual void MoveStop(string deviceId)
        {
        }

        public virtual void MoveAbsolute(string deviceId, PtzMoveAbsoluteData ptzArgs)
        {
        }
        
        /// <summary>
        /// The direction arrives as a free string and is not checked here. PtzMoveCommandType holds
        /// string constants of this form.
        /// </summary>
        public virtual void MoveRelative(string deviceId, string direction)
        {
        }

        public virtual void MoveHome(string deviceId)
        {
        }

        public virtual PtzGetAbsoluteData GetAbsolutePosition(string deviceId)
        {
            // Returns null, giving no position, unless a subclass overrides this.
            return null;
        }

        public virtual void LensCommand(string deviceId, string command)
        {
        }

        public virtual void SetAux(string deviceId, int auxNumber, bool enable)
        {
        }
    }
}
