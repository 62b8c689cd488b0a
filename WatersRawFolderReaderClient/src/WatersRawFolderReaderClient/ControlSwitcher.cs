/*
 * Swaps two controls for the lifetime of a using block: the constructor hides one and shows the
 * other, and Dispose reverses this. Each step is followed by a parent Update so the change paints
 * at once. Either control may be null but the parent may not, and the finalizer path touches no
 * controls.
 */
using System;
using System.Windows.Forms;

namespace WatersRawFolderReaderClient
{
    internal class ControlSwitcher : IDisposable
    {
        private readonly Control _parent;
        private readonly Control _controlToHide;
        private readonly Control _controlToShow;

        public ControlSwitcher(Control parent, Control controlToHide, Control controlToShow)
        {
            _parent = parent;
            _controlToHide = controlToHide;
            _controlToShow = controlToShow;
            if (_controlToHide != null)
                _controlToHide.Hide();
            if (_controlToShow != null)
                _controlToShow.Show();
            _parent.Update();
        }

        ~ControlSwitcher()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_controlToHide != null)
                    _controlToHide.Show();
                if (_controlToShow != null)
                    _controlToShow.Hide();
                _parent.Update();
            }
        }
    }
}
