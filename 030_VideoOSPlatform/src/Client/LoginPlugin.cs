/*
 * Base for a login plugin: an implementation supplies Id, Name, Init with the surveillance user
 * name, and Close. By default it shows no icon, stays out of the login flow, does nothing when
 * executed and offers no custom login control.
 */
using System;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{    
    public abstract class LoginPlugin
    {
        protected LoginPlugin()
        {
        }

        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract void Init(string surveilanceUsername);

        public abstract void Close();

        public virtual System.Drawing.Image Icon
        {
            get { return null; }
            set { }
        }

        public virtual bool IncludeInLoginFlow
        {
            get { return false; }
        }

        public virtual void LoginFlowExecute()
        {
        }

        public virtual LoginUserControl GenerateCustomLoginUserControl()
        {
            return null;
        }
    }
}
