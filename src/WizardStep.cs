/*
 * The base of every page of the installer's wizard. A step says whether Next and Back may be used
 * and publishes a result; Installer listens to both events. Steps raise them from their
 * constructors, before anyone has subscribed, and from worker threads.
 */
using System;
using System.Windows.Forms;

namespace UpdateServer
{
    public class WizardStep : UserControl
    {
        public WizardArgs InputArgs { get; set; }
        public WizardArgs Result { get; private set; } = new WizardArgs();
        public bool CanForward { get; private set; }

        public virtual bool CanGoBack
        {
            get { return true; }
        }

        public event EventHandler OnCanGoToNextChanged;
        public event EventHandler ResultChanged;

        protected void ChangeGoToNext(bool canGoToNext)
        {
            CanForward = canGoToNext;
            OnCanGoToNextChanged?.Invoke(this, new EventArgs());
        }

        protected void ChangeResult(WizardArgs result)
        {
            Result = result;
            ResultChanged?.Invoke(this, new EventArgs());
        }
    }
}
