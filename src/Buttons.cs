/*
 * Combinable flags for a dialog's buttons in the low byte, plus one icon stored as a number in the
 * MaskIcon field.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    using System;

    using DRAVEVIO.Robotics.Paint.TPU.Controls;
    using System.Windows.Forms;

    [Flags]
    public enum Buttons
    {
        None   = 0x00000000,
        Ok     = 0x00000001,
        Cancel = 0x00000002,
        Yes    = 0x00000004,
        No     = 0x00000008,
        Close  = 0x00000010,

        /// <summary>
        /// Icons are numbers, not bits: IconWarning is 0x300, so read it as (value &amp; MaskIcon)
        /// == IconWarning.
        /// </summary>
        IconQuestion     = 0x00000100,
        IconInformation  = 0x00000200,
        IconWarning      = 0x00000300,
        IconError        = 0x00000400,
        IconStop         = 0x00000500,

        MaskIcon = 0x00000F00,

        OkCancel    = Ok | Cancel,
        YesNo       = Yes | No,
        YesNoCancel = Yes | No | Cancel
    }
}
