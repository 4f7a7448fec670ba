/*
 * Plain record of the SVC instrument's settings and window placement, marked for .NET
 * serialization. The control values are ints and floats, with the control mode kept as an int
 * rather than the enum.
 */
using System;
using System.Drawing;

namespace RaltaLia.Instruments.LVSvc
{
    /// <summary>
    /// The SVC instrument's record in an LVDAC-EMS workspace.
    /// </summary>
    [Serializable]
    public class LVSvcSerializable
    {
        public int SvcType;
        public int StartStop;
        public int CtrlModeSVC;
        public int Tsc1;
        public int Tsc2;
        public float FiringAngle;
        public float SVCReference;
        public float Kp;
        public float Ki;
        public Point WindowLocation;
        public Size WindowSize;
    }
}
