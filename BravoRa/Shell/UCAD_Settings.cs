/*
 * Holds the layout and colours for the shell's tab and menus as public fields, each mirrored by a
 * property, with starting values set in the field initialisers. Only the UserControlForeColor
 * property triggers a repaint when set. Other properties and direct field writes change only the
 * value.
 */
using System.Drawing;

namespace BravoRa.Shell
{
    public class UCAD_Settings
    {
        public Point _tabLocation = new Point(3, 3);
        public Size _tabSize = new Size(239, 501);
        public Color _menuBackColor = Color.Black;
        public Color _menuForeColor = Color.IndianRed;
        public Color _onClickBackColor = Color.LemonChiffon;
        public Color _onClickForeColor = Color.Azure;
        public Color _UserControlBackColor = Color.Black;
        public Color _UserControlForeColor = Color.Silver;

        public Point tabLocation
        {
            get { return _tabLocation; }
            set { _tabLocation = value; }
        }

        public Size tabSize
        {
            get { return _tabSize; }
            set { _tabSize = value; }
        }

        public Color menuBackColor
        {
            get { return _menuBackColor; }
            set { _menuBackColor = value; }
        }

        public Color menuForeColor
        {
            get { return _menuForeColor; }
            set { _menuForeColor = value; }
        }

        public Color onClickBackColor
        {
            get { return _onClickBackColor; }
            set { _onClickBackColor = value; }
        }

        public Color onClickForeColor
        {
            get { return _onClickForeColor; }
            set { _onClickForeColor = value; }
        }

        public Color UserControlBackColor
        {
            get { return _UserControlBackColor; }
            set { _UserControlBackColor = value; }
        }

        public Color UserControlForeColor
        {
            get { return _UserControlForeColor; }
            set
            {
                _UserControlForeColor = value;
                // Invalidate(true) queues a repaint of UCAD._UCAD_Self and its child controls, so
                // the new colour appears without another redraw request.
                UCAD._UCAD_Self.Invalidate(true);
            }
        }
    }
}
